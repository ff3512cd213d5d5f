using SYLAVEL.Ado;
using SYLAVEL.DataAksess;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Moduler.Konfigurasjon;
using System.Collections.Generic;
using System.Diagnostics;

namespace SYLAVEL
{
	/// <summary>
	/// This class runs one full batch in fixed order: configuration, initialisation, reading input,
	/// deleting old results, the SYLAVEL run, then saving.
	/// </summary>
	public class SYLAVELStaging
	{
		/// <summary>
		/// Startpunkt for SYLAVEL. Denne klassen har ansvar for innhenting av data (input), kjøring av SYLAVEL og lagring av output.
		/// </summary>
		/// <param name="konfigurasjonsMappesti">Sti til mappen "Konfigurasjon"</param>
		/// <param name="lesBrukerkofigurasjonFraFil">Om man ønsker å kjøre med brukerkonfigurasjonene satt i filen brukerkonfigurasjon.xml</param>
		/// <param name="tidsavbruddLesingFraDatabasen">Maxlegde på en enkeltspørring mot databasen i sekunder. Øk om spørringer ryker</param>
		public void Start(string konfigurasjonsMappesti = "", bool lesBrukerkofigurasjonFraFil = false, int tidsavbruddLesingFraDatabasen = 600)
		{
			// A single stopwatch times the whole run, and each step also logs its own elapsed
			// time.
			var logger = new Logger();
			var stopwatch = Stopwatch.StartNew();
			logger.Info("Ny kjøring startet");

			#region Hent brukerkonfigurasjon

			// Every later step depends on this configuration: the input type, the strict DRG flag
			// and the SYLAVEL initialisation.
			var stopwatchBrukerkonfigurasjon = Stopwatch.StartNew();
			var brukerkonfigurasjonRepository = new BrukerkonfigurasjonRepository(tidsavbruddLesingFraDatabasen);
			var brukerkonfigurasjon = brukerkonfigurasjonRepository.LastBrukerkonfigurasjon(konfigurasjonsMappesti, lesBrukerkofigurasjonFraFil);
			stopwatchBrukerkonfigurasjon.Stop();
			logger.Info("Lesetid for brukerkonfigurasjon: " + stopwatchBrukerkonfigurasjon.Elapsed);

			#endregion

			#region Initialiser for å hente nødvendig data fra databasen

			var stopwatchInitialiser = Stopwatch.StartNew();
			SYLAVEL sylavel = new SYLAVEL();
			// Denne må brukerkonfigurasjon hentes ut først.
			sylavel.Initialiser(brukerkonfigurasjon, konfigurasjonsMappesti);
			stopwatchInitialiser.Stop();
			logger.Info($"Tidsforbruk Initialisering:  { stopwatchInitialiser.Elapsed }");

			#endregion

			#region Hent inn episoder som skal benyttes som input

			var stopwatchEpisodelesing = Stopwatch.StartNew();


			logger.Info("Leser episoder");
			// Episodes are always read. The repository is kept because the same instance later
			// saves Tilstand and episode results.
			var episodeRepository = new EpisodeRepository(tidsavbruddLesingFraDatabasen);
			var episodeListe = episodeRepository.LastEpisoder();
			stopwatchEpisodelesing.Stop();
			logger.Info($"Lesetid for episoder: {stopwatchEpisodelesing.Elapsed}");



			#endregion

			#region Hent inn opphold som skal benyttes som input

			var stopwatchOppholdlesing = Stopwatch.StartNew();
			logger.Info("Leser opphold");
			// The repository is created even when stays are not read, because it also deletes the
			// results and saves the stays.
			var oppholdRepository = new OppholdRepository(tidsavbruddLesingFraDatabasen);
			// Av og til skal vi kun kjøre episoder, og da er det helt klart dumt å hente opphold
			List<Opphold> oppholdListe = new List<Opphold>();
			// Stays are read only when Inndatatype is exactly "Opphold". Any other value leaves
			// the list empty.
			if (brukerkonfigurasjon.Parametere.Inndatatype == "Opphold")
			{
				oppholdListe = oppholdRepository.LastOpphold();
			}
			stopwatchOppholdlesing.Stop();
			logger.Info($"Lesetid for opphold: {stopwatchOppholdlesing.Elapsed}");


			#endregion

			#region Sletter eksisterende resultat før nye skal lages

			// Må starte med å slette bort alt fra resultat tabellene
			// Dette for å unngå at vi henter inn resultater fra forrige kjøring og sier til SYLAVEL at disse har beregnet verdier
			var stopwatchSletting = Stopwatch.StartNew();
			logger.Info("Sletter resultater");
			// Deletion happens after both reads and before the run. The Tilstand rows of the
			// loaded episodes keep their Ids, so saving ErHovedtilstand back still matches them.
			oppholdRepository.SlettAlleResultater();
			stopwatchSletting.Stop();
			logger.Info($"Slettetid for resultater: { stopwatchSletting.Elapsed }");

			#endregion

			// The run sets ErHovedtilstand on the loaded episodes, which is why the Tilstand
			// update comes after it.
			var resultat = sylavel.Start(episodeListe, oppholdListe, brukerkonfigurasjon);

			#region Oppdater Tilstand i database med ErHovedtilstand

			// Må gjøres eksplisitt med sql da EF (i avans) krasjer med denne mengden
			var stopwatchOppdaterTilstand = Stopwatch.StartNew();
			logger.Info("Oppdaterer Tilstand med ErHovedtilstand"); 
			episodeRepository.OppdaterTilstandMedAdo(episodeListe, logger);
			stopwatchOppdaterTilstand.Stop();
			logger.Info($"Lagringstid for oppdatering av Tilstand: { stopwatchOppdaterTilstand.Elapsed }");

			#endregion

			#region Stegene for å lagre SYLAVEL-data. Midlertidig løsning for å måle tiden

			var stopwatchResultatlagring = Stopwatch.StartNew();
			logger.Info("Lagrer episoderesultater");
			// The strict DRG flag from the configuration is passed on to the DRG saver for both
			// episodes and stays.
			episodeRepository.LagreEpisodeResultatMedAdo(resultat.EpisodeResultater, logger, brukerkonfigurasjon.Parametere.LagreDRGGrupperingStreng);
			stopwatchResultatlagring.Stop();
			logger.Info($"Lagringstid for episoderesultater: { stopwatchResultatlagring.Elapsed }");

			var stopwatchOppholdlagring = Stopwatch.StartNew();
			logger.Info("Lagrer opphold");
			// The input type goes to every stay saver, so stays are written according to how they
			// were read.
			oppholdRepository.LagreOppholdMedAdo(resultat.OppholdListe, brukerkonfigurasjon.Parametere.Inndatatype, logger, brukerkonfigurasjon.Parametere.LagreDRGGrupperingStreng);
			stopwatchOppholdlagring.Stop();
			logger.Info($"Lagringstid for opphold: { stopwatchOppholdlagring.Elapsed }");

			#endregion

			#region Stegene for særtjenester som vil lages. Midlertidig løsning for å måle tiden

			var stopwatchSærtjenester = Stopwatch.StartNew();
			logger.Info("Lagrer særtjenester");
			var særtjenesteRepository = new SærtjenesteRepository(tidsavbruddLesingFraDatabasen);
			// Special services are saved last, after the episodes and stays they are linked to.
			særtjenesteRepository.LagreEpisodeResultatMedAdo(resultat.EpisodeSærtjenesteKoblinger, resultat.Særtjenester, logger);
			stopwatchSærtjenester.Stop();
			logger.Info($"Lagringstid for særtjenester: {stopwatchSærtjenester.Elapsed}");

			#endregion

			stopwatch.Stop();
			logger.Info($"Kjøring avsluttet. Tidsforbruk: { stopwatch.Elapsed }");
		}
	}
}
