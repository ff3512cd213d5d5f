/*
 * Parses a row into an episode-selection condition number with two integer-coded flags.
 */
using System;

namespace SYLAVEL.Model.Konfigurasjon
{
    public class EpisodeseleksjonVilkår
    {
        public long Id { get; set; }
        public int VilkårNr { get; set; }
        public bool ErGyldigForOppholdskonstruksjon { get; set; }
        public bool ErDominantForOppholdsbeskrivelse { get; set; }

        public EpisodeseleksjonVilkår()
        {
        }

        /// <summary>
        /// Field 1 is ignored. Fields 2 and 3 must be integers, where 0 means false and any other
        /// value means true. A row with fewer than four fields throws.
        /// </summary>
        public EpisodeseleksjonVilkår(string vilkår)
        {
            var nyttVilkår = vilkår.Split(';');
            VilkårNr = Convert.ToInt32(nyttVilkår[0]);
            ErGyldigForOppholdskonstruksjon = Convert.ToBoolean(Convert.ToInt32(nyttVilkår[2]));
            ErDominantForOppholdsbeskrivelse = Convert.ToBoolean(Convert.ToInt32(nyttVilkår[3]));
        }
    }
}
