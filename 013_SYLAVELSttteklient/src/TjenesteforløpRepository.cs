/*
 * Saves service-course results through ADO writers, in a fixed order: DRG calculation, service
 * courses, their points, and the links to stays and special services.
 */
using SYLAVEL.DataAksess;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Støtteklient.Ado;
using System.Collections.Generic;
using System.Data.Entity;

namespace SYLAVEL.Støtteklient
{
    public class TjenesteforløpRepository : DatabaseRepositoryBase
    {
        public TjenesteforløpRepository(int tidsavbruddforLesingFraDatabasen) :
            base(tidsavbruddforLesingFraDatabasen)
        {

        }
        
        public void LagreTjenesteforløpResultMedAdo(IList<OppholdSærtjenesteTjenesteforløpKobling> oppholdSærtjenesteTjenesteforløpKoblinger, IList<Tjenesteforløp> tjenesteforløpListe, Logger logger, bool lagreDRGGrupperingStreng)
        {
            var drgBeregningAdo = new DrgBeregningAdo(logger);
            drgBeregningAdo.Lagre(tjenesteforløpListe, lagreDRGGrupperingStreng);
            var tjenesteforløpResultatAdo = new TjenesteforløpAdo(logger);
            tjenesteforløpResultatAdo.Lagre(tjenesteforløpListe);
            var tjenesteforløpPoengAdo = new TjenesteforløpPoengAdo(logger);
            tjenesteforløpPoengAdo.Lagre(tjenesteforløpListe);
            var oppholdSærtjenesteTjenesteforløpKoblingAdo = new OppholdSærtjenesteTjenesteforløpKoblingAdo(logger);
            // The link writer also receives the service-course list it links to.
            oppholdSærtjenesteTjenesteforløpKoblingAdo.Lagre(oppholdSærtjenesteTjenesteforløpKoblinger, tjenesteforløpListe);
        }
    }
}
