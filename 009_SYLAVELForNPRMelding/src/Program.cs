/*
 * Command-line entry point that runs one calculation for the message file named in the first
 * argument. The configuration folder comes from appSettings, and from it the user configuration is
 * loaded and the SYLAVEL engine initialised. Episodes are then read from the file and linked to
 * their message ids. They are run through the engine, and the result is saved by a CSV repository
 * built from the same file name. Any exception is logged and ends the run.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.ForNPRMelding
{
    internal class Program
    {
        private static string KonfigurasjonsMappesti { get; set; }
        private static string LoggFilMappesti { get; set; }

        private static void Main(string[] args)
        {
            HentInnstillinger();
            var logg = new Logger();
      
            // Without a file name nothing is loaded: the error is only logged, and Main returns
            // normally.
            if (args.Length == 0)
            {
                logg.Error("Oppgi et filnavn for meldingsfil", new SYLAVELException("Fant ikke meldingsfil"));
                return;
            }

            try
            {
                var sw = Stopwatch.StartNew();
                var filnavnIMappe = args[0];

                // Åpne og last brukerkonfigurasjon

                var brukerkonfigurasjonsRepository = new BrukerkonfigurasjonRepositoryCsvFil();
                var brukerkonfigurasjon = brukerkonfigurasjonsRepository.LastBrukerkonfigurasjon(KonfigurasjonsMappesti);

                // Initialiser systemet

                var sylavel = new global::SYLAVEL.SYLAVEL();
                // Initialiser has to run before Start, and both calls receive the same user
                // configuration.
                sylavel.Initialiser(brukerkonfigurasjon, KonfigurasjonsMappesti);

                // Hent episoder fra melding

                var episodeRepo = new EpisodeRepositoryNPRMelding();
                var episoder = episodeRepo.LastEpisoder(filnavnIMappe);

                // Koble episoder til innlest melding

                var episodeTilMeldingKoblings = LagEpisodeTilMeldingKoblings(episoder);

                logg.Info($"Antall episoder innlest: {episoder.Count}");

                // Kjør systemet 
                var resultat = sylavel.Start(episoder, brukerkonfigurasjon);

                // Lagre resultat til fil

                var resultatRepo = new ResultatRepositoryCsvFil(filnavnIMappe);
                resultatRepo.LagreResultat(resultat,episodeTilMeldingKoblings,episoder );

                sw.Stop();

                logg.Info("Beregningen er ferdig. Tidsforbruk: " + sw.Elapsed);
            }
            catch (Exception e)
            {
                // Exceptions are logged and not rethrown, so the process ends normally even when
                // the calculation fails.
                logg.Error("Det har oppstått en feil", e);
            }
        }

        /// <summary>
        /// Makes one link per episode, in input order, pairing the internal Id with the message's
        /// EpisodeId and the patient number. It reads episode.Pasient.Nr, so every episode needs a
        /// Pasient.
        /// </summary>
        private static List<EpisodeTilMeldingKobling> LagEpisodeTilMeldingKoblings(IEnumerable<Episode> episoder)
        {
            return episoder.Select(episode => new EpisodeTilMeldingKobling
            {
                Episode_Id = episode.Id,
                MeldingEpisodeId = episode.EpisodeId,
                Pasientnummer = episode.Pasient.Nr,

            }).ToList();
        }

        private static void HentInnstillinger()
        {
            // Rereads appSettings from the config file instead of using the cached section; a
            // missing key makes Get return null.
            ConfigurationManager.RefreshSection("appSettings");

            KonfigurasjonsMappesti = ConfigurationManager.AppSettings.Get("KonfigurasjonsMappeSti");
            LoggFilMappesti = ConfigurationManager.AppSettings.Get("LoggFilMappesti");
        }
    }
}
