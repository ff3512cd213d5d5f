/*
 * Sets Poeng.ErGyldigHelsepersonOgDRGForISF for each stay. Stays with department stays, or flagged
 * PHV or TSB, are always valid, as are stays where at least one health person has a category
 * defined in the 2024 enum. Otherwise a stay is valid when its DRG code has no entry in the health
 * personnel and DRG combination list, or when some health person's category equals the category of
 * one of that DRG's entries.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SYLAVEL.Regler
{
    public class OppholdErGyldigHelsepersonOgDRGForISF_2024 : RegelBase, IRegelOpphold
    {
        #region IRegel Members

        public Guid Id => new Guid("88C3CEC9-2DA2-4280-B586-8DEDC717056C");

        public string Beskrivelse => "Regel om gyldig kombinasjon av DRG og helsepersonell for ISF-poeng";

        public DateTime GyldigFraDato => new DateTime(2024, 1, 1);
        public DateTime GyldigTilDato => new DateTime(2099, 12, 31);

        public OppholdErGyldigHelsepersonOgDRGForISF_2024()
        {
        }

        public OppholdErGyldigHelsepersonOgDRGForISF_2024(int sekvensNummer) : base(sekvensNummer)
        {
        }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (Opphold opphold in oppholdsListe)
            {
                if (opphold.AntallAvdelingsopphold > 0 || opphold.ErPHVEllerTSB)
                {
                    opphold.Poeng.ErGyldigHelsepersonOgDRGForISF = true;
                }
                else
                {
                    // The enum check runs before any DRG lookup, so a recognised category makes
                    // the DRG combinations irrelevant.
                    if (SjekkUtførendeHelsePerson(opphold))
                    {
                        opphold.Poeng.ErGyldigHelsepersonOgDRGForISF = true;
                    }
                    else
                    {
                        //Sjekker DRG i forhold til helsepersonellkategori
                        List<HelsepersonellOgDRGKombinasjoner> helsepersonellOgDRGKombinasjoner = konfigurasjon.Brukerkonfigurasjon.HelsepersonellOgDRGKombinasjonerListe.Where(p => p.DRGKode == opphold.DRGBeregningResultat?.DRG.DRGKode).ToList();
                        // The list already holds only rows with this DRG code, so this is true
                        // exactly when the DRG has no configured restriction.
                        if (helsepersonellOgDRGKombinasjoner.All(p => p.DRGKode != opphold.DRGBeregningResultat.DRG.DRGKode))
                        {
                            opphold.Poeng.ErGyldigHelsepersonOgDRGForISF = true;
                        }
                        else
                        {
                            // The loop stops at the first entry whose category is held by any
                            // health person; if none matches, the last iteration leaves the flag
                            // false.
                            foreach (HelsepersonellOgDRGKombinasjoner helsepersonellOgDRGKombinasjon in helsepersonellOgDRGKombinasjoner)
                            {
                                if (opphold.Helsepersoner.Any(p => p.UtførendeHelsepersonell == helsepersonellOgDRGKombinasjon.Helsepersonellkategori))
                                {
                                    opphold.Poeng.ErGyldigHelsepersonOgDRGForISF = true;
                                    break;
                                }
                                else
                                {
                                    opphold.Poeng.ErGyldigHelsepersonOgDRGForISF = false;
                                    continue;
                                }
                            }
                        }
                    }
                }
            }
        }

        protected bool SjekkUtførendeHelsePerson(Opphold opphold)
        {
            bool erGyldig = false;
            // Every health person is checked without stopping early, and an empty list returns
            // false.
            for (int i = 0; i < opphold.Helsepersoner.Count; i++)
            {
                // Enum.IsDefined is true only when the value matches a named member of
                // UtførendeHelsepersonell_2024.
                if (Enum.IsDefined(typeof(SYLAVEL.Model.Enums.UtførendeHelsepersonell_2024), opphold.Helsepersoner[i].UtførendeHelsepersonell))
                {
                    erGyldig = true;
                }
            }
            if (erGyldig)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion
    }
}
