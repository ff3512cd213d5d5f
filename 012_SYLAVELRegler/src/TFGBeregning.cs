  /*
   * Holds the DrgResolver taken from a DRGKomponent and hands case data to it for DRG grouping.
   * The constructor stores the configuration and the resolver, and Beregn forwards to the
   * resolver's Execute and returns its result unchanged. Disposing, either directly or through the
   * finalizer, drops the resolver reference.
   */
  using System;
  using DRG;
  using SYLAVEL.Model.Konfigurasjon;
  
  namespace SYLAVEL.Regler
  {
      /// <summary>
      /// Klasse som representerer en instans av DRG-grupperingen
      /// </summary>
      public class TFGBeregning : IDisposable
      {
          private readonly Konfigurasjon _konfigurasjon;
          private DrgResolver _nyDrg;

          /// <summary>
          /// TFGBeregning
          /// </summary>
          /// <param name="konfigurasjon"></param>
          /// <param name="drgKomponent"></param>
          /// <exception cref="Exception"></exception>
          public TFGBeregning(Konfigurasjon konfigurasjon, DRGKomponent drgKomponent)
          {
              // A null drgKomponent makes the property read throw, and that exception is wrapped
              // below.
              try
              {
                  _konfigurasjon = konfigurasjon;
                  _nyDrg = drgKomponent.DrgResolver;
              }
              catch (Exception e)
              {
                  // The message includes the full text of e. The inner exception passed on is
                  // e.InnerException, not e itself.
                  throw new Exception("Feil i initialisering av DRG Gruppering" 
                                      + Environment.NewLine + "Exception: " 
                                      + e + Environment.NewLine, e.InnerException);
              }
          }

          /// <summary>
          /// Beregn
          /// </summary>
          /// <param name="caseData"></param>
          /// <returns></returns>
          public DrgGroupingResult Beregn(CaseData caseData)
          {
              // After Dispose, _nyDrg is null, so this call throws a NullReferenceException.
              return _nyDrg.Execute(caseData);
          }
          
          #region IDisposable

          /// <summary>
          ///     Destructor
          /// </summary>
          ~TFGBeregning()
          {
              Dispose(false);
          }

          /// <summary>
          ///     Dispose
          /// </summary>
          public void Dispose()
          {
              Dispose(true);
              GC.SuppressFinalize(this);
          }

          /// <summary>
          ///     Dispose
          /// </summary>
          protected virtual void Dispose(bool disposing)
          {
              // Only the reference is dropped; nothing is called on the resolver.
              _nyDrg = null;
          }

          #endregion
      }
  }
