/*
 * Sets each stay's ErGyldigBostedForISF from its municipality number, its debitor and the
 * municipality's validity window. The municipality must be in the configured list and valid on the
 * stay's admission date. Even then, debitor codes 11, 12 and 32 rule the stay out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    public class OppholdErGyldigBostedForISF : RegelBase, IRegelOpphold
    {
        public OppholdErGyldigBostedForISF() { }
        public OppholdErGyldigBostedForISF(int sekvensNummer) : base(sekvensNummer) { }
        #region IRegelOpphold Members

        public Guid Id { get { return new Guid("B0C9C574-AB9F-4781-979A-9B960DAE49EE"); } }
        public string Beskrivelse { get { return "Regel om gyldig bosted for ISF-poeng"; } }
        public DateTime GyldigFraDato { get { return new DateTime(2014, 1, 1); } }
        public DateTime GyldigTilDato { get { return new DateTime(2019, 12, 31); } }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (var opphold in oppholdsListe)
            {
                //Finn oppholds inndato.
                var oppholdInndato = opphold.InnDatoTid.Date;

                //Finn oppholdets kommune Nr
                var kommune =
                    konfigurasjon.Brukerkonfigurasjon.KommuneListe.FirstOrDefault(
                        p => p.Nummer == opphold.Kommunenummer && p.GyldigFraDato <= oppholdInndato && p.GyldigTilDato >= oppholdInndato);

                // An unknown municipality, or one not valid on the admission date, gives false,
                // and the debitor check is skipped.
                if (kommune == null)
                {
                    opphold.Poeng.ErGyldigBostedForISF = false;
                    continue;
                }

                // Unlike EpisodeErPasientBosattINorge, which checks at episode level, this list
                // also holds debitor 32.
                if (opphold.Debitor == 11  // "PHV-FV - OPPTRAPPINGSPLASSER UTE AV REGIONEN"
                    || opphold.Debitor == 12 // "TSB-FV - OPPTRAPPINGSPLASSER UTE AV REGIONEN"
                    || opphold.Debitor == 32 // "Selvbetalende pasienter etter EU-pasientrettighetsdirektiv"
                    )
                {
                    opphold.Poeng.ErGyldigBostedForISF = false;
                }
                else
                {
                    // This is the same window as the lookup, compared here on the Date part of
                    // both ends. For example, admission on the municipality's last valid day gives
                    // true.
                    if (opphold.InnDatoTid.Date >= kommune.GyldigFraDato.Date && opphold.InnDatoTid.Date <= kommune.GyldigTilDato.Date)
                    {
                        opphold.Poeng.ErGyldigBostedForISF = true;
                    }
                    else
                    {
                        opphold.Poeng.ErGyldigBostedForISF = false;
                    }
                }
            }
        }

        #endregion
    }
}
