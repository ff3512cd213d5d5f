/*
 * Declares a module contract: a SekvensNummer and a Beregn call that takes every input list, the
 * Konfigurasjon and the RegelGyldighetsperiodeRepository.
 */
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using SYLAVEL.Regler;
using System.Collections.Generic;

namespace SYLAVEL.Moduler
{
    public interface IModul
    {
        int SekvensNummer { get; }
        void Beregn(List<Episode> episoder, List<Opphold> oppholdsListe, List<Særtjeneste> særtjenester, List<HReseptOppgjørsdata> hReseptOppgjørsdataListe,List<Tjenesteforløp> tjenesteforløpListe, List<TjenesteforløpPasientKobling> totalListe, Konfigurasjon konfigurasjon, RegelGyldighetsperiodeRepository regelGyldighetsperiodeRepository);
    }
}
