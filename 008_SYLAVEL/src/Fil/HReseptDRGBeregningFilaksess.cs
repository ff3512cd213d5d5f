/*
 * Writes H-resept special-service DRG results to SærtjenesteHResept.csv in the SYLAVEL temp folder
 * through one writer owned by the instance. The constructor truncates the file, each save appends
 * one line, and Dispose closes the writer so that DRGBeregningFilaksess reads this file together
 * with Særtjeneste.csv.
 */
using System;
using System.IO;
using SYLAVEL.Modell;

namespace SYLAVEL.Fil
{
    public class HReseptDRGBeregningFilaksess : DRGBeregningFilaksess, IDisposable
    {
        private const string SærtjenesteHReseptFil = "SærtjenesteHResept.csv";
        /// <summary>
        /// Each instance has its own writer, which disposing closes.
        /// </summary>
        private StreamWriter _sw;
        private string _filsti;

        /// <summary>
        /// When the flag is false, the writer and the path are left null.
        /// </summary>
        public HReseptDRGBeregningFilaksess(bool lagreDrgGrupperingStreng = true)
        {
            if (!lagreDrgGrupperingStreng)
            {
                return;
            }

            _filsti = FilAksess.HentTempMappe() + SærtjenesteHReseptFil;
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
