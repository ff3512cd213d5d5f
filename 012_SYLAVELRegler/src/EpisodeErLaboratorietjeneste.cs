/*
 * Flags each episode as a laboratory service when its main condition carries code Z017 or, failing
 * that, when its contact has a fee number from a fixed list. Only
 * episode.Resultat.ErLaboratorietjeneste is written; the stays list, configuration and logger are
 * not used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    public class EpisodeErLaboratorietjeneste : RegelBase, IRegelOpphold
    {
        #region IRegelOpphold Members

        public Guid Id { get { return new Guid("F6A68210-CDCF-45CA-9713-24F340892F4F"); } }
        public string Beskrivelse { get { return "Regel for evaluering av om en episode hovedsakelig representerer en laboratorietjeneste"; } }
        public DateTime GyldigFraDato { get { return new DateTime(2014, 1, 1); } }
        public DateTime GyldigTilDato { get { return new DateTime(2019, 12, 31); } }

        /// <summary>
        /// Fee numbers that mark a laboratory service. The entries are upper-case, which is why the
        /// lookup below upper-cases each fee number before calling Contains.
        /// </summary>
        private readonly List<string> _takstKoder = new List<string>() {"702A", "702B", "702C", "702D", "702E", "702F", "702G"};

        public EpisodeErLaboratorietjeneste() { }

        public EpisodeErLaboratorietjeneste(int sekvensNummer) : base(sekvensNummer)
        {
        }
        #endregion

        #region IRegelOpphold Members

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (var episode in episoder)
            {
                // The flag is reset first, so a rerun starts from false.
                episode.Resultat.ErLaboratorietjeneste = false;

                if (episode.Tilstander != null)
                {
                    //Hovedtilstand som spesifiserer at en episode er en laboratorietjeneste

                    var hovedtilstand = episode.Tilstander.FirstOrDefault(p => p.ErHovedtilstand.HasValue && p.ErHovedtilstand.Value == true);

                    // Only the first condition flagged as main is checked, and a null
                    // ErHovedtilstand counts as not main. With no main condition, or with null
                    // Tilstander, the fee check below still runs.
                    if (hovedtilstand != null)
                    {
                        if (hovedtilstand.Koder.Any(p => p.Verdi == "Z017"))
                        {
                            episode.Resultat.ErLaboratorietjeneste = true;
                            // continue skips the fee check, because the flag is already true.
                            continue;
                        }
                    }
                }

                //Kontakt med takstene som spesifiserer at en episode er en laboratorietjeneste
                if (episode.Kontakt != null && episode.Kontakt.Takster != null)
                {
                    // Fee numbers are upper-cased before matching, so lower-case entries also
                    // count. A null fee number is skipped.
                    var takster = episode.Kontakt.Takster.Where(takst => takst.Takstnummer != null && _takstKoder.Contains(takst.Takstnummer.ToUpperInvariant()));

                    // The loop only tests whether any fee matches: the first match sets the flag
                    // and stops. No match leaves the false set at the start.
                    foreach (var takst in takster)
                    {
                        episode.Resultat.ErLaboratorietjeneste = true;
                        break;
                    }
                }
            }
        }

        #endregion
    }
}
