  using System;
  using System.IO;
  using SYLAVEL.Model;
  using SYLAVEL.Model.Konfigurasjon;
  
  namespace SYLAVEL.Regler
  {
      /// <summary>
      /// Hjelpeklasse for å lagre resultat fra DRG-grupperingen for Særtjeneste, HResept,  til fil
      /// </summary>
      public class HReseptDRGBeregningFilaksess : DRGBeregningFilaksess, IDisposable
      {
          private const string SærtjenesteHReseptFil = "SærtjenesteHResept.csv";
          private StreamWriter _sw;
          private string _filsti;

          /// <summary>
          /// HReseptDRGBeregningFilaksess
          /// </summary>
          /// <param name="lagreDRGGrupperingStreng"></param>
          public HReseptDRGBeregningFilaksess(bool lagreDRGGrupperingStreng = true)
          {
              if (!lagreDRGGrupperingStreng)
              {
                  return;
              }

              // Saving is off when the flag is false, and then no path or writer is set.
              _filsti = FilAksess.HentTempMappe() + SærtjenesteHReseptFil;
              // Each instance has its own writer, and with false as the second argument an existing
              // file is overwritten.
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
