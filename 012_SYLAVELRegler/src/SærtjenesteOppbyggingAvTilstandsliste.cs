using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// Klassen evaluerer tilstander knyttet til Episodene, og lager en Kodeparliste som settes på hver Særtjeneste.
    /// </summary>
    public class SærtjenesteOppbyggingAvTilstandsliste : RegelBase, IRegelSærtjeneste
    {
        /// <summary>
        /// Id til regelen
        /// </summary>
        public Guid Id
        {
            get
            {
                return new Guid("2A1262BE-F391-4362-8344-6958167A65A8");
            }
        }

        /// <summary>
        /// Beskrivelse av hva regelen gjør
        /// </summary>
        public string Beskrivelse
        {
            get
            {
                return "Regel for oppbygging av Tilstandsliste for gruppering av Særtjenester";
            }
        }

        /// <summary>
        /// Dato for første gyldighet
        /// </summary>
        public DateTime GyldigFraDato
        {
            get { return new DateTime(2014, 1, 1); }
        }

        /// <summary>
        /// Dato for siste gyldighet
        /// </summary>
        public DateTime GyldigTilDato
        {
            get { return new DateTime(2019, 12, 31); }
        }
        

        /// <summary>
        /// Konstruktør
        /// </summary>
        public SærtjenesteOppbyggingAvTilstandsliste() : base()
        {
        }

        /// <summary>
        /// Konstruktør som setter sekvensnummer i basen
        /// </summary>
        /// <param name="sekvensnummer"></param>
        public SærtjenesteOppbyggingAvTilstandsliste(int sekvensnummer) : base(sekvensnummer)
        {
        }

        /// <summary>
        /// Utfører logikken. Legger til Tilstander på SærtjenesteBase
        /// </summary>
        /// <param name="episoder"></param>
        /// <param name="særtjenester"></param>
        /// <param name="opphold"></param>
        /// <param name="konfigurasjon"></param>
        /// <param name="logger"></param>
        public void Utfør(List<Episode> episoder, List<Særtjeneste> særtjenester, List<Opphold> opphold, Konfigurasjon konfigurasjon, ILogger logger)
        {
           
            // Only episodes with special-service links are indexed; duplicate episode Ids make
            // ToDictionary throw.
            var dict = episoder.Where(x => x.EpisodeSærtjenesteKoblinger != null).ToDictionary(x => x.Id, x => x);
            var koblingsDict = SærtjenesteEpisodeHolder.LageKoblingsDictionary(dict);

            foreach (var særtjeneste in særtjenester)
            {
                SærtjenesteEpisodeHolder seHolder;
                if (koblingsDict.TryGetValue(særtjeneste.Id, out seHolder))
                {
                    var episode = dict[seHolder.EpisodeId];

                    if (episode == null) continue;

                    if (episode.Tilstander != null && episode.Tilstander.Count != 0)
                    {
                        var filtrert = episode.Tilstander.Where(p => p.Koder != null).ToList();
                        if (filtrert.Any())
                        {
                            // Main diagnoses come first, then by diagnosis number, then by axis
                            // with a missing axis counted as 0. This order decides the order of
                            // the code pair list.
                            var orderdList = filtrert.OrderByDescending(p => p.ErHovedtilstand).ThenBy(p => p.TilstandNr).ThenBy(p => p.Akse.HasValue ? p.Akse.Value : 0).ToList();
                            // A code pair is added only if no pair with the same D and M is
                            // already on the record, so repeats across diagnoses are skipped.
                            foreach (var kodepar in orderdList.Select(tilstand => SærtjenesteUtil.LagKodeparliste(tilstand)).Where(kodeparlisteForTilstand => kodeparlisteForTilstand != null)
                                .SelectMany(kodeparlisteForTilstand => kodeparlisteForTilstand, (kodeparlisteForTilstand, kodepar) => new { kodeparlisteForTilstand, kodepar })
                                .Where(@t => !særtjeneste.TilstandsKoder.Any(p => p.D == @t.kodepar.D && p.M == @t.kodepar.M)).Select(@t => @t.kodepar))
                            {
                                særtjeneste.TilstandsKoder.Add(kodepar);
                            }

                            //Hvis det ikke finnes en hovedtilstand kodet i proaba, må vi fylle på den første hvitelisten med tom-verdier
                            if (!filtrert.Any(p => p.ErHovedtilstand == true))
                            {
                                // Without a main diagnosis an empty code pair goes first, so the
                                // first position always stands for the main diagnosis.
                                særtjeneste.TilstandsKoder.Insert(0, new Kodepar());
                            }

                            // The diagnoses are stored in the same sorted order that was used to
                            // build the code pairs.
                            foreach (var tilstand in orderdList)
                            {
                                særtjeneste.Tilstander.Add(tilstand);
                            }
                        }    
                    }
                }
            }
            // Clears only the lookup tables built by this method.
            dict.Clear();
            koblingsDict.Clear();
        }
    }
}
