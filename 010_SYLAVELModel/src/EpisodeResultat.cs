/*
 * Holds per-episode results worked out during processing: values prepared for DRG grouping, yes/no
 * flags used when building and describing stays, length-of-stay measures in several units, the
 * specialisation kind and the DRG calculation outcome. It refers to its episode only through
 * Episode_Id, not by holding the episode object.
 */
using System;
using SYLAVEL.Model.Konfigurasjon;


namespace SYLAVEL.Model
{
    /// <summary>
    /// Prosesserte og flettede data på Episode-nivå som kan gjelde for alle type tilstander og prosedyrer oppført i ett episode, for eksempel hvorvidt episoden inneholder en utførte laboratorieundersøkelse.
    /// </summary>
    public class EpisodeResultat
    {
        public long Episode_Id { get; set; }

        public int? DRGGrupperingAlder { get; set; }

        /// <summary>
        /// Holds a text code; Konstanter defines "H", "E" and "R" for living, dead and transferred.
        /// </summary>
        public string DRGGrupperingAvslutningsmåte { get; set; }

        public int? DRGGrupperingVarighet { get; set; }

        public bool ErLaboratorietjeneste { get; set; }

        public bool ErDominantForOppholdsbeskrivelse { get; set; }

        public bool ErGyldigForOppholdskonstruksjon { get; set; }

        public bool ErGyldigForOppholdsbeskrivelse { get; set; }

        public bool ErGyldigTelemedisinskHelsehjelp { get; set; }

        public bool ErIndirekteHelsehjelp { get; set; }

        public bool ErPasientBosattINorge { get; set; }

        public bool ErPHVEllerTSB { get; set; }

        public bool ErSærfinansiert { get; set; }

        public bool ErUtførtAvISFGodkjentAvdeling { get; set; }

        public bool ErDødVedAnkomst { get; set; }

        public bool ErGyldigForOpprettelseAvSærtjeneste { get; set; }

        public bool ErIkkeReellPasientkontakt { get; set; }

        public DateTime? FørsteUtskrivningsklartidspunkt { get; set; }

        /// <summary>
        /// Three separate length-of-stay measures, one decimal and two whole numbers, all null
        /// until computed.
        /// </summary>
        public decimal? LOS24Timersperioder { get; set; }

        public int? LOSDøgnskiller { get; set; }

        public int? LOSDager { get; set; }

        public bool InneholderHjemmebasertPeriotonealdialyse { get; set; }
        public bool InneholderPasientadministrertLegemiddelbehandling { get; set; }

        /// <summary>
        /// Stays at 0 until set; the named values are 1 and 2.
        /// </summary>
        public Enums.EpisodeSpesialisering Spesialisering { get; set; }

        public DRGBeregningResultat DRGBeregningResultat { get; set; }

        public bool ErSamarbeidsaktivitet { get; set; }

        public bool ErLysbehandling { get; set; }

        protected EpisodeResultat()
        {
        }

        /// <summary>
        /// Every flag starts false except ErUtførtAvISFGodkjentAvdeling, which starts true, so an
        /// episode counts as done by an approved department unless a later step clears it.
        /// </summary>
        public EpisodeResultat(long episodeId)
        {
            Episode_Id = episodeId;
            ErUtførtAvISFGodkjentAvdeling = true;
        }
    }
}
