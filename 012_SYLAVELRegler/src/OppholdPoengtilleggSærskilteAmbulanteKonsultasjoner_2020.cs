/*
 * Sets the bonus for special ambulatory consultations on each stay, for 2020. Every stay is reset
 * to 0, and stays whose Aktivitetssted is not 4 or 5 are skipped. The others get the configured
 * SærskiltAmbulantKonsultasjon_Poengtillegg when two conditions hold: the stay has a DRG whose
 * service type does not start with "Feilgruppe", and the configured DRG entry is marked valid for
 * the ambulatory bonus. PHV or TSB stays get eight times that value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using SYLAVEL.Logg;

namespace SYLAVEL.Regler
{
    public class OppholdPoengtilleggSærskilteAmbulanteKonsultasjoner_2020 : RegelBase, IRegelOpphold
    {
        #region IRegel Members

        public Guid Id
        {
            get
            {
                return new Guid("3D887207-F3B4-4975-AE99-31705BD7BBCC");
            }
        }

        public string Beskrivelse
        {
            get
            {
                return "Regel for beregning av poengtillegg for særskilte ambulante konsultasjoner";
            }
        }

        public DateTime GyldigFraDato
        {
            get
            {
                return new DateTime(2020, 1, 1);
            }
        }

        public DateTime GyldigTilDato
        {
            get
            {
                return new DateTime(2020, 12, 31);
            }
        }

        public OppholdPoengtilleggSærskilteAmbulanteKonsultasjoner_2020() : base() { }
        public OppholdPoengtilleggSærskilteAmbulanteKonsultasjoner_2020(int sekvensNummer) : base(sekvensNummer) { }

        #endregion IRegel Members

        #region IRegelEpisode Members

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (Opphold opphold in oppholdsListe)
            {
                opphold.Poeng.PoengtilleggSærskiltAmbulantKonsultasjon = 0;

                // This is null when the stay has no DRG code or the code is missing from the
                // configured DRG list. The check below then fails through its == true comparison.
                Model.Konfigurasjon.DRG drg = konfigurasjon.Brukerkonfigurasjon.DRGListe.FirstOrDefault(x => x.DRGKode == opphold.DRGBeregningResultat?.DRG?.DRGKode);

            // Skipped stays keep the 0 set above.
            if (opphold.Aktivitetssted != 4 && opphold.Aktivitetssted != 5)
                    continue;

            if (opphold.DRGBeregningResultat != null && opphold.DRGBeregningResultat.DRG != null && !opphold.DRGBeregningResultat.DRG.DRGTjenestetype.StartsWith("Feilgruppe") && drg?.ErGyldigForPoengtilleggAmbulantBehandling == true)
                {
                    if (opphold.ErPHVEllerTSB)
                    {
                        // Example: a configured bonus of 2 gives a PHV or TSB stay 16.
                        opphold.Poeng.PoengtilleggSærskiltAmbulantKonsultasjon = ((konfigurasjon.Brukerkonfigurasjon.Parametere.SærskiltAmbulantKonsultasjon_Poengtillegg) * 8);
                    }
                    else
                    {
                        opphold.Poeng.PoengtilleggSærskiltAmbulantKonsultasjon = konfigurasjon.Brukerkonfigurasjon.Parametere.SærskiltAmbulantKonsultasjon_Poengtillegg;
                    }
                }
            }
        }
        #endregion IRegelEpisode Members
    }
}
