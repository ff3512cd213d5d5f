/*
 * Writes a computed Resultat to two semicolon-separated CSV files named after the input XML file:
 * one row per stay and one row per episode. LagreResultat walks the stays in order. For each stay
 * it moves the stay's links out of the shared link list, moves the matching episode results out of
 * the result's list, builds episode rows that carry the stay id, and removes those episodes from
 * the episode list. Episodes left over belong to no stay and get rows with stay id 0. The caller's
 * three lists shrink as a side effect, and any referenced item that is missing makes a First
 * lookup throw.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using SYLAVEL.Logg;
using SYLAVEL.Model;

namespace SYLAVEL.ForNPRMelding
{

    /// <summary>
    /// Each instance fixes its two output file names once, at construction, so every LagreResultat
    /// call on the same instance writes to the same pair of files and overwrites them.
    /// </summary>
    public class ResultatRepositoryCsvFil
    {

        /// <summary>
        /// Path of the per-stay CSV; _filnavnEpisoder is the per-episode CSV. Both sit next to the
        /// input file.
        /// </summary>
        private readonly string _filnavnOpphold;
        private readonly string _filnavnEpisoder;

        public ResultatRepositoryCsvFil(string innfilnavn)
        {
            // Everything from the first ".xml" onward is cut off, so "inn/fil.xml" becomes
            // "inn/fil_resultat_Opphold", then year, month and day, an underscore, hour and
            // minute, then ".csv". A name without ".xml" makes IndexOf return -1, and Remove then
            // throws ArgumentOutOfRangeException. Two runs in the same minute get the same names.
            _filnavnOpphold = innfilnavn.Remove(innfilnavn.IndexOf(".xml", StringComparison.Ordinal)) + "_resultat_Opphold" + DateTime.Now.ToString("yyyMMdd_HHmm") + ".csv";
            // Same cut and timestamp pattern as the stay file, with "_resultat_Episoder" in the
            // name.
            _filnavnEpisoder = innfilnavn.Remove(innfilnavn.IndexOf(".xml", StringComparison.Ordinal)) + "_resultat_Episoder" + DateTime.Now.ToString("yyyMMdd_HHmm") + ".csv";
        }

        /// <summary>
        /// koblinger, episoder and resultat.EpisodeResultater are consumed: every item a stay uses
        /// is removed from them. After the call they hold only what no stay referred to, so pass
        /// copies if the caller still needs the full lists.
        /// </summary>
        public void LagreResultat(Resultat resultat, List<EpisodeTilMeldingKobling> koblinger, List<Episode> episoder)
        {
            // Episode rows from all stays collect here in stay order, followed at the end by the
            // rows for leftover episodes.
            var resultaterForEpisodeFil = new List<ResultatForEpisodeFil>();
            var logger = new Logger();
            // Counts stays since the last progress message, starting at 1.
            var teller = 1;
            // Progress is logged every loggIntervall stays, at least every 1000, or every twentieth of the
            // list when that is larger; for 50000 stays it logs every 2500.
            var loggIntervall = Math.Max(1000, resultat.OppholdListe.Count / 20);

            logger.Info("Oppretter resultater ...");
            foreach (var opphold in resultat.OppholdListe)
            {

                // Must run first for each stay: it swaps the stay's own links for the shared link
                // objects that carry MeldingEpisodeId, which the row building and the episode
                // removal below rely on.
                var episodekoblingerForOpphold = LagEpisodeTilMeldingKoblinger(koblinger, opphold);

                var episoderesultaterForOpphold = LagEpisoderesultaterForOpphold(resultat, episodekoblingerForOpphold);

                var resultaterForOpphold = LagResultaterForOpphold(opphold, episoderesultaterForOpphold, episodekoblingerForOpphold);
                resultaterForEpisodeFil.AddRange(resultaterForOpphold);

                // teller++ compares the old value, so with an interval of 1000 the message fires
                // on the 1000th stay, then the 2000th, and so on. The message shows the stay's Id,
                // not its position in the list.
                if (teller++ == loggIntervall)
                {
                    logger.Info("Opprettet resultat for opphold " + opphold.Id + "/" + resultat.OppholdListe.Count);
                    teller = 1;
                }

                // Removing this stay's episodes inside the loop is what leaves episoder holding
                // only episodes that belong to no stay once the loop ends.
                SlettEpisoderSomErMedIOpphold(episoder, episodekoblingerForOpphold);
            }

            // Rows for episodes that no stay claimed, written after all stay-linked rows.
            var resultaterForEpisoderSomIkkeErMedIOpphold = LagResultaterForEpisoderSomIkkeErMedIOpphold(episoder);
            resultaterForEpisodeFil.AddRange(resultaterForEpisoderSomIkkeErMedIOpphold);

            // Stay rows are built from the full stay list, which the loop above reads but does not
            // shrink.
            var resultaterForOppholdFil = LagResultaterForOpphold(resultat.OppholdListe);

            logger.Info("Resultater opprettet");
            logger.Info("Lagrer resultatet til fil ...");
            // Both files are written only after every row has been built in memory.
            // File.WriteAllLines replaces any existing file with the same name.
            SkrivTilEpisodeFil(resultaterForEpisodeFil);
            SkrivTilOppholdFil(resultaterForOppholdFil);
            logger.Info("Resultat lagret til fil");
        }

        /// <summary>
        /// Matches each link's MeldingEpisodeId against Episode.EpisodeId, not Episode.Id, and
        /// removes the first match. A link with no remaining match makes First throw
        /// InvalidOperationException.
        /// </summary>
        private void SlettEpisoderSomErMedIOpphold(List<Episode> episoder, IEnumerable<EpisodeTilMeldingKobling> episodekoblingerForOpphold)
        {
            foreach (var episodeMedAktuelltMeldingEpisodeId in episodekoblingerForOpphold.Select(kobling => 
                episoder.First(p => p.EpisodeId == kobling.MeldingEpisodeId)))
            {
                episoder.Remove(episodeMedAktuelltMeldingEpisodeId);    
            }
        }


        private IEnumerable<ResultatForEpisodeFil> LagResultaterForEpisoderSomIkkeErMedIOpphold(IEnumerable<Episode> episoder)
        {
            // Values come from each episode's own Resultat, which is dereferenced and so must be
            // set. OppholdId is 0 because no stay exists. ToList builds every row immediately
            // rather than on later enumeration.
            return episoder.Select(episode => new ResultatForEpisodeFil()
            {
                EpisodeId = episode.Id,
                Pasientnummer = episode.Pasient.Nr,
                MeldingEpisodeId = episode.EpisodeId,
                EpisodeDRGKode = DRGKode(episode.Resultat.DRGBeregningResultat),
                EpisodeDRGNavn = episode.Resultat.DRGBeregningResultat != null && episode.Resultat.DRGBeregningResultat.DRG != null ? episode.Resultat.DRGBeregningResultat.DRG.DRGNavn : "",
                OppholdId = 0,

                DRGGrupperingAlder = episode.Resultat.DRGGrupperingAlder,
                DRGGrupperingAvslutningsmåte = episode.Resultat.DRGGrupperingAvslutningsmåte,
                DRGGrupperingVarighet = episode.Resultat.DRGGrupperingVarighet,
                ErLaboratorietjeneste = JaEllerNei(episode.Resultat.ErLaboratorietjeneste),
                ErDominantForOppholdsbeskrivelse = JaEllerNei(episode.Resultat.ErDominantForOppholdsbeskrivelse),
                ErGyldigForOppholdskonstruksjon = JaEllerNei(episode.Resultat.ErGyldigForOppholdskonstruksjon),
                ErGyldigForOppholdsbeskrivelse = JaEllerNei(episode.Resultat.ErGyldigForOppholdsbeskrivelse),
                ErGyldigTelemedisinskHelsehjelp = JaEllerNei(episode.Resultat.ErGyldigTelemedisinskHelsehjelp),
                ErIndirekteHelsehjelp = JaEllerNei(episode.Resultat.ErIndirekteHelsehjelp),
                ErPasientBosattINorge = JaEllerNei(episode.Resultat.ErPasientBosattINorge),
                ErPHVEllerTSB = JaEllerNei(episode.Resultat.ErPHVEllerTSB),
                ErSærfinansiert = JaEllerNei(episode.Resultat.ErSærfinansiert),
                ErUtførtAvISFGodkjentAvdeling = JaEllerNei(episode.Resultat.ErUtførtAvISFGodkjentAvdeling),
                ErDødVedAnkomst = JaEllerNei(episode.Resultat.ErDødVedAnkomst),
                ErIkkeReellPasientkontakt = JaEllerNei(episode.Resultat.ErIkkeReellPasientkontakt),
                FørsteUtskrivningsklartidspunkt = episode.Resultat.FørsteUtskrivningsklartidspunkt,
                LOS24Timersperioder = episode.Resultat.LOS24Timersperioder,
                LOSDøgnskiller = episode.Resultat.LOSDøgnskiller,
                LOSDager = episode.Resultat.LOSDager,
                InneholderHjemmebasertPeriotonealdialyse = JaEllerNei(episode.Resultat.InneholderHjemmebasertPeriotonealdialyse),
                InneholderPasientadministrertLegemiddelbehandling = JaEllerNei(episode.Resultat.InneholderPasientadministrertLegemiddelbehandling),
                Spesialisering = episode.Resultat.Spesialisering
            }).ToList();
        }

        /// <summary>
        /// Builds one episode row per result of the stay, in the order
        /// LagEpisoderesultaterForOpphold returned them. Patient number and stay id are taken from
        /// the stay, not from the episode.
        /// </summary>
        private IEnumerable<ResultatForEpisodeFil> LagResultaterForOpphold(Opphold opphold, IEnumerable<EpisodeResultat> episoderesultaterForOpphold, List<EpisodeTilMeldingKobling> episodekoblingerForOpphold)
        {
            var resultaterForOpphold = new List<ResultatForEpisodeFil>();
            foreach (var episodeResultat in episoderesultaterForOpphold)
            {
                // MeldingEpisodeId comes from the stay's link with the same Episode_Id, and First
                // throws if there is none. OppholdId comes from Convert.ToInt32 on the stay's Id,
                // which throws if that value can't be turned into an int.
                resultaterForOpphold.Add(new ResultatForEpisodeFil
                {
                    EpisodeId = episodeResultat.Episode_Id,
                    Pasientnummer = opphold.Pasient.Nr,
                    MeldingEpisodeId = episodekoblingerForOpphold.First(p => p.Episode_Id == episodeResultat.Episode_Id).MeldingEpisodeId,

                    EpisodeDRGKode = DRGKode(episodeResultat.DRGBeregningResultat),
                    EpisodeDRGNavn = episodeResultat.DRGBeregningResultat != null && episodeResultat.DRGBeregningResultat.DRG != null ? episodeResultat.DRGBeregningResultat.DRG.DRGNavn : "",
                    OppholdId = Convert.ToInt32(opphold.Id),

                    DRGGrupperingAlder = episodeResultat.DRGGrupperingAlder,
                    DRGGrupperingAvslutningsmåte = episodeResultat.DRGGrupperingAvslutningsmåte,
                    DRGGrupperingVarighet = episodeResultat.DRGGrupperingVarighet,
                    ErLaboratorietjeneste = JaEllerNei(episodeResultat.ErLaboratorietjeneste),
                    ErDominantForOppholdsbeskrivelse = JaEllerNei(episodeResultat.ErDominantForOppholdsbeskrivelse),
                    ErGyldigForOppholdskonstruksjon = JaEllerNei(episodeResultat.ErGyldigForOppholdskonstruksjon),
                    ErGyldigForOppholdsbeskrivelse = JaEllerNei(episodeResultat.ErGyldigForOppholdsbeskrivelse),
                    ErGyldigTelemedisinskHelsehjelp = JaEllerNei(episodeResultat.ErGyldigTelemedisinskHelsehjelp),
                    ErIndirekteHelsehjelp = JaEllerNei(episodeResultat.ErIndirekteHelsehjelp),
                    ErPasientBosattINorge = JaEllerNei(episodeResultat.ErPasientBosattINorge),
                    ErPHVEllerTSB = JaEllerNei(episodeResultat.ErPHVEllerTSB),
                    ErSærfinansiert = JaEllerNei(episodeResultat.ErSærfinansiert),
                    ErUtførtAvISFGodkjentAvdeling = JaEllerNei(episodeResultat.ErUtførtAvISFGodkjentAvdeling),
                    ErDødVedAnkomst = JaEllerNei(episodeResultat.ErDødVedAnkomst),
                    ErIkkeReellPasientkontakt = JaEllerNei(episodeResultat.ErIkkeReellPasientkontakt),
                    FørsteUtskrivningsklartidspunkt = episodeResultat.FørsteUtskrivningsklartidspunkt,
                    LOS24Timersperioder = episodeResultat.LOS24Timersperioder,
                    LOSDøgnskiller = episodeResultat.LOSDøgnskiller,
                    LOSDager = episodeResultat.LOSDager,
                    InneholderHjemmebasertPeriotonealdialyse = JaEllerNei(episodeResultat.InneholderHjemmebasertPeriotonealdialyse),
                    InneholderPasientadministrertLegemiddelbehandling = JaEllerNei(episodeResultat.InneholderPasientadministrertLegemiddelbehandling),
                    Spesialisering = episodeResultat.Spesialisering
                });
            }
            return resultaterForOpphold;
        }

        /// <summary>
        /// Every boolean column in both files is written as "Ja" or "Nei".
        /// </summary>
        private string JaEllerNei(bool erJaEllerNei)
        {
            return erJaEllerNei ? "Ja" : "Nei";
        }

        /// <summary>
        /// For each link of the stay, takes the first episode result with the same Episode_Id and
        /// removes it from resultat.EpisodeResultater. This way each result is used by one stay
        /// only, and later searches scan a shorter list.
        /// </summary>
        private IEnumerable<EpisodeResultat> LagEpisoderesultaterForOpphold(Resultat resultat, IEnumerable<EpisodeTilMeldingKobling> episodekoblingerForOpphold)
        {
            var episoderesultaterForOpphold = new List<EpisodeResultat>();
            // Select is lazy, so each First lookup runs just before its own Remove. The loop
            // enumerates the links, not the result list, so removing results does not disturb it.
            // A link with no remaining result makes First throw.
            foreach (var episoderesultat in episodekoblingerForOpphold.Select(episodeKoblingForOpphold =>
                resultat.EpisodeResultater.First(p => p.Episode_Id == episodeKoblingForOpphold.Episode_Id)))
            {
                episoderesultaterForOpphold.Add(episoderesultat);
                resultat.EpisodeResultater.Remove(episoderesultat);
            }
            return episoderesultaterForOpphold;
        }

        /// <summary>
        /// Builds one row per stay. Hovedepisode, FørsteTellendeEpisode, SisteTellendeEpisode,
        /// Poeng, Pasient and Rapporteringsenhet are dereferenced for every stay, so each must be
        /// set.
        /// </summary>
        private IEnumerable<ResultatForOppholdFil> LagResultaterForOpphold(List<Opphold> oppholdsListe)
        {
            var resultatListe = new List<ResultatForOppholdFil>();
            foreach (var opphold in oppholdsListe)
            {
                var resultat = new ResultatForOppholdFil()
                {
                    OppholdId = opphold.Id,
                    InnDatoTid = opphold.InnDatoTid,
                    Hovedepisode = opphold.Hovedepisode.EpisodeId,
                    UtDatoTid = opphold.UtDatoTid,
                    Debitor = opphold.Debitor,
                    ErUnntaksbehandlet = JaEllerNei(opphold.ErUnntaksbehandlet),
                    ErGyldigTjenesteinnholdForISF = JaEllerNei(opphold.Poeng.ErGyldigTjenesteinnholdForISF),
                    ErUtførtAvISFGodkjentAvdeling = JaEllerNei(opphold.ErUtførtAvISFGodkjentAvdeling),
                    AntallAvdelingsopphold = opphold.AntallAvdelingsopphold,
                    AntallKontakter = opphold.AntallKontakter,
                    DRGBasispoeng = HentDRGBasispoeng(opphold),
                    ErGyldigTjenesteområdeForISF = JaEllerNei(opphold.Poeng.ErGyldigTjenesteområdeForISF),
                    ErGyldigHelsepersonOgDRGForISF = JaEllerNei(opphold.Poeng.ErGyldigHelsepersonOgDRGForISF),
                    DRGGrupperingAlder = opphold.DRGGrupperingAlder,
                    DRGGrupperingAvslutningsmåte = opphold.DRGGrupperingAvslutningsmåte,
                    DRGGrupperingVarighet = opphold.DRGGrupperingVarighet,
                    ErGyldigBostedForISF = JaEllerNei(opphold.Poeng.ErGyldigBostedForISF),
                    ErGyldigEnhetOgDRGForISF = JaEllerNei(opphold.Poeng.ErGyldigEnhetOgDRGForISF),
                    ErGyldigFinansieringsmåteForISF = JaEllerNei(opphold.Poeng.ErGyldigFinansieringsmåteForISF),
                    ErGyldigOppholdsavslutningForISF = JaEllerNei(opphold.Poeng.ErGyldigOppholdsavslutningForISF),
                    ErLaboratorietjeneste = JaEllerNei(opphold.ErLaboratorietjeneste),
                    ErPHVEllerTSB = JaEllerNei(opphold.ErPHVEllerTSB),
                    ErSærfinansiert = JaEllerNei(opphold.ErSærfinansiert),
                    ErTellendeISFOpphold = JaEllerNei(opphold.Poeng.ErTellendeISFOpphold),
                    FørsteTellendeEpisode = opphold.FørsteTellendeEpisode.EpisodeId,
                    FørsteUtskrivningsklartidspunkt = opphold.FørsteUtskrivningsklartidspunkt,
                    ISFPoeng = opphold.Poeng.ISFPoeng,
                    Kommunenummer = opphold.Kommunenummer,
                    LOS24TimersperioderForPoengberegning = opphold.LOS24TimersperioderForPoengberegning,
                    LOSDøgnskillerForPoengberegning = opphold.LOSDøgnskillerForPoengberegning,
                    Omsorgsnivå = opphold.Omsorgsnivå,
                    Pasientnummer = opphold.Pasient.Nr,
                    PoengfradragAssistertInseminasjon = opphold.Poeng.PoengfradragAssistertInseminasjon,
                    PoengfradragRituellOmskjæring = opphold.Poeng.PoengfradragRituellOmskjæring,
                    PoengfradragSteriliseringSomHovedtilstand = opphold.Poeng.PoengfradragSteriliseringSomHovedtilstand,
                    Poengsum = opphold.Poeng.Poengsum,
                    PoengtilleggBrannskadebehandlingHaukeland = opphold.Poeng.PoengtilleggBrannskadebehandlingHaukeland,
                    PoengtilleggGrupperettetPasientopplæring = opphold.Poeng.PoengtilleggGrupperettetPasientopplæring,
                    PoengtilleggLangLiggetid = opphold.Poeng.PoengtilleggLangLiggetid,
                    PoengtilleggMedikamentellKreftbehandling = opphold.Poeng.PoengtilleggMedikamentellKreftbehandling,
                    PoengtilleggMultipleLegekonsultasjoner = opphold.Poeng.PoengtilleggMultipleLegekonsultasjoner,
                    PoengtilleggOrgandonasjon = opphold.Poeng.PoengtilleggOrgandonasjon,
                    PoengtilleggPalliativBehandling = opphold.Poeng.PoengtilleggPalliativBehandling,
                    PoengtilleggRehabiliteringPrimærKompleks = opphold.Poeng.PoengtilleggRehabiliteringPrimærKompleks,
                    PoengtilleggRehabiliteringPrimærVanlig = opphold.Poeng.PoengtilleggRehabiliteringPrimærVanlig,
                    PoengtilleggRehabiliteringSekundær = opphold.Poeng.PoengtilleggRehabiliteringSekundær,
                    RapporteringsEnhet = opphold.Rapporteringsenhet.Rapporteringsenhetsnummer,
                    SisteTellendeEpisode = opphold.SisteTellendeEpisode.EpisodeId,
                    TilSted = opphold.TilSted
                };
                // The three DRG text columns are filled only when both a DRG result and its DRG
                // exist. Otherwise they keep whatever a new ResultatForOppholdFil starts them as.
                if (opphold.DRGBeregningResultat != null && opphold.DRGBeregningResultat.DRG != null)
                {
                    resultat.OppholdDRGKode = opphold.DRGBeregningResultat.DRG.DRGKode;
                    resultat.OppholdDRGNavn = opphold.DRGBeregningResultat.DRG.DRGNavn;
                    resultat.OppholdHDGKode = opphold.DRGBeregningResultat.DRG.HDGKode;
                }

                resultatListe.Add(resultat);

            }
            return resultatListe;
        }

        /// <summary>
        /// Returns 0 when the stay has no DRG result or no DRG, so such stays still get a row with
        /// a numeric basis score.
        /// </summary>
        private static decimal HentDRGBasispoeng(Opphold opphold)
        {
            if (opphold.DRGBeregningResultat == null || opphold.DRGBeregningResultat.DRG == null)
            {
                return 0;
            }
            else return opphold.DRGBeregningResultat.DRG.DRGBasispoeng;
        }

        /// <summary>
        /// Uses the stay's own links only for their Episode_Id. Each is replaced by the first link
        /// in the shared list with that Episode_Id, which is then removed there, so every shared
        /// link is claimed by at most one stay. A missing one makes First throw.
        /// </summary>
        private List<EpisodeTilMeldingKobling> LagEpisodeTilMeldingKoblinger(List<EpisodeTilMeldingKobling> koblinger, Opphold opphold)
        {
            var episodekoblingerForOpphold = new List<EpisodeTilMeldingKobling>();
            foreach (var episodeKobling in opphold.EpisodeKoblinger.Select(episodeKobling => 
                koblinger.First(p => p.Episode_Id == episodeKobling.Episode_Id)))
            {
                episodekoblingerForOpphold.Add(episodeKobling);
                koblinger.Remove(episodeKobling);
            }
            return episodekoblingerForOpphold;
        }

        private void SkrivTilEpisodeFil(IEnumerable<ResultatForEpisodeFil> resultatListe)
        {
            var linjerTilFil = new List<string>();
            // The header is one fixed line, while the rows come from SomCsv on each result. Adding
            // or moving a column therefore means changing both, so the names stay above the right
            // values.
            linjerTilFil.Add("EpisodeId;Pasientnummer;MeldingEpisodeId;EpisodeDRGKode;EpisodeDRGNavn;OppholdId;DRGGrupperingAlder;DRGGrupperingAvslutningsmåte;DRGGrupperingVarighet;ErLaboratorietjeneste;ErDominantForOppholdsbeskrivelse;ErGyldigForOppholdskonstruksjon;ErGyldigForOppholdsbeskrivelse;ErGyldigTelemedisinskHelsehjelp;ErIndirekteHelsehjelp;ErPasientBosattINorge;ErPHVEllerTSB;ErSærfinansiert;ErUtførtAvISFGodkjentAvdeling;ErDødVedAnkomst;ErIkkeReellPasientkontakt;FørsteUtskrivningsklartidspunkt;LOS24Timersperioder;LOSDøgnskiller;LOSDager;InneholderHjemmebasertPeriotonealdialyse;InneholderPasientadministrertLegemiddelbehandling;Spesialisering");
            linjerTilFil.AddRange(resultatListe.Select(resultat => resultat.SomCsv()));
            // Encoding.UTF8 makes File.WriteAllLines write a byte order mark first. Letters such
            // as æ and ø in headers and values are stored as UTF-8.
            File.WriteAllLines(_filnavnEpisoder, linjerTilFil, Encoding.UTF8);
        }

        private void SkrivTilOppholdFil(IEnumerable<ResultatForOppholdFil> oppholdListe)
        {
            var linjerTilFil = new List<string>();
            // The header order differs from the field order in the initializer above. SomCsv alone
            // decides the order of values in each row.
            linjerTilFil.Add("OppholdId;Pasientnummer;AntallAvdelingsopphold;AntallKontakter;InnDatoTid;UtDatoTid;DRGGrupperingAlder;DRGGrupperingAvslutningsmåte;DRGGrupperingVarighet;ErLaboratorietjeneste;ErPHVEllerTSB;ErSærfinansiert;ErUnntaksbehandlet;FørsteUtskrivningsklartidspunkt;Kommunenummer;LOS24TimersperioderForPoengberegning;LOSDøgnskillerForPoengberegning;Omsorgsnivå;TilSted;FørsteTellendeEpisode;SisteTellendeEpisode;Hovedepisode;RapporteringsEnhet;Debitor;OppholdDRGKode;OppholdDRGNavn;OppholdHDGKode;ISFPoeng;Poengsum;DRGBasispoeng;PoengtilleggRehabiliteringPrimærVanlig;PoengtilleggRehabiliteringPrimærKompleks;PoengtilleggRehabiliteringSekundær;PoengtilleggLangLiggetid;PoengtilleggOrgandonasjon;PoengtilleggPalliativBehandling;PoengtilleggGrupperettetPasientopplæring;PoengtilleggMultipleLegekonsultasjoner;PoengtilleggBrannskadebehandlingHaukeland;PoengtilleggMedikamentellKreftbehandling;PoengfradragRituellOmskjæring;PoengfradragAssistertInseminasjon;PoengfradragSteriliseringSomHovedtilstand;ErUtførtAvISFGodkjentAvdeling;ErGyldigBostedForISF;ErGyldigHelsepersonOgDRGForISF;ErGyldigEnhetOgDRGForISF;ErGyldigOppholdsavslutningForISF;ErGyldigFinansieringsmåteForISF;ErGyldigTjenesteområdeForISF;ErGyldigTjenesteinnholdForISF;ErTellendeISFOpphold");
            linjerTilFil.AddRange(oppholdListe.Select(resultat => resultat.SomCsv()));
            // Written to the stay file name fixed in the constructor, replacing any file already
            // there.
            File.WriteAllLines(_filnavnOpphold, linjerTilFil, Encoding.UTF8);
        }

        /// <summary>
        /// Returns an empty string when there is no DRG result or no DRG, so the episode DRG code
        /// column is left blank instead of failing.
        /// </summary>
        private string DRGKode(DRGBeregningResultat drgResultat)
        {
            if (drgResultat == null)
            {
                return string.Empty;
            }
            if (drgResultat.DRG != null)
            {
                return drgResultat.DRG.DRGKode;
            }
            return string.Empty;
        }
    }
}
