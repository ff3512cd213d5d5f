  /*
   * Sets each stay's Aktivitetssted from the Kontakt of its Hovedepisode, and clears it to null
   * when that episode has no Kontakt. It is one of the Opphold rules, identified by a fixed Guid
   * and limited by a validity window. Utfør does not use the episode list, the configuration or
   * the logger.
   */
  using System;
  using System.Collections.Generic;
  using SYLAVEL.Logg;
  using SYLAVEL.Model;
  using SYLAVEL.Model.Konfigurasjon;

  namespace SYLAVEL.Regler
  {
      /// <summary>
      /// Class implementing the  regel 'OppholdFastsettelseAktivitetssted'
      /// </summary>
      public class OppholdFastsettelseAktivitetssted : RegelBase, IRegelOpphold
      {
          /// <summary>
          /// Id
          /// </summary>
          public Guid Id
          {
              // A fixed identifier for this rule, parsed again on each access.
              get { return Guid.Parse("A6F2C3BF-BD86-48C0-91A2-886314453F5F"); }
          }

          /// <summary>
          /// Beskrivelse
          /// </summary>
          public string Beskrivelse
          {
              // Human-readable description of the rule.
              get { return "Regel for fastsettelse av Oppholdets Aktivitetssted"; }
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
          /// OppholdFastsettelseAktivitetssted
          /// </summary>
          public OppholdFastsettelseAktivitetssted() : base()
          {
          }

          /// <summary>
          /// OppholdFastsettelseAktivitetssted
          /// </summary>
          /// <param name="sekvensNummer"></param>
          public OppholdFastsettelseAktivitetssted(int sekvensNummer) : base(sekvensNummer)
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
              // Every stay must have a non-null Hovedepisode; only its Kontakt may be missing.
              foreach (Opphold opphold in oppholdsListe)
              {
                  // An explicit null is written when there is no Kontakt, so no value from an
                  // earlier run survives on the stay.
                  if (opphold.Hovedepisode.Kontakt == null) opphold.Aktivitetssted = null;
                  else opphold.Aktivitetssted = opphold.Hovedepisode.Kontakt.Aktivitetssted;
              }
          }
      }
  }
