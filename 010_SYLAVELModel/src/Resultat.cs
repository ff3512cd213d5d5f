/*
 * Gathers the outputs of one run into lists: each episode's Resultat, the stays, special services
 * and service courses as passed in, and two flattened link lists.
 */
using SYLAVEL.Model;
using System.Collections.Generic;
using System.Linq;

namespace SYLAVEL.Model
{
    public class Resultat
    {
        public Resultat(IEnumerable<Episode> episoder, List<Opphold> oppholdListe, List<Særtjeneste> særtjenester, List<HReseptOppgjørsdata> hReseptOppgjørsdataListe, List<Tjenesteforløp> tjenesteforløpListe)
        {
            EpisodeResultater = episoder.Select(p => p.Resultat).ToList();
            // The passed lists are stored by reference, not copied, so later changes to them show
            // here.
            OppholdListe = oppholdListe;
            Særtjenester = særtjenester;
            TjenesteforløpListe = tjenesteforløpListe;

            // Links from HResept settlement data come first, then links from the episodes; sources
            // whose link list is null are skipped, and duplicates are kept.
            EpisodeSærtjenesteKoblinger = hReseptOppgjørsdataListe
                .Where(e => e.EpisodeSærtjenesteKoblinger != null)
                .SelectMany(e => e.EpisodeSærtjenesteKoblinger)
                .ToList();


            EpisodeSærtjenesteKoblinger.AddRange(
                episoder
                .Where(e => e.EpisodeSærtjenesteKoblinger != null)
                .SelectMany(e => e.EpisodeSærtjenesteKoblinger)
                .ToList());

            // Only the links held on each Tjenesteforløp are gathered here, not those on Opphold
            // or Særtjeneste objects.
            OppholdSærtjenesteTjenesteforløpKoblinger = tjenesteforløpListe
                .Where(e => e.OppholdSærtjenesteTjenesteforløpKoblinger != null)
                .SelectMany(e => e.OppholdSærtjenesteTjenesteforløpKoblinger)
                .ToList();
        }

        public List<EpisodeResultat> EpisodeResultater { get; private set; }
        public List<Opphold> OppholdListe { get; private set; }
        public List<Særtjeneste> Særtjenester { get; private set; }
        public List<EpisodeSærtjenesteKobling> EpisodeSærtjenesteKoblinger { get; private set; }
        public List<Tjenesteforløp> TjenesteforløpListe { get; private set; }
        public List<OppholdSærtjenesteTjenesteforløpKobling> OppholdSærtjenesteTjenesteforløpKoblinger { get; private set; }
    }
}
