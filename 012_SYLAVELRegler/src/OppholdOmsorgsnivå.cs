/*
 * Sets each stay's care level from the care levels of its episodes that are valid for the stay
 * description. It takes the first level found in a fixed priority order.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SYLAVEL.Regler
{
    public class OppholdOmsorgsnivå : RegelBase, IRegelOpphold
    {
        #region Implementation of IRegel

        public Guid Id { get { return new Guid("1FBFC874-3F6F-4610-B954-DE03DA73F397"); } }
        public string Beskrivelse { get { return "Regel for tilknytning av omsorgsnivå til Opphold"; } }
        public DateTime GyldigFraDato { get { return new DateTime(2014, 1, 1); } }
        public DateTime GyldigTilDato { get { return new DateTime(2099, 12, 31); } }

        public OppholdOmsorgsnivå()
        {
        }

        public OppholdOmsorgsnivå(int sekvensNummer) : base(sekvensNummer)
        {
        }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (var opphold in oppholdsListe)
            {
                // Materialised once, since up to three Any scans run over it.
                var gyldigEpisoder = opphold.Episoder.Where(p => p.Resultat.ErGyldigForOppholdsbeskrivelse).ToList();
                // The order is the priority. Any 24-hour stay episode gives 1 even if
                // day-treatment or outpatient episodes exist; then day treatment gives 2, then
                // outpatient contact gives 3. When no valid episode matches, the main episode's
                // level is copied, so Hovedepisode must already be set for the stay.
                if (gyldigEpisoder.Any(p => p.Omsorgsnivå == Konstanter.OmsorgsnivåDøgnopphold))
                    opphold.Omsorgsnivå = 1;
                else if (gyldigEpisoder.Any(p => p.Omsorgsnivå == Konstanter.OmsorgsnivåDagbehandling))
                    opphold.Omsorgsnivå = 2;
                else if (gyldigEpisoder.Any(p => p.Omsorgsnivå == Konstanter.OmsorgsnivåPolikliniskKontakt))
                    opphold.Omsorgsnivå = 3;
                else
                    opphold.Omsorgsnivå = opphold.Hovedepisode.Omsorgsnivå;
            }
        }

        #endregion
    }
}
