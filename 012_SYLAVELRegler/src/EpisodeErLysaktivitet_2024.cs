/*
 * Sets Resultat.ErLysbehandling on every episode: true when at least one procedure code or contact
 * tariff number equals a code in the user configuration's exception list of type "Lysbehandling",
 * otherwise false. Each episode is overwritten either way, so a previous value never survives.
 * Episodeseleksjon_2024 reads this flag, so this rule must run before it for that check to see the
 * result.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;
using DRG;
using System.Linq;

namespace SYLAVEL.Regler
{

    public class EpisodeErLysaktivitet_2024 : RegelBase, IRegelOpphold
    {
        #region IRegel Members

        public Guid Id => new Guid("59BD4BB5-496A-4049-9D46-68EBD33304FB");

        public string Beskrivelse => "Regel for evaluering av om en Episode representerer lysbehandling";

        public DateTime GyldigFraDato => new DateTime(2024, 1, 1);
        public DateTime GyldigTilDato => new DateTime(2099, 12, 31);


        /// <summary>
        /// Konstruktør som tar imot et sekvensnummer dette brukes for å bestemme sorteringsrekkefølgen for reglene som skal utføres
        /// </summary>
        /// <param name="sekvensNummer">Int, sekvensnummer som benyttes ved utføring av reglen</param>
        public EpisodeErLysaktivitet_2024()
        {
        }
        public EpisodeErLysaktivitet_2024(int sekvensNummer)  : base(sekvensNummer)
        {
        }
        
        /// <summary>
        /// Utfører regelen
        /// </summary>
        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // The Where query is deferred, so it is re-run inside each Any below; if no exception
            // has this type, every test is false and all episodes get false.
            IEnumerable<KodeUnntak> kodeUnntak = konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Where(x => x.Unntakstype == "Lysbehandling");
            foreach (Episode episode in episoder)
            {
                bool erProsedyreKodeForLyBeh = false;

                if (episode.Prosedyrer != null)
                {
                    // A procedure counts when any of its codes matches any exception code; for
                    // example, codes A and B checked against exceptions B and C gives true.
                    erProsedyreKodeForLyBeh = episode.Prosedyrer.Any(k => kodeUnntak.Any(u => k.Koder.Any(p => p.Verdi == u.Kode)));
                }
                bool erTakstKodeForLyBeh = false;

                // A missing contact or a missing tariff list leaves the tariff test false instead
                // of throwing.
                if (episode.Kontakt?.Takster != null)
                {
                    erTakstKodeForLyBeh = episode.Kontakt.Takster.Any(k => kodeUnntak.Any(u => k.Takstnummer == u.Kode));
                }                

                // A match from either source alone is enough to mark light treatment.
                if (!erProsedyreKodeForLyBeh && !erTakstKodeForLyBeh)
                {
                    episode.Resultat.ErLysbehandling = false;
                }
                else
                {
                    episode.Resultat.ErLysbehandling = true;
                }

            }


        }

        #endregion

    }
}
