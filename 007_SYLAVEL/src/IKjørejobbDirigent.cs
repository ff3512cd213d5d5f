/*
 * Defines a single entry point that takes several model lists plus a Brukerkonfigurasjon and
 * returns a Resultat.
 */
using System.Collections.Generic;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL;

public interface IKjørejobbDirigent
{
    /// <summary>
    /// hReseptOppgjørsdata defaults to null, so callers may leave it out.
    /// </summary>
    Resultat Start(List<Episode> episoder, List<Opphold> oppholdsliste, List<Særtjeneste> særtjenester, List<Tjenesteforløp> tjenesteforløpListe, Brukerkonfigurasjon brukerKonfigurasjon, List<HReseptOppgjørsdata> hReseptOppgjørsdata = null);
}
