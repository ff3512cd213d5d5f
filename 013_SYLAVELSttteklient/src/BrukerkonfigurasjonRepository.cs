/*
 * Builds a Brukerkonfigurasjon object either from a folder of configuration files or from the
 * database tables behind SylavelContext. When file loading is requested, each file is parsed into
 * entities. The matching tables are then emptied and refilled through the per-table Ado classes.
 * On both paths the configuration is finally read back from the database, so callers get what the
 * tables hold. After loading, the next free DRGBeregningResultat key is taken from that table's
 * current identity value, and the comma-separated job sequence is parsed into integers. A failure
 * to read, save or reload is logged and rethrown.
 */
using SYLAVEL.Støtteklient.Ado;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace SYLAVEL.Støtteklient
{
    using global::SYLAVEL.Model.Konfigurasjon;

    /// <summary>
    /// Inherits the context, logger and cached identity values from DatabaseRepositoryBase.
    /// Constructing it therefore opens a context and runs the base class's identity queries, and
    /// disposing it releases that context.
    /// </summary>
    public class BrukerkonfigurasjonRepository : DatabaseRepositoryBase
    {
        /// <summary>
        /// The timeout goes straight to the base class, which applies it to commands issued through
        /// Context, including the identity lookups run during construction.
        /// </summary>
        public BrukerkonfigurasjonRepository(int tidsavbruddForLesingFraDatabasen) : base(tidsavbruddForLesingFraDatabasen) { }


        /// <summary>
        /// Skriver konfigurasjonsdata til databasen dersom dette er ønskelig
        /// og leser tilbake fra databasen eller fra fil.
        /// </summary>
        /// <param name="lastBrukerkonfigurasjonFraFil">True for å skrive til databasen og lese fra fil. False for å lese fra databasen.</param>
        /// <exception cref="Exception"></exception>
        public Brukerkonfigurasjon LastBrukerkonfigurasjon(string brukerKonfigurasjonsMappesti, bool lastBrukerkonfigurasjonFraFil)
        {
            Brukerkonfigurasjon brukerkonfigurasjon;

            // Dersom lastBrukerkonfigurasjonFraFil er true skal konfigurasjonen skrives til databasen.
            if (lastBrukerkonfigurasjonFraFil)
            {
                // Reading and saving are wrapped separately so the log message names the failing
                // stage. In each catch the wrapped exception is only logged, and the bare throw
                // rethrows the original exception with its stack trace.
                try
                {
                    brukerkonfigurasjon = LastBrukerkonfigurasjonFraFil(brukerKonfigurasjonsMappesti);
                }
                catch (Exception e)
                {
                    var ee = new Exception("Kunne ikke lese brukerkonfigurasjon fra mappe: " + e.Message);
                    _logger.Error("Kunne ikke lese brukerkonfigurasjon fra mappe. ", ee);
                    throw;
                }

                try
                {
                    // Runs only after every file parsed without error, so a file that fails to
                    // parse never touches the tables.
                    LagreBrukerkonfigurasjonIDatabasen(brukerkonfigurasjon);
                }
                catch (Exception e)
                {
                    var ee = new Exception("Kunne ikke lagre brukerkonfigurasjon til databasen: " + e.Message);
                    _logger.Error("Kunne ikke lagre brukerkonfigurasjon til databasen. ", ee);
                    throw;
                }
            }


            // Last konfigurasjon fra databasen. Dette trengs for å manglende konfigurasjon. 
            // Det kan hende at brukeren har deleteket et mye brukt felt og den må i så fall settes
            // til default verdi.
            try
            {
                // Reached on both paths. After a file import this replaces the file-built object
                // with the rows just written, so any table the save skipped because its list was
                // empty comes back with its previous database contents.
                brukerkonfigurasjon = LastBrukerkonfigurasjonFraDatabase(brukerKonfigurasjonsMappesti);
            }
            catch (Exception e)
            {
                var ee = new Exception("Kunne ikke lese brukerkonfigurasjon fra databasen: " + e.Message);
                _logger.Error("Kunne ikke lese brukerkonfigurasjon fra databasen. ", ee);
                throw;
            }

            // Første ledige DRGBeregningsResultatId må alltid hentes fra databasen for å unngå primærnøkkelkonflikt.
            brukerkonfigurasjon.Parametere.FørsteLedigeDRGBeregningResultatId = HentNestePrimærnøkkel("DRGBeregningResultat");

            // Parses the same Kjørejobbsekvens string that LastBrukerkonfigurasjonFraDatabase has
            // already parsed, so a malformed value would already have failed inside the try block
            // above.
            brukerkonfigurasjon.KjørejobbsekvensListe =
                brukerkonfigurasjon.Parametere.Kjørejobbsekvens.Split(',').ToList().ConvertAll(Convert.ToInt32);
            return brukerkonfigurasjon;
        }

        /// <summary>
        /// Henter konfigurasjonen fra databasen.
        /// </summary>
        private Brukerkonfigurasjon LastBrukerkonfigurasjonFraDatabase(string konfigurasjonsMappesti)
        {
            // Every set is read with AsNoTracking, so the returned entities are not tracked by
            // Context, and later changes to them, such as the key the caller sets on Parametere,
            // are not written back by SaveChanges. First() takes one Parametere row and throws
            // InvalidOperationException if the table is empty; any further rows are ignored.
            var brukerkonfigurasjon = new Brukerkonfigurasjon(konfigurasjonsMappesti)
            {
                Parametere = Context.Parametere.AsNoTracking().First(),
                DRGListe = Context.DRGListe.AsNoTracking().ToList(),
                STGListe = Context.STGListe.AsNoTracking().ToList(),
                EpisodeseleksjonVilkårListe = Context.EpisodeseleksjonVilkårListe.AsNoTracking().ToList(),
                HelsepersonellOgDRGKombinasjonerListe = Context.HelsepersonellOgDRGKombinasjonerListe.AsNoTracking().ToList(),
                EnhetOgDRGKombinasjoner = Context.EnhetOgDRGKombinasjonerListe.AsNoTracking().ToList(),
                KodeUnntaksListe = Context.KodeUnntaksListe.AsNoTracking().ToList(),
                TFGListe = Context.TFG.AsNoTracking().ToList(),
                KommuneListe = Context.KommuneListe.AsNoTracking().ToList()
            };
            // Kjørejobbsekvens is a comma-separated list of integers: "4,1,2" becomes [4, 1, 2].
            // Convert.ToInt32 accepts surrounding spaces but throws FormatException for an empty
            // item or text. A null value throws before Split is reached.
            brukerkonfigurasjon.KjørejobbsekvensListe = 
                brukerkonfigurasjon.Parametere.Kjørejobbsekvens.Split(',').ToList().ConvertAll(Convert.ToInt32);
            return brukerkonfigurasjon;
        }

        /// <summary>
        /// Laster konfigurasjonen fra mappen som inneholder konfigurasjonsdata.
        /// </summary>
        private Brukerkonfigurasjon LastBrukerkonfigurasjonFraFil(string konfigurasjonsMappesti)
        {
            // Each file is read through a new FilAksess on the same folder. An exception from any
            // one of them aborts the whole object, and the caller logs it as a folder read
            // failure.
            var brukerkonfigurasjon = new Brukerkonfigurasjon(konfigurasjonsMappesti)
            {
                Parametere = LastParametere(konfigurasjonsMappesti),
                DRGListe = LastDRGListe(konfigurasjonsMappesti),
                STGListe = LastSTGGListe(konfigurasjonsMappesti),
                TFGListe = LastTFGListe(konfigurasjonsMappesti),
                EpisodeseleksjonVilkårListe = LastEpisodeseleksjon(konfigurasjonsMappesti),
                HelsepersonellOgDRGKombinasjonerListe = LagHelsepersonellOgDRGKombinasjonerListe(konfigurasjonsMappesti),
                EnhetOgDRGKombinasjoner = LagEnhetOgDRGKombinasjoner(konfigurasjonsMappesti),
                KodeUnntaksListe = LagKodeUnntaksListe(konfigurasjonsMappesti),
                KommuneListe = LagKommuneListe(konfigurasjonsMappesti)
            };
            
            // Parsed here too so the object is complete. After a file import, though, the caller
            // uses this copy only for saving and then reloads from the database.
            brukerkonfigurasjon.KjørejobbsekvensListe =
                brukerkonfigurasjon.Parametere.Kjørejobbsekvens.Split(',').ToList().ConvertAll(Convert.ToInt32);
            return brukerkonfigurasjon;
        }

        /// <summary>
        /// Like the other list loaders, it skips the first row of the file and builds one entity
        /// from each remaining row.
        /// </summary>
        private List<HelsepersonellOgDRGKombinasjoner> LagHelsepersonellOgDRGKombinasjonerListe(string konfigurasjonsMappesti)
        {
            return new FilAksess(konfigurasjonsMappesti).
                LesKonfigurasjonsFil("SYLAVEL_HelsepersonellOgDRGKombinasjoner", true).
                Skip(1).
                Select(rad => new HelsepersonellOgDRGKombinasjoner(rad)).ToList();
        }

        private List<EnhetOgDRGKombinasjoner> LagEnhetOgDRGKombinasjoner(string konfigurasjonsMappesti)
        {
            return new FilAksess(konfigurasjonsMappesti).
                LesKonfigurasjonsFil("SYLAVEL_EnhetOgDRGKombinasjoner", true).
                Skip(1).
                Select(rad => new EnhetOgDRGKombinasjoner(rad)).ToList();
        }

        private List<KodeUnntak> LagKodeUnntaksListe(string konfigurasjonsMappesti)
        {
            return new FilAksess(konfigurasjonsMappesti).
                LesKonfigurasjonsFil("SYLAVEL_Kodeunntaksliste", true).
                Skip(1).
                Select(rad => new KodeUnntak(rad)).ToList();
        }

        /// <summary>
        /// A file holding only its first row yields an empty list.
        /// LagreBrukerkonfigurasjonIDatabasen treats that as nothing to save and leaves the Kommune
        /// table unchanged.
        /// </summary>
        private List<Kommune> LagKommuneListe(string konfigurasjonsMappesti)
        {
            return new FilAksess(konfigurasjonsMappesti).
                LesKonfigurasjonsFil("SYLAVEL_Kommuneliste", true).
                Skip(1).
                Select(rad => new Kommune(rad)).ToList();
        }

        private List<EpisodeseleksjonVilkår> LastEpisodeseleksjon(string konfigurasjonsMappesti)
        {
            // This is the only file read with the second argument set to false. Unlike the other
            // tables, an empty result here still clears EpisodeseleksjonVilkår when saved.
            var episodeseleksjonsfil = new FilAksess(konfigurasjonsMappesti).LesKonfigurasjonsFil("SYLAVEL_Episodeseleksjon", false);
            return episodeseleksjonsfil.Skip(1).Select(rad => new EpisodeseleksjonVilkår(rad)).ToList();
        }

        private List<DRG> LastDRGListe(string konfigurasjonsMappesti)
        {
            var drgInputFil = new FilAksess(konfigurasjonsMappesti).LesKonfigurasjonsFil("SYLAVEL_DRGListe", true);
            return drgInputFil.Skip(1).Select(rad => new DRG(rad)).ToList();
        }

        private List<STG> LastSTGGListe(string konfigurasjonsMappesti)
        {
            var stgInputFil = new FilAksess(konfigurasjonsMappesti).LesKonfigurasjonsFil("SYLAVEL_STGListe", true);
            return stgInputFil.Skip(1).Select(rad => new STG(rad)).ToList();
        }

        private List<TFG> LastTFGListe(string konfigurasjonsMappesti)
        {
            var tfgInputFil = new FilAksess(konfigurasjonsMappesti).LesKonfigurasjonsFil("SYLAVEL_TFGListe", true);
            return tfgInputFil.Skip(1).Select(rad => new TFG(rad)).ToList();
        }

        private Parametere LastParametere(string konfigurasjonsMappesti)
        {
            // Parametere receives every row, including the first, unlike the list loaders, which
            // call Skip(1) before mapping.
            var parameterFil = new FilAksess(konfigurasjonsMappesti).LesKonfigurasjonsFil("SYLAVEL_Parametere", true);
            return new Parametere(parameterFil);
        }

        private void TømBrukerkonfigurasjonsTabell(string tabellnavn)
        {
            // Deletes every row of the named table and logs how long the delete took.
            var stopWatch = Stopwatch.StartNew();
            _logger.Info("Sletter data i tabell " + tabellnavn);
            // The name is wrapped in brackets with any ']' doubled, so "A]B" becomes [A]]B] and
            // stays a single identifier inside the raw SQL.
            Context.Database.ExecuteSqlCommand("delete from [" + tabellnavn.Replace("]", "]]") + "]");
            stopWatch.Stop();
            _logger.Info($"Data slettet. Tidsforbruk: {stopWatch.Elapsed}");
        }

        /// <summary>
        /// For each set, the table is emptied and refilled only when the list holds at least one
        /// item; Parametere only needs to be non-null. A missing or empty file therefore leaves the
        /// existing rows in place. Tables are handled in this fixed order, so an exception stops
        /// the steps after it while the steps before it have already run.
        /// </summary>
        private void LagreBrukerkonfigurasjonIDatabasen(Brukerkonfigurasjon brukerkonfigurasjon)
        {
            if (brukerkonfigurasjon.STGListe != null 
                && brukerkonfigurasjon.STGListe.Count > 0)
            {
                // Emptying comes before the insert so that the previous rows are not left
                // alongside the newly imported ones.
                TømBrukerkonfigurasjonsTabell("STG");

                var stgAdo = new STGAdo(_logger);
                stgAdo.Lagre(brukerkonfigurasjon.STGListe);
            }

            if (brukerkonfigurasjon.KodeUnntaksListe != null 
                && brukerkonfigurasjon.KodeUnntaksListe.Count > 0)
            {
                TømBrukerkonfigurasjonsTabell("KodeUnntak");

                var kodeUnntakAdo = new KodeUnntakAdo(_logger);
                kodeUnntakAdo.Lagre(brukerkonfigurasjon.KodeUnntaksListe);
            }

            if (brukerkonfigurasjon.Parametere != null)
            {
                // Parametere is a single object rather than a list, so only null is checked, and
                // the table is emptied before that one object is written.
                TømBrukerkonfigurasjonsTabell("Parametere");

                var parametereAdo = new ParametereAdo(_logger);
                parametereAdo.Lagre(brukerkonfigurasjon.Parametere);
            }

            if (brukerkonfigurasjon.DRGListe != null 
                && brukerkonfigurasjon.DRGListe.Count > 0)
            {
                TømBrukerkonfigurasjonsTabell("DRG");

                var drgAdo = new DRGAdo(_logger);
                drgAdo.Lagre(brukerkonfigurasjon.DRGListe);
            }

            if (brukerkonfigurasjon.EpisodeseleksjonVilkårListe != null 
                && brukerkonfigurasjon.EpisodeseleksjonVilkårListe.Count > 0)
            {
                TømBrukerkonfigurasjonsTabell("EpisodeseleksjonVilkår");

                var episodeseleksjonAdo = new EpisodeseleksjonAdo(_logger);
                episodeseleksjonAdo.Lagre(brukerkonfigurasjon.EpisodeseleksjonVilkårListe);
            }
            else
            {
                // EpisodeseleksjonVilkår is the only table emptied even when its list is null or
                // empty. An import with no selection rows therefore removes all stored conditions
                // instead of keeping the old ones.
                TømBrukerkonfigurasjonsTabell("EpisodeseleksjonVilkår");
            }

            if (brukerkonfigurasjon.EnhetOgDRGKombinasjoner != null
                && brukerkonfigurasjon.EnhetOgDRGKombinasjoner.Count > 0)
            {
                TømBrukerkonfigurasjonsTabell("EnhetOgDRGKombinasjoner");

                var enhetOgDRGKombinasjonerAdo = new EnhetOgDRGKombinasjonerAdo(_logger);
                enhetOgDRGKombinasjonerAdo.Lagre(brukerkonfigurasjon.EnhetOgDRGKombinasjoner);
            }

            if (brukerkonfigurasjon.HelsepersonellOgDRGKombinasjonerListe != null 
                && brukerkonfigurasjon.HelsepersonellOgDRGKombinasjonerListe.Count > 0)
            {
                TømBrukerkonfigurasjonsTabell("HelsepersonellOgDRGKombinasjoner");

                var helsepersonellOgDRGKombinasjonerAdo = new HelsepersonellOgDRGKombinasjonerAdo(_logger);
                helsepersonellOgDRGKombinasjonerAdo.Lagre(brukerkonfigurasjon.HelsepersonellOgDRGKombinasjonerListe);
            }
            

            if (brukerkonfigurasjon.TFGListe != null
                && brukerkonfigurasjon.TFGListe.Count > 0)
            {
                TømBrukerkonfigurasjonsTabell("TFG");

                var tfgAdo = new TFGAdo(_logger);
                tfgAdo.Lagre(brukerkonfigurasjon.TFGListe);
            }

            if (brukerkonfigurasjon.KommuneListe != null
                && brukerkonfigurasjon.KommuneListe.Count > 0)
            {
                // Same rule as the other lists: an empty Kommune list keeps the table's previous
                // rows.
                TømBrukerkonfigurasjonsTabell("Kommune");

                var kommuneAdo = new KommuneAdo(_logger);
                kommuneAdo.Lagre(brukerkonfigurasjon.KommuneListe);
            }

        }
    }
}
