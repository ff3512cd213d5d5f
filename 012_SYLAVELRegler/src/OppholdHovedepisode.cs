/*
 * Picks each stay's main episode. It is the origin episode of the stay's first condition marked as
 * main condition, or the stay's last counting episode when no condition is so marked. Later rules,
 * such as the care-level rule, read the Hovedepisode this sets.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SYLAVEL.Regler
{
    public class OppholdHovedepisode : RegelBase, IRegelOpphold
    {
        #region Implementation of IRegel

        public Guid Id { get { return new Guid("CDF1D9E0-2EDD-45D3-92BB-278C9FFFC6A2"); } }
        public string Beskrivelse { get { return "Regel for fastsettelse av oppholdets hovedepisode"; } }
        public DateTime GyldigFraDato { get { return new DateTime(2014, 1, 1); } }
        public DateTime GyldigTilDato { get { return new DateTime(2099, 12, 31); } }

        public OppholdHovedepisode()
        {
        }

        public OppholdHovedepisode(int sekvensNummer) : base(sekvensNummer)
        {
        }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (var opphold in oppholdsListe)
            {
                // ErHovedtilstand is compared with true, so conditions where it is null or false
                // are passed over. When several are marked, list order decides.
                var hovedtilstand = opphold.Tilstander.FirstOrDefault(p => p.ErHovedtilstand == true);
                var hovedepisode = hovedtilstand == null ? opphold.SisteTellendeEpisode : hovedtilstand.OpphavEpisode;
                opphold.Hovedepisode = hovedepisode;
            }
        }

        #endregion
    }
}
