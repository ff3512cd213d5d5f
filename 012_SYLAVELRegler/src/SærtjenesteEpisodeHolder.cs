  /*
   * Pairs an episode id with a særtjeneste id, and builds a lookup from særtjeneste id to that
   * pair. LageKoblingsDictionary walks every episode in the input dictionary and each of its
   * EpisodeSærtjenesteKoblinger. It takes the episode id from the input key, not from the Episode
   * object. Both ids are set only through the constructor.
   */
  using System.Collections.Generic;
  using SYLAVEL.Model;
  
  namespace SYLAVEL.Regler
  {
      /// <summary>
      /// Hjelpeklasse for å holde på mapping mellom episode og særtjeneste
      /// </summary>
      public class SærtjenesteEpisodeHolder
      {
          /// <summary>
          /// Episode
          /// </summary>
          public long EpisodeId
          {
              get;
              private set;
          }
  
          /// <summary>
          /// Særtjeneste
          /// </summary>
          public long SærtjenesteId
          {
              get;
              private set;
          }
  
          /// <summary>
          /// SærtjenesteEpisodeHolder
          /// </summary>
          /// <param name="episodeId"></param>
          /// <param name="særtjenesteId"></param>
          public SærtjenesteEpisodeHolder(long episodeId, long særtjenesteId)
          {
              EpisodeId = episodeId;
              SærtjenesteId = særtjenesteId;
          }
  
          /// <summary>
          /// LageKoblingsDictionary
          /// </summary>
          /// <param name="episoderMedSærtjenestekobling"></param>
          /// <returns></returns>
          public static Dictionary<long, SærtjenesteEpisodeHolder> LageKoblingsDictionary(Dictionary<long, Episode> episoderMedSærtjenestekobling)
          {
              // The result is keyed by særtjeneste id, so each særtjeneste maps back to the one
              // episode that links to it.
              Dictionary<long, SærtjenesteEpisodeHolder> koblingsDictionary = new();
              foreach (KeyValuePair<long, Episode> keyValuePair in episoderMedSærtjenestekobling)
              {
                  // EpisodeSærtjenesteKoblinger must be non-null for every episode in the input.
                  foreach (EpisodeSærtjenesteKobling episodeSærtjenesteKobling in keyValuePair.Value.EpisodeSærtjenesteKoblinger)
                  {
                      SærtjenesteEpisodeHolder særtjenesteEpisodeHolder = new(keyValuePair.Key, episodeSærtjenesteKobling.Særtjeneste_Id);
                      // Dictionary.Add throws an ArgumentException when two links name the same
                      // særtjeneste, whether they come from one episode or from two.
                      koblingsDictionary.Add(særtjenesteEpisodeHolder.SærtjenesteId, særtjenesteEpisodeHolder);
                  }
              }
              return koblingsDictionary;
          }
      }
  }
