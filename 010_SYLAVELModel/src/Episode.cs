using System;
using System.Collections.Generic;
using System.Xml.Linq;


namespace SYLAVEL.Model
{
    /// <summary>
    /// Reell kontakt mellom pasient og virksomhet med gitt start, innholdsklassifisering (omsorgsnivå) og avslutning. Episode starter alltid i en rapporteringsenhet, kan skifte til andre enheter og avsluttes i den opprinnelige enheten. Ved episodens start kan pasienten være helt ny, komme til ny virksomhet eller gå til en tidligere rapporteringsenhet hen. Omfang av episoden er uendret selv om virksomhet og/eller rapporteringsenhet skifter. Episoder gitt/formidlet av forskjellige rapporteringsenheter lagres som egne rader i rapporteringsdatabasen.
    /// </summary>
    public class Episode
    {
        /// <summary>
        /// Database key. Equality and hashing use only this key, not EpisodeId.
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// Pasientens alder i dager ved innleggelse
        /// </summary>
        public int? AlderIDager { get; set; }

        /// <summary>
        /// A UID that identifies the episode, for instance as id for Opphold in ISF-grouper. Different episode parts that together form an Opphold share the same EpisodeId.
        /// </summary>
        public string EpisodeId { get; set; }

        /// <summary>
        /// Egenskap ved episoden.
        /// | 1 | Ordninær (normal) debitor. Default. |
        /// | 2 | Pasienten dekker alle utgifter til behandlingen selv. Pasientbetaling / kasko |
        /// | 3 | Annet offentlig kostnadsbærende organ, som fylkeskommunen, FHI eller Nav. Når det gis kode 3 finansieres deler av oppholdet utenfor ISF |
        /// | 5 | Betalingsansvar overføres til skadevolder hvis sak behandles via pasient- og brukerrettighetsloven/pasientskadeerstatningsloven (kaskoordningen) |
        /// </summary>
        public int Debitor { get; set; }

        public string FolkeregistrertKommune { get; set; }

        /// <summary>
        /// Tidspunkt for innkomst.
        /// </summary>
        public DateTime InnDatoTid { get; set; }

        /// <summary>
        /// Tidspunkt for utreise.
        /// </summary>
        public DateTime? UtDatoTid { get; set; }

        /// <summary>
        /// Omsorgsnivå.
        /// | 1 | Døgnopphold. |
        /// | 2 | Dagbehandling. |
        /// | 3 | Polikliniske kontakter (Ambulant konsultasjon e. l.). For medisinsk genetikk og strålebehandling ta opp bare den første og siste polikliniske konsultasjon. |
        /// | 8 | Stråleterapi gitt hos pasient som er innlagt ved samme institusjon. |
        /// </summary>
        public int Omsorgsnivå { get; set; }

        /// <summary>
        /// Sted hvor pasienten skal oppholde seg når pasienten skrives ut fra sykehuset.
        /// | 1 | Vanlig bosted (også hjemme med hus, med leilighet, sivilt samboerskap, ekteskap eller tilsv. Også bolig med tilsyn kan bruke denne kode.) |
        /// | 3 | Ann. helseinstitusjon innenfor spes.hell. utenfor psyk.hell. |
        /// | 5 | Utlandet. |
        /// | 7 | Ann. somatisk avdeling ved egen helseinstitusjon. |
        /// | 8 | Annen psyk. avdeling ved egen helseinstitusjon. |
        /// | 10 | Pasienthotell |
        /// | 99 | Angitt gjennom rapportert orgnr. |
        /// </summary>
        public int? TilSted { get; set; }

        /// <summary>
        /// Pasientens skriftlige, umiddelbare tilstand ved innkomst. Brukes bare ved nyfødte. Normalt frisk =1, Angitt gjennom eget tall for sykdomsintensitet = 2 og Tilstand etter reanimasjon utført andre steder = 3.
        /// </summary>
        public int? Inntilstand { get; set; }

        /// <summary>
        /// Pasientens skriftlige, umiddelbare tilstand ved utskrivelsen. Som levende = 1, som død = 2 og begått selvmord = 3.
        /// </summary>
        public int? UtTilstand { get; set; }

        /// <summary>
        /// Kun for episoder med Omsorgsnivå = 1.
        /// </summary>
        public Avdelingsopphold Avdelingsopphold { get; set; }

        public Kontakt Kontakt { get; set; }

        public Pasient Pasient { get; set; }

        public Rapporteringsenhet Rapporteringsenhet { get; set; }

        /// <summary>
        /// Lagtilstander i episoden
        /// </summary>
        public List<Tilstand> Tilstander { get; set; }

        /// <summary>
        /// Prosedyrer i episoden
        /// </summary>
        public List<Prosedyre> Prosedyrer { get; set; }

        /// <summary>
        /// Avdelingene en episode er utført i
        /// </summary>
        public List<Enhet> Enheter { get; set; }

        /// <summary>
        /// Tidspunkter i episoden
        /// </summary>
        public List<Tidspunkt> Tidspunkter { get; set; }

        /// <summary>
        /// Resultater etter gruppering
        /// </summary>
        public EpisodeResultat Resultat { get; set; }

        /// <summary>
        /// Input til grouper
        /// </summary>
        public string DRGGrupperingDiagnosekodeListeStreng { get; set; }

        /// <summary>
        /// Input til grouper
        /// </summary>
        public string DRGGrupperingProsedyrekodeListeStreng { get; set; }

        /// <summary>
        /// Navigasjonsliste
        /// </summary>
        public List<EpisodeSærtjenesteKobling> EpisodeSærtjenesteKoblinger { get; set; }

        /// <summary>
        /// Pairs of diagnosis codes sent to the grouper. Konstanter.DiagnosekodeListeLengde gives
        /// 60 as the list length.
        /// </summary>
        public List<DiagnosePar> DRGGrupperingDiagnosekodeListe { get; set; }
        /// <summary>
        /// Skal ikke lagres til databasen, kun data fra databasen lagt inn her og som grouper tar imot
        /// </summary>
        public List<string> DRGGrupperingProsedyrekodeListe { get; set; }

        public int? InnmåteHastegrad { get; set; }


        public Episode()
        {
        }

        /// <summary>
        /// Two unsaved episodes both have Id 0 and therefore compare equal. Passing a non-Episode
        /// object throws InvalidCastException instead of returning false.
        /// </summary>
        public override bool Equals(object obj)
        {
            var compareAgainst = (Episode)obj;
            return compareAgainst != null && compareAgainst.Id == this.Id;
        }

        /// <summary>
        /// Must agree with Equals. Changing Id after an episode is put in a hash set or dictionary
        /// key makes it impossible to find.
        /// </summary>
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        /// <summary>
        /// The casts to object avoid calling this operator recursively. Two nulls compare equal,
        /// and a single null compares unequal.
        /// </summary>
        public static bool operator ==(Episode a, Episode b)
        {
            if ((object)a == (object)b)
            {
                return true; // two references to same object
            }
            if ((object)a == null || (object)b == null)
            {
                return false; // at least one is null, and they are not both null
            }
            return a.Id == b.Id;
        }

        public static bool operator !=(Episode a, Episode b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Opprette episode
        /// </summary>
        public Episode(XElement episode)
        {
            // episodeID, innDatoTid, komNrHjem, debitor and omsorgsniva are required. If any is
            // missing, .Value throws a NullReferenceException.
            EpisodeId = episode.Attribute("episodeID").Value;
            // DateTime.Parse uses the current culture, so dates in the XML must be in a format
            // that culture accepts.
            InnDatoTid = DateTime.Parse(episode.Attribute("innDatoTid").Value);
            UtDatoTid = XmlHelper.HarAttributtVerdi(episode, "utDatoTid") ? DateTime.Parse(episode.Attribute("utDatoTid").Value) : new DateTime?();

            FolkeregistrertKommune = episode.Attribute("komNrHjem").Value;
            AlderIDager = XmlHelper.HarAttributtVerdi(episode, "alderIDager") ? Convert.ToInt32(episode.Attribute("alderIDager").Value) : new int?();
            TilSted = XmlHelper.HarAttributtVerdi(episode, "tilSted") ? Convert.ToInt32(episode.Attribute("tilSted").Value) : new int?();
            UtTilstand = XmlHelper.HarAttributtVerdi(episode, "utTilstand") ? Convert.ToInt32(episode.Attribute("utTilstand").Value) : new int?();
            Debitor = Convert.ToInt32(episode.Attribute("debitor").Value);
            Omsorgsnivå = Convert.ToInt32(episode.Attribute("omsorgsniva").Value);
            Inntilstand = XmlHelper.HarAttributtVerdi(episode, "inntilstand") ? Convert.ToInt32(episode.Attribute("inntilstand").Value) : new int?();
        }


        /// <summary>
        /// Opprette episode
        /// </summary>
        public Episode(string rad)
        {
            // A semicolon-separated row read by fixed position. Columns 0 to 5 and 13 are not read
            // here. A row with fewer than 17 fields throws IndexOutOfRangeException.
            string[] strArr = rad.Split(';');

            // An empty column becomes null. Convert.ToInt32 on a string that is not a number
            // throws FormatException.
            AlderIDager = string.IsNullOrEmpty(strArr[7]) ? new int?() : Convert.ToInt32(strArr[7]);  // key = "alderDagerStr";
            // Debitor and Omsorgsnivå have no empty check, so an empty column throws
            // FormatException.
            Debitor = Convert.ToInt32(strArr[8]);  // key = "debitor";
            EpisodeId = strArr[6];  // key = "episodeIdStr";
            FolkeregistrertKommune = strArr[9];  // key = "folkeregistrertKommune";
            InnDatoTid = DateTime.Parse(strArr[10]);  // key = "innDatoTidStr";
            UtDatoTid = string.IsNullOrEmpty(strArr[11]) ? new DateTime?() : DateTime.Parse(strArr[11]);  // key = "utDatoTidStr";
            Omsorgsnivå = Convert.ToInt32(strArr[12]); // key = "omsorgsnivåStr";
            TilSted = string.IsNullOrEmpty(strArr[14]) ? new int?() : Convert.ToInt32(strArr[14]);  // key = "tilStedStr";
            Inntilstand = string.IsNullOrEmpty(strArr[15]) ? new int?() : Convert.ToInt32(strArr[15]);  // key = "innTilstandStr";
            UtTilstand = string.IsNullOrEmpty(strArr[16]) ? new int?() : Convert.ToInt32(strArr[16]);  // key = "utTilstandStr";
        }
    }
}
