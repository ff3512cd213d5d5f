/*
 * Sets Resultat.ErSamarbeidsaktivitet for episodes that are contacts, or department stays not
 * flagged PHV or TSB. It matches procedure codes and contact tariff numbers against the exception
 * list of type "Samarbeidsaktiviteter". Unlike the light treatment rule, episodes outside that
 * scope are skipped and keep whatever value the flag already had. The scope depends on
 * Spesialisering and ErPHVEllerTSB already being set on Resultat.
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
    public class EpisodeErSamarbeidsaktivitet_2024 : RegelBase, IRegelOpphold
    {
        #region IRegel Members

        public Guid Id => new Guid("C1EFA946-39A3-4026-80F1-41DC3891ADDA");

        public string Beskrivelse => "Regel for evaluering av om en Episode representerer samarbeidsaktivitet";

        public DateTime GyldigFraDato => new DateTime(2024, 1, 1);
        public DateTime GyldigTilDato => new DateTime(2099, 12, 31);


        /// <summary>
        /// Konstruktør som tar imot et sekvensnummer dette brukes for å bestemme sorteringsrekkefølgen for reglene som skal utføres
        /// </summary>
        /// <param name="sekvensNummer">Int, sekvensnummer som benyttes ved utføring av reglen</param>
        public EpisodeErSamarbeidsaktivitet_2024()
        {
        }
        public EpisodeErSamarbeidsaktivitet_2024(int sekvensNummer)  : base(sekvensNummer)
        {
        }
        
        /// <summary>
        /// Utfører regelen
        /// </summary>
        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // The query is deferred and re-evaluated in every Any; if no exception has this type,
            // every in-scope episode gets false.
            IEnumerable<KodeUnntak> kodeUnntak = konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Where(x => x.Unntakstype == "Samarbeidsaktiviteter");

            foreach (Episode episode in episoder)
            {
                // For example, a department stay with ErPHVEllerTSB true is out of scope, while a
                // contact is in scope whatever its PHV or TSB flag.
                bool erSAMBeh = episode.Resultat.Spesialisering == SYLAVEL.Model.Enums.EpisodeSpesialisering.Kontakt || ( episode.Resultat.Spesialisering == SYLAVEL.Model.Enums.EpisodeSpesialisering.Avdelingsopphold && !episode.Resultat.ErPHVEllerTSB); 
                if (erSAMBeh)
                {
                    bool erProsedyreKodeForSAMBeh = false;

                    if (episode.Prosedyrer != null)
                    {
                        // True when any code of any procedure equals any exception code.
                        erProsedyreKodeForSAMBeh = episode.Prosedyrer.Any(k => kodeUnntak.Any(u => k.Koder.Any(p => p.Verdi == u.Kode)));
                    }
                    bool erTakstKodeForSAMBeh = false;

                    // A null contact or null tariff list leaves this test false instead of
                    // throwing.
                    if (episode.Kontakt?.Takster != null)
                    {
                        erTakstKodeForSAMBeh = episode.Kontakt.Takster.Any(k => kodeUnntak.Any(u => k.Takstnummer == u.Kode)); 
                    }

                    // A match in either procedures or tariffs is enough to set the flag.
                    if (!erProsedyreKodeForSAMBeh && !erTakstKodeForSAMBeh)
                    {
                        episode.Resultat.ErSamarbeidsaktivitet = false;
                    }
                    else
                    {
                        episode.Resultat.ErSamarbeidsaktivitet = true;
                    }
                }


            }


        }

        #endregion

    }
}
