/*
 * Computes a DRG result for each stay whose three grouping inputs are present and stores it on the
 * stay. When configuration asks for the grouping string to be kept and a stay has other than one
 * episode, the result is first written to file through OppholdDRGBeregningFilaksess, and its three
 * text fields are then cleared. A write failure is logged and rethrown, which ends the run.
 */
using System.Collections.Generic;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    public class OppholdDRGBeregning : RegelBase, IRegelOpphold
    {
        #region IRegelOpphold Members

        public System.Guid Id { get { return new System.Guid("216DC835-C6A6-4F97-AF5C-95AB867F8DFB"); } }
        public string Beskrivelse { get { return "Beregning av DRG for et opphold"; } }
        public System.DateTime GyldigFraDato { get { return new System.DateTime(2014, 1, 1); } }
        public System.DateTime GyldigTilDato { get { return new System.DateTime(2016, 12, 31); } }

        public OppholdDRGBeregning() { }

        public OppholdDRGBeregning(int sekvensNummer) : base(sekvensNummer) { }
        #endregion

        #region IRegelOpphold Members

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // One calculator built from the configuration serves all stays and is disposed after
            // the loop.
            var dRGBeregning = new DRGBeregning(konfigurasjon);

            using (var oppholdsDRGBeregningFilaksess = new OppholdDRGBeregningFilaksess(true))
            {
                foreach (var opphold in oppholdsListe)
                {
                    // Stays missing the completion mode, age or duration are skipped and keep
                    // whatever DRGBeregningResultat they already had.
                    if (opphold.DRGGrupperingAvslutningsmåte != null)
                    {
                        if (opphold.DRGGrupperingAlder != null)
                        {
                            if (opphold.DRGGrupperingVarighet != null)
                            {
                                DRGBeregningResultat drgBeregningResultat = dRGBeregning.Beregn(opphold);

                                // Single-episode stays are never written to file and keep their
                                // text fields.
                                if (konfigurasjon.Brukerkonfigurasjon.Parametere.LagreDRGGrupperingStreng && opphold.Episoder.Count != 1)
                                {
                                    try
                                    {
                                        oppholdsDRGBeregningFilaksess.LagreDRGBeregningResultatTilFil(drgBeregningResultat);
                                        // The texts are emptied only after a successful write, so
                                        // once they are on file the stored result no longer
                                        // carries them.
                                        drgBeregningResultat.Grupperingsstreng = string.Empty;
                                        drgBeregningResultat.Grupperingsregel = string.Empty;
                                        drgBeregningResultat.Returkode = string.Empty;
                                    }
                                    catch (System.Exception ex)
                                    {
                                        var feilmelding = string.Format("Kunne ikke skrive DRGGrupperingStreng til fil for Opphold: {0} - Hovedepisode: {1}", opphold.Id, opphold.Hovedepisode.EpisodeId);
                                        logger.Error(feilmelding, ex);
                                        // throw; rethrows with the original stack trace after
                                        // logging, and the using block still disposes the file
                                        // access.
                                        throw;
                                    }
                                }

                                opphold.DRGBeregningResultat = drgBeregningResultat;
                            }
                        }
                    }
                }
            }

            dRGBeregning.Dispose();

            logger.LogMemory("etter DRG beregning Opphold");
        }
        #endregion
    }
}
