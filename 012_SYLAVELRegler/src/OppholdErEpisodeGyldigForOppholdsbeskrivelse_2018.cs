/*
 * Decides, for every episode attached to each stay in oppholdsListe, whether that episode may be
 * used to describe the stay, and stores the answer in the episode result's
 * ErGyldigForOppholdsbeskrivelse. The rule reads three values from each result:
 * ErGyldigForOppholdskonstruksjon, ErDominantForOppholdsbeskrivelse and Spesialisering. These must
 * be set before Utfør runs. The decision depends on the mix of dominant and non-dominant episodes
 * in the stay, and on whether it contains Kontakt episodes.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using static SYLAVEL.Model.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SYLAVEL.Regler
{
    public class OppholdErEpisodeGyldigForOppholdsbeskrivelse_2018 : RegelBase, IRegelOpphold
    {
        public Guid Id
        {
            get
            {
                return new Guid("2B963832-B808-496B-860F-079E79B98F32");
            }
        }

        public string Beskrivelse
        {
            get
            {
                return "Regel for å avgjøre hvilke episoder som er gyldige for oppholdsbeskrivelse";
            }
        }

        public DateTime GyldigFraDato
        {
            get
            {
                return new DateTime(2018, 1, 1);
            }
        }

        public DateTime GyldigTilDato
        {
            get
            {
                return new DateTime(2099, 12, 31);
            }
        }

        public OppholdErEpisodeGyldigForOppholdsbeskrivelse_2018() : base()
        {
        }

        public OppholdErEpisodeGyldigForOppholdsbeskrivelse_2018(int sekvensNummer) : base(sekvensNummer)
        {   
        }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (Opphold opphold in oppholdsListe)
            {
                // The Kontakt episodes are collected once per stay, before the inner loop, because
                // the mixed case below tests them as a group for every episode of the same stay.
                List<Episode> polikliniskeEpisoder = opphold.Episoder.Where(p => p.Resultat.Spesialisering == EpisodeSpesialisering.Kontakt).ToList();

                foreach (EpisodeResultat episodeResultat in opphold.Episoder.Select(p => p.Resultat))
                {
                    // An episode that is not valid for building the stay can never describe it,
                    // whatever its dominance.
                    if (!episodeResultat.ErGyldigForOppholdskonstruksjon)
                    {
                        episodeResultat.ErGyldigForOppholdsbeskrivelse = false;
                    }
                    else if (opphold.Episoder.All(p => p.Resultat.ErDominantForOppholdsbeskrivelse) || opphold.Episoder.All(p => !p.Resultat.ErDominantForOppholdsbeskrivelse))
                    {
                        // When all episodes are dominant, or none are, dominance does not separate
                        // them, so every episode that passed the check above is valid. The All
                        // tests run over every episode of the stay, including the invalid ones.
                        episodeResultat.ErGyldigForOppholdsbeskrivelse = true;
                    }
                    else
                    {
                        //Hvis det finnes poliklinisk kontakt
                        if (polikliniskeEpisoder.Count > 0)
                        {
                            //Og ingen av de polikliniske episodene er dominante
                            if (polikliniskeEpisoder.All(p => !p.Resultat.ErDominantForOppholdsbeskrivelse))
                            {
                                //Sett episoden som gyldig til å beskrive oppholdet hvis den ikke er dominant
                                episodeResultat.ErGyldigForOppholdsbeskrivelse = !episodeResultat.ErDominantForOppholdsbeskrivelse;
                                //Og gå til neste episode
                                continue;
                            }
                        }
                        // This line is reached in the mixed case when the stay has no Kontakt
                        // episodes, or when at least one Kontakt episode is dominant; then only
                        // dominant episodes describe the stay. Example: a stay holds a dominant
                        // inpatient episode and a non-dominant Kontakt episode. The branch above
                        // applies instead, so the Kontakt episode becomes valid and the dominant
                        // one is set to false.
                        episodeResultat.ErGyldigForOppholdsbeskrivelse = episodeResultat.ErDominantForOppholdsbeskrivelse;
                    }
                }
            }
        }
    }
}
