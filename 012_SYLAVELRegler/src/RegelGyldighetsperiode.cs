/*
 * Holds a rule's Id, Beskrivelse and validity window as values fixed by the constructor; the
 * private setters leave them read-only to all other code.
 */
using System;

namespace SYLAVEL.Regler
{
    public class RegelGyldighetsperiode
    {
        public Guid Id { get; private set; }
        public string Beskrivelse { get; private set; }
        public DateTime GyldigFraDato { get; private set; }
        public DateTime GyldigTilDato { get; private set; }

        public RegelGyldighetsperiode(Guid id, string beskrivelse, DateTime gyldigFraDato, DateTime gyldigTilDato)
        {
            Id = id;
            Beskrivelse = beskrivelse;
            GyldigFraDato = gyldigFraDato;
            GyldigTilDato = gyldigTilDato;
        }
    }
}
