/*
 * Adds the Refusjonskode of matching HReseptOppgjørsdata to each Særtjeneste in two forms: as a
 * Kodepar in TilstandsKoder and as a main Tilstand holding a single "D" code. The grouping rule
 * reads TilstandsKoder to build its diagnosis pairs, so this rule must run before it. Særtjenester
 * without matching data or without a refusjonskode get nothing.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SYLAVEL.Regler
{
    public class SærtjenesteHReseptOppgjørsdataOppbyggingAvTilstandsliste : RegelBase, IRegelSærtjenesteHReseptOppgjørsdata
    {
        public Guid Id
        {
            get
            {
                return new Guid("C2C2E87D-5634-4A0C-9736-FB286F00909F");
            }
        }

        public string Beskrivelse
        {
            get
            {
                return "Regel for oppbygging av Tilstandsliste for gruppering av Særtjenester basert på HReseptOppgjørsdata";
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

        public SærtjenesteHReseptOppgjørsdataOppbyggingAvTilstandsliste() : base()
        {
        }

        public SærtjenesteHReseptOppgjørsdataOppbyggingAvTilstandsliste(int sekvensnummer) : base(sekvensnummer)
        {
        }

        public void Utfør(List<Særtjeneste> særtjenester, List<HReseptOppgjørsdata> hReseptOppgjørsdataListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // Entries are keyed by the Særtjeneste_Id of their first link. A duplicate Id makes
            // ToDictionary throw before any særtjeneste is changed.
            Dictionary<long, HReseptOppgjørsdata> hReseptOppgjørsdataDict = hReseptOppgjørsdataListe.ToDictionary(x => x.EpisodeSærtjenesteKoblinger[0].Særtjeneste_Id, x => x);

            // Bygger opp tilstandsliste som skal brukes for gruppering av særtjenester
            foreach (Særtjeneste særtjeneste in særtjenester)
            {
                if (hReseptOppgjørsdataDict.TryGetValue(særtjeneste.Id, out var hResOppgjdatasærtjeneste))
                {
                    if (!String.IsNullOrEmpty(hResOppgjdatasærtjeneste.Refusjonskode))
                    {

                        // The code is stored as a diagnosis with an empty M. The grouping rule
                        // copies it into a DiagnosisPair unchanged.
                        Kodepar refusjonsKode = new Kodepar
                        {
                            D = hResOppgjdatasærtjeneste.Refusjonskode,
                            M = string.Empty
                        };

                        // KodeNr 1 and TilstandNr 1 are fixed, because each særtjeneste gets at
                        // most one condition from this rule.
                        Kode kode = new Kode()
                        {
                            KodeNr = 1,
                            Kodeverk = "D",
                            Verdi = hResOppgjdatasærtjeneste.Refusjonskode,
                        };

                        // The condition is marked as the main condition.
                        Tilstand tilstand = new Tilstand()
                        {
                            TilstandNr = 1,
                            Koder = new List<Kode>() { kode },
                            ErHovedtilstand = true
                        };

                        // Both lists are appended to, not replaced. Running the rule twice adds
                        // the refusjonskode twice, and the grouper would then see pairs numbered 1
                        // and 2.
                        særtjeneste.TilstandsKoder.Add(refusjonsKode);
                        særtjeneste.Tilstander.Add(tilstand);
                    }
                }
            }
        }
    }
}
