/*
 * Runs one calculation job. The constructor sorts the injected modules by SekvensNummer. Start
 * logs the assembly versions and the user configuration, then calls each module in that order with
 * the same input lists and a shared result list. It returns the lists wrapped in a Resultat. Any
 * exception from the logging or a module is logged and rethrown as a SYLAVELException.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;

using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

using SYLAVEL.Logg;
using SYLAVEL.Moduler;
using SYLAVEL.Regler;

namespace SYLAVEL
{
    /// <summary>
    /// Holds no per-job state apart from the logger and the sorted modules, so one instance can run
    /// Start more than once.
    /// </summary>
    public class KjørejobbDirigent : IKjørejobbDirigent
    {
        private readonly ILogger _logger;
        private readonly List<IModul> _moduler;

        public KjørejobbDirigent(
            ILogger logger, 
            IModul[] moduler
            )
        {
            _logger = logger;
            // OrderBy is a stable sort, so modules with the same SekvensNummer keep the order they
            // were injected in. The result is copied into a new list, so later changes to the
            // array do not affect the run.
            _moduler = new List<IModul>(moduler.OrderBy(p => p.SekvensNummer));
        }

        /// <summary>
        /// The caller's list objects are passed straight to every module and then into the
        /// Resultat, so any change a module makes to them shows up in the returned result.
        /// </summary>
        public Resultat Start(
            List<Episode> episoder, 
            List<Opphold> oppholdsliste,
            List<Særtjeneste> særtjenester, 
            List<Tjenesteforløp> tjenesteforløpListe, 
            Brukerkonfigurasjon brukerKonfigurasjon, 
            List<HReseptOppgjørsdata> hReseptOppgjørsdata = null)
        {
            try
            {
                // Created once per run and passed to every module. Later modules can therefore see
                // entries that earlier modules added.
                List<TjenesteforløpPasientKobling> totalListe = new List<TjenesteforløpPasientKobling>();

                Stopwatch stopwatch = Stopwatch.StartNew();

                // Following values are used for writing to logfile
                string applicationDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                // When there is no entry assembly, the version stays null and the SYLAVEL version
                // line below is skipped.
                var assemblyVersion = ((Assembly.GetEntryAssembly() == null) ? null : Assembly.GetExecutingAssembly().GetName().Version);
                string assemblyPath = AssemblyInfo.AssemblyDirectory;

                _logger.Info("AssemblyPath: " + assemblyPath);
                // GetAssemblyName throws when DRG.dll or EOCConstructionTool.dll is not in the
                // assembly folder. The catch below turns that into a SYLAVELException, so the job
                // fails before any module runs.
                var versionNumberDRG = AssemblyName.GetAssemblyName(Path.Combine(assemblyPath, "DRG.dll"))?.Version;
                var eocAssembly = AssemblyName.GetAssemblyName(Path.Combine(assemblyPath, "EOCConstructionTool.dll"));

                var versionNumberEOC = eocAssembly.Version;

                _logger.Info("Kjørejobb startet: " + DateTime.Now.ToString());
                if (assemblyVersion != null) { _logger.Info($"SYLAVEL versjon: {assemblyVersion}"); }
                if (versionNumberDRG != null) { _logger.Info($"DRG versjon: {versionNumberDRG}"); }
                if (versionNumberEOC != null) { _logger.Info($"EOC versjon: {versionNumberEOC}"); }
                if (!string.IsNullOrEmpty(applicationDataPath)) { _logger.Info("Filsti AppData: " + applicationDataPath); }

                stopwatch.Start();

                // The configuration is logged before the Konfigurasjon is built and before the
                // modules run, so the log shows the settings even when a module fails.
                LoggBrukerkonfigurasjon(brukerKonfigurasjon);

                _logger.Info("Antall episoder: " + episoder.Count().ToString("N0"));

                var konfigurasjon = new Konfigurasjon(brukerKonfigurasjon);

                // The lambda runs once per module, so each module gets its own
                // RegelGyldighetsperiodeRepository, each built from the configuration folder path.
                // Modules receive hReseptOppgjørsdata as the caller passed it, which can be null;
                // the empty-list replacement happens only afterwards.
                _moduler.ForEach(modul => modul.Beregn(episoder, oppholdsliste, særtjenester, hReseptOppgjørsdata, tjenesteforløpListe, totalListe, konfigurasjon, new RegelGyldighetsperiodeRepository(konfigurasjon.Brukerkonfigurasjon.KonfigurasjonsMappesti)));

                // This is logged after all modules have run, so the count includes any stays the
                // modules added to the list.
                _logger.Info("Antall opphold: " + oppholdsliste.Count.ToString("N0"));

                _logger.Info("Kjørejobb avsluttet: " + DateTime.Now.ToString());
                stopwatch.Stop();
                _logger.Info("Kjørejobb tidsforbruk: " + stopwatch.Elapsed.ToString());
                _logger.Info("Kjørejobben er vellykket");

                // This only protects the Resultat from a null list. The modules have already run
                // with the original value.
                if (hReseptOppgjørsdata == null)
                {
                    hReseptOppgjørsdata = new List<HReseptOppgjørsdata>();
                }
                var resultat = new Resultat(episoder, oppholdsliste, særtjenester, hReseptOppgjørsdata, tjenesteforløpListe);
                return resultat;
            }
            catch (Exception exception)
            {
                // Every failure ends here, including a SYLAVELException thrown by a module, and is
                // wrapped again. The original exception stays reachable as the inner exception.
                _logger.Error("Kjørejobben har feilet!" + Environment.NewLine + ". Det har oppstått en feil", exception);
                throw new SYLAVELException("Det har oppstått en feil", exception);                
            }
        }

        /// <summary>
        /// Writes each Parametere value, the episode selection rules and the sizes of the code
        /// lists to the info log. Dates use the dd.MM.yyyy format and flags are shown as Ja or Nei.
        /// </summary>
        private void LoggBrukerkonfigurasjon(Brukerkonfigurasjon brukerkonfigurasjon)
        {
            _logger.Info("Følgende parametere fra brukerkonfigurasjonen er lest inn:");
            _logger.Info("---------------------------------------------------------------------------------------------------------------------------------------");
            _logger.Info($"Regelsettdato: {brukerkonfigurasjon.Parametere.RegelsettDato:dd.MM.yyyy}");
            _logger.Info($"TidsgrenseForEpisoderITimer: {brukerkonfigurasjon.Parametere.TidsgrenseForEpisoderITimer}");
            _logger.Info("OrganisatoriskNivå: " + brukerkonfigurasjon.Parametere.OrganisatoriskNivå);
            _logger.Info("DRGKomponentProduktversjon: " + brukerkonfigurasjon.Parametere.DRGKomponentProduktversjon);
            _logger.Info($"TrimpunktGrense: {brukerkonfigurasjon.Parametere.TrimpunktGrense}");
            _logger.Info($"DøgnskilleTerskelMinimum: {brukerkonfigurasjon.Parametere.DøgnskilleTerskelMinimum}");
            _logger.Info($"DøgnskilleTerskelMaksimum: {brukerkonfigurasjon.Parametere.DøgnskilleTerskelMaksimum}");
            _logger.Info($"PoengPerDøgnskille: {brukerkonfigurasjon.Parametere.PoengPerDøgnskille}");
            _logger.Info("Kjørejobbsekvens: " + brukerkonfigurasjon.Parametere.Kjørejobbsekvens);
            _logger.Info("Inndatatype: " + brukerkonfigurasjon.Parametere.Inndatatype);
            _logger.Info($"GyldigPeriodeForISFFraDato: {brukerkonfigurasjon.Parametere.GyldigPeriodeForISFFraDato:dd.MM.yyyy}");
            _logger.Info($"GyldigPeriodeForISFTilDato: {brukerkonfigurasjon.Parametere.GyldigPeriodeForISFTilDato:dd.MM.yyyy}");

            _logger.Info("LagreDRGGrupperingStreng: " + (brukerkonfigurasjon.Parametere.LagreDRGGrupperingStreng ? "Ja" : "Nei"));
            _logger.Info("OppholdsgrupperingMedUtvalgteProsedyrer: " + (brukerkonfigurasjon.Parametere.OppholdsgrupperingMedUtvalgteProsedyrer ? "Ja" : "Nei"));
            _logger.Info($"RituellOmskjæring_Poengfradrag: {brukerkonfigurasjon.Parametere.RituellOmskjæring_Poengfradrag}");
            _logger.Info("DefinisjonsdataForSTG: " + brukerkonfigurasjon.Parametere.DefinisjonsdataForSTG);
            _logger.Info("DefinisjonsdataForDRG: " + brukerkonfigurasjon.Parametere.DefinisjonsdataForDRG);
            _logger.Info("DefinisjonsdataForTFG: " + brukerkonfigurasjon.Parametere.DefinisjonsdataForTFG);

            _logger.Info("EOCDefinisjonsdataForTjenesteforløp: " + brukerkonfigurasjon.Parametere.EOCDefinisjonsdataForTjenesteforløp);
            _logger.Info($"SærskiltAmbulantKonsultasjon_Poengtillegg: {brukerkonfigurasjon.Parametere.SærskiltAmbulantKonsultasjon_Poengtillegg}");
            _logger.Info($"PalliativBehandling_Poengtillegg: {brukerkonfigurasjon.Parametere.PalliativBehandling_Poengtillegg}");
            _logger.Info($"TverrfagligeHelsetilbud_Poengtillegg: {brukerkonfigurasjon.Parametere.TverrfagligeHelsetilbud_Poengtillegg}");
            _logger.Info($"SærskiltAmbulantKonsultasjon_PoengtilleggPHVTSB: {brukerkonfigurasjon.Parametere.SærskiltAmbulantKonsultasjon_PoengtilleggPHVTSB}");
            _logger.Info($"Egenandel_Poengtillegg: {brukerkonfigurasjon.Parametere.Egenandel_Poengtillegg}");

            _logger.Info("---------------------------------------------------------------------------------------------------------------------------------------");

            // The heading is written only when there are rules. With an empty list the loop below
            // writes nothing, and only the "none" line appears.
            if (brukerkonfigurasjon.EpisodeseleksjonVilkårListe.Count > 0)
            {
                _logger.Info("Følgende episodeseleksjonsvilkår fra brukerkonfigurasjon er lest inn:");
                _logger.Info("---------------------------------------------------------------------------------------------------------------------------------------");
            }
            else
            {
                _logger.Info("Ingen episodeseleksjonsvilkår er lest inn.");
            }

            foreach (EpisodeseleksjonVilkår episodeseleksjonVilkår in brukerkonfigurasjon.EpisodeseleksjonVilkårListe)
            {
                // Convert.ToInt32 turns each flag into 1 or 0. For example, rule 3 that is valid
                // for stay construction but not dominant is logged as "Episodeseleksjon.VilkårNr
                // 3: 1, 0".
                _logger.Info($"Episodeseleksjon.VilkårNr {episodeseleksjonVilkår.VilkårNr}: {Convert.ToInt32(episodeseleksjonVilkår.ErGyldigForOppholdskonstruksjon)}, {Convert.ToInt32(episodeseleksjonVilkår.ErDominantForOppholdsbeskrivelse)}");
            }

            _logger.Info("---------------------------------------------------------------------------------------------------------------------------------------");
            _logger.Info("Følgende antall koder er lest inn");
            _logger.Info("---------------------------------------------------------------------------------------------------------------------------------------");

            // These are the sizes of the code lists from the configuration, not the number of
            // distinct codes. Duplicates are counted, though Initialiser rejects them earlier.
            _logger.Info("Antall DRGKoder: " + brukerkonfigurasjon.DRGListe.Count.ToString());
            _logger.Info("Antall STGKoder: " + brukerkonfigurasjon.STGListe.Count.ToString());
            _logger.Info("Anttal TFGKoder: " + brukerkonfigurasjon.TFGListe.Count.ToString());

            _logger.Info("---------------------------------------------------------------------------------------------------------------------------------------");
        }
    }
}
