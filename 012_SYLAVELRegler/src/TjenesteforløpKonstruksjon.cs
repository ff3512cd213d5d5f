/*
 * Merges each patient's service courses into fewer, larger courses, split by kind and period. Each
 * course is sorted into dialysis, drug or other by its stays' DRG codes, or by its special
 * services' STG codes when it has no stays. SamleTjenesteforløp then builds one new course for
 * each period group, with monthly groups for dialysis and yearly groups for the other two kinds.
 * The caller's list is finally emptied and refilled with the merged courses, so the caller's own
 * list reference holds the result.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SYLAVEL.Regler
{
    public class TjenesteforløpKonstruksjon : RegelBase, IRegelTjenesteForløp
    {
        public Guid Id { get { return new Guid("CEE247D1-458B-4E4D-9671-66041554B75E"); } }
        public DateTime GyldigFraDato { get { return new DateTime(2019, 1, 1); } }
        public DateTime GyldigTilDato { get { return new DateTime(2019, 12, 31); } }

        public string Beskrivelse { get { return "Regel for konstruksjon av Tjenesteforløp "; } }

        public TjenesteforløpKonstruksjon() : base()
        {
        }

        public TjenesteforløpKonstruksjon(int sekvensNummer) : base(sekvensNummer)
        {
        }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, List<Særtjeneste> særtjenester, List<Tjenesteforløp> tjenesteforløpListe, Konfigurasjon konfigurasjon, ILogger logger)
        {

            // Codes are compared as exact strings against DRGKode or STGKode. Dialysis is tested
            // first, so a course that matches both lists is counted as dialysis.
            List<string> dialyseListe = new List<string>() { "317", "317O", "MS01", "MS02" };
            List<string> legemiddelListe = new List<string>() { "801H", "AS01", "806H", "FS01", "808H", "HS01", "809H", "JS01" };

            List<Tjenesteforløp> tfListe = new List<Tjenesteforløp>();

            // Grouping by patient number means courses are never merged across patients. All
            // merged courses from every patient go into tfListe in the order the groups are met.
            tjenesteforløpListe
                .GroupBy(tjenesteforløp => tjenesteforløp.Pasient.Nr)
                .ToList()
                .ForEach(tjenesteforløp => 
                {
                    List<Tjenesteforløp> tfDialyseListe = new List<Tjenesteforløp>();
                    List<Tjenesteforløp> tfLegemiddelListe = new List<Tjenesteforløp>();
                    List<Tjenesteforløp> tfAndreListe = new List<Tjenesteforløp>();
                    // Replaced with each course's own Pasient in the loop, so the merged courses
                    // get the Pasient object of the last course in the group.
                    Pasient pasient = new Pasient();

                    foreach (Tjenesteforløp tjensteforløp in tjenesteforløp)
                    {
                        pasient = tjensteforløp.Pasient;

                        // A course with any stay is classified only by its stays' DRG codes, and
                        // its special services are ignored. A null stay or a missing DRG counts as
                        // no match.
                        if (tjensteforløp.Opphold.Count > 0)
                        {
                            if (tjensteforløp.Opphold.Any(x => dialyseListe.Exists(d => x != null ? x.DRGBeregningResultat?.DRG != null && x.DRGBeregningResultat?.DRG?.DRGKode == d.ToString() : false)))
                            {
                                tfDialyseListe.Add(tjensteforløp);
                            }
                            else if (tjensteforløp.Opphold.Any(x => legemiddelListe.Exists(d => x != null ? x.DRGBeregningResultat?.DRG != null && x.DRGBeregningResultat?.DRG?.DRGKode == d.ToString() : false)))
                            {
                                tfLegemiddelListe.Add(tjensteforløp);
                            }
                            else
                            {
                                tfAndreListe.Add(tjensteforløp);
                            }
                            
                        }
                        else
                        {
                            // Reached only when the course has no stays. Its special services' STG
                            // codes then decide the category.
                            if (tjensteforløp.Særtjenester.Any(x => dialyseListe.Exists(d => x != null ? x.STG?.STGKode == d.ToString() : false)))
                            {
                                tfDialyseListe.Add(tjensteforløp);
                            }
                            else if (tjensteforløp.Særtjenester.Any(x => legemiddelListe.Exists(d => x != null ? x.STG?.STGKode == d.ToString() : false)))
                            {
                                tfLegemiddelListe.Add(tjensteforløp);
                            }
                            else
                            {
                                tfAndreListe.Add(tjensteforløp);
                            }
                        }
                    }
                    // Only the dialysis call groups by month. For example, dialysis courses ending
                    // on 3 and 20 March 2019 become one course with Periodetype "Måned" and
                    // Periodenummer 3.
                    SamleTjenesteforløp(tfListe, tfDialyseListe, pasient, true);
                    SamleTjenesteforløp(tfListe, tfLegemiddelListe, pasient, false);
                    SamleTjenesteforløp(tfListe, tfAndreListe, pasient, false);
                });

            // This clears the caller's list in place and refills it, so the original unmerged
            // courses are removed from it.
            tjenesteforløpListe.Clear();
            tjenesteforløpListe.AddRange(tfListe);
        }

        /// <summary>
        /// Adds one new course to totalListe for each period group in _vilkårliste. When
        /// grupperMåned is false, the month key is null and only the year separates groups. Courses
        /// without SluttDato share a null year and fall into one group.
        /// </summary>
        private static void SamleTjenesteforløp(List<Tjenesteforløp> totalListe, List<Tjenesteforløp> _vilkårliste, Pasient _pasient, bool grupperMåned)
        {

            // For example, drug courses ending in March and in November 2019 share the key (2019,
            // null). They merge into one course with Periodetype "År" and Periodenummer 2019,
            // taking the earliest StartDato and the latest SluttDato.
            _vilkårliste
                .GroupBy(t => new {
                    År = t.SluttDato?.Year,
                    Måned = grupperMåned ? t.SluttDato?.Month : null
                })
                .ToList()
                .ForEach(t =>
                {
                    //lag nytt objekt og kalkuler min verdien i gruppen
                    Tjenesteforløp tf = new Tjenesteforløp()
                    {
                        Pasient = _pasient,
                        StartDato = t.Select(x => x.StartDato).Min(),
                        SluttDato = t.Select(x => x.SluttDato).Max(),
                        År = t.Key.År,
                        Periodetype = (grupperMåned ? "Måned" : "År"),
                        Periodenummer = (grupperMåned ? t.Key.Måned : t.Key.År),
                        AntallOpphold = 0,
                        AntallOppholdISF = 0,
                        AntallSærtjenester = 0,
                        AntallSærtjenesterISF = 0
                    };

                    // The triggering event comes from the first course of the group, which keeps
                    // the input order. Its first stay is used, or else its first special service,
                    // and the trigger stays unset when it has neither.
                    if (t.First().Opphold.Count > 0)
                    {
                        tf.KodeUtløsendeHendelse = t.First().Opphold[0].DRGBeregningResultat?.DRG?.DRGKode;
                        tf.IdUtløsendeOpphold = t.First().Opphold[0].Id;
                        tf.UtløsendeOpphold = t.First().Opphold[0];
                    }
                    else if (t.First().Særtjenester.Count > 0)
                    {
                        tf.KodeUtløsendeHendelse = t.First().Særtjenester[0].STG?.STGKode;
                        tf.IdUtløsendeSærtjeneste = t.First().Særtjenester[0].Id;
                        tf.UtløsendeSærtjeneste = t.First().Særtjenester[0];
                    }

                    // Each input course adds exactly one item, its first stay or else its first
                    // special service, so the counts equal the number of courses in the group.
                    foreach (Tjenesteforløp vilkår in t)
                    {
                        if (vilkår.Opphold.Count > 0)
                        {
                            // TjenesteforløpId gets the id of the input course (vilkår), not of
                            // the new merged course tf.
                            Opphold opphold = vilkår.Opphold[0];
                            opphold.TjenesteforløpId = vilkår.Id;
                            opphold.Poeng.ErUavhengigAvTjenesteforløpForISFBeregning = true;
                            tf.OppholdSærtjenesteTjenesteforløpKoblinger.Add(new OppholdSærtjenesteTjenesteforløpKobling()
                            {
                                Opphold = opphold,
                                Tjenesteforløp = tf,
                                Id = opphold.Id
                            });
                            // AntallOpphold counts every stay added, while AntallOppholdISF counts
                            // only stays marked as ISF-counting.
                            if (opphold.Poeng.ErTellendeISFOpphold)
                            {
                                tf.AntallOppholdISF = tf.AntallOppholdISF + 1;
                            }
                            tf.AntallOpphold = tf.AntallOpphold + 1;
                            tf.Opphold.Add(opphold);
                        }
                        else
                        {
                            // Reached when the course has no stays, and it assumes the course has
                            // at least one special service.
                            Særtjeneste særtjeneste = vilkår.Særtjenester[0];
                            særtjeneste.Tjenesteforløp.Id = vilkår.Id;
                            særtjeneste.ErUavhengigAvTjenesteforløpForISFBeregning = true;
                            tf.OppholdSærtjenesteTjenesteforløpKoblinger.Add(new OppholdSærtjenesteTjenesteforløpKobling()
                            {
                                Særtjeneste = særtjeneste,
                                Tjenesteforløp = tf,
                                Id = særtjeneste.Id
                            });
                            if (særtjeneste.ErTellendeISFSærtjeneste)
                            {
                                tf.AntallSærtjenesterISF = tf.AntallSærtjenesterISF + 1;
                            }
                            tf.AntallSærtjenester = tf.AntallSærtjenester + 1;
                            tf.Særtjenester.Add(særtjeneste);
                        }
                    }

                    totalListe.Add(tf);
                }
            );

        }
    }
}
