using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// Beskrivelse: Egenskap som inneholder informasjon om hvorvidt en episode representerer gyldig telemedisinsk helsehjelp (BIM-2131).
    /// Episoden må ha Helseperson med RolleIAktiviteten=1
    /// </summary>
    public class EpisodeErGyldigTelemedisinskHelsehjelp : RegelBase, IRegelOpphold
    {
        #region Egenskaper

        /// <summary>
        /// EpisodeErGyldigTelemedisinskHelsehjelp
        /// {A8F080E4-1FB4-4EB9-BC6D-4B9D0A7B65F8}
        /// </summary>
        public Guid Id => new Guid("A8F080E4-1FB4-4EB9-BC6D-4B9D0A7B65F8");

        /// <summary>
        /// "Regel for å evaluere om en episode representerer gyldig telemedisinsk helsehjelp"
        /// </summary>
        public string Beskrivelse => "Regel for å evaluere om en episode representerer gyldig telemedisinsk helsehjelp";

        /// <summary>
        /// 01.01.2014
        /// </summary>
        public DateTime GyldigFraDato => new DateTime(2014, 1, 1);

        /// <summary>
        /// 31.12.2016
        /// </summary>
        public DateTime GyldigTilDato => new DateTime(2016, 12, 31);

        #endregion

        #region Konstruktør

        /// <summary>
        /// Initializes a new instance of the <see cref="EpisodeErGyldigTelemedisinskHelsehjelp" /> class.
        /// </summary>
        public EpisodeErGyldigTelemedisinskHelsehjelp() : base() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="EpisodeErGyldigTelemedisinskHelsehjelp" /> class.
        /// </summary>
        /// <param name="sekvensNummer">Regelens plass i sekvensen av regler i Regelmotoren</param>
        public EpisodeErGyldigTelemedisinskHelsehjelp(int sekvensNummer) : base(sekvensNummer) { }

        #endregion

        #region Metoder

        /// <param name="episoder">Opphold.Episoder</param>
        /// <param name="oppholdsListe">Behandlingsforløp.Opphold</param>
        /// <param name="konfigurasjon">Regelmotorens konfigurasjonsinformasjon</param>
        /// <param name="logger">Mekanisme som sørger for at alle meldinger logges til logg for regelmotoren</param>
        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // Each episode is reset to false first, so an episode lacking a contact or health
            // personnel always ends as not telemedicine.
            foreach (var episode in episoder)
            {
                episode.Resultat.ErGyldigTelemedisinskHelsehjelp = false;
                if (episode.Kontakt != null)
                {
                    if (episode.Kontakt.Helsepersoner != null)
                    {
                        // Personnel count only when marked as performing (1) and their role is
                        // either unset or 1. A missing role is treated as matching, not as
                        // failing.
                        var erHelsepersonellTilstedeIAktiviteten = episode.Kontakt.Helsepersoner.Any(p => p.UtførendeHelsepersonell == Konstanter.UtførendeHelsePersonLege && (!p.Rolle.HasValue || p.Rolle.Value == 1));

                        // Three conditions must all hold: activity place 3, indirect activity 8,
                        // and performing personnel present. If the indirect activity is absent,
                        // the episode is never telemedicine.
                        if ((episode.Kontakt.Aktivitetssted == 3 && episode.Kontakt.IndirekteAktivitet.HasValue && episode.Kontakt.IndirekteAktivitet.Value == 8) && erHelsepersonellTilstedeIAktiviteten)
                        {
                            episode.Resultat.ErGyldigTelemedisinskHelsehjelp = true;
                        }
                    }
                }
            }
        }

        #endregion
    }
}
