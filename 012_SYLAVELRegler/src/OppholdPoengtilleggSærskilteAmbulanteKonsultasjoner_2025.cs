/*
 * Sets a point supplement for special ambulant consultations on each stay, after resetting it to
 * zero. A stay qualifies when all of these hold: one of its episodes has activity site 4 or 5; its
 * DRG result is present and not an error group; the matching configured DRG allows the
 * ambulant-treatment supplement; and at least one episode's contact type is neither 6 nor 7.
 * Qualifying PHV/TSB stays get the PHV/TSB parameter, and other qualifying stays get the general
 * one.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

using SYLAVEL.Logg;

namespace SYLAVEL.Regler
{
    public class OppholdPoengtilleggSærskilteAmbulanteKonsultasjoner_2025 : RegelBase, IRegelOpphold
    {
        public Guid Id => new Guid("FD9E7F94-EC98-4984-BF8E-DAB3D3D4AD15");

        public string Beskrivelse => "Regel for beregning av poengtillegg for særskilte ambulante konsultasjoner";

        public DateTime GyldigFraDato => new DateTime(2025, 1, 1);

        public DateTime GyldigTilDato => new DateTime(2099, 12, 31);

        public OppholdPoengtilleggSærskilteAmbulanteKonsultasjoner_2025() : base() { }

        public OppholdPoengtilleggSærskilteAmbulanteKonsultasjoner_2025(int sekvensNummer) : base(sekvensNummer) { }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Model.Konfigurasjon.Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (Opphold opphold in oppholdsListe)
            {
                opphold.Poeng.PoengtilleggSærskiltAmbulantKonsultasjon = 0;

                // When no configured DRG has the stay's DRG code, drgDetaljer is null and the `?.
                // == true` test below evaluates false, so the stay keeps zero.
                Model.Konfigurasjon.DRG drgDetaljer = konfigurasjon.Brukerkonfigurasjon.DRGListe.FirstOrDefault(x => x.DRGKode == opphold.DRGBeregningResultat?.DRG?.DRGKode);

                if (opphold.Episoder.Any(e => e.Kontakt?.Aktivitetssted == 4 || e.Kontakt?.Aktivitetssted == 5) // Sjekk at en av episodene har aktivitetssted 4 eller 5
                    && opphold.DRGBeregningResultat is not null
                    && opphold.DRGBeregningResultat.DRG is not null
                    && !opphold.DRGBeregningResultat.DRG.DRGTjenestetype.StartsWith("Feilgruppe")
                    && drgDetaljer?.ErGyldigForPoengtilleggAmbulantBehandling == true)
                {
                    // An episode without a contact passes this test, because a null Type compares
                    // unequal to both 6 and 7.
                    if (opphold.Episoder.Any(e => e.Kontakt?.Type != 6 &&
                    e.Kontakt?.Type != 7))
                    {
                        if (opphold.ErPHVEllerTSB)
                        {
                            opphold.Poeng.PoengtilleggSærskiltAmbulantKonsultasjon = konfigurasjon.Brukerkonfigurasjon.Parametere.SærskiltAmbulantKonsultasjon_PoengtilleggPHVTSB.Value;
                        }
                        else
                        {
                            opphold.Poeng.PoengtilleggSærskiltAmbulantKonsultasjon = konfigurasjon.Brukerkonfigurasjon.Parametere.SærskiltAmbulantKonsultasjon_Poengtillegg;
                        }
                    }
                }
            }
        }
    }
}
