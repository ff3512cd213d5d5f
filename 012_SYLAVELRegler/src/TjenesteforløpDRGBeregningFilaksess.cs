  using System;
  using System.IO;
  using SYLAVEL.Model;
  using SYLAVEL.Model.Konfigurasjon;
  
  namespace SYLAVEL.Regler
  {
      /// <summary>
      /// Hjelpeklasse for å lagre resultat fra DRG-grupperingen for Tjenesteforløp til fil
      /// </summary>
      public class TjenesteforløpDRGBeregningFilaksess : DRGBeregningFilaksess, IDisposable
      {
          private const string TjenesteforløpFil = "Tjenesteforløp.csv";
          private StreamWriter _sw;
          private string _filsti;

          /// <summary>
          /// TjenesteforløpDRGBeregningFilaksess
          /// </summary>
          /// <param name="lagreDRGGrupperingStreng"></param>
          public TjenesteforløpDRGBeregningFilaksess(bool lagreDRGGrupperingStreng = true)
          {
              if (!lagreDRGGrupperingStreng)
              {
                  return;
              }

              // An old file is deleted before it is written again, but only when saving is
              // enabled.
              _filsti = FilAksess.HentTempMappe() + TjenesteforløpFil;
              SlettDRGBeregningResultatFil();
              // Each instance has its own writer.
              _sw = new StreamWriter(_filsti, false);
          }


          /// <summary>
          /// Dispose
          /// </summary>
          public void Dispose()
          {
              Dispose(true);
              GC.SuppressFinalize(this);
          }

          /// <summary>
          /// Dispose
          /// </summary>
          /// <param name="disposing"></param>
          protected virtual void Dispose(bool disposing)
          {
              // When saving is off, _filsti and _sw stay null.
              if (_sw != null)
              {
                  _sw.Close();
              }
          }

          /// <summary>
          /// LagreDRGBeregningResultatTilFil
          /// </summary>
          /// <param name="drgBeregningResultat"></param>
          public void LagreDRGBeregningResultatTilFil(DRGBeregningResultat drgBeregningResultat)
          {
              LagreDRGBeregningResultatTilFil(drgBeregningResultat, _sw);
          }

          /// <summary>
          /// SlettDRGBeregningResultatFil
          /// </summary>
          public void SlettDRGBeregningResultatFil()
          {
              SlettDRGBeregningResultatFil(_filsti);
          }
      }
  }
