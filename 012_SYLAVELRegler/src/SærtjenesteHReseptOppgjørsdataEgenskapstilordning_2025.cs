using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;
using System.Linq;
using DateUtil = DRG.DateUtil;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// Regel for tilordning av egenskaper til Særtjenester basert på Hreseptdata
    /// </summary>
    public class SærtjenesteHReseptOppgjørsdataEgenskapstilordning_2025 : RegelBase, IRegelSærtjenesteHReseptOppgjørsdata
    {
        public new Guid Id => new Guid("4204E740-D0F3-4A07-B940-51852DAFF746");
        public new string Beskrivelse => "Regel for egenskapstilordning til Særtjenester basert på HReseptOppgjørsdata";
        public new DateTime GyldigFraDato => new DateTime(2025, 1, 1);
        public new DateTime GyldigTilDato => new DateTime(2099, 12, 31);

        public SærtjenesteHReseptOppgjørsdataEgenskapstilordning_2025()
        {
        }

        public SærtjenesteHReseptOppgjørsdataEgenskapstilordning_2025(int sekvensnummer) : base(sekvensnummer)
        {
        }

        /// <summary>
        /// Regelen tilordner ulike egenskaper til særtjenestene fra funn i hreseptoppgjørsdatarapport. 
        /// 
        /// Endring 2025, egen regel for 2025 siden denne sjekker kommunenummeret mot kommunedata i konfigurasjonen.
        /// </summary>
        /// <param name="særtjenester">Liste med særtjenester som er funnet i vurderingsperioden eller hele kjeden</param>
        /// <param name="hReseptOppgjørsdataListe">Data som ble lastet inn direkte fra rapport</param>
        /// <param name="konfigurasjon">Konfigurasjon</param>
        /// <param name="logger">Logger</param>
        public void Utfør(List<Særtjeneste> særtjenester, List<HReseptOppgjørsdata> hReseptOppgjørsdataListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // Only records with links are keyed, each on its first link's service id. An empty
            // link list throws here, and two records sharing that id make ToDictionary throw.
            var hReseptOppgjørsdataDict = hReseptOppgjørsdataListe.Where(h => h.EpisodeSærtjenesteKoblinger != null)
            .ToDictionary(x => x.EpisodeSærtjenesteKoblinger[0].Særtjeneste_Id, x => x);

            særtjenester.ForEach(særtjeneste =>
            {
                // Services without a matching record are left unchanged.
                if (!hReseptOppgjørsdataDict.TryGetValue(særtjeneste.Id, out HReseptOppgjørsdata hResept))
                {
                    return;
                }

                // The service must already carry an STG, or reading its code throws.
                STG stg = konfigurasjon.Brukerkonfigurasjon.FinnSTG(særtjeneste.STG.STGKode);

                if (stg == null)
                {
                    logger.Info($"Finner ikke STG kode: {særtjeneste.STG.STGKode} - HReseptOppgjørsdata: {hResept.Id} ");
                }

                // An STG that is not found is still written back as null, so the period type and
                // the period fields below are derived from null.
                særtjeneste.STG = stg;
                særtjeneste.Periodetype = stg?.Periode;
                særtjeneste.Rapporteringsenhet = hResept.Rapporteringsenhet;
                særtjeneste.Kommunenummer = hResept.Kommunenr;
                særtjeneste.ErPasientBosattINorge = ErGyldigKommune(hResept, konfigurasjon);
                særtjeneste.ErGyldigEnhetForISF = true;
                særtjeneste.TriggerDato = hResept.Utleveringsdato;

                // The dispensing date is both start and end, so the period comes from that single
                // day.
                særtjeneste.Periodenummer = SærtjenesteUtil.FinnSærtjenestePeriode(hResept.Utleveringsdato, hResept.Utleveringsdato, særtjeneste.Periodetype);
                særtjeneste.PeriodeFraDato = SærtjenesteUtil.FinnSærtjenesteFraDato(hResept.Utleveringsdato, hResept.Utleveringsdato, særtjeneste.Periodetype);
                særtjeneste.PeriodeTilDato = SærtjenesteUtil.FinnSærtjenesteTilDato(hResept.Utleveringsdato, hResept.Utleveringsdato, særtjeneste.Periodetype);
            });

            hReseptOppgjørsdataDict.Clear();
        }

        /// <summary>
        /// Sjekker om kommunen finnes i konfigurasjonens kommuneliste og er gyldig på utleveringsdatoen
        /// </summary>
        /// <param name="hResept">HReseptOppgjørsdata med kommunenummer og utleveringsdato</param>
        /// <param name="konfigurasjon">Konfigurasjon med kommuneliste</param>
        /// <returns>true dersom kommunen er gyldig på utleveringsdatoen</returns>
        private bool ErGyldigKommune(HReseptOppgjørsdata hResept, Konfigurasjon konfigurasjon)
        {
            // Dropping the time lets a dispensing late on the last valid day still match the
            // inclusive range below.
            var utlevDato = hResept.Utleveringsdato.Date;

            // A number counts only inside its validity window, both ends inclusive. A known number
            // outside that window gives false, the same as an unknown one.
            var kommuneKonfig = konfigurasjon.Brukerkonfigurasjon.KommuneListe.FirstOrDefault(
                p => p.Nummer == hResept.Kommunenr && p.GyldigFraDato <= utlevDato && p.GyldigTilDato >= utlevDato);

            if (kommuneKonfig == null)
            {
                return false;
            }
            return true;
        }
    }
}
