/*
 * Loads the configuration a run uses: parameters, DRG and STG lists, episode selection rules, code
 * exceptions, and unit and health-personnel DRG combinations. When asked, it first reads each part
 * from a configuration folder through FilAksess and replaces the matching database tables through
 * the per-table Ado classes. The returned object is then always read back from the database.
 * LastBrukerkonfigurasjon finally sets the first free DRGBeregningResultat key and the parsed job
 * sequence list. Any failure is logged and rethrown, stopping the load.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using SYLAVEL.Ado;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL
{
    public class BrukerkonfigurasjonRepository : DatabaseRepositoryBase
    {
        public BrukerkonfigurasjonRepository(int tidsavbruddForLesingFraDatabasen) : base(tidsavbruddForLesingFraDatabasen)
        {

        }

        /// <summary>
        /// Last brukerkonfigurasjon 
        /// </summary>
        public Brukerkonfigurasjon LastBrukerkonfigurasjon(string konfigurasjonsMappesti, bool lastBrukerkonfigurasjonFraFil)
        {
            Brukerkonfigurasjon brukerkonfigurasjon;
            // The file path only refreshes the database; the object read from the files is
            // replaced by the database read below, so file contents reach the caller only through
            // what LagreBrukerkonfigurasjonIDatabasen stored.
            if (lastBrukerkonfigurasjonFraFil)
            {
                try
                {
                    brukerkonfigurasjon = LastBrukerkonfigurasjonFraFil(konfigurasjonsMappesti);
                }
                catch (Exception ex)
                {
                    // The new exception only carries a message for the log; the bare throw
                    // rethrows the original exception with its stack trace, not this one.
                    var exceptionMessage = string.Format("Kunne ikke lese brukerkonfigurasjon fra mappe: {0}", ex.Message);
                    var exception = new Exception(exceptionMessage);
                    _logger.Error("Kunne ikke lese brukerkonfigurasjon fra mappe. ", exception);
                    throw; //Hvis konfijg filer ikke kan leses er det feil, og dette skal fanges opp og ikke fortsette
                }

                // Reached only after a successful file read, so brukerkonfigurasjon is assigned
                // here.
                try
                {
                    // A failed save is logged and rethrown, so the database read below is not
                    // reached.
                    LagreBrukerkonfigurasjonIDatabasen(brukerkonfigurasjon);
                }
                catch (Exception ex)
                {
                    var exceptionMessage = string.Format("Kunne ikke lagre brukerkonfigurasjon til databasen: {0}", ex.Message);
                    var exception = new Exception(exceptionMessage);
                    _logger.Error("Kunne ikke lagre brukerkonfigurasjon til databasen. ", exception);
                    throw;
                }
            }

            try
            {
                // Runs with or without the file step, and its result is the object that is
                // returned.
                brukerkonfigurasjon = LastBrukerkonfigurasjonFraDatabase();

            }
            catch (Exception ex)
            {
                var exceptionMessage = string.Format("Kunne ikke lese brukerkonfigurasjon fra databasen: {0}", ex.Message);
                var exception = new Exception(exceptionMessage);
                _logger.Error("Kunne ikke lese brukerkonfigurasjon fra databasen. ", exception);
                throw;
            }

            // The next free key of DRGBeregningResultat is looked up on every load and assigned
            // onto Parametere, overriding whatever the database row held.
            brukerkonfigurasjon.Parametere.FørsteLedigeDRGBeregningResultatId = HentNestePrimærnøkkel("DRGBeregningResultat");
            // Repeats the parse already done in LastBrukerkonfigurasjonFraDatabase: "3,1,2"
            // becomes [3, 1, 2]. An empty or non-numeric entry such as "3,,2" makes
            // Convert.ToInt32 throw FormatException, which is not caught here.
            brukerkonfigurasjon.KjørejobbsekvensListe = brukerkonfigurasjon.Parametere.Kjørejobbsekvens.Split(',').ToList().ConvertAll(Convert.ToInt32);

            return brukerkonfigurasjon;
        }

        /// <summary>
        /// AsNoTracking reads the entities without change tracking. First() uses only the first
        /// Parametere row and throws InvalidOperationException when that table is empty.
        /// </summary>
        private Brukerkonfigurasjon LastBrukerkonfigurasjonFraDatabase()
        {
            var brukerkonfigurasjon = new Brukerkonfigurasjon
                                          {
                                              Parametere = Context.Parametere.AsNoTracking().First(),
                                              DRGListe = Context.DRGListe.AsNoTracking().ToList(),
                                              STGListe = Context.STGListe.AsNoTracking().ToList(),
                                              EpisodeseleksjonVilkårListe = Context.EpisodeseleksjonVilkårListe.AsNoTracking().ToList(),
                                              HelsepersonellOgDRGKombinasjonerListe = Context.HelsepersonellOgDRGKombinasjonerListe.AsNoTracking().ToList(),
                                              EnhetOgDRGKombinasjoner = Context.EnhetOgDRGKombinasjonerListe.AsNoTracking().ToList(),
                                              KodeUnntaksListe = Context.KodeUnntaksListe.AsNoTracking().ToList()
                                          };

            brukerkonfigurasjon.KjørejobbsekvensListe = brukerkonfigurasjon.Parametere.Kjørejobbsekvens.Split(',').ToList().ConvertAll(Convert.ToInt32);

            return brukerkonfigurasjon;
        }

        /// <summary>
        /// Each part comes from its own named file in konfigurasjonsMappesti; an exception from any
        /// loader propagates to the catch in LastBrukerkonfigurasjon.
        /// </summary>
        private Brukerkonfigurasjon LastBrukerkonfigurasjonFraFil(string konfigurasjonsMappesti)
        {
            var brukerkonfigurasjon = new Brukerkonfigurasjon
                                          {
                                              Parametere = LastParametere(konfigurasjonsMappesti),
                                              DRGListe = LastDRGListe(konfigurasjonsMappesti),
                                              STGListe = LastSTGGListe(konfigurasjonsMappesti),
                                              EpisodeseleksjonVilkårListe = LastEpisodeseleksjon(konfigurasjonsMappesti),
                                              HelsepersonellOgDRGKombinasjonerListe = LagHelsepersonellOgDRGKombinasjonerListe(konfigurasjonsMappesti),
                                              EnhetOgDRGKombinasjoner = LagEnhetOgDRGKombinasjoner(konfigurasjonsMappesti),
                                              KodeUnntaksListe = LagKodeUnntaksListe(konfigurasjonsMappesti)
                                          };

            brukerkonfigurasjon.KjørejobbsekvensListe = brukerkonfigurasjon.Parametere.Kjørejobbsekvens.Split(',').ToList().ConvertAll(Convert.ToInt32);

            return brukerkonfigurasjon;
        }

        /// <summary>
        /// Like the list loaders below, Skip(1) drops the first row and builds one object per
        /// remaining row, so a file with a single row yields an empty list.
        /// </summary>
        private List<HelsepersonellOgDRGKombinasjoner> LagHelsepersonellOgDRGKombinasjonerListe(string konfigurasjonsMappesti)
        {
            var filAksess = new FilAksess(konfigurasjonsMappesti);
            var rad = filAksess.LesKonfigurasjonsFil("SYLAVEL_HelsepersonellOgDRGKombinasjoner");
            var HelsepersonellOgDRGKombinasjonListe = rad.Skip(1).Select(rad1 => new HelsepersonellOgDRGKombinasjoner(rad1)).ToList();
            return HelsepersonellOgDRGKombinasjonListe;
        }

        private List<EnhetOgDRGKombinasjoner> LagEnhetOgDRGKombinasjoner(string konfigurasjonsMappesti)
        {
            var filAksess = new FilAksess(konfigurasjonsMappesti);
            var rad = filAksess.LesKonfigurasjonsFil("SYLAVEL_EnhetOgDRGKombinasjoner");
            var HelsepersonellOgDRGKombinasjonListe = rad.Skip(1).Select(rad1 => new EnhetOgDRGKombinasjoner(rad1)).ToList();
            return HelsepersonellOgDRGKombinasjonListe;
        }

        private List<KodeUnntak> LagKodeUnntaksListe(string konfigurasjonsMappesti)
        {
            var filAksess = new FilAksess(konfigurasjonsMappesti);
            var rad = filAksess.LesKonfigurasjonsFil("SYLAVEL_Kodeunntaksliste");
            var KodeUnntakListe = rad.Skip(1).Select(rad1 => new KodeUnntak(rad1)).ToList();
            return KodeUnntakListe;
        }

        private List<EpisodeseleksjonVilkår> LastEpisodeseleksjon(string konfigurasjonsMappesti)
        {
            var filAksess = new FilAksess(konfigurasjonsMappesti);
            var rad = filAksess.LesKonfigurasjonsFil("SYLAVEL_Episodeseleksjon");
            var EpisodeseleksjonVilkårListe = rad.Skip(1).Select(rad1 => new EpisodeseleksjonVilkår(rad1)).ToList();
            return EpisodeseleksjonVilkårListe;
        }

        private List<DRG> LastDRGListe(string konfigurasjonsMappesti)
        {
            var filAksess = new FilAksess(konfigurasjonsMappesti);
            var rad = filAksess.LesKonfigurasjonsFil("SYLAVEL_DRGListe");
            var DRGListe = rad.Skip(1).Select(rad1 => new DRG(rad1)).ToList();
            return DRGListe;
        }

        private List<STG> LastSTGGListe(string konfigurasjonsMappesti)
        {
            var filAksess = new FilAksess(konfigurasjonsMappesti);
            var rad = filAksess.LesKonfigurasjonsFil("SYLAVEL_STGListe");
            var STGListe = rad.Skip(1).Select(rad1 => new STG(rad1)).ToList();
            return STGListe;
        }

        private Parametere LastParametere(string konfigurasjonsMappesti)
        {
            var filAksess = new FilAksess(konfigurasjonsMappesti);
            var rad = filAksess.LesKonfigurasjonsFil("SYLAVEL_Parametere");
            // Unlike the list loaders, the whole row set, first row included, goes to the
            // Parametere constructor.
            var parametere = new Parametere(rad);
            return parametere;
        }

        /// <summary>
        /// Deletes every row of the named table with raw SQL. The table name is inserted by string
        /// formatting, and each caller passes a fixed literal.
        /// </summary>
        private void TømBrukerkonfigurasjonsTabell(string tabellnavn)
        {
            var stoppeklokke = System.Diagnostics.Stopwatch.StartNew();
            _logger.Info(string.Format("Sletter data i tabell {0}", tabellnavn));
            Context.Database.ExecuteSqlCommand(string.Format("delete from {0}", tabellnavn));
            stoppeklokke.Stop();
            _logger.Info(string.Format("Data slettet. Tidsforbruk: {0}", stoppeklokke.Elapsed));
        }

        /// <summary>
        /// A table is cleared and refilled only when its part is present. A null or empty list, or
        /// null Parametere, leaves the existing database rows in place, so an empty configuration
        /// file keeps the previous values.
        /// </summary>
        private void LagreBrukerkonfigurasjonIDatabasen(Brukerkonfigurasjon brukerkonfigurasjon)
        {
            if (brukerkonfigurasjon.STGListe != null && brukerkonfigurasjon.STGListe.Count > 0)
            {
                // The delete runs before the save, so the new rows replace the old ones rather
                // than adding to them.
                TømBrukerkonfigurasjonsTabell("STG");
                var stgAdo = new STGAdo(_logger);
                stgAdo.Lagre(brukerkonfigurasjon.STGListe);
            }

            if (brukerkonfigurasjon.KodeUnntaksListe != null && brukerkonfigurasjon.KodeUnntaksListe.Count > 0)
            {
                TømBrukerkonfigurasjonsTabell("KodeUnntak");
                var kodeUnntakAdo = new KodeUnntakAdo(_logger);
                kodeUnntakAdo.Lagre(brukerkonfigurasjon.KodeUnntaksListe);
            }

            if (brukerkonfigurasjon.Parametere != null)
            {
                TømBrukerkonfigurasjonsTabell("Parametere");
                var parametereAdo = new ParametereAdo(_logger);
                parametereAdo.Lagre(brukerkonfigurasjon.Parametere);
            }

            if (brukerkonfigurasjon.DRGListe != null && brukerkonfigurasjon.DRGListe.Count > 0)
            {
                TømBrukerkonfigurasjonsTabell("DRG");
                var drgAdo = new DRGAdo(_logger);
                drgAdo.Lagre(brukerkonfigurasjon.DRGListe);
            }

            if (brukerkonfigurasjon.EpisodeseleksjonVilkårListe != null && brukerkonfigurasjon.EpisodeseleksjonVilkårListe.Count > 0)
            {
                TømBrukerkonfigurasjonsTabell("EpisodeseleksjonVilkår");
                var episodeseleksjonAdo = new EpisodeseleksjonAdo(_logger);
                episodeseleksjonAdo.Lagre(brukerkonfigurasjon.EpisodeseleksjonVilkårListe);
            }

            if (brukerkonfigurasjon.EnhetOgDRGKombinasjoner != null && brukerkonfigurasjon.EnhetOgDRGKombinasjoner.Count > 0)
            {
                TømBrukerkonfigurasjonsTabell("EnhetOgDRGKombinasjoner");
                var enhetOgDRGKombinasjonerAdo = new EnhetOgDRGKombinasjonerAdo(_logger);
                enhetOgDRGKombinasjonerAdo.Lagre(brukerkonfigurasjon.EnhetOgDRGKombinasjoner);
            }

            if (brukerkonfigurasjon.HelsepersonellOgDRGKombinasjonerListe != null && brukerkonfigurasjon.HelsepersonellOgDRGKombinasjonerListe.Count > 0)
            {
                TømBrukerkonfigurasjonsTabell("HelsepersonellOgDRGKombinasjoner");
                var HelsepersonellOgDRGKombinasjonerAdo = new HelsepersonellOgDRGKombinasjonerAdo(_logger);
                HelsepersonellOgDRGKombinasjonerAdo.Lagre(brukerkonfigurasjon.HelsepersonellOgDRGKombinasjonerListe);
            }
        }
    }
}
