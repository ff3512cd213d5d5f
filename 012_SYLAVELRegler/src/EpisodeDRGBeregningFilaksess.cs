/*
 * Writes episode DRG calculation results to Episode.csv in the temp folder and can delete that
 * file afterwards. The constructor opens the writer, each save passes it to the two-argument
 * overload, and Dispose closes it. Create the object, save results, then dispose it. When
 * constructed with false, neither the path nor the writer is set, so both are passed on as null.
 */
using System;
using System.IO;
using DRG;
using DRGGrupperingResult = DRG.DrgGroupingResult;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    public class EpisodeDRGBeregningFilaksess : DRGBeregningFilaksess, IDisposable
    {
        private const string EpisodeFil = "Episode.csv";
        /// <summary>
        /// Each instance has its own writer; a second instance still overwrites the file.
        /// </summary>
        private StreamWriter _sw;
        private string _filsti;

        public EpisodeDRGBeregningFilaksess(bool lagreDRGGrupperingStreng = true)
        {
            // With false the constructor returns before building the path, so _filsti and _sw stay
            // null for the object's whole life.
            if (!lagreDRGGrupperingStreng)
            {
                return;
            }

            // The folder and file name are joined by plain concatenation, so the folder string
            // must already end in a separator.
            _filsti = FilAksess.HentTempMappe() + EpisodeFil;
            // The false argument opens the file for overwriting, so any earlier Episode.csv is
            // emptied.
            _sw = new StreamWriter(_filsti, false);
        }

        public void Dispose()
        {
            this.Dispose(true);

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
