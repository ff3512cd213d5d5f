using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using static SYLAVEL.Model.Enums;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// Klassen implementerer regelen for tildeling av takster til opphold
    /// </summary>
    public class OppholdTakst : RegelBase, IRegelOpphold
    {
        /// <summary>
        /// Identifikator-guid
        /// </summary>
        public Guid Id
        {
            get { return new Guid("DB4E3CBC-E841-4DA9-91AA-70A900E06ED8"); }
        }

        /// <summary>
        /// Beskrivende tekst
        /// </summary>
        public string Beskrivelse
        {
            get { return "Regel for knytning av takster fra episoder til opphold"; }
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
        public OppholdTakst()
        {
            
        }

        /// <summary>
        /// Konstruktør
        /// </summary>
        public OppholdTakst(int sekvensNummer) : base(sekvensNummer)
        {
            
        }

        /// <summary>
        /// Implementasjon av det spesifikke regle-API-et for oppholdsstruktur og ditto prosessering
        /// </summary>
        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (var opphold in oppholdsListe)
            {
                // Fee codes are attached only to stays whose grouping duration is zero or less.
                if (opphold.DRGGrupperingVarighet <= 0)
                {
                    // Only episodes valid for the stay description and in the internal-medicine
                    // specialty pass fee codes on.
                    var godkjenteEpisodeListe = opphold.Episoder.Where(p => p.Resultat.ErGyldigForOppholdsbeskrivelse && p.Resultat.Spesialisering == EpisodeSpesialisering.Kontakt).ToList();

                    foreach (var godkjentEpisode in godkjenteEpisodeListe)
                    {
                        // An episode without a contact or without fees contributes nothing.
                        var takstListe = godkjentEpisode.Kontakt?.Takster;

                        if (takstListe is object)
                        {
                            // A fee is skipped if the stay already holds one from the same episode
                            // with the same fee number. The query is lazy, so fees added earlier
                            // in this loop count too. For example, two fees numbered 2a on one
                            // episode yield one fee on the stay.
                            var ikkeAlleredeLagTilTakstListe = takstListe
                                .Select(takst => (takst, erLagtTil: opphold.Takster.Any(p => p.OpphavEpisode == godkjentEpisode && p.Takstnummer == takst.Takstnummer)))
                                .Where(d => !d.erLagtTil)
                                .Select(d => d.takst);

                            foreach (var kopiertTakst in ikkeAlleredeLagTilTakstListe)
                            {
                                // The fee object from the contact itself is tagged with its
                                // episode and added, not a new instance.
                                kopiertTakst.OpphavEpisode = godkjentEpisode;
                                opphold.Takster.Add(kopiertTakst);
                            }
                        }
                    }
                }
            }
        }
    }
}
