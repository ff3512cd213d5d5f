/*
 * Sets each episode's ErSærfinansiert to true when its Debitor equals one of seven fixed codes
 * held as named constants, and to false otherwise. The flag is fully rewritten on each run, so an
 * earlier value never survives. The stays list, configuration and logger are not read.
 */
using System;
using System.Collections.Generic;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    public class EpisodeErSærfinansiert : RegelBase, IRegelOpphold
    {
        #region IRegelOpphold Members

        public Guid Id { get { return new Guid("F825CFC2-088C-4CFC-A3EA-2943343C2608"); } }
        public string Beskrivelse { get { return "Regel for å evaluere om en episode er forutsatt finansiert på en særskilt måte (ikke ordinær finansiering)"; } }
        public DateTime GyldigFraDato { get { return new DateTime(2014, 1, 1); } }
        public DateTime GyldigTilDato { get { return new DateTime(2016, 12, 31); } }

        public EpisodeErSærfinansiert() { }

        public EpisodeErSærfinansiert(int sekvensNummer) : base(sekvensNummer)
        {
        }
        #endregion

        /// <summary>
        /// Debitor codes that count as special financing. Any debitor not listed here yields false.
        /// </summary>
        private const int SykepengeprosjektRaskereTilbake = 20;
        private const int Forskningsprogram = 22;
        private const int FinansiertAvKommunen = 24;
        private const int SelvbetalendeNorskPasientOgSelvbetalendeKonvensjonspasient = 30;
        private const int SelvbetalendePasienterEtterEUPasientrettighetsdirektiv = 32;
        private const int ForsikringsfinansiertOpphold = 60;
        private const int Annet = 99;


        #region IRegelOpphold Members

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (var episode in episoder)
            {
                // Plain equality against each code: Debitor 24 gives true and Debitor 25 gives
                // false. Episodeseleksjon reads this flag under its condition 1.
                episode.Resultat.ErSærfinansiert =
                    episode.Debitor == SykepengeprosjektRaskereTilbake
                    || episode.Debitor == Forskningsprogram
                    || episode.Debitor == FinansiertAvKommunen
                    || episode.Debitor == SelvbetalendeNorskPasientOgSelvbetalendeKonvensjonspasient
                    || episode.Debitor == SelvbetalendePasienterEtterEUPasientrettighetsdirektiv
                    || episode.Debitor == ForsikringsfinansiertOpphold
                    || episode.Debitor == Annet;
            }
        }
        #endregion
    }
}
