namespace SYLAVEL.Model
{
    public class Enums
    {
        /// <summary>
        /// The values are 1 and 2 so that 0, the default, matches neither specialisation.
        /// </summary>
        public enum EpisodeSpesialisering
        {
            Avdelingsopphold = 1,
            Kontakt = 2
        }

        /// <summary>
        /// Angir hvilken type som er tidligere lagret til filaksessen og som skal hentes opp og grupperes
        /// </summary>
        public enum DrgBeregningFilaksessFiltype
        {
            Episode = 0,
            Opphold = 1,
            Særtjeneste = 2,
            Tjenesteforløp = 3
        }

        public enum SærtjenesteType
        {
            PasientadministrertLegemiddelbehandling = 1,
            HjemmebasertDialyse = 2,
            SpesielleTeamtjenesteTilbud = 3,
            NettbaserteTjenestetilbud = 4,
            Legemiddelbehandling = 5,
            MedisinskeKvalitetsregistre = 6,
            Samarbeidsaktiviteter = 7,
            Lysbehandling = 8
        }

        /// <summary>
        /// The numbers have gaps because they follow the external code list. Each yearly variant
        /// keeps earlier numbers unchanged, so a stored value means the same in every variant.
        /// </summary>
        public enum UtførendeHelsepersonell
        {
            Lege = 1,
            Sykepleier = 2,
            Pedagog = 3,
            Psykolog = 4,
            Sosionom = 5,
            Barnevernspedagog = 6,
            Vernepleier = 7,
            Jordmor = 8,
            Audiograf = 11,
            Ergoterapeut = 13,
            Fysioterapeut = 14,
            Klinisk_ernæringsfysiolog = 15,
            Tannlege = 17,
            Ortoptist = 18,
            Klinisk_farmasøyt = 20,
            Genetiker = 22,
            Logoped = 23,
            Optiker = 25,
            Stråleterapeut = 29,
        }

        /// <summary>
        /// Same as the base list, with 31 added.
        /// </summary>
        public enum UtførendeHelsepersonell_2023
        {
            Lege = 1,
            Sykepleier = 2,
            Pedagog = 3,
            Psykolog = 4,
            Sosionom = 5,
            Barnevernspedagog = 6,
            Vernepleier = 7,
            Jordmor = 8,
            Audiograf = 11,
            Ergoterapeut = 13,
            Fysioterapeut = 14,
            Klinisk_ernæringsfysiolog = 15,
            Tannlege = 17,
            Ortoptist = 18,
            Klinisk_farmasøyt = 20,
            Genetiker = 22,
            Logoped = 23,
            Optiker = 25,
            Stråleterapeut = 29,
            Medisinstudent_med_lisens = 31
        }

        /// <summary>
        /// Fills the gaps in the earlier lists and adds codes up to 43. Existing numbers are
        /// unchanged.
        /// </summary>
        public enum UtførendeHelsepersonell_2024
        {
            Lege = 1,
            Sykepleier = 2,
            Pedagog = 3,
            Psykolog = 4,
            Sosionom = 5,
            Barnevernspedagog = 6,
            Vernepleier = 7,
            Jordmor = 8,
            Audiograf = 11,
            Bioingeniør = 12,
            Ergoterapeut = 13,
            Fysioterapeut = 14,
            Klinisk_ernæringsfysiolog = 15,
            Radiograf = 16,
            Tannlege = 17,
            Ortoptist = 18,
            Ortopediingeniør = 19,
            Klinisk_farmasøyt = 20,
            Fotterapeut = 21,
            Genetiker = 22,
            Logoped = 23,
            Perfusjonist = 24,
            Optiker = 25,
            Audiofysiker = 26,
            Kiropraktor = 27,
            Helsesykepleier = 28,
            Stråleterapeut = 29,
            Tannpleier = 30,
            Medisinstudent_med_lisens = 31,
            Ambulansearbeider = 32,
            Paramedisiner = 33,
            Helsefagarbeider = 34,
            Hjelpepleier = 35,
            Omsorgsarbeider = 36,
            Tanntekniker = 37,
            Tannhelsesekretær = 38,
            Helsesekretær = 39,
            Apotektekniker = 40,
            Manuellterapeut = 41,
            Naprapat = 42,
            Osteopat = 43,
        }

        /// <summary>
        /// Styrer hvorvidt en episode som omhandler en bestemt type av tjenester skal inkludere flere av de organisatoriske nivåene når det bestemmes om dette er et Opphold
        /// </summary>
        public enum OrganisatoriskNivå
        {
            /// <summary>
            /// Ved beregning av DRG til konstruerte oppholdsvindu og -forløp og enkeltepisoder lagt inn manuelt: Sjekk kun at alle episoder av en type omsorgsnivå/behandlingstype har samme Rapporteringsforetak
            /// </summary>
            SammeRapporteringsenhet,
            /// <summary>
            /// Ved beregning av DRG til konstruerte oppholdsvindu og -forløp og enkeltepisoder lagt inn manuelt: Sjekk kun at alle episoder av en type omsorgsnivå/behandlingstype har samme Virksomhet (organisasjonsnummer)
            /// </summary>
            SammeForetak,
            /// <summary>
            /// Ved beregning av DRG til konstruerte oppholdsvindu og -forløp og enkeltepisoder lagt inn manuelt: Ikke sjekk hvem som har lagt episodene inn
            /// </summary>
            Uavhengig
        }
    }
}
