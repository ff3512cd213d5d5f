  /*
   * Gives each stay the configured TverrfagligeHelsetilbud_Poengtillegg when its grouped DRG code
   * is "TD802A" or "TD802B" and at least one procedure code matches one of two fixed codes. Every
   * other stay ends with an addition of 0. The checks run in order: missing data, then the DRG
   * code, then the procedure codes. The rule's validity window starts later than the other Opphold
   * rules shown.
   */
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using SYLAVEL.Logg;
  using SYLAVEL.Model;
  using SYLAVEL.Model.Konfigurasjon;
  
  namespace SYLAVEL.Regler
  {
      /// <summary>
      /// Class implementing the  regel 'OppholdPoengtilleggKonsentrerteTverrfagligeHelsetilbud'
      /// </summary>
      public class OppholdPoengtilleggKonsentrerteTverrfagligeHelsetilbud : RegelBase, IRegelOpphold
      {
          /// <summary>
          /// Id
          /// </summary>
          public Guid Id
          {
              // A fixed identifier for this rule, parsed again on each access.
              get { return Guid.Parse("48586C1B-711B-4671-80C1-8FFEF40305E2"); }
          }
  
          /// <summary>
          /// Beskrivelse
          /// </summary>
          public string Beskrivelse
          {
              get { return "Regel for poengtillegg for Konsentrerte tverrfaglige helsetilbud"; }
          }
  
          /// <summary>
          /// GyldigFraDato
          /// </summary>
          public DateTime GyldigFraDato => new DateTime(2023, 1, 1);
  
          /// <summary>
          /// GyldigTilDato
          /// </summary>
          public DateTime GyldigTilDato => new DateTime(2099, 12, 31);
  
          /// <summary>
          /// The two procedure codes are compared by exact, case-sensitive equality, not by prefix.
          /// </summary>
          private const string OppholdetsProsedyreKode = "B0051";
          private const string OppholdetsProsedyreKode2 = "WWAA03";
  
          /// <summary>
          /// OppholdPoengtilleggKonsentrerteTverrfagligeHelsetilbud
          /// </summary>
          public OppholdPoengtilleggKonsentrerteTverrfagligeHelsetilbud() : base()
          {
          }
  
          /// <summary>
          /// OppholdPoengtilleggKonsentrerteTverrfagligeHelsetilbud
          /// </summary>
          /// <param name="sekvensNummer"></param>
          public OppholdPoengtilleggKonsentrerteTverrfagligeHelsetilbud(int sekvensNummer) : base(sekvensNummer)
          {
          }
  
          /// <summary>
          /// Utfør
          /// </summary>
          /// <param name="episoder"></param>
          /// <param name="oppholdsListe"></param>
          /// <param name="konfigurasjon"></param>
          /// <param name="logger"></param>
          public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
          {
              foreach (Opphold opphold in oppholdsListe)
              {
                  // Reset first, so a stay that fails any check below ends with 0 rather than a
                  // value from an earlier run.
                  opphold.Poeng.PoengtilleggKonsentrerteTverrfagligeHelsetilbud = 0;
                  
                  // Stays without procedures or without a DRG result are skipped and keep the 0
                  // set above.
                  if(opphold.Prosedyrer == null || opphold.DRGBeregningResultat == null)
                  {
                      continue;
                  }
                  
                  // A lazy query. It is enumerated only in the Any call below, after the DRG
                  // check, and every procedure's Koder must be non-null at that point.
                  var prosedyrekoder = opphold.Prosedyrer.SelectMany(p => p.Koder.Select(q => q.Verdi));
  
                  // DRG must be non-null here. For example, a stay grouped as "TD802C" is skipped
                  // even when a matching procedure code is present.
                  if (opphold.DRGBeregningResultat.DRG.DRGKode != "TD802A" && opphold.DRGBeregningResultat.DRG.DRGKode != "TD802B")
                  {
                      continue;
                  }
                  
                  // For example, a stay in "TD802A" with procedure codes "XYZ" and "WWAA03"
                  // matches on the second code.
                  if (prosedyrekoder.Any(p => p == OppholdetsProsedyreKode || p == OppholdetsProsedyreKode2))
                  {
                      // The same configured amount is applied whether one or both codes are
                      // present.
                      opphold.Poeng.PoengtilleggKonsentrerteTverrfagligeHelsetilbud = konfigurasjon.Brukerkonfigurasjon.Parametere.TverrfagligeHelsetilbud_Poengtillegg.Value;
                  }
              }
          }
      }
  }
