/*
 * Writes service-course DRG results to Tjenesteforløp.csv in the SYLAVEL temp folder through one
 * instance-owned writer. The constructor removes the previous file and opens a fresh one, each
 * save appends a line, and Dispose closes the writer so the base-class readers see the written
 * lines.
 */
using System;
using System.IO;
using SYLAVEL.Modell;

namespace SYLAVEL.Fil
{
    public class TjenesteforløpDRGBeregningFilaksess : DRGBeregningFilaksess, IDisposable
    {
        private const string TjenesteforløpFil = "Tjenesteforløp.csv";
        /// <summary>
        /// Each instance has its own writer, which disposing closes.
        /// </summary>
        private StreamWriter _sw;
        private string _filsti;
        public TjenesteforløpDRGBeregningFilaksess(bool lagreDrgGrupperingStreng = true)
        {
            if (!lagreDrgGrupperingStreng)
            {
                return;
            }

            _filsti = FilAksess.HentTempMappe() + TjenesteforløpFil;
            // The old file is deleted first, using the path just assigned. File.Delete ignores a
            // missing file, and the writer then creates a new one.
            SlettDRGBeregningResultatFil();
            _sw = new StreamWriter(_filsti, false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            _sw?.Close();
        }

        public void LagreDRGBeregningResultatTilFil(DRGBeregningResultat drgBeregningResultat)
        {
            LagreDRGBeregningResultatTilFil(drgBeregningResultat, _sw);
        }

        public void SlettDRGBeregningResultatFil()
        {
            SlettDRGBeregningResultatFil(_filsti);
        }
    }
}
