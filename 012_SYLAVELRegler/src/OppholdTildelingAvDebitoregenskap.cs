using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// Klassen implementerer regelen tildeling av debitorgenskap til oppholdet
    /// </summary>
    public class OppholdTildelingAvDebitoregenskap : RegelBase, IRegelOpphold
    {
        /// <summary>
        /// Identifikator-guid
        /// </summary>
        public Guid Id
        {
            get { return new  Guid("8F1169BD-53AC-49FD-BDED-A913AC58E1BF"); }
        }

        /// <summary>
        /// Beskrivende tekst
        /// </summary>
        public string Beskrivelse
        {
            get { return "Regel for tildeling av debitoregenskap til Oppholdet"; }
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
        public OppholdTildelingAvDebitoregenskap()
        {
            
        }

        /// <summary>
        /// Konstruktør
        /// </summary>
        public OppholdTildelingAvDebitoregenskap(int sekvensNummer) : base(sekvensNummer)
        {
            
        }

        /// <summary>
        /// Implementasjon av det spesifikke regle-API-et for oppholdsstruktur og ditto prosessering
        /// </summary>
        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (var opphold in oppholdsListe)
            {
                // Stays without episodes keep their current paying party.
                if (opphold.Episoder != null && opphold.Episoder.Any())
                {
                    // The main episode is matched by Id among the stay's own episodes. A missing
                    // main episode, or one not in the stay, leaves Debitor unchanged.
                    var hovedEpisode = opphold.Episoder.FirstOrDefault(x => opphold.Hovedepisode != null && x.Id == opphold.Hovedepisode.Id);
                    if (hovedEpisode != null)
                    {
                        opphold.Debitor = hovedEpisode.Debitor;
                    }
                }
            }
        }
    }
}
