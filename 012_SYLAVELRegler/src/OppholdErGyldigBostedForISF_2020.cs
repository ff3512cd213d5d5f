/*
 * Sets each stay's ISF residence flag from two checks. The flag is true only when the user
 * configuration's municipality list has an entry with the stay's municipality number whose
 * validity window covers the admission date, and the debtor code is not one of four excluded
 * values. Every stay gets the flag set on every run, so any earlier value is replaced.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SYLAVEL.Regler
{
    public class OppholdErGyldigBostedForISF_2020 : RegelBase, IRegelOpphold
    {
        public OppholdErGyldigBostedForISF_2020() : base()
        {
        }

        public OppholdErGyldigBostedForISF_2020(int sekvensNummer) : base(sekvensNummer)
        {
        }
        public Guid Id { get { return new Guid("2F725D20-EE85-4F68-86AD-B53ED362638E"); } }
        public string Beskrivelse { get {return "Regel om gyldig bosted for ISF-poeng"; } }
        public DateTime GyldigFraDato { get {return new DateTime(2020, 1, 1); } }
        public DateTime GyldigTilDato { get {return new DateTime(2099, 12, 31); } }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach(Opphold opphold in oppholdsListe)
            {
                // Only the date part is used, and both window ends are inclusive, so an entry that
                // ends on the admission day still matches.
                DateTime oppholdInndato = opphold.InnDatoTid.Date;
                if(konfigurasjon.Brukerkonfigurasjon.KommuneListe.FirstOrDefault(p => (p.Nummer == opphold.Kommunenummer && p.GyldigFraDato <= oppholdInndato && p.GyldigTilDato >= oppholdInndato)) == null)                
                {
                    opphold.Poeng.ErGyldigBostedForISF = false;
                }
                else
                {
                    // This branch runs only when the municipality matched, and any of these debtor
                    // codes still makes the stay invalid.
                    if(opphold.Debitor == 11 || opphold.Debitor == 12 || opphold.Debitor == 13 || opphold.Debitor == 32)
                    {
                        opphold.Poeng.ErGyldigBostedForISF = false;
                    }
                    else
                    {
                        opphold.Poeng.ErGyldigBostedForISF = true;
                    }
                }
                
            }
            
        }
    }
}
