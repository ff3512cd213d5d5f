/*
 * Pairs an episode id with two code lists for DRG grouping, one for diagnosis codes and one for
 * procedure codes.
 */
using System.Collections.Generic;

namespace SYLAVEL.Regler
{
    public class KodelisteHolder
    {
        public KodelisteHolder()
        {
            // Both lists start empty, not null, until a setter replaces them.
            DRGGrupperingDiagnoseKodeListe = new List<string>();
            DRGGrupperingProsedyrKodeListe = new List<string>();
        }

        public List<string> DRGGrupperingDiagnoseKodeListe { get; set; }

        public List<string> DRGGrupperingProsedyrKodeListe { get; set; }

        public int EpisodeId { get; set; }

    }
}
