/*
 * Writes episode DRG results to Episode.csv in the SYLAVEL temp folder through one StreamWriter
 * held for the object's lifetime. The constructor truncates any earlier file, and each save
 * appends one line through the base-class writer method. Dispose closes the writer, so buffered
 * lines reach the file before DRGBeregningFilaksess reads it back.
 */
using System;
using System.IO;
using SYLAVEL.Modell;

namespace SYLAVEL.Fil
{
    public class EpisodeDRGBeregningFilaksess : DRGBeregningFilaksess, IDisposable
    {
        private const string EpisodeFil = "Episode.csv";
        /// <summary>
        /// Each instance has its own writer.
        /// </summary>
        private StreamWriter _sw;
        private string _filsti;

        /// <summary>
        /// When the flag is false, no file is opened, and _sw and _filsti stay null.
        /// </summary>
        public EpisodeDRGBeregningFilaksess(bool lagreDrgGrupperingStreng = true)
        {
            if (! lagreDrgGrupperingStreng)
            {
                return;
            }

            _filsti = FilAksess.HentTempMappe() + EpisodeFil;
            _sw = new StreamWriter(_filsti, false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Closes this instance's writer.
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
