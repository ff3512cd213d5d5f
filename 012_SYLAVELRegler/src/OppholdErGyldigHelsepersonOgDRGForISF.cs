/*
 * Decides for each stay whether its mix of performing health personnel and DRG qualifies for ISF
 * points, and writes the answer to Poeng.ErGyldigHelsepersonOgDRGForISF. The checks run in a fixed
 * order and the first one that matches decides. Stays with department stays come first, then those
 * with the doctor or dentist category. Next come those without a usable DRG, and last the
 * personnel/DRG combinations from the user configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using SYLAVEL.Logg;

namespace SYLAVEL.Regler
{
    public class OppholdErGyldigHelsepersonOgDRGForISF : RegelBase, IRegelOpphold
    {
        public Guid Id => new Guid("F34F22BC-9F62-4F14-88F7-B35FA45277B8");
        public string Beskrivelse => "Regel om gyldig kombinasjon av DRG og helsepersonell for ISF-poeng";
        public DateTime GyldigFraDato => new DateTime(2014, 1, 1);
        public DateTime GyldigTilDato => new DateTime(2019, 12, 31);
        /// <summary>
        /// Personnel category codes that make a stay valid on their own, whatever its DRG.
        /// </summary>
        private const int UførendeHelsePersonLege = 1;
        private const int UtførendeHelsePersonTannlege = 17;

        public OppholdErGyldigHelsepersonOgDRGForISF()
        {
        }

		public OppholdErGyldigHelsepersonOgDRGForISF(int sekvensNummer) : base(sekvensNummer)
		{
		}

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (var opphold in oppholdsListe)
            {
                // A stay with at least one department stay is valid without looking at personnel
                // or DRG.
                if (opphold.AntallAvdelingsopphold > 0)
                {
                    opphold.Poeng.ErGyldigHelsepersonOgDRGForISF = true;
                }
                else if (opphold.Helsepersoner.Any(p => p.UtførendeHelsepersonell == UførendeHelsePersonLege))
                {
                    opphold.Poeng.ErGyldigHelsepersonOgDRGForISF = true;
                }
                else if (opphold.Helsepersoner.Any(p => p.UtførendeHelsepersonell == UtførendeHelsePersonTannlege))
                {
                    opphold.Poeng.ErGyldigHelsepersonOgDRGForISF = true;
                }
                else if (opphold.DRGBeregningResultat == null || opphold.DRGBeregningResultat.DRG.DRGKode == "470")
                {
                    // Reached only when no doctor or dentist is present. A missing DRG result or
                    // DRG code "470" then makes the stay invalid.
                    opphold.Poeng.ErGyldigHelsepersonOgDRGForISF = false;
                }
                else
                {
                    // Collects the configured personnel categories allowed for this stay's DRG
                    // code.
                    var kombinasjonerForDRG = konfigurasjon.Brukerkonfigurasjon.HelsepersonellOgDRGKombinasjonerListe.Where(p => p.DRGKode == opphold.DRGBeregningResultat.DRG.DRGKode).ToList();

                    // The list holds only entries with this DRG code, so this test is true exactly
                    // when the list is empty. A DRG with no configured combinations is therefore
                    // not restricted.
                    if (kombinasjonerForDRG.All(p => p.DRGKode != opphold.DRGBeregningResultat.DRG.DRGKode))
                    {
                        opphold.Poeng.ErGyldigHelsepersonOgDRGForISF = true;
                    }
                    else
                    {
                        // The flag ends true if any configured category is among the stay's
                        // performing personnel, and false otherwise. Example: categories 3 and 5
                        // are configured and the stay has only 5; the first pass sets false, the
                        // second sets true and breaks.
                        foreach (var helsepersonellOgDRGKombinasjon in kombinasjonerForDRG)
                        {
                            if (opphold.Helsepersoner.Any(p => p.UtførendeHelsepersonell == helsepersonellOgDRGKombinasjon.Helsepersonellkategori))
                            {
                                opphold.Poeng.ErGyldigHelsepersonOgDRGForISF = true;
                                break;
                            }
                            else
                            {
                                opphold.Poeng.ErGyldigHelsepersonOgDRGForISF = false;
                            }
                        }
                    }
                }
            }
        }
    }      
}
