/*
 * Gives a fixed addition for drug-based cancer treatment to qualifying stays. A stay qualifies
 * when its DRG is in a fixed list of codes and its conditions carry one of three condition codes.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SYLAVEL.Regler
{
    public class OppholdPoengtilleggMedikamentellKreftbehandling : RegelBase, IRegelOpphold
    {
        #region Implementation of IRegel

        public Guid Id { get { return new Guid("00FCCBC6-7E64-4485-A4B2-E442D8CE0B1C"); } }
        public string Beskrivelse { get { return "Regel for beregning av poengtillegg for medikamentel krefbehandling"; } }
        public DateTime GyldigFraDato { get { return new DateTime(2014, 1, 1); } }
        public DateTime GyldigTilDato { get { return new DateTime(2014, 12, 31); } }

        public OppholdPoengtilleggMedikamentellKreftbehandling()
        {
        }

        public OppholdPoengtilleggMedikamentellKreftbehandling(int sekvensNummer) : base(sekvensNummer)
        {
        }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (var opphold in oppholdsListe)
            {
                // Reset first, so stays without a DRG result, outside the list, or without a
                // matching code end at 0.
                opphold.Poeng.PoengtilleggMedikamentellKreftbehandling = 0;
                if (opphold.DRGBeregningResultat == null)
                    continue;
                // Any DRG code not among those listed skips the stay. Comparison is exact, so case
                // or suffix differences exclude it.
                if (opphold.DRGBeregningResultat.DRG.DRGKode != "856D" &&
                    opphold.DRGBeregningResultat.DRG.DRGKode != "856F" &&
                    opphold.DRGBeregningResultat.DRG.DRGKode != "856G" &&
                    opphold.DRGBeregningResultat.DRG.DRGKode != "856K" &&
                    opphold.DRGBeregningResultat.DRG.DRGKode != "856M" &&
                    opphold.DRGBeregningResultat.DRG.DRGKode != "856N" &&
                    opphold.DRGBeregningResultat.DRG.DRGKode != "856O" &&
                    opphold.DRGBeregningResultat.DRG.DRGKode != "856R" &&
                    opphold.DRGBeregningResultat.DRG.DRGKode != "856X" &&
                    opphold.DRGBeregningResultat.DRG.DRGKode != "410X")
                {
                    continue;
                }

                // Codes from all conditions, not just the main one, are gathered into a list so
                // the three scans below reuse it.
                var alleTilstandskoder = opphold.Tilstander.SelectMany(p => p.Koder.Select(q => q.Verdi)).ToList();
                // The checks are not exclusive, and later ones overwrite earlier ones, so the last
                // matching check wins. A stay with both Z5111 and Z5112 gets 0.321, and one with
                // Z5113 gets 0.699 whatever else it has.
                if (alleTilstandskoder.Any(p => p == "Z5111"))
                    opphold.Poeng.PoengtilleggMedikamentellKreftbehandling = 0.124M;
                if (alleTilstandskoder.Any(p => p == "Z5112"))
                    opphold.Poeng.PoengtilleggMedikamentellKreftbehandling = 0.321M;
                if (alleTilstandskoder.Any(p => p == "Z5113"))
                    opphold.Poeng.PoengtilleggMedikamentellKreftbehandling = 0.699M;
            }
        }
        #endregion
    }
}
