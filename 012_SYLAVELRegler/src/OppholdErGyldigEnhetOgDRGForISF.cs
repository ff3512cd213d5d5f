using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// OppholdErGyldigEnhetOgDRGForISF
    /// </summary>
    public class OppholdErGyldigEnhetOgDRGForISF : RegelBase, IRegelOpphold
    {
        #region Egenskaper

        /// <summary>
        /// "OppholdErGyldigEnhetOgDRGForISF"
        /// {B075C18A-C737-4E2D-A44D-BE29934CEFC6}
        /// </summary>
        public Guid Id => new Guid("B075C18A-C737-4E2D-A44D-BE29934CEFC6");

        /// <summary>
        /// Regel om gyldig kombinasjon av DRG og enhet for ISF-poeng
        /// </summary>
        public string Beskrivelse => "Regel om gyldig kombinasjon av DRG og enhet for ISF-poeng";

        /// <summary>
        /// 01.01.2014
        /// </summary>
        public DateTime GyldigFraDato => new DateTime(2014, 1, 1);

        /// <summary>
        /// 31.12.2017
        /// </summary>
        public DateTime GyldigTilDato => new DateTime(2017, 12, 31);

        #endregion

        #region Konstruktør

        /// <summary>
        /// Initializes a new instance of the <see cref="OppholdErGyldigEnhetOgDRGForISF" /> class.
        /// </summary>
        public OppholdErGyldigEnhetOgDRGForISF() : base() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="OppholdErGyldigEnhetOgDRGForISF" /> class.
        /// </summary>
        /// <param name="sekvensNummer">Regelens plass i sekvensen av regler i Regelmotoren</param>
        public OppholdErGyldigEnhetOgDRGForISF(int sekvensNummer) : base(sekvensNummer) { }

        #endregion

        #region Metoder

        /// <param name="episoder">Opphold.Episoder</param>
        /// <param name="oppholdsListe">Behandlingsforløp.Opphold</param>
        /// <param name="konfigurasjon">Regelmotorens konfigurasjonsinformasjon</param>
        /// <param name="logger">Mekanisme som sørger for at alle meldinger logges til logg for regelmotoren</param>
        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // Reset first, so an opphold with no grouping result always ends as not valid.
            foreach (var opphold in oppholdsListe)
            {
                opphold.Poeng.ErGyldigEnhetOgDRGForISF = false;

                // Without a grouping result there is no DRG code to look up, so the opphold keeps
                // false.
                if(opphold.DRGBeregningResultat == null)
                    continue;
                //række ut alle enhet og drg kombinasjoner som har rapporteringsenhetsnummeret man jobber med.
                var enhetOgDRGKombinasjoner=
                    konfigurasjon.Brukerkonfigurasjon.EnhetOgDRGKombinasjoner.Where(
                        e => e.Organisasjonsnummer == opphold.Rapporteringsenhet.Rapporteringsenhetsnummer).ToList();
                //Henter ut drg knyttet til kode for at å se tjenestetypen til DRGen i denne konfigurasjonen
                var drg = konfigurasjon.Brukerkonfigurasjon.FinnDRG(opphold.DRGBeregningResultat.DRG.DRGKode);

                //Hvis kombinasjonen mellom DRG og enheten er gyldig i tillegg til drgens tjenestetype er satt til ALLE i denne konfigurasjonen
                if (enhetOgDRGKombinasjoner.Any(
                        p =>
                            p.Organisasjonsnummer == opphold.Rapporteringsenhet.Rapporteringsenhetsnummer &&
                            (p.DRGTjenestetype == drg.DRGTjenestetype || p.DRGTjenestetype.ToUpper() == "ALLE")))
                {
                    //Egenskap som sier at enhet og DRG er gyldig
                    opphold.Poeng.ErGyldigEnhetOgDRGForISF = true;
                }
            }
        }

        #endregion
    }
}
