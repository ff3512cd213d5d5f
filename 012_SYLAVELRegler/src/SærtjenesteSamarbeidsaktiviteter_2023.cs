/*
 * Creates a special service (Særtjeneste) for each valid episode that records a collaboration
 * activity and is not already covered by one of the patient's stays. First, stays with department
 * stays are grouped by patient number. Each qualifying episode then gets a new Særtjeneste
 * appended to the caller's list and a type 7 link added to the episode itself. An episode
 * qualifies if it is indirect care or a non-PHV/TSB contact, and one of its procedure codes or
 * tariff numbers appears in the "Samarbeidsaktiviteter" exception list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using static SYLAVEL.Model.Enums;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    public class SærtjenesteSamarbeidsaktiviteter_2023 : RegelBase, IRegelSærtjeneste
    {
        public Guid Id => new Guid("0FDCD257-5B30-4CD9-A338-E497D199E24B");
        public string Beskrivelse => "Regel for opprettelse av Særtjenester basert på samarbeidsaktiviteter";
        public DateTime GyldigFraDato => new DateTime(2023, 01, 01);
        public DateTime GyldigTilDato => new DateTime(2023, 12, 31);
        public SærtjenesteSamarbeidsaktiviteter_2023()
        {
        }

        public SærtjenesteSamarbeidsaktiviteter_2023(int sekvensnummer) : base(sekvensnummer)
        {
        }

        public void Utfør(List<Episode> episoder, List<Særtjeneste> særtjenester, List<Opphold> opphold, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // The same exception list is matched both against procedure code values and against
            // tariff numbers.
            var kodeUnntak = konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Where(x => x.Unntakstype == "Samarbeidsaktiviteter");
            var oppholdPerPasient = new Dictionary<string, List<Opphold>>();
            foreach (var o in opphold)
            {
                // Stays without department stays are left out of the grouping, so they can never
                // cover an episode.
                if (o.AntallAvdelingsopphold > 0)
                {
                    if (!oppholdPerPasient.ContainsKey(o.Pasient.Nr))
                    {
                        oppholdPerPasient.Add(o.Pasient.Nr, new List<Opphold>() { o });
                    }
                    else
                    {
                        oppholdPerPasient[o.Pasient.Nr].Add(o);
                    }
                }
            }

            foreach (var episode in episoder)
            {
                if (episode.Resultat.ErGyldigForOpprettelseAvSærtjeneste)
                {
                    // Because && binds tighter than ||, indirect care qualifies whether or not the
                    // episode is PHV/TSB.
                    if (episode.Resultat.ErIndirekteHelsehjelp || episode.Resultat.Spesialisering == EpisodeSpesialisering.Kontakt && !episode.Resultat.ErPHVEllerTSB)
                    {
                        var ingenPHV_TSB = false;
                        if (episode.Prosedyrer != null)
                        {
                            // True when any procedure carries a code value listed in the
                            // exceptions.
                            ingenPHV_TSB = episode.Prosedyrer.Any(k => kodeUnntak.Any(u => k.Koder.Any(p => p.Verdi == u.Kode)));
                        }

                        var ingenTakst = false;
                        if (episode.Kontakt?.Takster != null)
                        {
                            ingenTakst = episode.Kontakt.Takster.Any(k => kodeUnntak.Any(u => k.Takstnummer == u.Kode));
                        }

                        if (ingenPHV_TSB || ingenTakst)
                        {
                            // Episodes without an out date never get a special service, since
                            // coverage is judged by that date.
                            if (episode.UtDatoTid != null)
                            {
                                // Created when the patient has no grouped stays, or when no stay
                                // of the same PHV/TSB kind spans the episode's out date, with days
                                // compared inclusively and times ignored. Non-PHV/TSB stays must
                                // also have no first discharge-ready time to count, and stays
                                // without an out date never cover. Example: an episode ending on
                                // day 5 inside a non-PHV/TSB stay spanning days 1 to 10, with no
                                // discharge-ready time, is covered, so nothing is created.
                                if (!oppholdPerPasient.ContainsKey(episode.Pasient.Nr) ||
                                    !(!episode.Resultat.ErPHVEllerTSB && oppholdPerPasient[episode.Pasient.Nr].Any(o =>
                                          o.UtDatoTid != null &&
                                          episode.UtDatoTid.Value.Date >= o.InnDatoTid.Date &&
                                          episode.UtDatoTid.Value.Date <= o.UtDatoTid.Value.Date &&
                                          o.FørsteUtskrivningsklartidspunkt == null &&
                                          !o.ErPHVEllerTSB) ||
                                      (episode.Resultat.ErPHVEllerTSB && oppholdPerPasient[episode.Pasient.Nr].Any(o =>
                                          o.UtDatoTid != null &&
                                          episode.UtDatoTid.Value.Date >= o.InnDatoTid.Date &&
                                          episode.UtDatoTid.Value.Date <= o.UtDatoTid.Value.Date &&
                                          o.ErPHVEllerTSB))
                                    ))
                                {
                                    var særtjeneste = new Særtjeneste
                                    {
                                        Pasient = episode.Pasient,
                                        STG = new STG()
                                    };

                                    // The link refers to the new service through the Id it holds
                                    // right after construction.
                                    var episodeSærtjenesteKobling = new EpisodeSærtjenesteKobling
                                    {
                                        Episode = episode,
                                        Særtjenestetype = 7,
                                        Særtjeneste_Id = særtjeneste.Id
                                    };

                                    // The link list may be null on input, so it is created on
                                    // first use.
                                    if (episode.EpisodeSærtjenesteKoblinger == null)
                                    {
                                        episode.EpisodeSærtjenesteKoblinger = new List<EpisodeSærtjenesteKobling>();
                                    }

                                    episode.EpisodeSærtjenesteKoblinger.Add(episodeSærtjenesteKobling);
                                    særtjenester.Add(særtjeneste);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
