/*
 * Sets, for each episode, whether it was carried out by a unit approved for ISF. The flag is true
 * when at least one of the episode's units has type EnhetTjenesteenhetType or EnhetAvdelingType
 * and ISFRefusjon equal to ISFGodkjentEnhetJa. Otherwise, including when Enheter is null or empty,
 * it stays false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    public class EpisodeErUtførtAvISFGodkjentAvdeling : RegelBase, IRegelOpphold
    {
        /// <summary>
        /// The ISFRefusjon value that means approved; a missing value counts as not approved.
        /// </summary>
        private const int ISFGodkjentEnhetJa = 1;

        public Guid Id
        {
            get { return new Guid("8C0FBBA8-3279-4B51-8C1B-BAE2AB520887"); }
        }

        public string Beskrivelse
        {
            get
            {
                return "Regel for evaluering av hvorvidt en episode er knyttet til godkjent avdeling for ISF";
            }
        }

        public DateTime GyldigFraDato
        {
            get { return new DateTime(2014, 1, 1); }
        }

        public DateTime GyldigTilDato
        {
            get { return new DateTime(2022, 12, 31); }
        }

        public EpisodeErUtførtAvISFGodkjentAvdeling()
        {
        }

        /// <summary>
        /// Konstruktør for opprettelse av et regelobjekt med sekvensnummer som primærnøkkel
        /// </summary>
        /// <param name="sekvensNummer">I primærnøkkel</param>
        public EpisodeErUtførtAvISFGodkjentAvdeling(int sekvensNummer)
            : base(sekvensNummer)
        {
        }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (var episode in episoder)
            {
                // Reset before the check, so every episode gets a fresh value on each run;
                // Resultat must be set, since it is read without a check.
                episode.Resultat.ErUtførtAvISFGodkjentAvdeling = false;

                if (episode.Enheter != null)
                {
                    foreach (var enhet in episode.Enheter.Where(enhet => enhet.Type == Konstanter.EnhetTjenesteenhetType || enhet.Type == Konstanter.EnhetAvdelingType)
                                                         .Where(enhet => enhet.ISFRefusjon.HasValue && enhet.ISFRefusjon.Value == ISFGodkjentEnhetJa))
                    {
                        // Setting true for every matching unit gives the same result as a single
                        // Any check: one match is enough.
                        episode.Resultat.ErUtførtAvISFGodkjentAvdeling = true;
                    }
                }
            }
            
        }
    }
}
