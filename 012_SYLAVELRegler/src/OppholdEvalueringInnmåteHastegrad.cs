  /*
   * Copies each stay's InnmåteHastegrad from its Hovedepisode. It is one of the Opphold rules,
   * identified by a fixed Guid and limited by a validity window. Utfør ignores the episode list,
   * the configuration and the logger, and writes only into the stays it is given.
   */
  using System;
  using System.Collections.Generic;
  using SYLAVEL.Logg;
  using SYLAVEL.Model;
  using SYLAVEL.Model.Konfigurasjon;
  
  namespace SYLAVEL.Regler
  {
      /// <summary>
      /// Class implementing the  regel 'OppholdEvalueringInnmåteHastegrad'
      /// </summary>
      public class OppholdEvalueringInnmåteHastegrad : RegelBase, IRegelOpphold
      {
          /// <summary>
          /// Id
          /// </summary>
          public Guid Id
          {
              // Parsed on every access, so each read returns an equal Guid that identifies this
              // rule.
              get { return Guid.Parse("A44F7D76-FB46-4050-8B4E-EE555087EB7E"); }
          }
  
          /// <summary>
          /// Beskrivelse
          /// </summary>
          public string Beskrivelse
          {
              get { return "Regel for evaluering av Oppholdets InnmåteHastegrad"; }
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
          /// OppholdEvalueringInnmåteHastegrad
          /// </summary>
          public OppholdEvalueringInnmåteHastegrad() : base()
          {
          }
  
          /// <summary>
          /// OppholdEvalueringInnmåteHastegrad
          /// </summary>
          /// <param name="sekvensNummer"></param>
          public OppholdEvalueringInnmåteHastegrad(int sekvensNummer) : base(sekvensNummer)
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
              // The count is read once before the loop. Every stay must have a non-null
              // Hovedepisode, otherwise the assignment below throws a NullReferenceException.
              int ln = oppholdsListe.Count;
              for (int i = 0; i < ln; i++)
              {
                  // Overwrites any value set earlier on the stay, so the main episode's value
                  // always wins.
                  oppholdsListe[i].InnmåteHastegrad = oppholdsListe[i].Hovedepisode.InnmåteHastegrad;
              }
          }
      }
  }
