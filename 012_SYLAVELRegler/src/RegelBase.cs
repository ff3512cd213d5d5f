/*
 * Base for rules, holding the sequence number given at construction (99 by default) and virtual
 * get-only Id, Beskrivelse and validity dates, which return default values unless overridden.
 */
using System;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    public class RegelBase
    {
        public int SekvensNummer {get; private set; }

        public virtual Guid Id { get; }
        public virtual string Beskrivelse { get; }
        public virtual DateTime GyldigFraDato { get; }
        public virtual DateTime GyldigTilDato { get; }

        public RegelBase()
        {
            // Default
            SekvensNummer = 99;
        }

        public RegelBase(int sekvensNummer)
        {
            SekvensNummer = sekvensNummer;
        }
    }
}
