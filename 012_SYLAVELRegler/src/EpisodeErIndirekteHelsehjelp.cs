using System;
using System.Collections.Generic;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// Beskrivelse: Egenskap som inneholder informasjon om hvorvidt episoden representerer indirekte helsehjelp (BIM-2184).
    /// Regelen utfører følgende:
    /// 
    /// Setter egenskapen ErIndirekteHelsehjelp til true hvis
    /// - Type det er registrert kontakt på episoden (R4601) er satt til 'indirekte pasientkontakt (beslutningsstøtte og godkjennelse - telemedisin)' (5), og,
    /// - Det ikke er registrert indirekte aktivitet som skal utføres (R4611), ELLER ikke oppfyller kravene til telemedisin.
    /// </summary>
    public class EpisodeErIndirekteHelsehjelp : RegelBase, IRegelOpphold
    {
        /// <summary>
        /// Contact type 5, indirect patient contact, per the class summary.
        /// </summary>
        private const int IndirektePasientkontakt = 5;

        #region Egenskaper

        /// <summary>
        /// EpisodeErIndirekteHelsehjelp
        /// {C0AF2227-4447-428D-9C6D-860327BF34FF}
        /// </summary>
        public Guid Id => new Guid("C0AF2227-4447-428D-9C6D-860327BF34FF");

        /// <summary>
        /// "Regel for å evaluere om en episode representerer indirekte helsehjelp"
        /// </summary>
        public string Beskrivelse => "Regel for å evaluere om en episode representerer indirekte helsehjelp";

        /// <summary>
        /// 01.01.2014
        /// </summary>
        public DateTime GyldigFraDato => new DateTime(2014, 1, 1);

        /// <summary>
        /// 31.12.2020
        /// </summary>
        public DateTime GyldigTilDato => new DateTime(2020, 12, 31);

        #endregion

        #region Konstruktør

        /// <summary>
        /// Initializes a new instance of the <see cref="EpisodeErIndirekteHelsehjelp" /> class.
        /// </summary>
        public EpisodeErIndirekteHelsehjelp() : base() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="EpisodeErIndirekteHelsehjelp" /> class.
        /// </summary>
        /// <param name="sekvensNummer">Regelens plass i sekvensen av regler i Regelmotoren</param>
        public EpisodeErIndirekteHelsehjelp(int sekvensNummer) : base(sekvensNummer) { }

        #endregion

        #region Metoder

        /// <param name="episoder">Opphold.Episoder</param>
        /// <param name="oppholdsListe">Behandlingsforløp.Opphold</param>
        /// <param name="konfigurasjon">Regelmotorens konfigurasjonsinformasjon</param>
        /// <param name="logger">Mekanisme som sørger for at alle meldinger logges til logg for regelmotoren</param>
        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // This rule reads ErGyldigTelemedisinskHelsehjelp, so it must run after the
            // telemedicine rule. Otherwise it sees a stale or default value.
            foreach (var episode in episoder)
            {
                // Reset first, so only type 5 contacts can end as true.
                episode.Resultat.ErIndirekteHelsehjelp = false;
                if (episode.Kontakt != null && episode.Kontakt.Type == IndirektePasientkontakt)
                {
                    // Either check alone sets true, making them an OR. A type 5 contact with no
                    // indirect activity is indirect care whatever the telemedicine result.
                    if (!episode.Kontakt.IndirekteAktivitet.HasValue) { episode.Resultat.ErIndirekteHelsehjelp = true; }
                    // Since a missing indirect activity already makes the telemedicine flag false,
                    // this line alone would give the same result. The check above keeps the first
                    // criterion from the summary explicit.
                    if (!episode.Resultat.ErGyldigTelemedisinskHelsehjelp) { episode.Resultat.ErIndirekteHelsehjelp = true; }
                }
            }
        }

        #endregion
    }
}
