/*
 * Writes special-service DRG results to Særtjeneste.csv in the SYLAVEL temp folder through one
 * instance-owned writer. The constructor starts the file empty, each save appends one line, and
 * disposing closes the writer so the base-class readers see every line alongside the H-resept
 * file.
 */
using System;
using System.IO;
using SYLAVEL.Modell;

namespace SYLAVEL.Fil
{
    public class SærtjenesteDRGBeregningFilaksess : DRGBeregningFilaksess, IDisposable
    {
        private const string SærtjenesteFil = "Særtjeneste.csv";
        /// <summary>
        /// Each instance has its own writer, which disposing closes.
        /// </summary>
        private StreamWriter _sw;
        private string _filsti;

        /// <summary>
        /// When the flag is false, the instance holds neither a path nor a writer.
        /// </summary>
        public SærtjenesteDRGBeregningFilaksess(bool lagreDrgGrupperingStreng = true)
        {
            if (!lagreDrgGrupperingStreng)
            {
                return;
            }

            _filsti = FilAksess.HentTempMappe() + SærtjenesteFil;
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
