using System;
using System.IO;
using DRG;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// Klasse som kjører DRG gruppering
    /// </summary>
    internal class OppholdDRGBeregningFilaksess : DRGBeregningFilaksess, IDisposable
    {
        #region Konstanter

        /// <summary>
        /// Intern konstant som angir filnavn for logging ved feilsøking
        /// </summary>
        private const string OppholdFil = "Opphold.csv";

        #endregion

        #region Statiske variabler

        /// <summary>
        /// For skriving i fil til debugging
        /// </summary>
        private StreamWriter sw;

        #endregion

        #region Variabler

        /// <summary>
        /// Stays null when the writer is disabled, and SlettDRGBeregningResultatFil then receives
        /// null.
        /// </summary>
        private string filsti;
        #endregion

        #region Konstruktør

        /// <summary>
        /// Initializes a new instance of the <see cref="OppholdDRGBeregningFilaksess" /> class.
        /// </summary>
        /// <param name="lagreDRGGrupperingStreng">Skal DRGGruppering streng lagres eller ikke</param>
        public OppholdDRGBeregningFilaksess(bool lagreDRGGrupperingStreng = true) : base()
        {
            //Hvis ikke skal lagre DRGGrupperingStreng da skal den metoden ikke utføres
            if (!lagreDRGGrupperingStreng) return;

            // The file name is appended directly to the temp folder path, so the folder value must
            // end with a separator.
            filsti = FilAksess.HentTempMappe() + OppholdFil;
            // Each instance has its own writer. The false argument truncates the file on each
            // construction.
            sw = new StreamWriter(filsti, false);
        }
        #endregion Konstruktør

        #region Metoder

        /// <summary>
        /// Dispose method
        /// </summary>
        public void Dispose()
        {
            // Callers should dispose so the debug file is flushed and closed.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose method
        /// </summary>
        /// <param name="disposing">Dispose method</param>
        protected virtual void Dispose(bool disposing)
        {
            // The null-conditional lets instances built with writing off be disposed without
            // error.
            sw?.Close();
        }

        /// <summary>
        /// Lagre DRGBeregningresultat på riktig format til fil for bugsøking
        /// </summary>
        /// <param name="drgBeregningResultat">DRGBeregningresultat til å serialisere</param>
        public void LagreDRGBeregningResultatTilFil(DRGBeregningResultat drgBeregningResultat)
        {
            // When writing is off, sw is null and is passed on as null.
            LagreDRGBeregningResultatTilFil(drgBeregningResultat, sw);
        }

        /// <summary>
        /// Sletter filen DRGBeregningResultatFil
        /// </summary>
        public void SlettDRGBeregningResultatFil()
        {
            SlettDRGBeregningResultatFil(filsti);
        }

        #endregion
    }
}
