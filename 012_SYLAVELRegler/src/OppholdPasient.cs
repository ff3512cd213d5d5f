/*
 * Sets each stay's patient to the patient of its earliest episode by InnDatoTid.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SYLAVEL.Regler
{
    public class OppholdPasient : RegelBase, IRegelOpphold
    {
        #region Implementation of IRegel

        public Guid Id { get { return new Guid("9B7A4E4A-43C8-4685-B2AC-31EAA5843D5B"); } }
        public string Beskrivelse { get { return "Regel for fastsettelse av pasienten for oppholdet"; } }
        public DateTime GyldigFraDato { get { return new DateTime(2014, 1, 1); } }
        public DateTime GyldigTilDato { get { return new DateTime(2099, 12, 31); } }

        public OppholdPasient()
        {
        }

        public OppholdPasient(int sekvensNummer) : base(sekvensNummer)
        {
        }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (var opphold in oppholdsListe)
            {
                // First throws when the stay has no episodes, so every stay must hold at least
                // one. OrderBy is stable, so among episodes with equal InnDatoTid the one listed
                // first wins.
                var førsteEpisode = opphold.Episoder.OrderBy(m => m.InnDatoTid).First();
                opphold.Pasient = førsteEpisode.Pasient;
            }
        }

        #endregion
    }
}
