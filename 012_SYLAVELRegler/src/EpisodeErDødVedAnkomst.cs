/*
 * Marks each episode's result as dead on arrival when its Inntilstand has a value equal to
 * DødVedAnkomst, and as false otherwise, including when Inntilstand has no value.
 */
using System;
using System.Collections.Generic;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    public class EpisodeErDødVedAnkomst : RegelBase, IRegelOpphold
    {
        /// <summary>
        /// The Inntilstand value that counts as dead on arrival; any other value, or none, gives
        /// false.
        /// </summary>
        private const int DødVedAnkomst = 2;

        public Guid Id
        {
            get { return new Guid("8533C549-0B8B-425B-989C-B5ADD99CF50D"); }
        }

        public string Beskrivelse
        {
            get
            {
                return "Regel for evaluering av hvorvidt en episode er knyttet til pasient som er død ved ankomst";
            }
        }

        public DateTime GyldigFraDato
        {
            get { return new DateTime(2014, 1, 1); }
        }

        public DateTime GyldigTilDato
        {
            get { return new DateTime(2099,12,31); }
        }

        public EpisodeErDødVedAnkomst()
        {
        }

        /// <summary>
        /// Konstruktør for opprettelse av et regelobjekt med sekvensnummer som primærnøkkel
        /// </summary>
        /// <param name="sekvensNummer">I primærnøkkel</param>
        public EpisodeErDødVedAnkomst(int sekvensNummer)
            : base(sekvensNummer)
        {
        }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe,Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (var episode in episoder)
            {
                // The flag is overwritten on every run, so no earlier value remains; Resultat must
                // be set on each episode, since it is read without a check.
                episode.Resultat.ErDødVedAnkomst = (episode.Inntilstand.HasValue && episode.Inntilstand.Value == DødVedAnkomst);
            }
        }    
    }
}
