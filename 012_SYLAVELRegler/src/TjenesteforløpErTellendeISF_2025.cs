  /*
   * Decides for each tjenesteforløp whether it counts in the ISF basis, and writes the answer to
   * ErTellendeISFTjenesteforløp. The flag is reset to false and stays false unless TFGBasisPoeng
   * is positive. It then becomes true when the triggering stay counts, or, if there is no
   * triggering stay, when the triggering særtjeneste counts. Failing that, it becomes true when
   * the ISF share of the sub-services' ABF points is above 20 percent. A course with neither
   * trigger stays false. Unlike the Opphold rules, its validity window is closed at both ends.
   */
  using System;
  using System.Collections.Generic;
  using SYLAVEL.Logg;
  using SYLAVEL.Model;
  using SYLAVEL.Model.Konfigurasjon;
  
  namespace SYLAVEL.Regler
  {
      /// <summary>
      /// Klasse for regel "TjenesteforløpErTellendeISF"
      /// </summary>
      public class TjenesteforløpErTellendeISF_2025 : RegelBase, IRegelTjenesteForløp
      {
          /// <summary>
          /// Id
          /// </summary>
          public Guid Id
          {
              // A fixed identifier for this rule, parsed again on each access.
              get { return Guid.Parse("38EAF893-8D00-440A-8873-6CC288FE472D"); }
          }
  
          /// <summary>
          /// Beskrivelse
          /// </summary>
          public string Beskrivelse
          {
              get { return "Regel for evaluering av om Tjenesteforløpet er inkludert i ISF-beregningsgrunnlaget"; }
          }
  
          /// <summary>
          /// GyldigFraDato
          /// </summary>
          public DateTime GyldigFraDato => new DateTime(2025,01,01);
  
          /// <summary>
          /// GyldigTilDato
          /// </summary>
          public DateTime GyldigTilDato => new DateTime(2027,12,31);
  
          /// <summary>
          /// Regel for evaluering av om Tjenesteforløpet er inkludert i ISF-beregningsgrunnlaget
          /// </summary>
          public TjenesteforløpErTellendeISF_2025() : base()
          {
          }
  
          /// <summary>
          /// Regel for evaluering av om Tjenesteforløpet er inkludert i ISF-beregningsgrunnlaget
          /// </summary>
          public TjenesteforløpErTellendeISF_2025(int sekvensNummer) : base(sekvensNummer)
          {
          }
  
          /// <summary>
          /// Utfør
          /// </summary>
          /// <param name="episoder"></param>
          /// <param name="oppholdsListe"></param>
          /// <param name="særtjenester"></param>
          /// <param name="tjenesteforløpListe"></param>
          /// <param name="konfigurasjon"></param>
          /// <param name="logger"></param>
          public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, List<Særtjeneste> særtjenester,
              List<Tjenesteforløp> tjenesteforløpListe, Konfigurasjon konfigurasjon, ILogger logger)
          {
              foreach (var tjenesteforløp in tjenesteforløpListe)
              {
                  // Reset first, so every path that sets nothing below leaves false.
                  tjenesteforløp.Poeng.ErTellendeISFTjenesteforløp = false;
  
                  // Zero or negative base points rule the course out before any trigger is looked
                  // at.
                  if (tjenesteforløp.Poeng.TFGBasisPoeng <= 0)
                  {
                      continue;
                  }
  
                  // The triggering stay takes precedence: the særtjeneste is checked only when
                  // UtløsendeOpphold is null.
                  if (tjenesteforløp.UtløsendeOpphold != null)
                  {
                      // A counting triggering stay settles the question without the share test.
                      if (tjenesteforløp.UtløsendeOpphold.Poeng.ErTellendeISFOpphold)
                      {
                          tjenesteforløp.Poeng.ErTellendeISFTjenesteforløp = true;
                      }
                      else if (tjenesteforløp.Poeng.SumABFPoengDeltjenesterTotalt > 0 &&
                               tjenesteforløp.Poeng.SumABFPoengDeltjenesterISF /
                               tjenesteforløp.Poeng.SumABFPoengDeltjenesterTotalt > 0.2M)
                      {
                          // Reached only when SumABFPoengDeltjenesterTotalt is above 0, which
                          // keeps the decimal division from dividing by zero. For example, ISF 30
                          // of a total of 100 gives 0.3, which is above 0.2, so the flag is set.
                          // Exactly 20 of 100 gives 0.2, which is not above 0.2, so the flag stays
                          // false.
                          tjenesteforløp.Poeng.ErTellendeISFTjenesteforløp = true;
                      }
                  }
                  else if (tjenesteforløp.UtløsendeSærtjeneste != null)
                  {
                      // The same two-step test as for a stay, but using the særtjeneste's own
                      // ErTellendeISFSærtjeneste flag.
                      if (tjenesteforløp.UtløsendeSærtjeneste.ErTellendeISFSærtjeneste)
                      {
                          tjenesteforløp.Poeng.ErTellendeISFTjenesteforløp = true;
                      }
                      else if (tjenesteforløp.Poeng.SumABFPoengDeltjenesterTotalt > 0 &&
                               tjenesteforløp.Poeng.SumABFPoengDeltjenesterISF /
                               tjenesteforløp.Poeng.SumABFPoengDeltjenesterTotalt > 0.2M)
                      {
                          // The same 20 percent share test as the stay branch, applied when the
                          // triggering særtjeneste itself does not count.
                          tjenesteforløp.Poeng.ErTellendeISFTjenesteforløp = true;
                      }
                  }
              }
          }
      }
  }
