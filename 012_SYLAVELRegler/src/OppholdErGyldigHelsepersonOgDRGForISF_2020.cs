/*
 * Decides for each stay whether its DRG and its performing healthcare personnel form a valid
 * combination for ISF points, and stores the answer in Poeng.ErGyldigHelsepersonOgDRGForISF. Its
 * validity dates cover 2020. Utfør checks each stay in turn and stops at the first case that
 * applies. Stays with department stays, or flagged PHV or TSB, are valid. Stays where
 * SjekkUtførendeHelsePerson finds a defined personnel value are valid. Stays whose DRG has no
 * configured combinations are valid. The remaining stays are valid only when at least one person
 * matches a configured category for their DRG.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Model;
using static SYLAVEL.Model.Enums;
using SYLAVEL.Model.Konfigurasjon;
using SYLAVEL.Logg;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// Regel om gyldig kombinasjon av DRG og helsepersonell for ISF-poeng
    /// </summary>
    public class OppholdErGyldigHelsepersonOgDRGForISF_2020 : RegelBase, IRegelOpphold
    {
        #region IRegel Members

        public Guid Id
        {
            get
            {
                return new Guid("B30B366A-92CE-4DA3-969A-6A55E4EEEDF1");
            }
        }

        public string Beskrivelse
        {
            get
            {
                return "Regel om gyldig kombinasjon av DRG og helsepersonell for ISF-poeng";
            }
        }

        public DateTime GyldigFraDato
        {
            get
            {
                return new DateTime(2020, 1, 1);
            }
        }

        public DateTime GyldigTilDato
        {

            get
            {
                return new DateTime(2020, 12, 31);
            }
        }

        public OppholdErGyldigHelsepersonOgDRGForISF_2020() : base() { }
        public OppholdErGyldigHelsepersonOgDRGForISF_2020(int sekvensNummer) : base(sekvensNummer) { }

        #endregion IRegel Members

        #region IRegelOpphold Members

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (Opphold opphold in oppholdsListe)
            {
                // Stays with at least one department stay, or flagged as PHV or TSB, are accepted
                // without looking at DRG or personnel.
                if (opphold.AntallAvdelingsopphold > 0 || opphold.ErPHVEllerTSB)
                {
                    opphold.Poeng.ErGyldigHelsepersonOgDRGForISF = true;
                    continue;
                }

                // When any person on the stay carries a value defined in UtførendeHelsepersonell,
                // the stay is accepted here and the combination list is never consulted.
                if (SjekkUtførendeHelsePerson(opphold))
                {
                    opphold.Poeng.ErGyldigHelsepersonOgDRGForISF = true;
                    continue;
                }

                // The null-conditional yields null when the stay has no DRGBeregningResultat, so
                // in that case only entries with a null DRG code are picked.
                List<HelsepersonellOgDRGKombinasjoner> helsepersonellOgDRGKombinasjoner = konfigurasjon.Brukerkonfigurasjon.HelsepersonellOgDRGKombinasjonerListe.Where(p => p.DRGKode == opphold.DRGBeregningResultat?.DRG.DRGKode).ToList();

               
                // Every entry already shares the stay's DRG code, so this is true only for an
                // empty list, because All is true when there are no elements. A DRG without
                // configured combinations therefore counts as valid.
                if (helsepersonellOgDRGKombinasjoner.All(p => p.DRGKode != opphold.DRGBeregningResultat.DRG.DRGKode))
                {
                    opphold.Poeng.ErGyldigHelsepersonOgDRGForISF = true;
                    continue;
                }

                // The first permitted category found among the stay's persons sets true and ends
                // the loop; if none matches, the last pass leaves false. Example: with categories
                // A then B and a stay holding only B, the first pass gives false, then the second
                // gives true and breaks.
                foreach(HelsepersonellOgDRGKombinasjoner helsepersonellOgDRGKombinasjon in helsepersonellOgDRGKombinasjoner)
                {
                    //Opphold må ha uførende helsepersonell som er gyldig i kombinasjon med DRG
                    
                    if(opphold.Helsepersoner.Any(p => p.UtførendeHelsepersonell == helsepersonellOgDRGKombinasjon.Helsepersonellkategori))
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

        /// <summary>
        /// Utfører regel som sjekker om utførende helseperson på oppholdet er en integer som er definert på pasientadminenheten.
        /// </summary>
        protected bool SjekkUtførendeHelsePerson(Opphold opphold)
        {
            // True only if some person has a defined enum value; the list has no "unknown to the
            // administrative system" value, so that value (like any undefined integer) is ignored.
            bool utførendeHelsepersonErDerfinert = false;
            // The loop does not stop at the first hit, but the result is the same; an empty
            // Helsepersoner list returns false.
            for(int i = 0; i < opphold.Helsepersoner.Count; i++)
            {
                if(Enum.IsDefined(typeof(UtførendeHelsepersonell), opphold.Helsepersoner[i].UtførendeHelsepersonell))
                {
                    utførendeHelsepersonErDerfinert = true;
                }
            }
            if (utførendeHelsepersonErDerfinert)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion IRegelOpphold Members
    }
}
