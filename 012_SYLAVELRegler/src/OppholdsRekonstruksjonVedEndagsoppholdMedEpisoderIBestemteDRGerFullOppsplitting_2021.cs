/*
 * Splits finished stays with several contacts so that each episode whose DRG code starts with a
 * configured prefix becomes a stay of its own. Utfør skips stays that fail the candidate checks or
 * contain a blocking DRG code, then moves the matching episodes out into new stays. Emptied
 * originals are removed from the caller's list after the loop, through SlettOpphold, and the new
 * stays are appended.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    public class OppholdsRekonstruksjonVedEndagsoppholdMedEpisoderIBestemteDRGerFullOppsplitting_2021 : RegelBase, IRegelOpphold
    {
        public Guid Id => new Guid("EAC12A27-104F-4698-BB65-C7B53F797DCB");

        public string Beskrivelse => "Regel for rekonstruksjon av opphold ved endagsopphold med episoder i bestemte DRG-er - Full oppsplitting";

        public DateTime GyldigFraDato => new DateTime(2021, 1, 1);
        public DateTime GyldigTilDato => new DateTime(2099, 12, 31);

        public OppholdsRekonstruksjonVedEndagsoppholdMedEpisoderIBestemteDRGerFullOppsplitting_2021()
        {
        }

        public OppholdsRekonstruksjonVedEndagsoppholdMedEpisoderIBestemteDRGerFullOppsplitting_2021(int sekvensNummer) : base(sekvensNummer)
        {
        }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // An empty prefix list means no episode is split off, and an empty blocking list
            // blocks nothing.
            var kodeUnntaksDRGKoderSomDannerGrunnlagForSelvstendigOppholdSammeDagListe = konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Where(x => x.Unntakstype == "DRGKoder som danner grunnlag for selvstendige Opphold samme dag").ToList();
            var kodeUnntakDRGkoderSomHindrerRekonstruksjonListe = konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Where(x => x.Unntakstype == "DRGKoder som hindrer rekonstruksjon av Opphold").ToList();

            var oppholdIndeksSomSkalSlettes = new List<Opphold>();
            var oppholdForFelleskontaktDag = new List<Opphold>();

            foreach (var opphold in oppholdsListe)
            {
                // Candidates are stays that have been discharged and have more than one episode,
                // more than one contact and no department stays.
                if (opphold.UtDatoTid != null && opphold.Episoder.Count > 1 && opphold.AntallAvdelingsopphold <= 0 && opphold.AntallKontakter > 1)
                {
                    if (!opphold.Episoder.Any(k => kodeUnntakDRGkoderSomHindrerRekonstruksjonListe.Exists(u => { 
                        return k == null ? false 
                            : k.Resultat.DRGBeregningResultat != null && k.Resultat.DRGBeregningResultat.DRG != null && k.Resultat.DRGBeregningResultat.DRG.DRGKode.StartsWith(u.Kode); })))
                    {
                        // ToList copies the matches first, so FjernEpisode can change
                        // opphold.Episoder while the loop runs over the copy. For example, prefix
                        // "X1" matches codes "X10" and "X1B", and each ends up in its own stay.
                        var temp = opphold.Episoder.Where(k => kodeUnntaksDRGKoderSomDannerGrunnlagForSelvstendigOppholdSammeDagListe.Exists(u =>
                        { return k == null ? false : k.Resultat.DRGBeregningResultat != null && k.Resultat.DRGBeregningResultat.DRG != null && k.Resultat.DRGBeregningResultat.DRG.DRGKode.StartsWith(u.Kode); })).ToList();
                        foreach (var episode in temp)
                        {
                            // flytt til nytt opphold
                            var nyttOpphold = new Opphold();
                            nyttOpphold.LeggTilEpisode(episode);
                            nyttOpphold.ErUnntaksbehandlet = true;
                            // Each new stay is kept whether or not its original stay ends up
                            // empty.
                            oppholdForFelleskontaktDag.Add(nyttOpphold);
                            opphold.FjernEpisode(episode);
                            opphold.ErUnntaksbehandlet = true;
                        }
                        if (opphold.Episoder.Count == 0)
                        {
                            oppholdIndeksSomSkalSlettes.Add(opphold);
                        }
                    }
                }
            }

            // Applied after the loop, since changing oppholdsListe inside a foreach would throw.
            // The same List instance comes back, so the caller sees both the removals and the
            // appended stays.
            oppholdsListe = SlettOpphold(oppholdsListe, oppholdIndeksSomSkalSlettes);
            oppholdsListe.AddRange(oppholdForFelleskontaktDag);


        }
        /// <summary>
        /// For a List, one RemoveAll pass does the work. Any other IList is walked by index,
        /// advancing only past kept entries, because RemoveAt shifts the next entry into place.
        /// </summary>
        private static List<Opphold> SlettOpphold(IList<Opphold> oppholdsListe, IEnumerable<Opphold> oppholdSomSkalSlettes)
        {
            var oppholdSomSkalSlettesSet = new HashSet<Opphold>(oppholdSomSkalSlettes);

            if (oppholdsListe is List<Opphold> oppholdList)
            {
                oppholdList.RemoveAll(oppholdSomSkalSlettesSet.Contains);
                return oppholdList;
            }

            for (int i = 0; i < oppholdsListe.Count;)
            {
                if (oppholdSomSkalSlettesSet.Contains(oppholdsListe[i]))
                {
                    oppholdsListe.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }

            return null;
        }
    }
}
