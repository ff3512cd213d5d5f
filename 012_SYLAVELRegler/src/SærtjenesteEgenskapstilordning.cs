/*
 * Fills in each linked special service's attributes from its episode and from the user
 * configuration. These are the full STG record for its code, the period type, reporting unit,
 * residence flag, municipality, trigger date, and the period number and bounds. Services are
 * matched to episodes through the link dictionary built by SærtjenesteEpisodeHolder, and only
 * episodes that have a link list take part. Services without a link, or whose STG code is not
 * found, are left unchanged.
 */
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using SYLAVEL.Logg;
using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Regler;
namespace SYLAVEL.Regler {
    public class SærtjenesteEgenskapstilordning : RegelBase, IRegelSærtjeneste
    {
        public Guid Id
        {
            get { return new Guid("9A94B6F3-5EA3-49D8-A1FC-96A82C0D66C8"); }
        }

        public string Beskrivelse
        {
            get { return "Regel for egenskapstilordning til Særtjenester"; }
        }

        public DateTime GyldigFraDato
        {
            get { return new DateTime(2014, 01, 01); }
        }

        public DateTime GyldigTilDato
        {
            get { return new DateTime(2019, 12, 31); }
        }

        #region Constructors

        public SærtjenesteEgenskapstilordning()
        { }

        public SærtjenesteEgenskapstilordning(int sekvensnummer)
            : base(sekvensnummer)
        { }

        #endregion 

        public void Utfør(List<Episode> episoder, List<Model.Særtjeneste> særtjenester, List<Opphold> opphold, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // ToDictionary throws on two episodes with the same Id, so episode ids must be unique
            // within the list.
            var episoderDict = episoder.Where(x => x.EpisodeSærtjenesteKoblinger != null).ToDictionary(x => x.Id, x => x);

            Dictionary<long, SærtjenesteEpisodeHolder> koblingMap = SærtjenesteEpisodeHolder.LageKoblingsDictionary(episoderDict);

            foreach (var særtjeneste in særtjenester)
            {
                SærtjenesteEpisodeHolder koblet;

                if (koblingMap.TryGetValue(særtjeneste.Id, out koblet))
                {
                    Episode episode = episoderDict[koblet.EpisodeId];
                    if (episode == null) continue;

                    // A missing STG code is logged and the special service is skipped.
                    STG stg = konfigurasjon.Brukerkonfigurasjon.FinnSTG(særtjeneste.STG.STGKode);
                    if (stg == null)
                    {
                        logger.Info("Finner ikke STG kode: " + særtjeneste.STG.STGKode + " - Episode: " + episode.EpisodeId + " ");
                        continue;
                    }

                    // The configured STG record replaces the one the service carried, so its group
                    // code, period and basis points become available to the counting and points
                    // rules.
                    særtjeneste.STG = stg;
                    særtjeneste.Periodetype = stg.Periode;

                    særtjeneste.Rapporteringsenhet = episode.Rapporteringsenhet;
                    særtjeneste.ErPasientBosattINorge = episode.Resultat.ErPasientBosattINorge;
                    særtjeneste.Kommunenummer = episode.FolkeregistrertKommune;

                    //Satt til UtDatoTid med fallback til InnDatoTid for å få med epi-tjen på korridorepisoder med ingen utDatoTid
                    særtjeneste.TriggerDato = episode.UtDatoTid;
                    // Example: a corridor episode with InnDatoTid 05.03.2018 and no UtDatoTid uses
                    // 05.03.2018 as the end date for the period calculation, while TriggerDato is
                    // still set from the missing UtDatoTid.
                    DateTime dato = episode.UtDatoTid.HasValue ? episode.UtDatoTid.Value : episode.InnDatoTid;
                    // Period number and its from and to dates all come from the same in-date, end
                    // date and period type, so they describe one period.
                    særtjeneste.Periodenummer = SærtjenesteUtil.FinnSærtjenestePeriode(episode.InnDatoTid, dato, særtjeneste.Periodetype);
                    særtjeneste.PeriodeFraDato = SærtjenesteUtil.FinnSærtjenesteFraDato(episode.InnDatoTid, dato, særtjeneste.Periodetype);
                    særtjeneste.PeriodeTilDato = SærtjenesteUtil.FinnSærtjenesteTilDato(episode.InnDatoTid, dato, særtjeneste.Periodetype);
                }
            }

            episoderDict.Clear();
            koblingMap.Clear();
        }
    }
}
