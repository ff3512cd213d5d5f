/*
 * Gives an addition equal to the DRG's configured cost weight. This applies when the stay's DRG is
 * one of three codes and any procedure code matches either group patient-training constant.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SYLAVEL.Regler
{
    public class OppholdPoengtilleggGrupperettetPasientopplæring : RegelBase, IRegelOpphold
    {
        #region Implementation of IRegel

        /// <summary>
        /// Either constant qualifies; matching is exact string equality.
        /// </summary>
        private const string GrupperettetPasientopplæring = "A0099";
        private const string GrupperettetPasientopplæring2 = "WWAA00";

        public Guid Id { get { return new Guid("453E8556-7284-4CE2-88CD-E683E820BC91"); } }
        public string Beskrivelse { get { return "Regel for beregning av poengtillegg for grupperettet pasientopplæring"; } }
        public DateTime GyldigFraDato { get { return new DateTime(2014, 1, 1); } }
        public DateTime GyldigTilDato { get { return new DateTime(2099, 12, 31); } }

        public OppholdPoengtilleggGrupperettetPasientopplæring()
        {
        }

        public OppholdPoengtilleggGrupperettetPasientopplæring(int sekvensNummer) : base(sekvensNummer)
        {
        }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (var opphold in oppholdsListe)
            {
                opphold.Poeng.PoengtilleggGrupperettetPasientopplæring = 0;
                // A stay missing procedures or a DRG result keeps the zero set just above.
                if (opphold.Prosedyrer == null || opphold.DRGBeregningResultat == null)
                    continue;

                // Lazy query; it is only enumerated when the DRG code passes the check below.
                var prosedyreKoder = opphold.Prosedyrer.SelectMany(p => p.Koder.Select(q => q.Verdi));
                // Any other DRG code gives no addition, even when a matching procedure code
                // exists.
                if (opphold.DRGBeregningResultat.DRG.DRGKode == "998O" || opphold.DRGBeregningResultat.DRG.DRGKode == "TD998A" ||
                    opphold.DRGBeregningResultat.DRG.DRGKode == "TD998B")
                {
                    if (prosedyreKoder.Any(p => p == GrupperettetPasientopplæring || p == GrupperettetPasientopplæring2))
                        opphold.Poeng.PoengtilleggGrupperettetPasientopplæring = konfigurasjon.Brukerkonfigurasjon.FinnDRG(opphold.DRGBeregningResultat.DRG.DRGKode).Kostnadsvekt;
                }
            }
        }
        #endregion
    }
}
