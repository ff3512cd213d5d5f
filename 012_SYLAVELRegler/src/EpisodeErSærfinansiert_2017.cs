/*
 * Decides whether each episode is specially financed by checking its Debitor against eight fixed
 * debtor codes held as constants. The flag is recomputed for every episode on each run, so an
 * earlier true value is overwritten when the code no longer matches. No configuration is read, so
 * changing which codes count means editing the constants below.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;

namespace SYLAVEL.Regler
{
    public class EpisodeErSærfinansiert_2017 : RegelBase, IRegelOpphold
    {
        #region Konstanter
        /// <summary>
        /// Debtor code values this rule treats as special financing. Any Debitor outside this set
        /// gives false.
        /// </summary>
        private const int SykepengeprosjektRaskereTilbake = 20;
        private const int Forskningsprogram = 22;
        private const int FinansiertAvKommunen = 24;
        private const int SelvbetalendeNorskPasientOgSelvbetalendeKonvensjonspasient = 30;
        private const int SelvbetalendePasienterEtterEUPasientrettighetsdirektiv = 32;
        private const int ForsikringsfinansiertOpphold = 60;
        private const int Annet = 99;
        /// <summary>
        /// A negative value, so it cannot equal any of the positive codes above. A Debitor of -1
        /// counts as specially financed.
        /// </summary>
        private const int Ukjent = -1;
        #endregion

        #region IRegelOpphold Members

        public Guid Id
        {
            get
            {
                return new Guid("08CE6032-9A01-4275-94CE-833B532DACF8");
            }
        }

        public string Beskrivelse
        {
            get
            {
                return "Regel for å evaluere om en episode er forutsatt finansiert på en særskilt måte (ikke ordinær finansiering)";
            }
        }

        public DateTime GyldigFraDato
        {
            get
            {
                return new DateTime(2017, 1, 1);
            }
        }

        public DateTime GyldigTilDato
        {
            get
            {
                return new DateTime(2017, 12, 31);
            }
        }
        #endregion

        public EpisodeErSærfinansiert_2017() : base()
        {
        }

        public EpisodeErSærfinansiert_2017(int sekvensNummer) : base(sekvensNummer)
        {
        }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (Episode episode in episoder)
            {
                // Example: Debitor 24 gives true, while Debitor 10 gives false because it matches
                // none of the eight constants.
                episode.Resultat.ErSærfinansiert =
                    episode.Debitor == SykepengeprosjektRaskereTilbake ||
                    episode.Debitor == Forskningsprogram ||
                    episode.Debitor == FinansiertAvKommunen ||
                    episode.Debitor == SelvbetalendeNorskPasientOgSelvbetalendeKonvensjonspasient ||
                    episode.Debitor == SelvbetalendePasienterEtterEUPasientrettighetsdirektiv ||
                    episode.Debitor == ForsikringsfinansiertOpphold ||
                    episode.Debitor == Annet ||
                    episode.Debitor == Ukjent;
            }
        }
    }
}
