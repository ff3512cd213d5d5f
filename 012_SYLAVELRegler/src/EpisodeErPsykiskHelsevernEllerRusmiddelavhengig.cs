using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// EpisodeErPsykiskHelsevernEllerRusmiddelavhengig
    /// </summary>
    public class EpisodeErPsykiskHelsevernEllerRusmiddelavhengig : RegelBase, IRegelOpphold
    {
        #region Egenskaper

        /// <summary>
        /// EpisodeErPsykiskHelsevernEllerRusmiddelavhengig
        /// {3EB65678-2581-4CA4-B893-D05549346AA0}
        /// </summary>
        public Guid Id => new Guid("3EB65678-2581-4CA4-B893-D05549346AA0");

        /// <summary>
        /// "Regel for evaluering av episodens tilhørighet til psykisk helsevern eller TSB"
        /// </summary>
        public string Beskrivelse => "Regel for evaluering av episodens tilhørighet til psykisk helsevern eller TSB";

        /// <summary>
        /// 01.01.2014
        /// </summary>
        public DateTime GyldigFraDato => new DateTime(2014, 1, 1);

        /// <summary>
        /// 31.12.2018
        /// </summary>
        public DateTime GyldigTilDato => new DateTime(2018, 12, 31);

        #endregion

        #region Konstruktør

        /// <summary>
        /// Initializes a new instance of the <see cref="EpisodeErPsykiskHelsevernEllerRusmiddelavhengig" /> class.
        /// </summary>
        public EpisodeErPsykiskHelsevernEllerRusmiddelavhengig() : base() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="EpisodeErPsykiskHelsevernEllerRusmiddelavhengig" /> class.
        /// </summary>
        /// <param name="sekvensNummer">Regelens plass i sekvensen av regler i Regelmotoren</param>
        public EpisodeErPsykiskHelsevernEllerRusmiddelavhengig(int sekvensNummer) : base(sekvensNummer) { }

        #endregion


        /// <summary>
        /// Tariff codes that mark an episode as mental health or substance care. Matching
        /// upper-cases the incoming code, so entries here must stay uppercase.
        /// </summary>
        private readonly List<string> _takstKoder = new List<string>
        {
            "P10", "P11", "P12", "P12A", "P12B", "P13", "P14A", "P14B", "P15", "P16", "P17", "P20", "P21", "P22", "P22A","P22B", "P23", "P24A", "P24B", "P25", "P26", "P27",
            "P30", "P31", "P55", "P56"
        };


        #region Metoder

        /// <param name="episoder">Opphold.Episoder</param>
        /// <param name="oppholdsListe">Behandlingsforløp.Opphold</param>
        /// <param name="konfigurasjon">Regelmotorens konfigurasjonsinformasjon</param>
        /// <param name="logger">Mekanisme som sørger for at alle meldinger logges til logg for regelmotoren</param>
        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // Either a unit or a tariff code is enough, and the two checks only set true, so they
            // act as an OR after the reset.
            foreach (var episode in episoder)
            {
                episode.Resultat.ErPHVEllerTSB = false;

                // Unit types 7 and 3 qualify, per the comment below, when the official department
                // code starts with 6 or 7. A null code is skipped before StartsWith is called.
                // StartsWith with a string argument uses the current culture.
                if (episode.Enheter != null)
                {
                    //Henter ut og går gjennom enhetene som har type institusjonsavdeling (7) og DPS-poliklinikk (3).
                    foreach (var enhet in episode.Enheter.Where(p=>p.Type==7 || p.Type==3).Where(enhet => enhet.OffisiellAvdelingskode != null).Where(enhet => enhet.OffisiellAvdelingskode.StartsWith("6") || enhet.OffisiellAvdelingskode.StartsWith("7")))
                    {
                        // The loop stops at the first match, so it only tests for existence.
                        episode.Resultat.ErPHVEllerTSB = true;
                        break;
                    }
                }

                if(episode.Kontakt != null)
                {
                    if(episode.Kontakt.Takster != null)
                    {
                        // A tariff with a null Takstnummer is skipped before ToUpperInvariant. The list
                        // lookup is a linear, exact match after upper-casing.
                        foreach (var takst in episode.Kontakt.Takster.Where(takst => takst.Takstnummer != null && _takstKoder.Contains(takst.Takstnummer.ToUpperInvariant())))
                        {
                            episode.Resultat.ErPHVEllerTSB = true;
                            break;
                        }
                    }
                }
            }
        }

        #endregion
    }
}
