using DRG;
using SYLAVEL.Model.Konfigurasjon;
using System;
namespace SYLAVEL.Regler {
    /// <summary>
    /// Klasse som inneholder funksjonalitet for å initialisere og gruppere poliklinisk aktivitet med DRG/STG.
    /// </summary>
    public class STGBeregning : IDisposable
    {
        /// <summary>
        /// Wraps the DRG resolver from a DRG component so special services can be grouped.
        /// </summary>
        private readonly Konfigurasjon _konfigurasjon;

        private DrgResolver _nyDRG;

        public STGBeregning(Konfigurasjon konfigurasjon, DRGKomponent drgKomponent)
        {

            // Any failure while picking up the resolver is rethrown with a grouping message. Only
            // the inner exception of the original is kept as the cause.
            try
            {
                _konfigurasjon = konfigurasjon;

                _nyDRG = drgKomponent.DrgResolver;
                
            }
            catch (Exception e)
            {
                throw new Exception("Feil i initialisering av DRG Gruppering" + Environment.NewLine + "Exception: " + e + Environment.NewLine, e.InnerException);
            }
        }
        /// <summary>
        /// Gruppering av CaseData med DRG.
        /// </summary>
        /// <param name="caseData">CaseData som inneholder prosedyrer, diagnoser, etc. som skal grupperes.</param>
        /// <returns>DrgGroupingResult</returns>
        public DrgGroupingResult Beregn(CaseData caseData)
        {
            return _nyDRG.Execute(caseData);
        }

        #region IDispose metoder

        /// <summary>
        /// Dispose only drops the resolver reference and does not dispose it, so the same resolver
        /// stays usable by its component.
        /// </summary>
        ~STGBeregning()
        {
            Dispose(false);
        }

        /// <summary>
        /// Metoden implementerer IDisposable.Dispose slik at ressurser kan frigjøres når objektet ikke lenger skal brukes.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Metoden som blir kalt når ressurser skal frigjøres.
        /// </summary>
        /// <param name="disposing">
        /// True hvis ressursene skal frigjøres.
        /// False dersom dette er metoden som blir kalt i finalizeren til objektet.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            _nyDRG = null;
        }

        #endregion
    }
}
