/*
 * Computes the points supplement for special outpatient consultations on each stay from its
 * episodes, its DRG result and the user configuration, writing only
 * Poeng.PoengtilleggSærskiltAmbulantKonsultasjon. Every stay is first reset to zero, then given
 * the configured supplement when its episodes, DRG result and DRG configuration entry all qualify;
 * PHV/TSB stays get the parameter multiplied by 7.211.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using SYLAVEL.Logg;

namespace SYLAVEL.Regler
{
    public class OppholdPoengtilleggSærskilteAmbulanteKonsultasjoner_2022 : RegelBase, IRegelOpphold
    {
        public Guid Id => Guid.Parse("6CA2DD01-0FB2-48E1-949E-950E377E0F9B");

        public string Beskrivelse => "Regel for beregning av poengtillegg for særskilte ambulante konsultasjoner";

        public DateTime GyldigFraDato => new DateTime(2022, 1, 1);

        public DateTime GyldigTilDato => new DateTime(2022, 12, 31);

        public OppholdPoengtilleggSærskilteAmbulanteKonsultasjoner_2022() : base() { }

        public OppholdPoengtilleggSærskilteAmbulanteKonsultasjoner_2022(int sekvensNummer) : base(sekvensNummer) { }
        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (var opphold in oppholdsListe)
            {
                // Reset before any check so a stay that fails a condition ends with zero rather
                // than a value left from an earlier run.
                opphold.Poeng.PoengtilleggSærskiltAmbulantKonsultasjon = decimal.Zero;

                // Configuration entry for the stay's grouped DRG code; when no entry matches it is
                // null, and the == true test below then blocks the supplement.
                Model.Konfigurasjon.DRG drg = konfigurasjon.Brukerkonfigurasjon.DRGListe.FirstOrDefault(x => x.DRGKode == opphold.DRGBeregningResultat?.DRG?.DRGKode);

                if (opphold.Episoder.Any(e => e.Kontakt?.Aktivitetssted == 4 || e.Kontakt?.Aktivitetssted == 5) &&
                    opphold.DRGBeregningResultat != null &&
                    opphold.DRGBeregningResultat.DRG != null &&
                    !opphold.DRGBeregningResultat.DRG.DRGTjenestetype.StartsWith("Feilgruppe") &&
                    drg?.ErGyldigForPoengtilleggAmbulantBehandling == true)
                {
                    // An episode with no contact also passes here, since a null type differs from
                    // both 6 and 7.
                    if (opphold.Episoder.Any(e => e.Kontakt?.Type != 6 && e.Kontakt?.Type != 7))
                    {
                        if (opphold.ErPHVEllerTSB)
                        {
                            // Example: a parameter of 2 gives 2 × 7.211 = 14.422.
                            opphold.Poeng.PoengtilleggSærskiltAmbulantKonsultasjon = konfigurasjon.Brukerkonfigurasjon.Parametere.SærskiltAmbulantKonsultasjon_Poengtillegg * 7.211M;   //Poengtillegg for PHV og TSB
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
