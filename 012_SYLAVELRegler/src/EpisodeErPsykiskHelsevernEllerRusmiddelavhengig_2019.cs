/*
 * Sets a per-episode flag marking whether the episode belongs to mental health care or
 * substance-abuse treatment, based on the official department codes of its units. Each episode's
 * flag is first cleared, then set to true if any qualifying unit is found.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using SYLAVEL.Logg;

namespace SYLAVEL.Regler
{
    public class EpisodeErPsykiskHelsevernEllerRusmiddelavhengig_2019 : RegelBase, IRegelOpphold
    {
        public Guid Id
        {
            get { return new Guid("D05B309D-ADD7-4E82-859D-7F5E5B8A851B"); }
        }
        public string Beskrivelse
        {
            get { return "Regel for evaluering av episodens tilhørighet til psykisk helsevern eller TSB"; }
        }
        public DateTime GyldigFraDato
        {
            get { return new DateTime(2019, 01, 01); }
        }
        public DateTime GyldigTilDato
        {
            get { return new DateTime(2020, 12, 31); }
        }

        public EpisodeErPsykiskHelsevernEllerRusmiddelavhengig_2019()
        {
        }
        public EpisodeErPsykiskHelsevernEllerRusmiddelavhengig_2019(int sekvensNummer)
            : base(sekvensNummer)
        {
        }
        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (var episode in episoder)
            {
                // The flag is reset before testing, so a value left from an earlier run never
                // survives. An episode with a null Enheter list keeps false.
                episode.Resultat.ErPHVEllerTSB = false;

                if (episode.Enheter != null)
                {
                    // Only units of the department or service-unit type count, and null codes are
                    // filtered out before StartsWith is called. For example, a department with
                    // code "612" sets the flag, while a unit of another type with code "7" does
                    // not.
                    if (episode.Enheter.Where(p => p.Type == Konstanter.EnhetAvdelingType || p.Type == Konstanter.EnhetTjenesteenhetType).Where(enhet => (enhet.OffisiellAvdelingskode != null)).Where(enhet => (enhet.OffisiellAvdelingskode.StartsWith("6") || enhet.OffisiellAvdelingskode.StartsWith("7"))).Count() > 0)
                    {
                        episode.Resultat.ErPHVEllerTSB = true;
                        continue;
                    }
                }
            }
        }
    }
}
