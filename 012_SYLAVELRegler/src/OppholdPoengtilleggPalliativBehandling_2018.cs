/*
 * Grants each stay a fixed palliative point addition from the configuration parameters. The stay
 * qualifies when it has at least one day boundary for point calculation and any of its condition
 * or procedure codes appears in the configured exception list for particular palliative treatment.
 * The exception list and the parameter are read once, before the loop over stays.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SYLAVEL.Regler
{
    public class OppholdPoengtilleggPalliativBehandling_2018 : RegelBase, IRegelOpphold
    {
        public Guid Id
        {
            get
            {
                return new Guid("ED0C72E6-E62D-45F8-86AE-9022D1EE32E4");
            }
        }

        public string Beskrivelse
        {
            get
            {
                return "Regel for beregning av poengtillegg for særskilt palliativ behandling";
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
                return new DateTime(2019, 12, 31);
            }
        }

        public OppholdPoengtilleggPalliativBehandling_2018() : base()
        {
        }

        public OppholdPoengtilleggPalliativBehandling_2018(int sekvensNummer) : base(sekvensNummer)
        {
        }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // The exception entries are chosen by exact match on this Unntakstype text; any other
            // wording yields an empty list, and no stay then qualifies.
            List<KodeUnntak> kodeUnntakListe = konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Where(x => x.Unntakstype == "Koder som reflekterer særskilt palliativ behandling").ToList();
            // Null and zero both switch the addition off, so every stay keeps the 0 set below.
            decimal? poengtillegg = konfigurasjon.Brukerkonfigurasjon.Parametere.PalliativBehandling_Poengtillegg;

            foreach (Opphold opphold in oppholdsListe)
            {
                // The addition is cleared for every stay, so stays that stop qualifying lose any
                // earlier value.
                opphold.Poeng.PoengtilleggPalliativBehandling = 0m;

                if (poengtillegg != null && poengtillegg != 0)
                {
                    var kodeListe = new List<string>();

                    // Null Tilstander or Prosedyrer are skipped, so a stay with neither ends with
                    // an empty code list and cannot match.
                    if (opphold.Tilstander != null)
                    {
                        // The code values of every condition are flattened into one list;
                        // procedure code values are appended to that list below.
                        kodeListe = opphold.Tilstander.SelectMany(p => p.Koder.Select(q => q.Verdi)).ToList();
                    }

                    if (opphold.Prosedyrer != null)
                    {
                        kodeListe.AddRange(opphold.Prosedyrer.SelectMany(p => p.Koder.Select(q => q.Verdi)));
                    }

                    // A stay with a value of 0 for LOSDøgnskillerForPoengberegning gets no
                    // addition, even when it carries a palliative code.
                    if (opphold.LOSDøgnskillerForPoengberegning >= 1)
                    {
                        //Sjekk om det finnes kode i oppholdet som er definert som palliativ kode
                        if (kodeListe.Any(kode => kodeUnntakListe.Where(k => k.Kode == kode).Any()))
                        {
                            // The full configured value is granted once, however many codes match.
                            // For example, with the parameter at 0.5 and two matching codes, the
                            // addition is 0.5, not 1.0.
                            opphold.Poeng.PoengtilleggPalliativBehandling = poengtillegg.Value;
                        }
                    }
                }
            }
        }
    }
}
