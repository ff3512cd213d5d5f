/*
 * Decides for each stay whether it counts for ISF and sets its ISF points: the full Poengsum when
 * every validity flag holds, otherwise zero. It reads Poengsum, so the points-sum rule must
 * already have run for the stay.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;

namespace SYLAVEL.Regler
{
    public class OppholdISFPoeng : RegelBase, IRegelOpphold
    {
        #region Implementation of IRegel

        public Guid Id { get { return new Guid("C2A1192C-AB37-484C-8732-0AAA8883B028"); } }
        public string Beskrivelse { get { return "Regel for beregning av Oppholdets ISF-poeng"; } }
        public DateTime GyldigFraDato { get { return new DateTime(2014, 1, 1); } }
        public DateTime GyldigTilDato { get { return new DateTime(2017, 12, 31); } }

        public OppholdISFPoeng()
        {
        }

        public OppholdISFPoeng(int sekvensNummer) : base(sekvensNummer)
        {
        }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (var opphold in oppholdsListe)
            {
                // All eight checks must be true. A single false flag, such as an invalid residence
                // or financing method, makes the stay non-counting.
                if (opphold.Poeng.ErGyldigBostedForISF && opphold.Poeng.ErGyldigHelsepersonOgDRGForISF && opphold.Poeng.ErGyldigOppholdsavslutningForISF &&
                    opphold.Poeng.ErGyldigTjenesteområdeForISF && opphold.Poeng.ErGyldigFinansieringsmåteForISF && opphold.Poeng.ErGyldigEnhetOgDRGForISF &&
                    opphold.ErUtførtAvISFGodkjentAvdeling && opphold.Poeng.ErGyldigTjenesteinnholdForISF)
                {
                    opphold.Poeng.ErTellendeISFOpphold = true;
                    opphold.Poeng.ISFPoeng = opphold.Poeng.Poengsum;
                }
                else
                {
                    // Both fields are written on every branch, so a stay that counted in an
                    // earlier run is reset here.
                    opphold.Poeng.ErTellendeISFOpphold = false;
                    opphold.Poeng.ISFPoeng = 0;
                }
            }
        }

        #endregion
    }
}
