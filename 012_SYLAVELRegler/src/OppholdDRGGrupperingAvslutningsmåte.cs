/*
 * Copies the discharge mode of each stay's last counting episode onto the stay. When the stay's
 * grouping duration is null the mode is forced to null instead, so the stay duration rule must run
 * before this one.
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
    public class OppholdDRGGrupperingAvslutningsmåte : RegelBase, IRegelOpphold
    {
        public override Guid Id
        {
            get { return new Guid("E7E377AC-C55D-48FC-AE5E-D95EAAE79F9B"); }
        }

        public override string Beskrivelse
        {
            get { return "Regel for evaluering av oppholdets avslutningsmåte til bruk ved DRG-gruppering"; }
        }

        public override DateTime GyldigFraDato
        {
            get { return new DateTime(2014, 1, 1); }
        }

        public override DateTime GyldigTilDato
        {
            get { return new DateTime(2099, 12, 31); }
        }

        public OppholdDRGGrupperingAvslutningsmåte()
        {
        }

        public OppholdDRGGrupperingAvslutningsmåte(int sekvensNummer)
           : base (sekvensNummer)
        {
        }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (var opphold in oppholdsListe){
                // First throws when no episode in the list is the last counting episode. The
                // null-duration branch is checked first and never reaches First.
                opphold.DRGGrupperingAvslutningsmåte = 
                   opphold.DRGGrupperingVarighet == null ? null : 
                   (opphold.Episoder
                      .Where(p => p == opphold.SisteTellendeEpisode)
                      .Select(p => p.Resultat.DRGGrupperingAvslutningsmåte))
                   .First();
            }
        }
    }
}
