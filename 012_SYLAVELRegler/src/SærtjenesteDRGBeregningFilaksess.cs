  using System;
  using System.IO;
  using SYLAVEL.Model;
  using SYLAVEL.Model.Konfigurasjon;
  
  namespace SYLAVEL.Regler
  {
      /// <summary>
      /// Hjelpeklasse for å lagre resultat fra DRG-grupperingen for Særtjeneste til fil
      /// </summary>
      public class SærtjenesteDRGBeregningFilaksess : DRGBeregningFilaksess, IDisposable
      {
          private const string SærtjenesteFil = "Særtjeneste.csv";
          private StreamWriter _sw;
          private string _filsti;

          /// <summary>
          /// SærtjenesteDRGBeregningFilaksess
          /// </summary>
          /// <param name="lagreDRGGrupperingStreng"></param>
          public SærtjenesteDRGBeregningFilaksess(bool lagreDRGGrupperingStreng = true)
          {
              if (!lagreDRGGrupperingStreng)
              {
                  return;
              }

              // The path is the temp folder joined directly with the file name, so the temp folder
              // path must end with a separator.
              _filsti = FilAksess.HentTempMappe() + SærtjenesteFil;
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
              // Disposing closes this instance's writer.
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
