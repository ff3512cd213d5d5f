using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// Klassen implementerer regelen for hvilke tilstander som beskriver et opphold
    /// </summary>
    public class OppholdTilstander : RegelBase, IRegelOpphold
    {
        /// <summary>
        /// Identifikator-guid
        /// </summary>
        public Guid Id
        {
            get { return new Guid("EC4B14E1-85D4-4D07-BF26-0EDCC1596248"); }
        }

        /// <summary>
        /// Beskrivende tekst
        /// </summary>
        public string Beskrivelse
        {
            get { return "Regel for hvilke tilstander som beskriver et opphold"; }
        }

        /// <summary>
        /// Dato dette sett med regler er gyldig fra
        /// </summary>
        public DateTime GyldigFraDato => new DateTime(2014, 1, 1);

        /// <summary>
        /// Dato dette sett med regler er gyldig til
        /// </summary>
        public DateTime GyldigTilDato => new DateTime(2099, 12, 31);

        /// <summary>
        /// Standardkonstruktør
        /// </summary>
        public OppholdTilstander()
        {
            
        }

        /// <summary>
        /// Konstruktør
        /// </summary>
        public OppholdTilstander(int sekvensNummer) : base(sekvensNummer)
        {
            
        }

        /// <summary>
        /// Implementasjon av det spesifikke regle-API-et for oppholdsstruktur og ditto prosessering
        /// </summary>
        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (var opphold in oppholdsListe)
            {
                // Conditions are rebuilt from scratch, so running the rule again does not
                // duplicate them.
                opphold.Tilstander = new List<Tilstand>();

                // Tilstand som stammer fra episoder som spesielt er beskrevet
                var godkjenteEpisodeListe = opphold.Episoder.Where(p => p.Resultat.ErGyldigForOppholdsbeskrivelse).ToList();

                foreach (var godkjentEpisode in godkjenteEpisodeListe)
                {
                    foreach (var godkjentEpisodeTilstand in godkjentEpisode.Tilstander)
                    {
                        // Each condition is a new object tagged with its source episode, but it
                        // shares the same Koder reference as the episode's condition.
                        opphold.Tilstander.Add(new Tilstand
                        {
                            OpphavEpisode = godkjentEpisode,
                            TilstandNr = godkjentEpisodeTilstand.TilstandNr,
                            Koder = godkjentEpisodeTilstand.Koder,
                            Akse = godkjentEpisodeTilstand.Akse,
                        });
                    }
                }
            }
        }
    }
}
