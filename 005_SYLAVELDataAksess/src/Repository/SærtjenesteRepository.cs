/*
 * Writes special services and their related rows through ADO writers: DRG calculation, the special
 * services, their episode links, conditions, codes and tariffs, in that order. Primary keys for
 * conditions, codes and tariffs are fetched once, before any writing.
 */
using SYLAVEL.DataAksess.Ado;
using SYLAVEL.Logg;
using SYLAVEL.Modell;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace SYLAVEL.DataAksess.Repository
{
    [ExcludeFromCodeCoverage]
    public class SærtjenesteRepository : DatabaseRepositoryBase
    {
        public SærtjenesteRepository(int tidsavbruddForLesingFraDatabasen, ISylavelLogger logger)
            : base(tidsavbruddForLesingFraDatabasen, logger)
        {
        }

        public void LagreEpisodeResultatMedAdo(IList<EpisodeSærtjenesteKobling> episodeSærtjenesteKoblinger, IList<Særtjeneste> særtjenester, ISylavelLogger logger, bool lagreDrgGrupperingStreng)
        {
            // The next free keys are read before anything is inserted, so all three start values
            // reflect the tables as they stood at the beginning of the call.
            long primærnøkkelTilstand = HentNestePrimærnøkkel("Tilstand");
            long primærnøkkelKode = HentNestePrimærnøkkel("Kode");
            long primærnøkkelTakst = HentNestePrimærnøkkel("Takst");

            // Ikke lagre DRG-beregning før Tilstand-tabellen, da denne vil ha FK til DRG-beregning for HovedTilstand.
            var drgBeregningAdo = new DrgBeregningAdo(logger);
            drgBeregningAdo.Lagre(særtjenester, lagreDrgGrupperingStreng);

            var særtjenesteAdo = new SærtjenesteAdo(logger);
            særtjenesteAdo.Lagre(særtjenester);

            var særtjenesteKoblingAdo = new SærtjenesteKoblingAdo(logger);
            særtjenesteKoblingAdo.Lagre(episodeSærtjenesteKoblinger, særtjenester);

            var særtjenesteTilstandAdo = new SærtjenesteTilstandAdo(logger);
            // The condition writer and the code writer below both receive primærnøkkelTilstand.
            // This gives the code writer the same starting condition key used for the conditions
            // it writes codes for.
            særtjenesteTilstandAdo.Lagre(særtjenester, primærnøkkelTilstand);

            var kodeAdo = new KodeAdo(logger);
            kodeAdo.Lagre(særtjenester, primærnøkkelKode, primærnøkkelTilstand);

            var særtjenesteTakstAdo = new SærtjenesteTakstAdo(logger);
            // Tariffs are written last, starting from the key fetched at the top.
            særtjenesteTakstAdo.Lagre(særtjenester, primærnøkkelTakst);
        }
    }
}
