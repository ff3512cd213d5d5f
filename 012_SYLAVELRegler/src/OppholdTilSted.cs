/*
 * Sets each stay's TilSted from the episode that is its SisteTellendeEpisode. When that episode's
 * TilSted is TilStedAnnenSomatiskEnhetVedEgenHelseinstitusjon or TilStedPasienthotell, it uses the
 * TilSted of the stay's latest-ending episode instead.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SYLAVEL.Regler
{
    public class OppholdTilSted : RegelBase, IRegelOpphold
    {
        public Guid Id { get { return new Guid("F8DD2E76-4EAE-4C5B-80EA-9307C81E84A2"); } }
        public string Beskrivelse { get { return "Regel for fastsettelse av TilSted for oppholdet"; } }

        public OppholdTilSted() : base() { }
        public OppholdTilSted(int sekvensNummer) : base(sekvensNummer) { }

        public DateTime GyldigFraDato { get { return new DateTime(2014, 1, 1); } }
        public DateTime GyldigTilDato { get { return new DateTime(2099, 12, 31); } }

        public void Utfør(List<Episode> episoder,
            List<Opphold> oppholdsListe,
            Konfigurasjon konfigurasjon,
            ILogger logger)
        {
            foreach (var opphold in oppholdsListe)
            {
                var siste = opphold.Episoder.FirstOrDefault(p => p == opphold.SisteTellendeEpisode);

                if (siste.TilSted == Konstanter.TilStedAnnenSomatiskEnhetVedEgenHelseinstitusjon || siste.TilSted == Konstanter.TilStedPasienthotell)
                {
                    // Ties on UtDatoTid are broken by EpisodeId, and an episode with no UtDatoTid
                    // sorts before dated ones, so Last picks the latest-ending episode: ends at
                    // 10:00 and 14:00 give the 14:00 one.
                    var omplassering = opphold.Episoder.OrderBy(p => p.UtDatoTid).ThenBy(p => p.EpisodeId).Last();
                    opphold.TilSted = omplassering.TilSted;
                    continue;
                }

                opphold.TilSted = siste.TilSted;
            }
        }

    }
}
