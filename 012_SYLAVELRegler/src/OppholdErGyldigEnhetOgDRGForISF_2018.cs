/*
 * Sets opphold.Poeng.ErGyldigEnhetOgDRGForISF for each stay. A stay is valid when it has a DRG
 * result and either its Debitor is 70 or 90, or the user configuration lists a combination for its
 * reporting unit whose DRG service type matches the stay's DRG or is "ALLE". OppholdISFPoeng_2018
 * in this document requires this flag to be true before a stay can count.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SYLAVEL.Regler
{
    public class OppholdErGyldigEnhetOgDRGForISF_2018 : RegelBase, IRegelOpphold
    {
        public Guid Id
        {
            get
            {
                return new Guid("3C631CCA-810C-4CF7-A6AA-D8003C855722");
            }
        }

        public string Beskrivelse
        {
            get
            {
                return "Regel om gyldig kombinasjon av DRG og enhet for ISF-poeng";
            }
        }

        public DateTime GyldigFraDato
        {
            get
            {
                return new DateTime(2018, 1, 1);
            }
        }

        public DateTime GyldigTilDato
        {
            get
            {
                return new DateTime(2023, 12, 31);
            }
        }

        public OppholdErGyldigEnhetOgDRGForISF_2018() : base()
        {
        }

        public OppholdErGyldigEnhetOgDRGForISF_2018(int sekvensNummer) : base(sekvensNummer)
        {
        }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (Opphold opphold in oppholdsListe)
            {
                // The flag is cleared first, so a stay without a DRG result or without a matching
                // combination ends up false rather than keeping a value from an earlier run.
                opphold.Poeng.ErGyldigEnhetOgDRGForISF = false;

                if (opphold.DRGBeregningResultat != null)
                {
                    // These two Debitor values are accepted without consulting the configured
                    // combinations.
                    if (opphold.Debitor == 70 || opphold.Debitor == 90)
                    {
                        opphold.Poeng.ErGyldigEnhetOgDRGForISF = true;
                    }
                    else {
                        // Combinations are narrowed to those whose Organisasjonsnummer equals the
                        // stay's Rapporteringsenhetsnummer. An empty list here leaves the flag
                        // false.
                        List<EnhetOgDRGKombinasjoner> drgKombinasjoner = konfigurasjon.Brukerkonfigurasjon.EnhetOgDRGKombinasjoner.Where(e => e.Organisasjonsnummer == opphold.Rapporteringsenhet.Rapporteringsenhetsnummer).ToList();
                        // The stay's DRG code is looked up in the configuration to get its
                        // DRGTjenestetype, which is compared against each combination below.
                        SYLAVEL.Model.Konfigurasjon.DRG opphDrg = konfigurasjon.Brukerkonfigurasjon.FinnDRG(opphold.DRGBeregningResultat.DRG.DRGKode);
                        // A combination matches on an equal service type or on the wildcard
                        // "ALLE". The wildcard test upper-cases first, so a configured "alle" also
                        // matches.
                        if (drgKombinasjoner.Any(p => p.Organisasjonsnummer == opphold.Rapporteringsenhet.Rapporteringsenhetsnummer && (p.DRGTjenestetype == opphDrg.DRGTjenestetype || p.DRGTjenestetype.ToUpper() == "ALLE")))
                            opphold.Poeng.ErGyldigEnhetOgDRGForISF = true;
                    }
                }
            }
        }
    }
}
