/*
 * Decides per stay whether its DRG and the performing health personnel form a valid combination
 * for ISF points, setting the flag on every stay in the list. Stays with department stays or
 * PHV/TSB pass at once, as do stays where some person has a known performing category. Otherwise
 * the configured DRG and personnel combinations decide.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using SYLAVEL.Model;
using static SYLAVEL.Model.Enums;
using SYLAVEL.Model.Konfigurasjon;
using SYLAVEL.Logg;

namespace SYLAVEL.Regler
{
    public class OppholdErGyldigHelsepersonOgDRGForISF_2021 : RegelBase, IRegelOpphold
    {
        public Guid Id { get { return new Guid("93D99EE0-2960-4C57-9054-AD09E2ADF691"); } }
        public string Beskrivelse { get { return "Regel om gyldig kombinasjon av DRG og helsepersonell for ISF-poeng"; } }
        public DateTime GyldigFraDato { get { return new DateTime(2021, 01, 01); } }
        public DateTime GyldigTilDato { get { return new DateTime(2022, 12, 31); } }

        public OppholdErGyldigHelsepersonOgDRGForISF_2021() { }

        public OppholdErGyldigHelsepersonOgDRGForISF_2021(int sekvensNummer) : base(sekvensNummer) { }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {

            foreach (Opphold opphold in oppholdsListe)
            {
                if (opphold.AntallAvdelingsopphold > 0 || opphold.ErPHVEllerTSB)
                {
                    opphold.Poeng.ErGyldigHelsepersonOgDRGForISF = true;
                }
                else if (SjekkUtførendeHelsePerson(opphold) == true)
                {
                    opphold.Poeng.ErGyldigHelsepersonOgDRGForISF = true;
                }
                else
                {
                    // Only combinations for this stay's DRG code are kept. A DRG with no
                    // configured combination is unrestricted and passes.
                    var isfKombinasjon = konfigurasjon.Brukerkonfigurasjon.HelsepersonellOgDRGKombinasjonerListe.Where(p => p.DRGKode == opphold.DRGBeregningResultat?.DRG.DRGKode).ToList();
                    if (isfKombinasjon.All(p => p.DRGKode != opphold.DRGBeregningResultat.DRG.DRGKode))
                    {
                        opphold.Poeng.ErGyldigHelsepersonOgDRGForISF = true;
                    }
                    else
                    {
                        // The flag ends true if any person's category matches any kept
                        // combination, and false otherwise, since each non-matching entry sets
                        // false until a match breaks out.
                        foreach (var helsepersonellOgDRGKombinasjon in isfKombinasjon)
                        {
                            if (opphold.Helsepersoner.Any(p => p.UtførendeHelsepersonell == helsepersonellOgDRGKombinasjon.Helsepersonellkategori))
                            {
                                opphold.Poeng.ErGyldigHelsepersonOgDRGForISF = true;
                                break;
                            }
                            opphold.Poeng.ErGyldigHelsepersonOgDRGForISF = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when at least one person's UtførendeHelsepersonell value is a defined
        /// member of that enum; an empty person list gives false. The loop does not stop early, but
        /// the result is the same.
        /// </summary>
        protected bool SjekkUtførendeHelsePerson(Opphold opphold)
        {
            bool utførendeHelsepersonellFinnes = false;
            for (int i = 0; i < opphold.Helsepersoner.Count; i++)
            {
                if (Enum.IsDefined(typeof(UtførendeHelsepersonell), opphold.Helsepersoner[i].UtførendeHelsepersonell))
                {
                    utførendeHelsepersonellFinnes = true;
                }
            }
            if (utførendeHelsepersonellFinnes == true)
            {
                return true;
            }

            return false;
        }
    }

}
