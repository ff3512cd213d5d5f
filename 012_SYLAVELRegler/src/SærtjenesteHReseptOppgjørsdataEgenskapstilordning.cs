/*
 * Fills in the properties of each Særtjeneste that has matching HReseptOppgjørsdata. These are the
 * STG from the configuration with its period type, the reporting unit, the kommune number, whether
 * the patient lives in Norway, the trigger date, and the period number and bounds. The STG is
 * looked up by the STGKode that the grouping rule wrote, so the grouping rule must run first.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SYLAVEL.Regler
{
    public class SærtjenesteHReseptOppgjørsdataEgenskapstilordning : RegelBase, IRegelSærtjenesteHReseptOppgjørsdata
    {
        public Guid Id
        {
            get
            {
                return new Guid("D73FCDF2-B936-4926-B1E8-489C18DC8603");
            }
        }

        public string Beskrivelse
        {
            get
            {
                return "Regel for egenskapstilordning til Særtjenester basert på HReseptOppgjørsdata";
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

        public SærtjenesteHReseptOppgjørsdataEgenskapstilordning() : base()
        {
        }

        public SærtjenesteHReseptOppgjørsdataEgenskapstilordning(int sekvensnummer) : base(sekvensnummer)
        {
        }

        public void Utfør(List<Særtjeneste> særtjenester, List<HReseptOppgjørsdata> hReseptOppgjørsdataListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // The data is keyed by the Særtjeneste_Id of each entry's first link. ToDictionary
            // throws if two entries share that Id, and it also fails if an entry has no links.
            Dictionary<long, HReseptOppgjørsdata> hReseptOppgjørsdataDict =
                hReseptOppgjørsdataListe
                    .ToDictionary(x => x.EpisodeSærtjenesteKoblinger[0].Særtjeneste_Id, x => x);

            // A patient counts as living in Norway when the configured kommune list has the
            // entry's Kommunenr valid on the dispensing day. Both bounds are inclusive, and the
            // time of day is removed from Utleveringsdato, so a kommune whose GyldigTilDato is the
            // dispensing day still counts.
            bool ErPasientBosattINorge(HReseptOppgjørsdata hResept)
            {
                // Sjekk om kommunen er gyldig i konfigurasjonen
                var kommune = konfigurasjon.Brukerkonfigurasjon.KommuneListe.FirstOrDefault(p => p.Nummer == hResept.Kommunenr &&
                                                                                                  p.GyldigFraDato <= hResept.Utleveringsdato.Date &&
                                                                                                  p.GyldigTilDato >= hResept.Utleveringsdato.Date);

                if (kommune == null)
                {
                    return false;
                }

                return true;
            }

            foreach (Særtjeneste særtjeneste in særtjenester)
            {
                // Særtjenester with no matching data are left untouched.
                if (hReseptOppgjørsdataDict.TryGetValue(særtjeneste.Id, out var hResept))
                {
                    STG stg = konfigurasjon.Brukerkonfigurasjon.FinnSTG(særtjeneste.STG.STGKode);
                    // An unknown STG code is only logged. STG and Periodetype are still assigned,
                    // and become null.
                    if (stg == null)
                    {
                        logger.Info($"Finner ikke STG kode: {særtjeneste.STG.STGKode} - HReseptOppgjørsdata: {hResept.Id} ");
                    }
                    særtjeneste.STG = stg;
                    særtjeneste.Periodetype = stg?.Periode;
                    særtjeneste.Rapporteringsenhet = hResept.Rapporteringsenhet;
                    særtjeneste.Kommunenummer = hResept.Kommunenr;
                    // The residence check uses the entry's own Kommunenr and Utleveringsdato, with
                    // no other source.
                    særtjeneste.ErPasientBosattINorge = ErPasientBosattINorge(hResept);
                    særtjeneste.TriggerDato = hResept.Utleveringsdato;
                    // The period number, start and end all take Utleveringsdato as both the start
                    // and the end of the service. Each uses the Periodetype just set, which may be
                    // null.
                    særtjeneste.Periodenummer = SærtjenesteUtil.FinnSærtjenestePeriode(hResept.Utleveringsdato, hResept.Utleveringsdato, særtjeneste.Periodetype);
                    særtjeneste.PeriodeFraDato = SærtjenesteUtil.FinnSærtjenesteFraDato(hResept.Utleveringsdato, hResept.Utleveringsdato, særtjeneste.Periodetype);
                    særtjeneste.PeriodeTilDato = SærtjenesteUtil.FinnSærtjenesteTilDato(hResept.Utleveringsdato, hResept.Utleveringsdato, særtjeneste.Periodetype);
                }
            }
        }
    }
}
