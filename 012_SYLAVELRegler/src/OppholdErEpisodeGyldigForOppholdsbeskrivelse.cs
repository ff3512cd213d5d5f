using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// OppholdErEpisodeGyldigForOppholdsbeskrivelse
    /// </summary>
    public class OppholdErEpisodeGyldigForOppholdsbeskrivelse : RegelBase, IRegelOpphold
    {
        #region Egenskaper

        /// <summary>
        /// OppholdErEpisodeGyldigForOppholdsbeskrivelse
        /// {A7372CC4-2ADD-4E8E-B375-39BD0C7EE16E}
        /// </summary>
        public Guid Id => new Guid("A7372CC4-2ADD-4E8E-B375-39BD0C7EE16E");

        /// <summary>
        /// "Regel for å avgjøre hvilke episoder som er gyldige for oppholdsbeskrivelse"
        /// </summary>
        public string Beskrivelse => "Regel for å avgjøre hvilke episoder som er gyldige for oppholdsbeskrivelse";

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
        /// Initializes a new instance of the <see cref="OppholdErEpisodeGyldigForOppholdsbeskrivelse" /> class.
        /// </summary>
        public OppholdErEpisodeGyldigForOppholdsbeskrivelse() : base() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="OppholdErEpisodeGyldigForOppholdsbeskrivelse" /> class.
        /// </summary>
        /// <param name="sekvensNummer">Regelens plass i sekvensen av regler i Regelmotoren</param>
        public OppholdErEpisodeGyldigForOppholdsbeskrivelse(int sekvensNummer) : base(sekvensNummer) { }

        #endregion

        #region Metoder

        /// <param name="episoder">Opphold.Episoder</param>
        /// <param name="oppholdsListe">Behandlingsforløp.Opphold</param>
        /// <param name="konfigurasjon">Regelmotorens konfigurasjonsinformasjon</param>
        /// <param name="logger">Mekanisme som sørger for at alle meldinger logges til logg for regelmotoren</param>
        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // This must run after the rules that set ErGyldigForOppholdskonstruksjon and
            // ErDominantForOppholdsbeskrivelse on every episode.
            foreach (var opph in oppholdsListe)
            {
                // The uniformity test inside includes episodes not valid for construction, so one
                // dominant invalid episode can make valid non-dominant ones be dropped. For
                // example, with A invalid and dominant, B valid and not, and C valid and dominant:
                // A gets false, B gets false and C gets true. An empty opphold does nothing.
                var episodeResultater = opph.Episoder.Select(p => p.Resultat);

                // The All checks are recomputed for each episode, which costs quadratic time in
                // the episode count but has no effect on the result.
                foreach (var resultat in episodeResultater)
                {
                    //Hvis episoden ikke er gyldig for Oppholdskonstruksjon er den heller ikke gyldig for oppholdsbeskrivelse.
                    if (!resultat.ErGyldigForOppholdskonstruksjon)
                        resultat.ErGyldigForOppholdsbeskrivelse = false;

                    //Hvis alle episodene er like dominante, så velges de alle sammen
                    //som gyldige for oppholdsbeskrivelsen
                    else if (opph.Episoder.All(p => p.Resultat.ErDominantForOppholdsbeskrivelse) ||
                             opph.Episoder.All(p => !p.Resultat.ErDominantForOppholdsbeskrivelse))
                        resultat.ErGyldigForOppholdsbeskrivelse = true;

                    //Hvis noen av episodene er mer dominante enn andre benyttes de videre i opphold
                    //og de andre ignoreres i ISF(og PRIM) beregningene.
                    else
                        resultat.ErGyldigForOppholdsbeskrivelse = resultat.ErDominantForOppholdsbeskrivelse;
                }
            }
        }

        #endregion
    }
}
