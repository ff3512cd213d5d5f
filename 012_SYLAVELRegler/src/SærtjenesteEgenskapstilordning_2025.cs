/*
 * Copies properties from linked episodes onto existing special services. Episodes that carry link
 * lists are indexed by Id. SærtjenesteEpisodeHolder.LageKoblingsDictionary turns that index into a
 * map from special-service Id to a holder that names an episode. Each special service found in the
 * map gets its STG and period type from the configuration, and its reporting unit, residency,
 * municipality and trigger date from the episode. It also gets an ISF-validity flag and a period
 * number and date range from SærtjenesteUtil. Special services with no link are left unchanged.
 */
namespace SYLAVEL.Regler
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using SYLAVEL.Logg;
    using SYLAVEL.Model;

    public class SærtjenesteEgenskapstilordning_2025 : RegelBase, IRegelSærtjeneste
    {
        public Guid Id => new Guid("03765E4C-D6D8-4B21-9047-286588B0264D");
        public string Beskrivelse => "Regel for egenskapstilordning til Særtjenester";

        public DateTime GyldigFraDato => new DateTime(2025, 1, 1);
        public DateTime GyldigTilDato => new DateTime(2099, 12, 31);

        public SærtjenesteEgenskapstilordning_2025() : base() { }
        public SærtjenesteEgenskapstilordning_2025(int sekvensnummer) : base(sekvensnummer) { }

        public void Utfør(List<Episode> episoder, List<Særtjeneste> særtjenester, List<Opphold> opphold, Model.Konfigurasjon.Konfigurasjon konfigurasjon, ILogger logger)
        {
            // ToDictionary throws on duplicate keys, so each episode that has links must have a
            // unique Id.
            var episodeDictionary = episoder
                .Where(x => x.EpisodeSærtjenesteKoblinger != null)
                .ToDictionary(x => x.Id, x => x);

            var særtjenesteTilEpisodeKoblinger = SærtjenesteEpisodeHolder.LageKoblingsDictionary(episodeDictionary);

            foreach (var særtjeneste in særtjenester)
            {
                if (særtjenesteTilEpisodeKoblinger.TryGetValue(særtjeneste.Id, out var koblingsHolder))
                {
                    // The indexer throws KeyNotFoundException if the holder names an episode that
                    // is not in episodeDictionary.
                    var episode = episodeDictionary[koblingsHolder.EpisodeId];

                    if (episode != null)
                    {
                        // The STG already on the special service supplies only the code. It is
                        // then replaced by the configured STG looked up from that code, which also
                        // provides the period type.
                        var tilvisningsSTG = konfigurasjon.Brukerkonfigurasjon.FinnSTG(særtjeneste.STG.STGKode);

                        if (tilvisningsSTG == null)
                        {
                            logger.Info($"Finner ikke STG kode: {særtjeneste.STG.STGKode} - Episode: {episode.EpisodeId} ");
                            continue;
                        }

                        // A missing STG is logged and the special service is skipped.
                        særtjeneste.STG = tilvisningsSTG;
                        særtjeneste.Periodetype = tilvisningsSTG.Periode;

                        særtjeneste.Rapporteringsenhet = episode.Rapporteringsenhet;

                        særtjeneste.ErPasientBosattINorge = episode.Resultat.ErPasientBosattINorge;
                        særtjeneste.Kommunenummer = episode.FolkeregistrertKommune;

                        // Dato for opprettelse av Trigger
                        særtjeneste.TriggerDato = episode.UtDatoTid;

                        // Enheten må anses som gyldig ved Debitor = 70
                        if (episode.Debitor == 70)
                        {
                            // This rule only ever sets ErGyldigEnhetForISF to true and never
                            // clears it, so either debitor 70 or a listed reporting unit is
                            // enough.
                            særtjeneste.ErGyldigEnhetForISF = true;
                        }

                        // Enheten er gyldig for ISF dersom rapporteringsenheten finnes blant enhet- og DRG-kombinasjonene
                        var gyldigeEnheter = konfigurasjon.Brukerkonfigurasjon.EnhetOgDRGKombinasjoner.Where(e => e.Organisasjonsnummer == episode.Rapporteringsenhet.Rapporteringsenhetsnummer).ToList();
                        // gyldigeEnheter is already filtered on the same organisation number, so
                        // this Any is true exactly when that list is non-empty.
                        var rapporteringsenhetIListen = gyldigeEnheter.Any(p => p.Organisasjonsnummer == episode.Rapporteringsenhet.Rapporteringsenhetsnummer);

                        if (rapporteringsenhetIListen)
                        {
                            særtjeneste.ErGyldigEnhetForISF = true;
                        }

                        // Beregning av periodenummer, periodefra og tilDato på bakgrunn av periodetype, inn dato og oppgjørsdato
                        var datoSomOppgjørSkjerPå = episode.UtDatoTid.HasValue ? episode.UtDatoTid.Value : episode.InnDatoTid;
                        særtjeneste.Periodenummer = SærtjenesteUtil.FinnSærtjenestePeriode(episode.InnDatoTid, datoSomOppgjørSkjerPå, særtjeneste.Periodetype);
                        særtjeneste.PeriodeFraDato = SærtjenesteUtil.FinnSærtjenesteFraDato(episode.InnDatoTid, datoSomOppgjørSkjerPå, særtjeneste.Periodetype);
                        særtjeneste.PeriodeTilDato = SærtjenesteUtil.FinnSærtjenesteTilDato(episode.InnDatoTid, datoSomOppgjørSkjerPå, særtjeneste.Periodetype);
                    }
                }
            }

            episodeDictionary.Clear();
            særtjenesteTilEpisodeKoblinger.Clear();
        }
    }
}
