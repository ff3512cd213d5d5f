  using System;
  using System.Collections.Generic;
  using System.Linq;
  using SYLAVEL.Model;
  using SYLAVEL.Model.Konfigurasjon;
  
  namespace SYLAVEL.Regler
  {
      /// <summary>
      /// Hjelpeklasse som oppretter en liste med koder som skal sendes inn til DRG-gruppering
      /// </summary>
      public class ListeMedDiagnosekodeverdier : IDisposable
      {
          private readonly Konfigurasjon _konfigurasjon;
  
          /// <summary>
          /// ListeMedDiagnosekodeverdier
          /// </summary>
          /// <param name="konfigurasjon"></param>
          public ListeMedDiagnosekodeverdier(Konfigurasjon konfigurasjon)
          {
              _konfigurasjon = konfigurasjon;
          }
  
          /// <summary>
          /// Generer
          /// </summary>
          /// <param name="tilstander"></param>
          /// <param name="erNyVersjon"></param>
          /// <returns></returns>
          public List<DiagnosePar> Generer(List<Tilstand> tilstander, bool erNyVersjon = false)
          {
              // Builds code pairs for DRG grouping: the main condition first, then the others by
              // condition number, with duplicate pairs dropped.
              var diagnoseparliste = new List<DiagnosePar>();
  
              // Null or empty input gives an empty list rather than an exception.
              if (tilstander == null || tilstander.Count == 0)
              {
                  return diagnoseparliste;
              }
  
              // Conditions without codes are ignored, and if none remain the result is empty.
              var tilstanderSomHarKoder = tilstander.Where(p => p.Koder != null).ToList();
  
              if (!tilstanderSomHarKoder.Any())
              {
                  return diagnoseparliste;
              }
              //Vi skal gå gjennom tilstandene i koronologisk orden, og kun legge til det vi har brukt for å bygge opp Hovedkodeparet
              var tilstandOgKodeparListe = new List<DiagnosePar>();
  
              // Descending on the main-condition flag puts the main condition first, so its pair
              // always leads the list.
              foreach (Tilstand tilstand in tilstanderSomHarKoder.OrderByDescending(p => p.ErHovedtilstand).ThenBy(p => p.TilstandNr).ToList())
              {
                  var diagnoseparListe = LagDiagnoseparliste(tilstand, erNyVersjon); 
                  if(diagnoseparListe != null)
                  {
                      foreach (var kodepar in diagnoseparListe)
                      {
                          // A pair is kept only if no earlier pair has the same two codes, so the
                          // first occurrence wins.
                          if (!tilstandOgKodeparListe.Any(p => p.Kode1 == kodepar.Kode1 && p.Kode2 == kodepar.Kode2))
                          {
                              tilstandOgKodeparListe.Add(kodepar);
                          }
                      }
                  }
              }
  
              //Dersom tilstandene er sekundære tilstander settes opp med et tomt kodepar
              if(!tilstanderSomHarKoder.Any(p => p.ErHovedtilstand.Value == true))
              {
                  // With no main condition an empty pair is placed first, so the secondary
                  // conditions never take the main slot.
                  tilstandOgKodeparListe.Insert(0, new DiagnosePar(string.Empty, string.Empty));
              }
  
              foreach (DiagnosePar diagnosepar in tilstandOgKodeparListe)
              {
                  diagnoseparliste.Add(diagnosepar);
              }
  
              return diagnoseparliste;
          }
  
          /// <summary>
          /// Order matters: the exclusions run before the move rule, so the move rule sees the
          /// second remaining code and not the original second code.
          /// </summary>
          private IEnumerable<DiagnosePar> LagDiagnoseparliste(Tilstand tilstand, bool erNyVersjon)
          {
              //Det må lages kodepar. Kodene i hvert kodepar kan enten sendes inn i 'separate variabler' eller som 'kodepar' til DRG-Gruppereren.
              //1) 'separate variabler' har ett element, 'kodepar' har to elementer (Klassen DiagnosePar håndterer dette)
  
              //SteP 1, sorter listen kodene i kodeNr stigende rekkefølge, fra tilstanden som opptar kodeNr = 1. Sorteringen er allerede fremsorterte og
              //trolig ikke nødvendig, men gjør det allikevel.
              var sorterteKoder = tilstand.Koder.OrderBy(p => p.KodeNr).ToList();
  
              //Behandling av inputstrengen for eksklusjon av koder for DRG-grupperingen
              EksklusjonAvTilleggskoderFraFørsteKodeparIInputstrengenForDRGgruppering(sorterteKoder, tilstand.ErHovedtilstand.Value);
              FjernATCKoder(sorterteKoder);
              EksklusjonAvKoderFraInputstrengenForDRGgruppering(sorterteKoder);
  
              //SteP 2, flytte primærkode inn i kodepar, flytte alle andre koder i 'sorterteKoder' inn i 'separate variabler' 
              DiagnosePar tilleggsDiagnosePar = FlyttingAvKoderFraHovedtilstandTilAndreTilstanderIInputstrengenForDRGgruppering(sorterteKoder, tilstand.ErHovedtilstand.Value, erNyVersjon);
              // Returns null when a secondary condition has no codes left, and the caller then
              // adds nothing for it.
              DiagnosePar diagnosePar = LagDiagnoseKodepar(sorterteKoder, tilstand.ErHovedtilstand.Value); if(diagnosePar == null) { return null; };
              var diagnoseparliste = new List<DiagnosePar> {diagnosePar};
              if (tilleggsDiagnosePar != null)
              {
                  diagnoseparliste.Add(tilleggsDiagnosePar);
              }
  
              return diagnoseparliste;
          }
  
          private void EksklusjonAvTilleggskoderFraFørsteKodeparIInputstrengenForDRGgruppering(ICollection<Kode> sorterteKoder, bool erHovedtilstand)
          {
              // Sjekk om vi skal eksludere koder som ihht. Regelkravet skal sendes som separate verdier til DRG-Grupperern (dvs. i tillegg til før kodeparet som sendes inn)
              if (!erHovedtilstand)
              {
                  return;
              }
  
              // Applies only to the main condition; ICD codes that start with a listed prefix are
              // removed unless they are code number 1.
              var kodeUnntaksListe = _konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Where(k => k.Unntakstype == "Eksklusjon av tilleggskoder fra første kodepar i inputstrengen for DRG-gruppering").ToList();
  
              foreach (Kode k in sorterteKoder.Where(k => kodeUnntaksListe.Any(u => k.Verdi.StartsWith(u.Kode) && k.Kodeverk == Model.Konstanter.KodeverktypeICD && k.KodeNr != 1)).ToList())
              {
                  sorterteKoder.Remove(k);
              }
          }
  
          private void EksklusjonAvKoderFraInputstrengenForDRGgruppering(ICollection<Kode> sorterteKoder)
          {
              // Sjekk om vi skal eksludere koder fra inputstrengen til DRG-grupperingen i sin helhet (dvs. både kodepar og alle andre koder)
  
              var kodeUnntaksListe = _konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Where(k => k.Unntakstype == "Eksklusjon av koder fra inputstrengen for DRG-gruppering").ToList();
  
              // This prefix match ignores the code system, and code number 1 is always kept.
              foreach (Kode k in sorterteKoder.Where(k => kodeUnntaksListe.Any(u => k.Verdi.StartsWith(u.Kode) && k.KodeNr != 1)).ToList())
              {
                  sorterteKoder.Remove(k);
              }
          }
  
          private static void FjernATCKoder(ICollection<Kode> sorterteKoder)
          {
              //Fjerner alle koder med kodeverk ATC
              foreach (Kode k in sorterteKoder.Where(k => k.Kodeverk == Konstanter.KodeverktypeATC).ToList())
              {
                  sorterteKoder.Remove(k);
              }
          }
  
          /// <summary>
          /// When the second code matches the move rule, it becomes its own pair with an empty
          /// partner.
          /// </summary>
          private DiagnosePar FlyttingAvKoderFraHovedtilstandTilAndreTilstanderIInputstrengenForDRGgruppering(IList<Kode> sorterteKoder, bool erHovedtilstand, bool erNyVersjon)
          {
              // Sjekk om vi skal flytte koder fra Hovedtilstanden til de andre tilstandene i inputstrengen for DRG-grupperingen (altså kun dersom dette er Hovedtilstanden, og at flytteregelen finnes, og at det er mer enn én kode i listen)
              if (!erHovedtilstand || sorterteKoder.Count < 2)
              {
                  return null;
              }
              
              var unntakKodeListe = _konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Where(k => k.Unntakstype == "Flytting av koder fra Hovedtilstand til Andre tilstander i inputstrengen for DRG-gruppering");
              if (unntakKodeListe.Any(kodeUnntak => sorterteKoder[1].Verdi.StartsWith(kodeUnntak.Kode)))
              {
                  DiagnosePar tilleggsDiagnosePar = new DiagnosePar(sorterteKoder[1].Verdi, string.Empty);
  
                  // The old version removes only that code; the new version keeps only the first
                  // code, so with codes A,B,C the main pair becomes A with an empty partner.
                  if (!erNyVersjon)
                  {
                      sorterteKoder.Remove(sorterteKoder[1]);
                  }
                  else
                  {
                      var antallHovedtilstandskoder = sorterteKoder.Count;
                      for (int i = 1; i < antallHovedtilstandskoder; i++)
                      {
                          sorterteKoder.Remove(sorterteKoder[1]);
                      }
                  }
  
                  return tilleggsDiagnosePar;
              }
  
              return null;
          }
  
          private static DiagnosePar LagDiagnoseKodepar(List<Kode> sorterteKoder, bool erHovedtilstand)
          {
              // A main condition whose codes were all removed still gives an empty pair, so
              // grouping can still run on it.
              if (sorterteKoder.Count == 0 & erHovedtilstand)
              {
                  //Må kunne beregnes der grupperingen bestemmer at poliklinisk DRG kan være den riktigste DRGen. NPR sender inn den poliklinike DRGen.
                  return new DiagnosePar();
              }
              if(sorterteKoder.Count == 0)
              {
                  return null;
              }
              if (sorterteKoder.Count == 1)
              {
                  //i) Setter primærverdien til koden i den første koden som har kodeNr = 1 inn i 'Variabel1'
                  //ii) Setter sekundærverdien til tom på tilsvarende tilstand
                  return new DiagnosePar(sorterteKoder[0].Verdi, string.Empty);
              }
              // Codes after the second are not part of the pair.
              if (sorterteKoder.Count >= 2)
              {
                  //i) Setter primærverdien til koden i den første koden som har kodeNr = 1 inn i Variabel1 i kodeparet
                  //ii) Setter sekundærverdien til koden i den andre koden som har kodeNr = 2s inn i Variabel2
                  return new DiagnosePar(sorterteKoder[0].Verdi, sorterteKoder[1].Verdi);
              }
  
              return null;
          }


          #region IDisposable

          /// <summary>
          ///     Destructor
          /// </summary>
          ~ListeMedDiagnosekodeverdier()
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
          }

          #endregion
      }
  }
