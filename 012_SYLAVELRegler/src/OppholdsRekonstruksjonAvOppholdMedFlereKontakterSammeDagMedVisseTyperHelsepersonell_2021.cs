/*
 * Splits a finished stay with several contacts into new stays built around episodes that carry
 * configured health-personnel codes, then moves the stay's other episodes into those new stays.
 * Utfør first filters three configured exception lists by type. For each stay that passes the
 * candidate and exclusion checks, it groups the matching episodes by DRG code and main diagnosis
 * category, and places each remaining episode in the best-fitting group. Once the original stay is
 * empty, it is marked for removal and its groups are marked for addition. Both changes are applied
 * to the caller's list only after the loop, through SlettOpphold.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    public class OppholdsRekonstruksjonAvOppholdMedFlereKontakterSammeDagMedVisseTyperHelsepersonell_2021 : RegelBase, IRegelOpphold
    {
        /// <summary>
        /// Each call builds a new Guid object, but always with the same value, so the rule keeps
        /// one fixed identity.
        /// </summary>
        public Guid Id => new Guid("7B652F27-CD58-4E81-A5F0-4D327F22AE2C");

        public string Beskrivelse => "Regel for rekonstruksjon av opphold med flere kontakter samme dag med visse typer helsepersonell";

        public DateTime GyldigFraDato => new DateTime(2021, 1, 1);
        public DateTime GyldigTilDato => new DateTime(2099, 12, 31);

        public OppholdsRekonstruksjonAvOppholdMedFlereKontakterSammeDagMedVisseTyperHelsepersonell_2021()
        {
        }

        public OppholdsRekonstruksjonAvOppholdMedFlereKontakterSammeDagMedVisseTyperHelsepersonell_2021(int sekvensNummer) : base(sekvensNummer)
        {
        }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // Each list holds the configured entries whose Unntakstype matches this text exactly.
            // An empty personnel list means no stay is split, while empty DRG or PHV/TSB lists
            // block nothing.
            var kodeUnntakHelsepersonellkoderSomDannerGrunnlagForSelvstendigeOppholdListe = konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Where(x => x.Unntakstype == "Helsepersonellkoder som danner grunnlag for selvstendige Opphold samme dag").ToList();
            var kodeUnntakDRGkoderSomHindrerRekonstruksjonListe = konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Where(x => x.Unntakstype == "DRGKoder som hindrer rekonstruksjon av Opphold").ToList();
            var kodeUnntakSpesialprosesseringAvPHVTSB = konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Where(x => x.Unntakstype == "Spesialprosessering av PHV/TSB").ToList();
           


            // Collected during the loop and applied afterwards, because changing oppholdsListe
            // while a foreach runs over it would throw.
            var oppholdIndeksSomSkalSlettes = new List<Opphold>();
            var nyeOppholdForFelleskontaktDag = new List<Opphold>();

            foreach (var opphold in oppholdsListe)
            {
                
                // Only stays that have been discharged and have more than one episode, more than
                // one contact and no department stays are candidates.
                if (opphold.UtDatoTid != null && opphold.Episoder.Count > 1 
                                              && opphold.AntallAvdelingsopphold <= 0 && opphold.AntallKontakter > 1)
                {
                    // The stay is left untouched if any episode's DRG code starts with a
                    // configured blocking prefix; for example, prefix "X1" blocks an episode with
                    // code "X12".
                    if (!opphold.Episoder.Any(k => kodeUnntakDRGkoderSomHindrerRekonstruksjonListe.Exists(u =>
                        { return k == null ? false
                            : k.Resultat.DRGBeregningResultat?.DRG != null && k.Resultat.DRGBeregningResultat.DRG.DRGKode.StartsWith(u.Kode); })))
                    {
                        // For any non-null episode with a Resultat, the inner test asks whether
                        // any episode in the stay has ErPHVEllerTSB set. So a non-empty PHV/TSB
                        // list skips the whole stay as soon as one of its episodes carries that
                        // flag.
                        if (!opphold.Episoder.Any(k => kodeUnntakSpesialprosesseringAvPHVTSB.Exists(u =>
                        { return k == null ? false
                            : k.Resultat != null && opphold.Episoder.Any(e => e.Resultat.ErPHVEllerTSB); })))
                        {
                            // Collects the episodes whose contact lists at least one
                            // health-personnel entry whose UtførendeHelsepersonell equals a
                            // configured code, parsed as an integer.
                            var temp = opphold.Episoder.Where(k => kodeUnntakHelsepersonellkoderSomDannerGrunnlagForSelvstendigeOppholdListe.Exists(u =>
                            { return k == null ? false : k.Kontakt?.Helsepersoner != null && k.Kontakt.Helsepersoner.Count > 0 && k.Kontakt.Helsepersoner.Any(x => x.UtførendeHelsepersonell == Int32.Parse(u.Kode)); })).ToList();
                            // The stay is split only when at least two such episodes exist; with
                            // one or none it stays intact.
                            if (temp.Count > 1)
                            {
                                // nyeOppholdsListe gathers the groups built for this stay and
                                // opphold1 is the group being filled. The two strings hold the
                                // previous episode's DRG code and the first two characters of its
                                // category.
                                var nyeOppholdsListe = new List<Opphold>();
                                string nyttDrgKode = "";
                                string nyHoveddiagnoseKategori = "";
                                var opphold1 = new Opphold();

                                // Sorting puts equal DRG codes, then equal categories, next to
                                // each other, so the grouping loop only has to compare neighbours;
                                // null keys sort first.
                                temp = temp.OrderBy(o => o.Resultat.DRGBeregningResultat?.DRG?.DRGKode).ThenBy(o => o.Resultat.DRGBeregningResultat?.Hoveddiagnosekategori).ToList();
                                foreach (var episode in temp)
                                {
                                    var drgKode1 = !string.IsNullOrEmpty(episode.Resultat.DRGBeregningResultat?.DRG?.DRGKode) ? episode.Resultat.DRGBeregningResultat?.DRG?.DRGKode : "";
                                    var hoveddiagnoseKategori1 = !string.IsNullOrEmpty(episode.Resultat.DRGBeregningResultat?.Hoveddiagnosekategori) ? episode.Resultat.DRGBeregningResultat?.Hoveddiagnosekategori?.Substring(0, 2) : "";
                                    // A new group starts only when the episode is not the first
                                    // and differs from the previous one in both DRG code and
                                    // category. For example, after (X, 05), an episode (Y, 05)
                                    // joins the same group, while (Y, 08) opens a new one.
                                    if (!episode.Equals(temp.First()) && !nyttDrgKode.Equals(drgKode1) && !nyHoveddiagnoseKategori.Equals(hoveddiagnoseKategori1))
                                    {
                                        nyeOppholdsListe.Add(opphold1);
                                        opphold1 = new Opphold();
                                    }

                                    // Moves the episode into the current group and drops its link
                                    // entry from the old stay; both stays are flagged as
                                    // exception-handled.
                                    opphold1.LeggTilEpisode(episode);
                                    opphold1.ErUnntaksbehandlet = true;
                             
                                    opphold.Episoder.Remove(episode);
                                    opphold.EpisodeKoblinger.Remove(opphold.EpisodeKoblinger.FirstOrDefault(x => x.Episode_Id == episode.Id));
                                    opphold.ErUnntaksbehandlet = true;

                                    // The last episode closes the final group, so nyeOppholdsListe
                                    // is never empty after this loop.
                                    if (episode.Equals(temp.Last()))
                                    {
                                        nyeOppholdsListe.Add(opphold1);
                                    }

                                    // Remembered so the next episode in sorted order can be
                                    // compared against it.
                                    nyttDrgKode = !string.IsNullOrEmpty(episode.Resultat.DRGBeregningResultat?.DRG?.DRGKode) ? episode.Resultat.DRGBeregningResultat?.DRG?.DRGKode : "";
                                    nyHoveddiagnoseKategori = !string.IsNullOrEmpty(episode.Resultat.DRGBeregningResultat?.Hoveddiagnosekategori) ? episode.Resultat.DRGBeregningResultat?.Hoveddiagnosekategori?.Substring(0, 2) : "";
                                }

                                // Each remaining episode, none of which carries a configured
                                // personnel code, is placed in admission-time order into the group
                                // picked by the first rule that finds a match.
                                if (opphold.Episoder.Count > 0)
                                {
                                    // OrderBy buffers the episodes before yielding any, so
                                    // removing episode2 from opphold.Episoder inside the loop does
                                    // not disturb the enumeration.
                                    foreach (var episode2 in opphold.Episoder.OrderBy(x => x.InnDatoTid))
                                    {
                                        // First choice is the group whose first episode has the
                                        // same DRG code; two null codes count as equal here.
                                        var oppholdSammeDrgKode =
                                            nyeOppholdsListe.Where(o =>
                                                    o.Episoder.First().Resultat.DRGBeregningResultat?.DRG?.DRGKode == episode2.Resultat.DRGBeregningResultat?.DRG?.DRGKode)
                                                .ToList();

                                        if (oppholdSammeDrgKode.Count > 0)
                                        {
                                            oppholdSammeDrgKode[0].LeggTilEpisode(episode2);
                                            opphold.Episoder.Remove(episode2);
                                            opphold.EpisodeKoblinger.Remove(opphold.EpisodeKoblinger.FirstOrDefault(x => x.Episode_Id == episode2.Id));
                                        }
                                        else
                                        {
                                            // Second choice is the group whose first episode
                                            // shares the first two characters of the main
                                            // diagnosis category.
                                            var oppholdSammeDiagKat = nyeOppholdsListe.Where(o => o.Episoder.First().Resultat.DRGBeregningResultat?.Hoveddiagnosekategori?.Substring(0, 2) == episode2.Resultat.DRGBeregningResultat?.Hoveddiagnosekategori?.Substring(0, 2)).ToList();
                                            if (oppholdSammeDiagKat.Count > 0)
                                            {
                                                oppholdSammeDiagKat[0].LeggTilEpisode(episode2);
                                                opphold.Episoder.Remove(episode2);
                                                opphold.EpisodeKoblinger.Remove(opphold.EpisodeKoblinger.FirstOrDefault(x => x.Episode_Id == episode2.Id));
                                            }
                                            else
                                            {
                                                // Third choice: among groups whose episodes all have
                                                // the same patient number as episode2, take the one
                                                // starting at or before it and closest in time,
                                                // breaking ties by the smallest EpisodeId. For an
                                                // episode at 10:00 with groups starting at 08:00 and
                                                // 09:30, the 09:30 group wins.
                                                var temp2 = new List<Opphold>();
                                                // legg til til nærmeste opphold eldre enn resten av oppholdet før eventuelt nye episoder i felles kontakt
                                                var eldreOpphold1 = nyeOppholdsListe.Where(y => y.InnDatoTid <= episode2.InnDatoTid && y.Episoder.TrueForAll(e => e.Pasient.Nr == episode2.Pasient.Nr)).OrderBy(y => Math.Abs(y.InnDatoTid.Ticks - episode2.InnDatoTid.Ticks)).ThenBy(y => y.Episoder.Min(x => x.EpisodeId)).ToList();


                                                // The search for a later group runs only when no
                                                // earlier or same-time group qualifies, and it uses
                                                // the same distance and tie-break ordering.
                                                if (eldreOpphold1.Count == 0)
                                                {
                                                    temp2 = nyeOppholdsListe.Where(y => y.InnDatoTid > episode2.InnDatoTid && y.Episoder.TrueForAll(e => e.Pasient.Nr == episode2.Pasient.Nr)).OrderBy(y => Math.Abs(y.InnDatoTid.Ticks - episode2.InnDatoTid.Ticks)).ThenBy(y => y.Episoder.Min(x => x.EpisodeId)).ToList();
                                                    
                                                }

                                                if (eldreOpphold1.Count > 0)
                                                {
                                                    eldreOpphold1[0].LeggTilEpisode(episode2);
                                                    opphold.Episoder.Remove(episode2);
                                                    opphold.EpisodeKoblinger.Remove(opphold.EpisodeKoblinger.FirstOrDefault(x => x.Episode_Id == episode2.Id));
                                                }
                                                else if (temp2.Count > 0)
                                                {
                                                    temp2[0].LeggTilEpisode(episode2);
                                                    opphold.Episoder.Remove(episode2);
                                                    opphold.EpisodeKoblinger.Remove(opphold.EpisodeKoblinger.FirstOrDefault(x => x.Episode_Id == episode2.Id));
                                                }
                                                else
                                                {
                                                    // Last resort is the group with the lowest Id, which
                                                    // always exists here because nyeOppholdsListe is
                                                    // non-empty.
                                                    var nyeOppholdTilTilhørendeKontakt = nyeOppholdsListe.OrderBy(o => o.Id).ToList();
                                                    if (nyeOppholdTilTilhørendeKontakt.Count > 0)
                                                    {
                                                        nyeOppholdTilTilhørendeKontakt[0].LeggTilEpisode(episode2);
                                                        opphold.Episoder.Remove(episode2);
                                                        opphold.EpisodeKoblinger.Remove(opphold.EpisodeKoblinger.FirstOrDefault(x => x.Episode_Id == episode2.Id));
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }



                                // legg opphold til til opphold som skal slettes og ev andre opphold til nyeOppholdForFelleskontaktDag
                                if (opphold.Episoder.Count == 0)
                                {
                                    // The new groups are collected only when the original stay has
                                    // ended up with no episodes; that emptied stay is then
                                    // scheduled for removal.
                                    oppholdIndeksSomSkalSlettes.Add(opphold);
                                    nyeOppholdForFelleskontaktDag.AddRange(nyeOppholdsListe);
                                }
                            }
                        }
                    }
                }
            }


            // SlettOpphold removes entries in place and returns the same List instance, so the
            // caller's list loses the emptied stays and then gains the new groups at its end.
            oppholdsListe = SlettOpphold(oppholdsListe, oppholdIndeksSomSkalSlettes);
            oppholdsListe.AddRange(nyeOppholdForFelleskontaktDag);
        }
        /// <summary>
        /// Removes each stay found in oppholdSomSkalSlettes, judged by Opphold's equality.
        /// </summary>
        private static List<Opphold> SlettOpphold(IList<Opphold> oppholdsListe, IEnumerable<Opphold> oppholdSomSkalSlettes)
        {
            // The set turns each membership test into a hash lookup instead of a scan of the
            // removal list.
            var oppholdSomSkalSlettesSet = new HashSet<Opphold>(oppholdSomSkalSlettes);

            if (oppholdsListe is List<Opphold> oppholdList)
            {
                oppholdList.RemoveAll(oppholdSomSkalSlettesSet.Contains);
                return oppholdList;
            }

            // Other IList types are walked by index, and i advances only past kept entries,
            // because RemoveAt shifts the next element into position i.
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
