/*
 * Saves a tjenesteforløp result by handing the same tjenesteforløpListe to four ADO writers, one
 * after another, and then saving the opphold links.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.EntityFrameworkCore.Diagnostics;
using Microsoft.EntityFrameworkCore.Storage;
using SYLAVEL.DataAksess.Ado;
using SYLAVEL.DataAksess.Context;
using SYLAVEL.Logg;
using SYLAVEL.Modell;

namespace SYLAVEL.DataAksess.Repository;

[ExcludeFromCodeCoverage]
public class TjenesteforløpRepository : DatabaseRepositoryBase
{
    public TjenesteforløpRepository(int tidsavbruddforLesingFraDatabasen, ISylavelLogger logger) : base(
        tidsavbruddforLesingFraDatabasen, logger)
    {
    }

    public void LagreTjenesteforløpResultMedAdo(IList<OppholdSærtjenesteTjenesteforløpKobling> oppholdSærtjenesteTjenesteforløpKoblinger,
        IList<Tjenesteforløp> tjenesteforløpListe,
        ISylavelLogger logger, bool lagreDrgGrupperingStreng)
    {
        // Each writer is created new on every call with the logger argument, and only this one
        // receives lagreDrgGrupperingStreng.
        new DrgBeregningAdo(logger).Lagre(tjenesteforløpListe, lagreDrgGrupperingStreng);
        new TjenesteforløpAdo(logger).Lagre(tjenesteforløpListe);
        new TjenesteforløpPoengAdo(logger).Lagre(tjenesteforløpListe);
        // The link writer gets tjenesteforløpListe along with the links, and runs last.
        new OppholdSærtjenesteTjenesteforløpKoblingAdo(logger).Lagre(oppholdSærtjenesteTjenesteforløpKoblinger, tjenesteforløpListe);
    }
}
