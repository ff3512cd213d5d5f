/*
 * Sets Poeng.ErGyldigEnhetOgDRGForISF for every stay. The flag is false by default and true when
 * the debtor is 70. Otherwise it is true only when the user configuration holds a unit and DRG
 * combination for the stay's reporting unit whose service type equals the DRG's service type or is
 * "ALLE". Stays without a DRG result stay false.
 */
using DRG;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SYLAVEL.Regler
{
    public class OppholdErGyldigEnhetOgDRGForISF_2024 : RegelBase, IRegelOpphold
    {
        #region IRegel Members

        public Guid Id => new Guid("C94B80D1-B9AE-4251-8A4C-DF7F26B22751");

        public string Beskrivelse => "Regel om gyldig kombinasjon av DRG og enhet for ISF-poeng";

        public DateTime GyldigFraDato => new DateTime(2024, 1, 1);
        public DateTime GyldigTilDato => new DateTime(2099, 12, 31);

        public OppholdErGyldigEnhetOgDRGForISF_2024()
        {
        }

        public OppholdErGyldigEnhetOgDRGForISF_2024(int sekvensNummer) : base(sekvensNummer)
        {
        }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (Opphold opphold in oppholdsListe)
            {
                // The flag is reset first, so stays skipped by the continue statements below end
                // with false rather than an earlier value.
                opphold.Poeng.ErGyldigEnhetOgDRGForISF = false;
                if (opphold.DRGBeregningResultat == null)
                    continue;

                // -- Merknad til ofprs 1 og 2 ---------------------------------------------------------

                if (opphold.Debitor == 70)
                {
                    // Stays with this debtor are valid without any lookup in the combination list.
                    opphold.Poeng.ErGyldigEnhetOgDRGForISF = true;
                    continue;                    
                }

                // -------------------------------------------------------------------------------------

                List<EnhetOgDRGKombinasjoner> enhetOgDrgKombinasjoner =
                    konfigurasjon.Brukerkonfigurasjon
                        .EnhetOgDRGKombinasjoner
                        .Where(e => e.Organisasjonsnummer == opphold.Rapporteringsenhet.Rapporteringsenhetsnummer).ToList();
                
                // The stay's DRG code is looked up in the configuration to get its service type.
                SYLAVEL.Model.Konfigurasjon.DRG drg = konfigurasjon.Brukerkonfigurasjon.FinnDRG(opphold.DRGBeregningResultat.DRG.DRGKode);
                // The "ALLE" test uppercases the configured value, so "alle" or "Alle" also accept
                // any service type; an empty list for the unit leaves the flag false.
                if (enhetOgDrgKombinasjoner.Any(p => p.Organisasjonsnummer == opphold.Rapporteringsenhet.Rapporteringsenhetsnummer && (p.DRGTjenestetype == drg.DRGTjenestetype || p.DRGTjenestetype.ToUpper() == "ALLE")))
                {
                    opphold.Poeng.ErGyldigEnhetOgDRGForISF = true;
                }
                
            }

        }

        #endregion
    }
}
