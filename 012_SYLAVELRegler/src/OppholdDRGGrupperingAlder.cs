/*
 * Copies the grouping age of each stay's first counting episode onto the stay. The episode age
 * rule must run first, and a null episode age gives the stay a null age.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;
using System.Linq;

#pragma warning disable CS1591

namespace SYLAVEL.Regler
{
    public class OppholdDRGGrupperingAlder : RegelBase, IRegelOpphold
    {
        public override Guid Id
        {
            get { return new Guid("5D7C6F81-6F32-4870-8354-A3497D860896"); }
        }

        public override string Beskrivelse
        {
            get { return "Regel for beregning av oppholdets alder målt i dager til bruk ved DRG-gruppering"; }
        }

        public override DateTime GyldigFraDato
        {
            get { return new DateTime(2014, 1, 1); }
        }

        public override DateTime GyldigTilDato
        {
            get { return new DateTime(2099, 12, 31); }
        }

        public OppholdDRGGrupperingAlder()
        {
        }

        public OppholdDRGGrupperingAlder(int sekvensNummer)
           : base(sekvensNummer)
        {
        }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (var opphold in oppholdsListe)
            {
                // First throws InvalidOperationException when no episode in the stay's list is the
                // first counting episode, for example when that reference is null.
                opphold.DRGGrupperingAlder =
                   (opphold.Episoder
                      .Where(p => p == opphold.FørsteTellendeEpisode)
                      .Select(p => p.Resultat.DRGGrupperingAlder))
                   .First();
            }
        }
    }
}
