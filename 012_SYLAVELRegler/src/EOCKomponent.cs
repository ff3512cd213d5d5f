  /*
   * Wraps an EOCResolver that is loaded from a JSON definition data file, and keeps a static
   * dictionary of such wrappers. GenererEOCKomponentListe replaces the dictionary with a new empty
   * one on every call. When a path is given, it adds one entry under the key
   * "EOCConstructionTool", built through the path constructor. That constructor rejects a null or
   * empty path, loads the file into a new resolver, and assigns the EOCResolver property only
   * after the load succeeds.
   */
  using System;
  using System.Collections.Generic;
  using EOCConstructionTool;
  
  namespace SYLAVEL.Regler
  {
      /// <summary>
      /// Wrapperklasse for EOCConstructionTool
      /// </summary>
      public class EOCKomponent
      {
          /// <summary>
          /// EOCKomponent
          /// </summary>
          public EOCKomponent()
          {
          }
  
          /// <summary>
          /// EOCKomponent
          /// </summary>
          /// <param name="definisjonsDataFilnavn"></param>
          /// <exception cref="Exception"></exception>
          public EOCKomponent(string definisjonsDataFilnavn)
          {
              if (string.IsNullOrEmpty(definisjonsDataFilnavn))
              {
                  throw new Exception("DefinisjonsDataFilsti mangler.");
              }
  
              var resolver = new EOCResolver();
  
              try
              {
                  resolver.LoadDefinitionDataFromJsonFile(definisjonsDataFilnavn);
                  // Assigned after the load, so a failed load leaves EOCResolver unset on this
                  // instance.
                  EOCResolver = resolver;
              }
              catch (Exception e)
              {
                  // The new exception carries only e.Message; the caught exception is not attached
                  // as its inner exception.
                  throw new Exception("Kunne ikke lese definisjonsdatafilen for EOCConstructionTool: " + Environment.NewLine + " Feilmelding: " + e.Message);
              }
          }
  
          /// <summary>
          /// EOCResolver
          /// </summary>
          public EOCResolver EOCResolver { get; set; }
  
          /// <summary>
          /// EocKomponenter
          /// </summary>
          public static Dictionary<string, EOCKomponent> EocKomponenter { get; set; }
  
          /// <summary>
          /// GenererEOCKomponentListe
          /// </summary>
          /// <param name="eocDefinisjonsdataFilsti"></param>
          public static void GenererEOCKomponentListe(string eocDefinisjonsdataFilsti)
          {
              // The dictionary is replaced before the path check, so a call with an empty path
              // clears any earlier entries.
              EocKomponenter = new Dictionary<string, EOCKomponent>();
  
              if (!string.IsNullOrEmpty(eocDefinisjonsdataFilsti))
              {
                  EocKomponenter.Add("EOCConstructionTool", new EOCKomponent(eocDefinisjonsdataFilsti));
              }
          }
      }
  }
