/*
 * Writes special-service results to the database through ADO writers, with an Entity Framework
 * batch save as an alternative. The ADO path fetches the next free keys for Tilstand, Kode and
 * Takst before any writing. It then runs the writers in order, and the code writer gets the same
 * starting Tilstand key as the condition writer.
 */
using SYLAVEL.DataAksess;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Støtteklient.Ado;
using System.Collections.Generic;
using System.Data.Entity;

namespace SYLAVEL.Støtteklient
{

    public class SærtjenesteRepository : DatabaseRepositoryBase
    {
        public SærtjenesteRepository(int tidsavbruddForLesingFraDatabasen)
            :
            base(tidsavbruddForLesingFraDatabasen)
        {
        }

        public void LagreEpisodeResultatMedAdo(IList<EpisodeSærtjenesteKobling> episodeSærtjenesteKoblinger, IList<Særtjeneste> særtjenester, Logger logger, bool lagreDRGGrupperingStreng)
        {
            // The keys are read before any writer runs, so they reflect the tables as they were
            // before this save.
            var tilstandPrimærnøkkel = HentNestePrimærnøkkel("Tilstand");
            long koderPrimærnøkkel = HentNestePrimærnøkkel("Kode");
            long takstPrimærnøkkel = HentNestePrimærnøkkel("Takst");
            var drgBeregningAdo = new DrgBeregningAdo(logger);
            drgBeregningAdo.Lagre(særtjenester, lagreDRGGrupperingStreng);
            var episodeResultatAdo = new SærtjenesteAdo(logger);
            episodeResultatAdo.Lagre(særtjenester);
            var episodekoblingAdo = new SærtjenesteKoblingAdo(logger);
            episodekoblingAdo.Lagre(episodeSærtjenesteKoblinger, særtjenester);
            var tilstandAdo = new SærtjenesteTilstandAdo(logger);
            // The condition writer runs before the code writer, and both start from the same
            // Tilstand key.
            tilstandAdo.Lagre(særtjenester, tilstandPrimærnøkkel);
            var koderAdo = new KodeAdo(logger);
            koderAdo.Lagre(særtjenester, koderPrimærnøkkel, tilstandPrimærnøkkel);
            var takstAdo = new SærtjenesteTakstAdo(logger);
            takstAdo.Lagre(særtjenester, takstPrimærnøkkel);
        }

        /// <summary>
        /// Uses the same batching as the stay save. The context is saved and replaced after every
        /// LagrePerRad + 1 additions, with both flags set again on each new context, and a final
        /// save writes the rest.
        /// </summary>
        public void LagreSærtjenesterMedEf(IList<Særtjeneste> særtjenester)
        {
            Context.Configuration.AutoDetectChangesEnabled = false;
            Context.Configuration.ValidateOnSaveEnabled = false;
            var i = 0;
            foreach (var særtjeneste in særtjenester)
            {
                Context.Særtjeneste.Add(særtjeneste);
                if (i++ >= LagrePerRad)
                {
                    Context.SaveChanges();
                    i = 0;
                    Context = new SylavelContext();
                    Context.Configuration.AutoDetectChangesEnabled = false;
                    Context.Configuration.ValidateOnSaveEnabled = false;
                }
            }
            Context.SaveChanges();
        }
    }
}
