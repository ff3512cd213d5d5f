/*
 * Loads the municipality list from the first CSV whose name starts with "SYLAVEL_Kommuneliste". It
 * skips the header line and parses each row's two dates in dd.MM.yyyy format before building a
 * Kommune from the number, name and dates. A missing file or a badly formatted date throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SYLAVEL.Model.Konfigurasjon
{
    public class KommuneRepository
    {
        public List<Kommune> HentKommuneListe(string konfigurasjonsMappesti)
        {
            var filAksess = new FilAksess(konfigurasjonsMappesti);

            return filAksess.LesKonfigurasjonsFil("SYLAVEL_Kommuneliste")
                .Skip(1)
                .Select(rad => rad.Split(';'))
                .Select(verdi => new
                {
                    verdi ,
                    gyldigFraDato =  DateTime.ParseExact(verdi[2], "dd.MM.yyyy",null)
                })
                .Select(a =>  new
                {
                    a,
                    gyldigTilDato = DateTime.ParseExact(a.verdi[3], "dd.MM.yyyy", null)
                })
                .Select(a => new Kommune(a.a.verdi[0],a.a.verdi[1],a.a.gyldigFraDato,a.gyldigTilDato))
                .ToList();
        }
    }
}
