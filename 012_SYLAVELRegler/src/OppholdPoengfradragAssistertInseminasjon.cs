/*
 * Zeroes the assisted-insemination point deduction on every stay. It then sets that deduction to
 * the negative of the stay's DRG base points when the stay's DRG code equals
 * AssistertBefruktningKode and at least one of its tariffs has the number TakstKode.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SYLAVEL.Regler
{
    public class OppholdPoengfradragAssistertInseminasjon : RegelBase, IRegelOpphold
    {
        private const string AssistertBefruktningKode = "813R";
        private const string TakstKode = "B50";

        public Guid Id {get {return new Guid("3D9F1D52-A7CE-4919-8A09-B9AD8E93D458"); }}
        public string Beskrivelse {get {return "Regel for poengfradrag ved pasientbetaling for assistert inseminasjon"; }}
        public DateTime GyldigFraDato {get {return new DateTime(2014, 1, 1); }}
        public DateTime GyldigTilDato {get {return new DateTime(2016, 12, 31); }}

        public OppholdPoengfradragAssistertInseminasjon() : base() { }
        public OppholdPoengfradragAssistertInseminasjon(int sekvensNummer) : base(sekvensNummer) { }

        public void Utfør(List<Episode> episoder,
            List<Opphold> oppholdsListe,
            Konfigurasjon konfigurasjon,
            ILogger logger)
        {
            foreach (var opphold in oppholdsListe)
            {
                // Reset first, so a stay that fails either check below never keeps a deduction
                // from an earlier run.
                opphold.Poeng.PoengfradragAssistertInseminasjon = decimal.Zero;

                if (opphold.DRGBeregningResultat == null || opphold.DRGBeregningResultat.DRG.DRGKode != AssistertBefruktningKode) continue;

                if (opphold.Takster.Any(p => p.Takstnummer == TakstKode))
                    opphold.Poeng.PoengfradragAssistertInseminasjon = decimal.Zero - opphold.Poeng.DRGBasispoeng;
            }
        }
    }
}
