/*
 * Marks each stay as having a valid financing mode for ISF points exactly when the stay is not
 * special-financed, by negating opphold.ErSærfinansiert.
 */
using System;
using System.Collections.Generic;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    public class OppholdErGyldigFinansieringsmåteForISF : RegelBase, IRegelOpphold
    {
        #region IRegelOpphold Members

        public Guid Id { get { return new Guid("166E7F86-26CA-4653-A9EE-86B8D1E04B40"); } }
        public string Beskrivelse { get { return "Regel om gyldig finansieringsmåte for ISF-poeng"; } }
        public DateTime GyldigFraDato { get { return new DateTime(2014, 1, 1); } }
        public DateTime GyldigTilDato { get { return new DateTime(2099, 12, 31); } }

        public OppholdErGyldigFinansieringsmåteForISF() { }

        public OppholdErGyldigFinansieringsmåteForISF(int sekvensNummer) : base(sekvensNummer)
        {
        }
        #endregion

        #region IRegelOpphold Members

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (var opphold in oppholdsListe)
            {
                // The value is rewritten on every run: a special-financed stay gives false and any
                // other stay gives true. Episodes, configuration and logger are not used.
                opphold.Poeng.ErGyldigFinansieringsmåteForISF = !opphold.ErSærfinansiert;
            }
        }
        #endregion
    }
}
