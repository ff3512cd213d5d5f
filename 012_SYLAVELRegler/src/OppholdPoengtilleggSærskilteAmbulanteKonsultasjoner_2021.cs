/*
 * Sets the point supplement for special ambulant consultations on each stay, first resetting it to
 * zero so that only stays meeting every condition keep a value. A stay qualifies when some episode
 * was at activity place 4 or 5, its DRG is computed and not an error group, and the matching DRG
 * in the user configuration allows the supplement.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using SYLAVEL.Model;
using static SYLAVEL.Model.Enums;
using SYLAVEL.Model.Konfigurasjon;
using SYLAVEL.Logg;

namespace SYLAVEL.Regler
{
    public class OppholdPoengtilleggSærskilteAmbulanteKonsultasjoner_2021 : RegelBase, IRegelOpphold
    {
        public Guid Id { get { return new Guid("1E9F2A98-480B-4943-8A4E-E5B834E4527C"); } }
        public string Beskrivelse { get { return "Regel for beregning av poengtillegg for særskilte ambulante konsultasjoner"; } }
        public DateTime GyldigFraDato { get { return new DateTime(2021, 01, 01); } }
        public DateTime GyldigTilDato { get { return new DateTime(2021, 12, 31); } }

        public OppholdPoengtilleggSærskilteAmbulanteKonsultasjoner_2021() { }
        public OppholdPoengtilleggSærskilteAmbulanteKonsultasjoner_2021(int sekvensNummer) : base(sekvensNummer) { }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (Opphold opho in oppholdsListe)
            {
                opho.Poeng.PoengtilleggSærskiltAmbulantKonsultasjon = 0M;
                // When no configuration entry has this code, DRG stays null and the condition
                // below fails, keeping the supplement at zero.
                var DRG = konfigurasjon.Brukerkonfigurasjon.DRGListe.FirstOrDefault(x => x.DRGKode == opho.DRGBeregningResultat?.DRG?.DRGKode);



                if (opho.Episoder.Any(e => e.Kontakt?.Aktivitetssted == 4 || e.Kontakt?.Aktivitetssted == 5) &&
                   opho.DRGBeregningResultat != null && opho.DRGBeregningResultat.DRG != null && !opho.DRGBeregningResultat.DRG.DRGTjenestetype.StartsWith("Feilgruppe") &&
                   DRG?.ErGyldigForPoengtilleggAmbulantBehandling == true)
                {
                    //Om ambulant og DRG er gyldig for poengtillegg

                    if (opho.Episoder.Any(e => e.Kontakt?.Type != 6 && e.Kontakt?.Type != 7))
                    {
                        // Reached only when some episode's contact type is neither 6 nor 7, and an
                        // episode without a contact also counts here. PHV/TSB stays get eight
                        // times the configured supplement, so 0.05 becomes 0.40.
                        if (opho.ErPHVEllerTSB)
                        {
                            //Åttedobbelt hvis PHV/TSB
                            opho.Poeng.PoengtilleggSærskiltAmbulantKonsultasjon = (konfigurasjon.Brukerkonfigurasjon.Parametere.SærskiltAmbulantKonsultasjon_Poengtillegg * 8);
                        }
                        else
                        {
                            opho.Poeng.PoengtilleggSærskiltAmbulantKonsultasjon = konfigurasjon.Brukerkonfigurasjon.Parametere.SærskiltAmbulantKonsultasjon_Poengtillegg;
                        }
                    }
                }

            }

        }
    }
}
