  /*
   * Sets each stay's Kontakttype from the Type of its Hovedepisode's Kontakt, and sets it to null
   * when that episode has no Kontakt. It is one of the Opphold rules, with a fixed Guid and a
   * validity window. Utfør reads nothing from the episode list, the configuration or the logger.
   */
  using System;
  using System.Collections.Generic;
  using SYLAVEL.Logg;
  using SYLAVEL.Model;
  using SYLAVEL.Model.Konfigurasjon;
  
  namespace SYLAVEL.Regler
  {
      /// <summary>
      /// Class implementing the  regel 'OppholdFastsettelseKontakttype'
      /// </summary>
      public class OppholdFastsettelseKontakttype : RegelBase, IRegelOpphold
      {
          /// <summary>
          /// Id
          /// </summary>
          public Guid Id
          {
              // A fixed identifier for this rule, parsed again on each access.
              get { return Guid.Parse("0C84CA3F-9CB0-4404-A00A-75C75E7BC35F"); }
          }
  
          /// <summary>
          /// Beskrivelse
          /// </summary>
          public string Beskrivelse
          {
              // Human-readable description of the rule.
              get { return "Regel for fastsettelse av Oppholdets Kontakttype"; }
          }
  
          /// <summary>
          /// GyldigFraDato
          /// </summary>
          public DateTime GyldigFraDato => new DateTime(2014, 1, 1);
  
          /// <summary>
          /// GyldigTilDato
          /// </summary>
          public DateTime GyldigTilDato => new DateTime(2099, 12, 31);
  
          /// <summary>
          /// OppholdFastsettelseKontakttype
          /// </summary>
          public OppholdFastsettelseKontakttype() : base()
          {
          }
  
          /// <summary>
          /// OppholdFastsettelseKontakttype
          /// </summary>
          /// <param name="sekvensNummer"></param>
          public OppholdFastsettelseKontakttype(int sekvensNummer) : base(sekvensNummer)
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
              // Each stay needs a non-null Hovedepisode, otherwise the Kontakt check throws.
              foreach (Opphold opphold in oppholdsListe)
              {
                  // Null is written rather than left unchanged, so a stay without a Kontakt never
                  // keeps an older Kontakttype.
                  if (opphold.Hovedepisode.Kontakt == null) opphold.Kontakttype = null;
                  else opphold.Kontakttype = opphold.Hovedepisode.Kontakt.Type;
              }
          }
      }
  }
