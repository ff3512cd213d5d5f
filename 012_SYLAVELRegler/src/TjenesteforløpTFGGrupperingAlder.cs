/*
 * Sets each tjenesteforløp's TFGGrupperingAlder from its triggering event. For a triggering
 * opphold the value comes from that opphold's DRGGrupperingAlder. For a triggering særtjeneste it
 * comes from the DRG result of the episode the særtjeneste is linked to. That episode is found
 * through a lookup built from the episodes that carry særtjeneste couplings.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using Konfigurasjon = SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SYLAVEL.Regler
{
    public class TjenesteforløpTFGGrupperingAlder : RegelBase, IRegelTjenesteForløpKonstruksjon
    {
        public Guid Id => new Guid("A1FBF8B5-058F-45D8-AC5A-7B15E4E6246B");

        public string Beskrivelse => "Regel for beregning av tjenesteforløpets alder målt i dager til bruk ved TFG-gruppering";

        public DateTime GyldigFraDato => new DateTime(2020, 1, 1);

        public DateTime GyldigTilDato => new DateTime(2099, 12, 31);

        public TjenesteforløpTFGGrupperingAlder() : base()
        {

        }

        public TjenesteforløpTFGGrupperingAlder(int sekvensNummer) : base(sekvensNummer)
        {

        }
        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, List<Særtjeneste> særtjenester, List<Tjenesteforløp> tjenesteforløpListe, List<TjenesteforløpPasientKobling> totalListe, Konfigurasjon.Konfigurasjon konfigurasjon, ILogger logger)
        {
            // Only episodes with EpisodeSærtjenesteKoblinger are indexed. ToDictionary throws if
            // two of them share an Id.
            var episoderGruppertPåId = episoder.Where(x => x.EpisodeSærtjenesteKoblinger != null)
                                .ToDictionary(x => x.Id, v => v);

            var koblingsDictionaryForSærstjenester =
                    SærtjenesteEpisodeHolder.LageKoblingsDictionary(episoderGruppertPåId);

            foreach (var tjenesteforløp in tjenesteforløpListe)
            {
                // Stays 0 when there is no triggering event or the særtjeneste has no linked
                // episode. An unmatched opphold id yields null through the null-conditional access
                // instead.
                tjenesteforløp.TFGGrupperingAlder = 0;

                if (tjenesteforløp.IdUtløsendeOpphold.HasValue)
                {
                    tjenesteforløp.TFGGrupperingAlder = tjenesteforløp.Opphold.FirstOrDefault(x => x.Id == tjenesteforløp.IdUtløsendeOpphold)?.DRGGrupperingAlder;
                }
                else if (tjenesteforløp.IdUtløsendeSærtjeneste.HasValue)
                {
                    var utløsendeSærtjeneste = tjenesteforløp.Særtjenester.FirstOrDefault(x => x.Id == tjenesteforløp.IdUtløsendeSærtjeneste);

                    if (utløsendeSærtjeneste != null &&
                        koblingsDictionaryForSærstjenester.TryGetValue(utløsendeSærtjeneste.Id, out var episode))
                    {
                        // The indexer throws if the linked EpisodeId is not among the indexed
                        // episodes.
                        var episodePåSærtjeneste = episoderGruppertPåId[episode.EpisodeId];

                        tjenesteforløp.TFGGrupperingAlder = episodePåSærtjeneste?.Resultat.DRGGrupperingAlder;
                    }
                }
            }

            episoderGruppertPåId.Clear();
            koblingsDictionaryForSærstjenester.Clear();
        }
    }
}
