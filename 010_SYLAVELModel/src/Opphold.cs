/*
 * Models one stay assembled from episodes. LeggTilEpisode and FjernEpisode keep Episoder, the two
 * kind counters, InnDatoTid, UtDatoTid and EpisodeKoblinger in step, so adding to or removing from
 * Episoder directly would leave the others stale. The in time is the earliest episode start, and
 * the out time stays open while any department-stay episode is open. The constructor gives every
 * list except Tilstander and DRGGrupperingProsedyrekodeListe an empty instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Model;
using static SYLAVEL.Model.Enums;
using System.ComponentModel.DataAnnotations.Schema;

namespace SYLAVEL.Model
{
    public class Opphold : OppholdSærtjenesteBase
    {
        /// <summary>
        /// The base constructor runs first and takes Id from the counter shared with Særtjeneste;
        /// new OppholdPoeng() then advances the separate OppholdPoeng counter.
        /// </summary>
        public Opphold()
        {
            Episoder = new List<Episode>();
            Poeng = new OppholdPoeng();
            Helsepersoner = new List<Helseperson>();
            Takster = new List<Takst>();
            UnikeLegekontaktDRGKoder = new List<UnikLegekontaktDRGKode>();
            // Starts at MaxValue so the first LeggTilEpisode always lowers it to that episode's
            // InnDatoTid.
            InnDatoTid = DateTime.MaxValue;
            EpisodeKoblinger = new List<EpisodeOppholdKobling>();
            DRGGrupperingDiagnosekodeListe = new List<DiagnosePar>();
            OppholdSærtjenesteTjenesteforløpKoblinger = new List<OppholdSærtjenesteTjenesteforløpKobling>();
            Prosedyrer = new List<Prosedyre>();
        }

        public int AntallAvdelingsopphold { get; set; }
        public int AntallKontakter { get; set; }
        public DateTime InnDatoTid { get; set; }
        public System.Nullable<DateTime> UtDatoTid { get; set; }
        public int? DRGGrupperingAlder { get; set; }
        public string DRGGrupperingAvslutningsmåte { get; set; }
        public int? DRGGrupperingVarighet { get; set; }
        public bool ErLaboratorietjeneste { get; set; }
        public bool ErPHVEllerTSB { get; set; }
        public bool ErSærfinansiert { get; set; }
        public bool ErUnntaksbehandlet { get; set; }
        public bool ErUtførtAvISFGodkjentAvdeling { get; set; }
        public DateTime? FørsteUtskrivningsklartidspunkt { get; set; }
        public string Kommunenummer { get; set; }
        public int? LOSDøgnskillerForPoengberegning { get; set; }
        public decimal? LOS24TimersperioderForPoengberegning { get; set; }
        public int Omsorgsnivå { get; set; }
        public int? TilSted { get; set; }
        public int Debitor { get; set; }

        public Episode FørsteTellendeEpisode { get; set; }
        public Episode SisteTellendeEpisode { get; set; }
        public Episode Hovedepisode { get; set; }
        public DRGBeregningResultat DRGBeregningResultat { get; set; }
        public OppholdPoeng Poeng { get; set; }
        public Pasient Pasient { get; set; }
        public Rapporteringsenhet Rapporteringsenhet { get; set; }

        public List<Episode> Episoder { get; set; }
        public List<EpisodeOppholdKobling> EpisodeKoblinger { get; set; }
        public List<Helseperson> Helsepersoner { get; set; }
        public List<Takst> Takster { get; set; }
        public List<Tilstand> Tilstander { get; set; }
        public List<Prosedyre> Prosedyrer { get; set; }
        public List<UnikLegekontaktDRGKode> UnikeLegekontaktDRGKoder { get; set; }
        public string DRGGrupperingDiagnosekodeListeStreng { get; set; }
        public string DRGGrupperingProsedyrekodeListeStreng { get; set; }
        public List<DiagnosePar> DRGGrupperingDiagnosekodeListe { get; set; }
        public List<string> DRGGrupperingProsedyrekodeListe { get; set; }
        [NotMapped]
        public long? TjenesteforløpId { get; set; }
        public int? InnmåteHastegrad { get; set; }
        public int? Aktivitetssted { get; set; }
        public string EOCRegler { get; set; }
        public int? Kontakttype { get; set; }
        public List<OppholdSærtjenesteTjenesteforløpKobling> OppholdSærtjenesteTjenesteforløpKoblinger { get; set; }

        /// <summary>
        /// Updates the derived fields incrementally: InnDatoTid only moves earlier, each counter
        /// rises by at most one, and UtDatoTid is recomputed over the whole list. Example: adding
        /// episodes starting 08:00 and then 06:00 leaves InnDatoTid at 06:00.
        /// </summary>
        public void LeggTilEpisode(Episode episode)
        {
            Episoder.Add(episode);
            if (episode.InnDatoTid < InnDatoTid)
                InnDatoTid = episode.InnDatoTid;

            // An episode whose Spesialisering is neither Avdelingsopphold nor Kontakt changes
            // neither counter.
            AntallAvdelingsopphold += episode.Resultat.Spesialisering == EpisodeSpesialisering.Avdelingsopphold ? 1 : 0;
            AntallKontakter += episode.Resultat.Spesialisering == EpisodeSpesialisering.Kontakt ? 1 : 0;

            BeregnOppholdetsUttidspunkt();

            EpisodeKoblinger.Add(new EpisodeOppholdKobling(episode.Id));
        }

        public void FjernEpisode(Episode episode)
        {
            Episoder.Remove(episode);
            AntallAvdelingsopphold -= episode.Resultat.Spesialisering == EpisodeSpesialisering.Avdelingsopphold ? 1 : 0;
            AntallKontakter -= episode.Resultat.Spesialisering == EpisodeSpesialisering.Kontakt ? 1 : 0;
            // Recomputed from the remaining episodes because the removed one may have been the
            // earliest.
            BeregnOppholdetsInnDatoTid();
            BeregnOppholdetsUttidspunkt();
            // Only the first link carrying this episode's Id is removed; if none matches,
            // FirstOrDefault yields null and the list is unchanged.
            EpisodeKoblinger.Remove(EpisodeKoblinger.FirstOrDefault(x => x.Episode_Id == episode.Id));
        }

        /// <summary>
        /// UtDatoTid is null while any Avdelingsopphold episode lacks an out time; otherwise it is
        /// the latest out time over all episodes, and Max skips null values. Example: a Kontakt
        /// with no out time plus a department stay ending 14:00 gives 14:00, but an open department
        /// stay gives null.
        /// </summary>
        private void BeregnOppholdetsUttidspunkt()
        {
            if (Episoder.Where(p => p.Resultat.Spesialisering == EpisodeSpesialisering.Avdelingsopphold).Any(r => r.UtDatoTid == null))
            {
                UtDatoTid = null;
            }
            else if (Episoder.Count > 0)
            {
                // Reached only when Episoder is non-empty, so after the last episode is removed
                // UtDatoTid keeps its previous value.
                UtDatoTid = Episoder.Max(p => p.UtDatoTid);
            }
        }

        /// <summary>
        /// With an empty list InnDatoTid keeps its last value instead of returning to MaxValue, so
        /// a later LeggTilEpisode can only replace it with an earlier start.
        /// </summary>
        private void BeregnOppholdetsInnDatoTid()
        {
            if (Episoder.Count > 0)
            {
                InnDatoTid = Episoder.Min(p => p.InnDatoTid);
            }
        }
    }
}
