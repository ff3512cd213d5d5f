/*
 * Holds one calculated episode as a row for the episode result file. All properties are plain
 * values set by the caller. SomCsv turns them into a single semicolon-separated line whose column
 * order is fixed by that method and follows the declaration order.
 */
using System;
using static SYLAVEL.Model.Enums;

namespace SYLAVEL.ForNPRMelding
{
    public class ResultatForEpisodeFil
    {
        public long EpisodeId { get; set; }

        public string Pasientnummer { get; set; }

        public string MeldingEpisodeId { get; set; }

        public string EpisodeDRGKode { get; set; }

        public string EpisodeDRGNavn { get; set; }

        public int OppholdId { get; set; }

        public int? DRGGrupperingAlder { get; set; }
        public string DRGGrupperingAvslutningsmåte { get; set; }

        public int? DRGGrupperingVarighet { get; set; }

        /// <summary>
        /// The Er* and Inneholder* flags are strings, so they are written to the file exactly as
        /// set.
        /// </summary>
        public string ErLaboratorietjeneste { get; set; }

        public string ErDominantForOppholdsbeskrivelse { get; set; }

        public string ErGyldigForOppholdskonstruksjon { get; set; }

        public string ErGyldigForOppholdsbeskrivelse { get; set; }
        
        public string ErGyldigTelemedisinskHelsehjelp { get; set; }

        public string ErIndirekteHelsehjelp { get; set; }

        public string ErPasientBosattINorge { get; set; }

        public string ErPHVEllerTSB { get; set; }

        public string ErSærfinansiert { get; set; }

        public string ErUtførtAvISFGodkjentAvdeling { get; set; }

        public string ErDødVedAnkomst { get; set; }

        public string ErIkkeReellPasientkontakt { get; set; }

        /// <summary>
        /// A null nullable value becomes an empty column. A set date is printed in the current
        /// culture's default format, so the text depends on the machine's locale.
        /// </summary>
        public DateTime? FørsteUtskrivningsklartidspunkt { get; set; }

        public decimal? LOS24Timersperioder { get; set; }

        public int? LOSDøgnskiller { get; set; }

        public int? LOSDager { get; set; }
        
        public string InneholderHjemmebasertPeriotonealdialyse { get; set; }

        public string InneholderPasientadministrertLegemiddelbehandling { get; set; }

        /// <summary>
        /// Written by its enum name through ToString; a numeric value with no defined name appears
        /// as the number.
        /// </summary>
        public EpisodeSpesialisering Spesialisering { get; set; }

        /// <summary>
        /// Builds 28 columns joined by 27 semicolons, with no header, quoting or line ending, and
        /// concatenates the values as they are. For example, EpisodeId 7, Pasientnummer "P1" and
        /// DRGGrupperingAlder null give a line starting "7;P1;", with an empty column where the age
        /// would go.
        /// </summary>
        public string SomCsv()
        {
            return EpisodeId + ";" +
                   Pasientnummer + ";" +
                   MeldingEpisodeId + ";" +
                   EpisodeDRGKode + ";" +
                   EpisodeDRGNavn + ";" +
                   OppholdId + ";" +
                   DRGGrupperingAlder + ";" +
                   DRGGrupperingAvslutningsmåte + ";" +
                   DRGGrupperingVarighet + ";" +
                   ErLaboratorietjeneste + ";" +
                   ErDominantForOppholdsbeskrivelse + ";" +
                   ErGyldigForOppholdskonstruksjon + ";" +
                   ErGyldigForOppholdsbeskrivelse + ";" +
                   ErGyldigTelemedisinskHelsehjelp + ";" +
                   ErIndirekteHelsehjelp + ";" +
                   ErPasientBosattINorge + ";" +
                   ErPHVEllerTSB + ";" +
                   ErSærfinansiert + ";" +
                   ErUtførtAvISFGodkjentAvdeling + ";" +
                   ErDødVedAnkomst + ";" +
                   ErIkkeReellPasientkontakt + ";" +
                   FørsteUtskrivningsklartidspunkt + ";" +
                   LOS24Timersperioder + ";" +
                   LOSDøgnskiller + ";" +
                   LOSDager + ";" +
                   InneholderHjemmebasertPeriotonealdialyse + ";" +
                   InneholderPasientadministrertLegemiddelbehandling + ";" +
                   Spesialisering;
        }
    }
}
