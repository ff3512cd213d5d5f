/*
 * Writes Særtjeneste results to the database in two ways. One path reserves starting primary keys
 * for four tables and passes them to per-table ADO writers. The other adds entities through Entity
 * Framework in batches.
 */
using System.Collections.Generic;
using SYLAVEL.Ado;
using SYLAVEL.DataAksess;
using SYLAVEL.Logg;
using SYLAVEL.Model;

namespace SYLAVEL
{
    public class SærtjenesteRepository : DatabaseRepositoryBase
    {
        public SærtjenesteRepository(int tidsavbruddForLesingFraDatabasen)
            : base(tidsavbruddForLesingFraDatabasen)
        {
        }

        public void LagreEpisodeResultatMedAdo(IList<EpisodeSærtjenesteKobling> episodeSærtjenesteKoblinger, IList<Særtjeneste> særtjenester, Logger logger)
        {
            // All four starting keys are read before any writer runs, and the Særtjeneste and
            // Tilstand starts are shared by later writers as reference bases.
            long nestePrimærnøkkelSærtjeneste = HentNestePrimærnøkkel("Særtjeneste");
            long nestePrimærnøkkelTilstand = HentNestePrimærnøkkel("Tilstand");
            long nestePrimærnøkkelKode = HentNestePrimærnøkkel("Kode");
            long nestePrimærnøkkelTakst = HentNestePrimærnøkkel("Takst");

            var særtjenesteAdo = new SærtjenesteAdo(logger);
            // The order is Særtjeneste, then links, Tilstand, Kode and Takst; Kode takes the
            // Tilstand start.
            særtjenesteAdo.Lagre(særtjenester, nestePrimærnøkkelSærtjeneste);

            var særtjenesteKoblingAdo = new SærtjenesteKoblingAdo(logger);
            særtjenesteKoblingAdo.Lagre(episodeSærtjenesteKoblinger, særtjenester, nestePrimærnøkkelSærtjeneste);

            var særtjenesteTilstandAdo = new SærtjenesteTilstandAdo(logger);
            særtjenesteTilstandAdo.Lagre(særtjenester, nestePrimærnøkkelTilstand, nestePrimærnøkkelSærtjeneste);

            var kodeAdo = new KodeAdo(logger);
            kodeAdo.Lagre(særtjenester, nestePrimærnøkkelKode, nestePrimærnøkkelTilstand);

            var særtjenesteTakstAdo = new SærtjenesteTakstAdo(logger);
            særtjenesteTakstAdo.Lagre(særtjenester, nestePrimærnøkkelTakst, nestePrimærnøkkelSærtjeneste);
        }

        public void LagreSærtjenesterMedEf(IList<Særtjeneste> særtjenester)
        {
            Context.Configuration.AutoDetectChangesEnabled = false;
            Context.Configuration.ValidateOnSaveEnabled = false;
            int teller = 0;
            foreach (Særtjeneste særtjeneste in særtjenester)
            {
                Context.Særtjeneste.Add(særtjeneste);
                // The post-increment makes each batch LagrePerRad+1 entities: with LagrePerRad 2,
                // the save runs after the third Add.
                if (teller++ >= LagrePerRad)
                {
                    Context.SaveChanges();
                    teller = 0;
                    // A fresh context drops tracked entities, so the two settings must be set
                    // again.
                    Context = new SylavelContext();
                    Context.Configuration.AutoDetectChangesEnabled = false;
                    Context.Configuration.ValidateOnSaveEnabled = false;
                }
            }
            // Saves the last partial batch. It also runs on an empty list.
            Context.SaveChanges();
        }
    }
}
