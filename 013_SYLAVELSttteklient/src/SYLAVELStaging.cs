/*
 * Runs one database-backed SYLAVEL batch as a fixed series of steps, each timed with its own
 * stopwatch and logged. Inputs are read through repositories, passed to SYLAVEL.Start, and the
 * returned results are written by the repositories' ADO methods. A single OppholdRepository is
 * used for deleting old results, reading stays and saving stays, and the loaded episodes are
 * passed to both the HResept repository and the grouping.
 */
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using SYLAVEL.Støtteklient.Ado;
using System.Collections.Generic;
using System.Diagnostics;
using SYLAVEL.Logg;

namespace SYLAVEL.Støtteklient
{
    public class SYLAVELStaging
    {
        /// <summary>
        /// Runs one full batch: clear old results, load configuration, episodes, stays and
        /// prescription settlement data, run SYLAVEL, then store results. Every step blocks and the
        /// order matters, since results are deleted before anything is read or written.
        /// </summary>
        public void Start(string konfigurasjonsMappesti = "", bool lesBrukerkonfigurasjonFraFil = false, int tidsavbruddLesingFraDatabasen = 600, string brukerKonfigMappesti = "")
        {
            // stopWatch times the whole run, while gjennomstrømningsforsinkelseStopWatch is
            // replaced for each step.
            var logger = new Logger();
            var stopWatch = Stopwatch.StartNew();
            logger.Info("Ny kjøring startet");

            var gjennomstrømningsforsinkelseStopWatch = Stopwatch.StartNew();
            logger.Info("Sletter resultater");
            var oppholdRepository = new OppholdRepository(tidsavbruddLesingFraDatabasen);
            oppholdRepository.SlettAlleResultater();
            gjennomstrømningsforsinkelseStopWatch.Stop();
            logger.Info("Slettetid for resultater: " + gjennomstrømningsforsinkelseStopWatch.Elapsed);

            gjennomstrømningsforsinkelseStopWatch = Stopwatch.StartNew();
            BrukerkonfigurasjonRepository brukerkonfigurasjonRepository = new BrukerkonfigurasjonRepository(tidsavbruddLesingFraDatabasen);
            // A non-empty user folder wins. For example, a user folder of C:\K and a configuration
            // folder of C:\A give C:\K, and an empty user folder gives C:\A.
            string mappesti = !string.IsNullOrEmpty(brukerKonfigMappesti) ? brukerKonfigMappesti : konfigurasjonsMappesti;
            // lesBrukerkonfigurasjonFraFil decides whether the configuration comes from files in
            // mappesti or from the database.
            Brukerkonfigurasjon konfigurasjon = brukerkonfigurasjonRepository.LastBrukerkonfigurasjon(mappesti, lesBrukerkonfigurasjonFraFil);
            gjennomstrømningsforsinkelseStopWatch.Stop();
            logger.Info("Lesetid for brukerkonfigurasjon: " + gjennomstrømningsforsinkelseStopWatch.Elapsed);

            gjennomstrømningsforsinkelseStopWatch = Stopwatch.StartNew();
            var sylavel = new SYLAVEL();
            sylavel.Initialiser(konfigurasjon);
            gjennomstrømningsforsinkelseStopWatch.Stop();
            logger.Info($"Tidsforbruk Initialisering:  {gjennomstrømningsforsinkelseStopWatch.Elapsed}");


            gjennomstrømningsforsinkelseStopWatch = Stopwatch.StartNew();
            logger.Info("Leser episoder");
            var episodeRepository = new EpisodeRepository(tidsavbruddLesingFraDatabasen);
            var episoder = episodeRepository.LastEpisoder();
            gjennomstrømningsforsinkelseStopWatch.Stop();
            logger.Info("Lesetid for episoder: " + gjennomstrømningsforsinkelseStopWatch.Elapsed);

            gjennomstrømningsforsinkelseStopWatch = Stopwatch.StartNew();
            logger.Info("Leser opphold");
            List<Opphold> oppholdsListe = new List<Opphold>();
            // Stays are read only when the input type is exactly "Opphold". Otherwise an empty
            // list goes to the grouping.
            if (konfigurasjon.Parametere.Inndatatype == "Opphold")
            {
                oppholdsListe = oppholdRepository.LastOpphold();
                gjennomstrømningsforsinkelseStopWatch.Stop();
                logger.Info("Lesetid for opphold: " + gjennomstrømningsforsinkelseStopWatch.Elapsed);
            }


            gjennomstrømningsforsinkelseStopWatch = Stopwatch.StartNew();
            logger.Info("Leser HReseptOppgjørsdata");
            // The repository is constructed with the episodes loaded above.
            var hreseptOppgjørsdataRepository = new HReseptOppgjørsdataRepository(tidsavbruddLesingFraDatabasen, episoder);
            var hreseptOppgjørsdataListe = hreseptOppgjørsdataRepository.LastHReseptOppgjørsdata();
            gjennomstrømningsforsinkelseStopWatch.Stop();
            logger.Info($"Lesetid for HReseptOppgjørsdata: {gjennomstrømningsforsinkelseStopWatch.Elapsed}");

            logger.Info(
                "---------------------------------------------------------------------------------------------------------------------------------------");
            logger.Info(lesBrukerkonfigurasjonFraFil
                ? "Kilde for brukerkonfigurasjon: " + mappesti
                : "Kilde for brukerkonfigurasjon: SYLAVEL-databasen");
            logger.Info(
                "---------------------------------------------------------------------------------------------------------------------------------------");

            // Special services and service courses go in as empty lists. Their results come back
            // in the result object and are saved below.
            var resultat = sylavel.Start(episoder, oppholdsListe, new List<Særtjeneste>(), new List<Tjenesteforløp>(),
                konfigurasjon, hreseptOppgjørsdataListe);

            gjennomstrømningsforsinkelseStopWatch = Stopwatch.StartNew();
            logger.Info("Oppdaterer Tilstand med ErHovedtilstand");
            // Runs after sylavel.Start because the main-condition flag on Tilstand is only set during
            // grouping.
            episodeRepository.OppdaterTilstandMedAdo(episoder, logger);
            gjennomstrømningsforsinkelseStopWatch.Stop();
            logger.Info("Lagringstid for oppdatering av Tilstand: " + gjennomstrømningsforsinkelseStopWatch.Elapsed);

            gjennomstrømningsforsinkelseStopWatch = Stopwatch.StartNew();
            logger.Info("Lagrer episoderesultater");
            // The flag LagreDRGGrupperingStreng is passed to every save step that writes DRG
            // calculations.
            episodeRepository.LagreEpisodeResultatMedAdo(resultat.EpisodeResultater, logger, konfigurasjon.Parametere.LagreDRGGrupperingStreng);
            gjennomstrømningsforsinkelseStopWatch.Stop();
            logger.Info("Lagringstid for episoderesultater: " + gjennomstrømningsforsinkelseStopWatch.Elapsed);

            gjennomstrømningsforsinkelseStopWatch = Stopwatch.StartNew();
            logger.Info("Lagrer opphold");
            // Saves the stays returned in the result, not the list that was loaded above.
            oppholdRepository.LagreOppholdMedAdo(resultat.OppholdListe, konfigurasjon.Parametere.Inndatatype, logger, konfigurasjon.Parametere.LagreDRGGrupperingStreng);
            gjennomstrømningsforsinkelseStopWatch.Stop();
            logger.Info("Lagringstid for opphold: " + gjennomstrømningsforsinkelseStopWatch.Elapsed);

            gjennomstrømningsforsinkelseStopWatch = Stopwatch.StartNew();
            logger.Info("Lagrer særtjenester");
            var særtjenesteRepository = new SærtjenesteRepository(tidsavbruddLesingFraDatabasen);
            særtjenesteRepository.LagreEpisodeResultatMedAdo(resultat.EpisodeSærtjenesteKoblinger, resultat.Særtjenester, logger, konfigurasjon.Parametere.LagreDRGGrupperingStreng);
            gjennomstrømningsforsinkelseStopWatch.Stop();
            logger.Info("Lagringstid for særtjenester: " + gjennomstrømningsforsinkelseStopWatch.Elapsed);

            gjennomstrømningsforsinkelseStopWatch = Stopwatch.StartNew();
            logger.Info("Lagrer tjenesteforløp");
            var tjenesteforløpRepository = new TjenesteforløpRepository(tidsavbruddLesingFraDatabasen);
            tjenesteforløpRepository.LagreTjenesteforløpResultMedAdo(resultat.OppholdSærtjenesteTjenesteforløpKoblinger, resultat.TjenesteforløpListe, logger, konfigurasjon.Parametere.LagreDRGGrupperingStreng);
            gjennomstrømningsforsinkelseStopWatch.Stop();
            logger.Info("Lagringstid for tjenesteforløp: " + gjennomstrømningsforsinkelseStopWatch.Elapsed);

            // The total includes every step from deleting results to the last save.
            stopWatch.Stop();
            logger.Info("Kjøring avsluttet. Tidsforbruk: " + stopWatch.Elapsed);
        }
    }
}
