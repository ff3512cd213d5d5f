/*
 * Console entry point that picks a run mode from the first command-line argument and returns 0 on
 * success or 1 on failure. Most modes first call HentInnstillinger, which reads appSettings into
 * the static properties. They then either run a database batch through SYLAVELStaging or run
 * SYLAVEL directly on data from DummyData. The DRG mode instead times the native DRG grouper, and
 * mode "1" only touches the database through EpisodeRepository.
 */
using SYLAVEL.Logg;
using System;
using System.Configuration;
using System.IO;
using System.Linq;

namespace SYLAVEL.Støtteklient
{
    class Program
    {
        /// <summary>
        /// Created at the start of Main and shared by every mode and by HentInnstillinger.
        /// </summary>
        private static Logger _logger;
        private static string KonfigurasjonsMappesti { get; set; }

        private static string LoggFilMappesti { get; set; }
        private static bool LasteBrukerkonfigurasjonFraFil { get; set; }

        private static int TidsavbruddgrenseForLesingfraDatabasen { get; set; }
        /// <summary>
        /// No arguments and any unknown first argument both lead to the normal database run.
        /// </summary>
        private static int Main(string[] args)
        {
            _logger = new Logger();
            try
            {
                if (args.Length == 0)
                {
                    KjørMedDatabase();
                }
                else
                {
                    switch (args[0])
                    {
                        // Hvis parameter 1 = (1) => Oppretter databasen
                        case "1":
                            OpprettDatabase();
                            break;
                        // Hvis parameter 1 = (2) => til test
                        case "2":
                            KjøreMedHardkodedeData(args);
                            break;
                        // Hvis parameter 1 = (ytelse) => til test av ytelse
                        case "ytelse":
                            KjørYtelsesTest(args);
                            break;
                        case "DRG":
                            KjørDRGtest();
                            break;
                        case "brukerkonfig":
                            KjørMedAngittKonfigplassering(args);
                            break;

                        case "tfg":
                            KjørKunTjenesteforløpModuler();
                            break;

                        default:
                            KjørMedDatabase();
                            break;
                    }
                }

                return 0;
            }
            catch (Exception ex)
            {
                // Mode "1" rethrows, so the exception leaves Main instead of becoming exit code 1.
                // Every other mode writes the exception to the console and returns 1.
                _logger.Error("SYLAVEL.Støtteklient feilet", ex);
                // Hvis parameter 1 = (1) => Oppretter databasen
                if (args.Length != 0 && args[0] == "1")
                {
                    throw;
                }

                Console.WriteLine(ex);
                return 1;
            }
        }

        /// <summary>
        /// Runs the database batch with a configuration folder taken from the second argument. A
        /// missing second argument is logged and thrown as SYLAVELException.
        /// </summary>
        private static void KjørMedAngittKonfigplassering(string[] args)
        {
            if (args.Length < 2)
            {
                var ex = new SYLAVELException("Mappe for konfigurasjon ikke angitt");
                _logger.Error("Kunne ikke lese konfigurasjon", ex);
                throw ex;
            }

            var etKonfigurasjonMappesti = args[1];
            try
            {
                // The result is discarded. The call is there only so that an ArgumentException for
                // the given path can be caught, logged and rethrown.
                Path.Combine(etKonfigurasjonMappesti);
            }
            catch (ArgumentException ex)
            {
                _logger.Error($"Angitt filsti {etKonfigurasjonMappesti} er ikke gyldig.", ex);
                throw;
            }

            // Passing a folder makes HentInnstillinger set LasteBrukerkonfigurasjonFraFil to true,
            // whatever appSettings says.
            HentInnstillinger(etKonfigurasjonMappesti);
            var sylavelStaging = new SYLAVELStaging();
            // Both folders are passed on, and SYLAVELStaging.Start uses the given folder because
            // it is not empty.
            sylavelStaging.Start(KonfigurasjonsMappesti, LasteBrukerkonfigurasjonFraFil, TidsavbruddgrenseForLesingfraDatabasen, etKonfigurasjonMappesti);
        }

        /// <summary>
        /// Loads the native DRG grouper and logs how long it takes on the test strings. It does not
        /// use the database.
        /// </summary>
        private static void KjørDRGtest()
        {

            HentInnstillinger();
            var ytelseDRG = new YtelseDRG(new Logger());
            ytelseDRG.HentDLL();

        }

        /// <summary>
        /// The second argument is the number of generated episodes and the third is the loop count.
        /// A missing or non-numeric value throws here and ends in exit code 1 through Main.
        /// </summary>
        private static void KjørYtelsesTest(string[] args)
        {
            HentInnstillinger();

            var antallEpisoder = int.Parse(args[1]);
            var loops = int.Parse(args[2]);

            var dummyData = new DummyData();
            var episoder = dummyData.LagYtelsesEpisodeData(antallEpisoder);
            var konfigurasjon = dummyData.LastBrukerkonfigurasjon(KonfigurasjonsMappesti);

            var sylavel = new SYLAVEL();
            sylavel.Initialiser(konfigurasjon);

            // Initialiser runs once, and Start runs again on the same episodes and configuration
            // in each loop.
            for (int i = 0; i < loops; i++)
            {
                sylavel.Start(episoder, konfigurasjon, null);
            }
        }

        private static void KjøreMedHardkodedeData(string[] args)
        {
            HentInnstillinger();
            var dummyData = new DummyData();
            var konfigurasjon = dummyData.LastBrukerkonfigurasjon(KonfigurasjonsMappesti);
            var episoder = dummyData.LastEpisoder();

            var sylavel = new SYLAVEL();
            sylavel.Initialiser(konfigurasjon);
            sylavel.Start(episoder, konfigurasjon, null);
        }

        private static void KjørMedDatabase()
        {
            HentInnstillinger();
            var sylavelStaging = new SYLAVELStaging();
            sylavelStaging.Start(KonfigurasjonsMappesti, LasteBrukerkonfigurasjonFraFil, TidsavbruddgrenseForLesingfraDatabasen);
        }

        private static void OpprettDatabase()
        {
            var episodeRepository = new EpisodeRepository(TidsavbruddgrenseForLesingfraDatabasen);
            episodeRepository.LastEpisoder();
            // This prints only if LastEpisoder returned without throwing.
            Console.WriteLine("SYLAVEL databasen er opprettet.");
        }

        /// <summary>
        /// Runs only the service-course modules (jobs 31 to 34) on dummy stays, special services
        /// and service courses, with the rule-set date fixed to 2020-01-01.
        /// </summary>
        private static void KjørKunTjenesteforløpModuler()
        {
            HentInnstillinger();

            var dummyData = new DummyData();
            var konfigurasjon = dummyData.LastBrukerkonfigurasjon(KonfigurasjonsMappesti);
            // The job sequence is set both as text and as a list of ints, so both hold the same
            // four jobs.
            konfigurasjon.Parametere.Kjørejobbsekvens = "31,32,33,34";
            konfigurasjon.KjørejobbsekvensListe = new System.Collections.Generic.List<int> { 31, 32, 33, 34 };
            konfigurasjon.Parametere.RegelsettDato = new DateTime(2020, 1, 1);
            // DummyData holds no TFG list; the TFG grouping needs the one in the configuration folder.
            konfigurasjon.TFGListe = new Model.Konfigurasjon.FilAksess(KonfigurasjonsMappesti).LesKonfigurasjonsFil("SYLAVEL_TFGListe").Skip(1).Select(rad => new Model.Konfigurasjon.TFG(rad)).ToList();

            var opphold = dummyData.LastOpphold();
            var særtjenester = dummyData.LastSærtjenester();
            var tjenesteforløp = dummyData.LastTjenesteforløp();

            var sylavel = new SYLAVEL();
            sylavel.Initialiser(konfigurasjon);
            sylavel.Start(dummyData.LastEpisoder(), opphold, særtjenester, tjenesteforløp, konfigurasjon, null);
        }

        /// <summary>
        /// Fills the static settings, with defaults for missing keys: an empty configuration
        /// folder, a log folder of c:\SYLAVEL.Logg and a timeout of 600. RefreshSection forces
        /// appSettings to be read from the file again instead of from the cache. A non-numeric
        /// timeout makes int.Parse throw, and the error is logged as a SYLAVELException with only
        /// the message before the original is rethrown.
        /// </summary>
        private static void HentInnstillinger(string brukerKonfigMappeSti = null)
        {
            try
            {
                ConfigurationManager.RefreshSection("appSettings");

                if (brukerKonfigMappeSti == null)
                {
                    // Only the exact value "Ja" turns file loading on. The flag is never set back
                    // to false here.
                    if (ConfigurationManager.AppSettings.Get("LasteBrukerkonfigurasjonFraFil") == "Ja")
                    {
                        LasteBrukerkonfigurasjonFraFil = true;
                    }
                }
                else
                {
                    LasteBrukerkonfigurasjonFraFil = true;
                }

                KonfigurasjonsMappesti = ConfigurationManager.AppSettings.Get("KonfigurasjonsMappeSti") ?? string.Empty;
                LoggFilMappesti = ConfigurationManager.AppSettings.Get("LoggFilMappesti") ?? @"c:\SYLAVEL.Logg";
                var etTidsavbruddsgrense = ConfigurationManager.AppSettings.Get("TidsavbruddgrenseForLesingfraDatabasen");
                TidsavbruddgrenseForLesingfraDatabasen = !string.IsNullOrEmpty(etTidsavbruddsgrense) ? int.Parse(etTidsavbruddsgrense) : 600;
                _logger.Info("Hentet innstillinger fra konfigurasjonsfil.");
            }
            catch (Exception ex)
            {
                _logger.Error("Henting av innstillinger fra konfigurasjonsfil feilet. Sjekk innstillinger.", new SYLAVELException(ex.Message));
                throw;
            }
        }
    }
}
