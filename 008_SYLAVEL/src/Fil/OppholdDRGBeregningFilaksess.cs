/*
 * Writes stay (opphold) DRG results to Opphold.csv in the SYLAVEL temp folder through one
 * instance-owned writer. Creating the writer with false truncates any earlier file, each save adds
 * one line, and Dispose must run before the file is read back by the base class.
 */
using SYLAVEL.Modell;
using System;

namespace SYLAVEL.Fil
{
    public class OppholdDRGBeregningFilaksess : DRGBeregningFilaksess, IDisposable
    {
        private const string OppholdFil = "Opphold.csv";
        /// <summary>
        /// Each instance has its own writer, which disposing closes.
        /// </summary>
        private StreamWriter sw;
        private string filsti;

        /// <summary>
        /// When the flag is false, no file is touched, and sw and filsti remain null.
        /// </summary>
        public OppholdDRGBeregningFilaksess(bool lagreDrgGrupperingStreng = true)
        {
            if (!lagreDrgGrupperingStreng)
            {
                return;
            }

            filsti = FilAksess.HentTempMappe() + OppholdFil;
            sw = new StreamWriter(filsti, false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Closing the writer also flushes its buffered lines, and without a writer there is
            // nothing to close.
            if (sw != null)
                sw.Close();
        }

        public void LagreDRGBeregningResultatTilFil(DRGBeregningResultat drgBeregningResultat)
        {
            LagreDRGBeregningResultatTilFil(drgBeregningResultat, sw);
        }

        public void SlettDRGBeregningResultatFil()
        {
            SlettDRGBeregningResultatFil(filsti);
        }
    }
}
