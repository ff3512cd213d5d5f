/*
 * Sets each stay's ISF service-area flag to the negation of ErLaboratorietjeneste, so
 * laboratory-service stays are not valid for ISF points and all other stays are valid. Any earlier
 * value of the flag is overwritten. The episodes, configuration and logger are not used.
 */
using System;
using System.Collections.Generic;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    public class OppholdErGyldigTjenesteområdeForISF_2017 : RegelBase, IRegelOpphold
    {
        #region IRegel Members

        public Guid Id
        {
            get
            {
                return new Guid("2CE11E4A-E3DC-40F9-BC23-7FBDEBE66236");
            }
        }

        public string Beskrivelse
        {
            get { return "Regel om gyldig tjenesteområde for ISF-poeng"; }
        }

        public DateTime GyldigFraDato
        {
            get { return new DateTime(2017, 1, 1); }
        }

        public DateTime GyldigTilDato
        {
            get { return new DateTime(2099, 12, 31); }
        }

        public OppholdErGyldigTjenesteområdeForISF_2017()
        {
        }

        public OppholdErGyldigTjenesteområdeForISF_2017(int sekvensNummer):
            base(sekvensNummer)
        {
        }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (var opphold in oppholdsListe)
            {
                // Laboratory service gives false and any other stay gives true.
                opphold.Poeng.ErGyldigTjenesteområdeForISF = !opphold.ErLaboratorietjeneste;
            }
        }

        #endregion
    }
}
