/*
 * Completes each special service that is linked to an episode, for 2020 through 2024. Utfør
 * indexes the episodes that have service links by Id, and builds a link dictionary keyed by
 * service Id that names each service's episode. For each linked service it swaps in the configured
 * STG and copies reporting unit, residence flag, municipality and out date from the episode. It
 * then computes the period number and its from and to dates from the STG's period type. Services
 * without a link are left untouched, and services whose STG code is not configured are logged and
 * skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRG;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using SYLAVEL.Logg;

namespace SYLAVEL.Regler
{
    public class SærtjenesteEgenskapstilordning_2020 : RegelBase, IRegelSærtjeneste
    {
        #region IRegelSærtjeneste Members

        public Guid Id
        {
            get
            {
                return new Guid("87443F77-A764-4C42-87D3-A1FD908CC6E6");
            }
        }

        public string Beskrivelse
        {
            get
            {
                return "Regel for egenskapstilordning til Særtjenester";
            }
        }

        public DateTime GyldigFraDato
        {
            get
            {
                return new DateTime(2020, 1, 1);
            }
        }

        public DateTime GyldigTilDato
        {
            get
            {
                return new DateTime(2024, 12, 31);
            }
        }

        public SærtjenesteEgenskapstilordning_2020() : base() { }
        public SærtjenesteEgenskapstilordning_2020(int sekvensnummer) : base(sekvensnummer) { }

        #endregion IRegelSærtjeneste Members

        #region IRegelSærtjeneste Members

        public void Utfør(List<Episode> episoder, List<Særtjeneste> særtjenester, List<Opphold> opphold, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // ToDictionary throws if two linked episodes share an Id.
            Dictionary<long, Episode> episodeDict = episoder.Where(x => x.EpisodeSærtjenesteKoblinger != null).ToDictionary(x => x.Id, x => x);

            Dictionary<long, SærtjenesteEpisodeHolder> episodeKoblingDict = SærtjenesteEpisodeHolder.LageKoblingsDictionary(episodeDict);

            //Beregn for hver særtjeneste
            foreach (Særtjeneste særtjeneste in særtjenester)
            {
                SærtjenesteEpisodeHolder koblingsHolder;

                //Bruk episodedatoen i særtjenesteklassen som hjelper i periodeberegningen
                if(episodeKoblingDict.TryGetValue(særtjeneste.Id, out koblingsHolder))
                {
                    // The indexer throws if the holder's EpisodeId is not among the episodes kept
                    // above.
                    Episode episodeForKobling = episodeDict[koblingsHolder.EpisodeId];

                    if (episodeForKobling == null)
                        continue;

                    // Replaces the service's STG with the configured one; when it is not found,
                    // a log line is written and the service is skipped.
                    STG stg = konfigurasjon.Brukerkonfigurasjon.FinnSTG(særtjeneste.STG.STGKode);

                    if (stg == null)
                    {
                        logger.Info("Finner ikke STG kode: " + særtjeneste.STG.STGKode + " - Episode: " + episodeForKobling.EpisodeId + " ");
                        continue;
                    }

                    //Hent puljen
                    særtjeneste.STG = stg;

                    //Videre i beregning
                    særtjeneste.Periodetype = stg.Periode;
                    særtjeneste.Rapporteringsenhet = episodeForKobling.Rapporteringsenhet;
                    særtjeneste.ErPasientBosattINorge = episodeForKobling.Resultat.ErPasientBosattINorge;

                    særtjeneste.Kommunenummer = episodeForKobling.FolkeregistrertKommune;
                    // TriggerDato is null when the episode has no out date.
                    særtjeneste.TriggerDato = episodeForKobling.UtDatoTid; //Som standard en verdi

                    // This takes the out date when present and otherwise the in date. Example: an
                    // episode still open uses its in date for both date arguments below.
                    DateTime koblingsdato = episodeForKobling.UtDatoTid != null ? (DateTime)episodeForKobling.UtDatoTid : episodeForKobling.InnDatoTid;

                    // Periodetype must be set from the STG before these three calls, which all
                    // take the same in date, link date and period type.
                    særtjeneste.Periodenummer = SærtjenesteUtil.FinnSærtjenestePeriode(episodeForKobling.InnDatoTid, koblingsdato, særtjeneste.Periodetype);
                    særtjeneste.PeriodeFraDato = SærtjenesteUtil.FinnSærtjenesteFraDato(episodeForKobling.InnDatoTid, koblingsdato, særtjeneste.Periodetype);
                    særtjeneste.PeriodeTilDato = SærtjenesteUtil.FinnSærtjenesteTilDato(episodeForKobling.InnDatoTid, koblingsdato, særtjeneste.Periodetype);
                }
            }

            // Both lookup dictionaries are local and are emptied once every service is handled.
            episodeDict.Clear();
            episodeKoblingDict.Clear();
        }
        #endregion IRegelSærtjeneste Members
    }
}
