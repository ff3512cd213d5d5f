/*
 * Adds up each stay's point sum from the DRG base points and every separate addition and deduction
 * that the other point rules write into Poeng. It must run after those rules and before the ISF
 * rule, which reads the result.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;

namespace SYLAVEL.Regler
{
    public class OppholdPoengberegning : RegelBase, IRegelOpphold
    {
        #region Implementation of IRegel

        public Guid Id { get { return new Guid("BC8EEBF6-4C1B-4AC8-A42C-F47AD36B1369"); } }
        public string Beskrivelse { get { return "Regel for beregning av Oppholdets poengsum"; } }
        public DateTime GyldigFraDato { get { return new DateTime(2014, 1, 1); } }
        public DateTime GyldigTilDato { get { return new DateTime(2099, 12, 31); } }

        public OppholdPoengberegning()
        {
        }

        public OppholdPoengberegning(int sekvensNummer) : base(sekvensNummer)
        {
        }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (var opphold in oppholdsListe)
            {
                // Deductions are added, not subtracted, so they change the sum through their own
                // sign. For example, base points of 0.9 with a sterilisation deduction of -0.9 and
                // no other terms give a sum of 0. Each term is taken as it currently stands in
                // Poeng.
                opphold.Poeng.Poengsum = opphold.Poeng.DRGBasispoeng + opphold.Poeng.PoengtilleggRehabiliteringPrimærKompleks + opphold.Poeng.PoengtilleggRehabiliteringPrimærVanlig +
                                         opphold.Poeng.PoengtilleggLangLiggetid + opphold.Poeng.PoengtilleggRehabiliteringSekundær + opphold.Poeng.PoengtilleggPalliativBehandling +
                                         opphold.Poeng.PoengtilleggOrgandonasjon + opphold.Poeng.PoengtilleggGrupperettetPasientopplæring + opphold.Poeng.PoengtilleggMultipleLegekonsultasjoner +
                                         opphold.Poeng.PoengfradragRituellOmskjæring + opphold.Poeng.PoengfradragAssistertInseminasjon + opphold.Poeng.PoengfradragSteriliseringSomHovedtilstand +
                                         opphold.Poeng.PoengtilleggBrannskadebehandlingHaukeland + opphold.Poeng.PoengtilleggMedikamentellKreftbehandling +
                                         opphold.Poeng.PoengtilleggSærskiltAmbulantKonsultasjon + opphold.Poeng.PoengtilleggKonsentrerteTverrfagligeHelsetilbud +
                                         opphold.Poeng.PoengtilleggEgenandel;

                // The short-stay deduction is nullable; when it is null the sum is left as
                // computed above.
                if (opphold.Poeng.PoengfradragKorteOpphold != null)
                    opphold.Poeng.Poengsum += opphold.Poeng.PoengfradragKorteOpphold.Value;
            }
        }
        #endregion
    }
}
