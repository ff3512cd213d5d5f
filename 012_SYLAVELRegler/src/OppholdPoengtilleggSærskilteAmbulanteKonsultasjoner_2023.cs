/*
 * Sets each stay's extra points for special outpatient consultations, starting from zero on every
 * run. A stay earns the configured parameter only if four things hold: one of its episodes has
 * Aktivitetssted 4 or 5, its computed DRG exists and is not an error group, configuration flags
 * that DRG as eligible, and some episode's contact type is neither 6 nor 7. PHV/TSB stays get the
 * parameter multiplied by 5.709.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    public class OppholdPoengtilleggSærskilteAmbulanteKonsultasjoner_2023 : RegelBase, IRegelOpphold
    {
        public Guid Id => new Guid("52CD1AD2-36F3-4577-8267-DE0E5202D72C");
        public string Beskrivelse => "Regel for beregning av poengtillegg for særskilte ambulante konsultasjoner";
        public DateTime GyldigFraDato => new DateTime(2023, 01, 01);
        public DateTime GyldigTilDato => new DateTime(2024, 12, 31);

        public OppholdPoengtilleggSærskilteAmbulanteKonsultasjoner_2023()
        {
        }

        public OppholdPoengtilleggSærskilteAmbulanteKonsultasjoner_2023(int sekvensNummer) : base(sekvensNummer)
        { }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (var opphold in oppholdsListe)
            {
                opphold.Poeng.PoengtilleggSærskiltAmbulantKonsultasjon = 0;

                // Null when the stay has no DRG result or its code is absent from configuration,
                // which fails the eligibility check below.
                var drg = konfigurasjon.Brukerkonfigurasjon.DRGListe.FirstOrDefault(x => x.DRGKode == opphold.DRGBeregningResultat?.DRG?.DRGKode);

                if (opphold.Episoder.Any(e => e.Kontakt?.Aktivitetssted == 4 || e.Kontakt?.Aktivitetssted == 5) && opphold.DRGBeregningResultat != null && opphold.DRGBeregningResultat.DRG != null && !opphold.DRGBeregningResultat.DRG.DRGTjenestetype.StartsWith("Feilgruppe") && drg?.ErGyldigForPoengtilleggAmbulantBehandling == true)
                {
                    // An episode with no Kontakt also passes, since a null type differs from both
                    // 6 and 7.
                    if (opphold.Episoder.Any(e => e.Kontakt?.Type != 6 && e.Kontakt?.Type != 7))
                    {
                        if (opphold.ErPHVEllerTSB)
                        {
                            // Example: a parameter of 0.1 gives 0.5709.
                            opphold.Poeng.PoengtilleggSærskiltAmbulantKonsultasjon = konfigurasjon.Brukerkonfigurasjon.Parametere.SærskiltAmbulantKonsultasjon_Poengtillegg * 5.709m;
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
