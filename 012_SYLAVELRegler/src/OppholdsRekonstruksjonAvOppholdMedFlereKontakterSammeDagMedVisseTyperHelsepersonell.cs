using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// Klassen implementerer regelen for rekonstruksjon av opphold med flere kontakter samme dag med visse typer helsepersonell
    /// </summary>
    public class OppholdsRekonstruksjonAvOppholdMedFlereKontakterSammeDagMedVisseTyperHelsepersonell : RegelBase, IRegelOpphold
    {
        /// <summary>
        /// Identifikator-guid
        /// </summary>
        public Guid Id
        {
            get { return new Guid("34CBF898-66A7-47F2-9DFE-08F9ED8943DD"); }
        }

        /// <summary>
        /// Beskrivende tekst
        /// </summary>
        public string Beskrivelse
        {
            get { return "Regel for rekonstruksjon av opphold med flere kontakter samme dag med visse typer helsepersonell"; }
        }

        /// <summary>
        /// Dato dette sett med regler er gyldig fra
        /// </summary>
        public DateTime GyldigFraDato => new DateTime(2014, 1, 1);

        /// <summary>
        /// Dato dette sett med regler er gyldig til
        /// </summary>
        public DateTime GyldigTilDato => new DateTime(2020, 12, 31);

        /// <summary>
        /// Standardkonstruktør
        /// </summary>
        public OppholdsRekonstruksjonAvOppholdMedFlereKontakterSammeDagMedVisseTyperHelsepersonell()
        {
            
        }

        /// <summary>
        /// Konstruktør
        /// </summary>
        public OppholdsRekonstruksjonAvOppholdMedFlereKontakterSammeDagMedVisseTyperHelsepersonell(int sekvensNummer) : base(sekvensNummer)
        {
            
        }

        /// <summary>
        /// Implementasjon av det spesifikke regle-API-et for oppholdsstruktur og ditto prosessering
        /// </summary>
        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            var kodeUnntakHelsepersonellkoderSomDannerGrunnlagForSelvstendigeOppholdListe = konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Where(x => x.Unntakstype == "Helsepersonellkoder som danner grunnlag for selvstendige Opphold samme dag").ToList();
            var kodeUnntakDRGkoderSomHindrerRekonstruksjonListe = konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Where(x => x.Unntakstype == "DRGKoder som hindrer rekonstruksjon av Opphold").ToList();
            var kodeUnntakSpesialprosesseringAvPHVTSB = konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Where(x => x.Unntakstype == "Spesialprosessering av PHV/TSB").ToList();
            var slettOppholdListe = new List<Opphold>();
            var nyeOppholdListe = new List<Opphold>();

            foreach (var opphold in oppholdsListe)
            {
                // Only closed stays (an out time is set) with more than one episode, no department
                // stays and more than one contact are rebuilt. All other stays pass through
                // unchanged.
                if (opphold.UtDatoTid.HasValue && opphold.Episoder.Count > 1 && opphold.AntallAvdelingsopphold <= 0 && opphold.AntallKontakter > 1)
                {
                    // A stay is left whole if any episode's DRG code starts with a configured
                    // blocking code. It is also left whole if the PHV/TSB special list has any
                    // entry and any episode is PHV or TSB. Episodes without a DRG result never
                    // match a blocking code.
                    if (!opphold.Episoder.Any(k => kodeUnntakDRGkoderSomHindrerRekonstruksjonListe.Exists(u => k != null && !(k.Resultat.DRGBeregningResultat is null) && !(k.Resultat.DRGBeregningResultat.DRG is null) && k.Resultat.DRGBeregningResultat.DRG.DRGKode.StartsWith(u.Kode)))
                                               &&
                                               // Litt spesial prosessering for DRG 901 når PHV eller TSB er i bildet - Vi må utelate disse episodene -
                                               // DRG 901 B (PHV) og DRG 901 C (TSB) skal alltid være en del av Oppholdet
                                               !opphold.Episoder.Any(k => kodeUnntakSpesialprosesseringAvPHVTSB.Exists(u => k != null && !(k.Resultat is null) && opphold.Episoder.Any(e => e.Resultat.ErPHVEllerTSB))))
                    {
                        // Picks every episode with at least one staff member whose type matches a
                        // configured code. The configured codes are parsed as integers, so a
                        // non-numeric code throws FormatException here.
                        var helsepersonellkoderEpisodeListeSomErListetMedFlereEnnEnEpisodeMedSammeHelsepersonell = opphold.Episoder.Where(k => kodeUnntakHelsepersonellkoderSomDannerGrunnlagForSelvstendigeOppholdListe.Exists(u => k != null && k.Kontakt != null && k.Kontakt.Helsepersoner != null && k.Kontakt.Helsepersoner.Count > 0 && k.Kontakt.Helsepersoner.Any(x => x.UtførendeHelsepersonell == int.Parse(u.Kode)))).ToList();

                        // At least two matching episodes are needed. With zero or one, the stay is
                        // not split.
                        if (helsepersonellkoderEpisodeListeSomErListetMedFlereEnnEnEpisodeMedSammeHelsepersonell.Count > 1)
                        {
                            // Lag et Opphold pr. Helsepersonell som finnes listet med minst to Episoder, der Helsepersonell er lik blant Episodene på Oppholdet
                            var nyOppholdListeMedHelsepersonellListetMedFlereEpisoder = new List<Opphold>();
                            // This iterates the separate filtered list, so removing episodes from
                            // the stay inside the loop does not disturb the enumeration.
                            foreach (var episode in helsepersonellkoderEpisodeListeSomErListetMedFlereEnnEnEpisodeMedSammeHelsepersonell)
                            {
                                // Nytt Opphold som inneholder Episode med Helsepersonell som har to eller flere Episoder på samme Opphold med dette Helsepersonell
                                var nyttOpphold = new Opphold();
                                // Each matching episode seeds its own new stay, so n matching
                                // episodes give n new stays.
                                nyttOpphold.LeggTilEpisode(episode);
                                // Marks the new stay as created by an exception rule.
                                nyttOpphold.ErUnntaksbehandlet = true;
                                nyOppholdListeMedHelsepersonellListetMedFlereEpisoder.Add(nyttOpphold);

                                // Før Episode med relevant Helsepersonell ut fra Opphold vi gjennomløper
                                opphold.Episoder.Remove(episode);
                                // The link to the removed episode is dropped along with it, so the
                                // episodes and their links stay in step.
                                opphold.EpisodeKoblinger.Remove(opphold.EpisodeKoblinger.FirstOrDefault(x => x.Episode_Id == episode.Id));
                            }

                            // Fordel gjenværende Episoder til Opphold som inneholder relevant Helsepersonell for Episoden mot gjenværende Episode. Alternativt det nye Oppholdet som har relevant Helsepersonell.
                            if (opphold.Episoder.Count > 0)
                            {
                                // OrderBy buffers the episodes before the first iteration, so
                                // removing episodes from the stay inside this loop is allowed.
                                // Episodes are placed in order of their in time.
                                foreach (var episode in opphold.Episoder.OrderBy(x => x.InnDatoTid))
                                {
                                    // This is filled only when no new stay starts at or before the
                                    // episode.
                                    var oppholdListeGittHelsepersonell = new List<Opphold>();

                                    // Først muligheten for å tilordne Episoden til et eksisterende Opphold som inneholder Episoder med relevant Helsepersonell. Sjekk både først før og etter innkomstdato
                                    var mellomlagringsOppholdListe = nyOppholdListeMedHelsepersonellListetMedFlereEpisoder.Where(y => y.InnDatoTid <= episode.InnDatoTid && y.Episoder.TrueForAll(e => e.Pasient.Nr == episode.Pasient.Nr)).OrderBy(y => Math.Abs(y.InnDatoTid.Ticks - episode.InnDatoTid.Ticks)).ThenBy(y => y.Episoder.Min(x => x.EpisodeId)).ToList();
                                    // Hvis episoden ikke er blitt tildelt noe opphold i mellomlagringen vil mellomlagringslisten være tom og da vil episoden bli lagt til et opphold der innkomstdato er større enn avd.opphold innkomstdato med hensyn til differansen. Eller den etter;
                                    if (mellomlagringsOppholdListe.Count == 0)
                                    {
                                        // The fallback is the nearest new stay starting after the
                                        // episode, for the same patient.
                                        oppholdListeGittHelsepersonell = nyOppholdListeMedHelsepersonellListetMedFlereEpisoder.Where(y => y.InnDatoTid > episode.InnDatoTid && y.Episoder.TrueForAll(e => e.Pasient.Nr == episode.Pasient.Nr)).OrderBy(y => Math.Abs(y.InnDatoTid.Ticks - episode.InnDatoTid.Ticks)).ThenBy(y => y.Episoder.Min(x => x.EpisodeId)).ToList();
                                    }

                                    // If neither list has a candidate, the episode stays in the
                                    // original stay.
                                    if (mellomlagringsOppholdListe.Count > 0)
                                    {
                                        // Status: Episoden er tilordnet nytt opphold
                                        mellomlagringsOppholdListe[0].LeggTilEpisode(episode);
                                        // The episode is moved out of the original stay together
                                        // with its link.
                                        opphold.Episoder.Remove(episode);
                                        opphold.EpisodeKoblinger.Remove(opphold.EpisodeKoblinger.FirstOrDefault(x => x.Episode_Id == episode.Id));
                                    }
                                    else if (oppholdListeGittHelsepersonell.Count > 0)
                                    {
                                        // Status: Gitt Helsepersonell episoden er tilordnet nytt opphold
                                        oppholdListeGittHelsepersonell[0].LeggTilEpisode(episode);
                                        // The episode is moved out of the original stay together
                                        // with its link.
                                        opphold.Episoder.Remove(episode);
                                        opphold.EpisodeKoblinger.Remove(opphold.EpisodeKoblinger.FirstOrDefault(x => x.Episode_Id == episode.Id));
                                    }
                                }
                            }

                            // Hvis alle Episoder er flyttet bort fra Oppholdet må Oppholdet slettes - Da skal Oppholdene i nyOppholdListeMedHelsepersonellListetMedFlereEpisoder være fullstendige
                            if (opphold.Episoder.Count == 0)
                            {
                                // The new stays replace the original only when every episode was
                                // moved out. Otherwise the original is kept and the new stays
                                // built for it are not added.
                                slettOppholdListe.Add(opphold);
                                // The new stays are collected and added after the loop, because
                                // the list being iterated cannot be changed inside it.
                                nyeOppholdListe.AddRange(nyOppholdListeMedHelsepersonellListetMedFlereEpisoder);
                            }
                        }
                    }
                }
            }

            // Slett Oppholdene som er blitt tomme
            oppholdsListe = SlettOpphold(oppholdsListe, slettOppholdListe);

            // Legg til de nye Oppholdene fra mellomlagringen - De skal være ferdig behandlet - Legges til utenfor løkken
            oppholdsListe.AddRange(nyeOppholdListe);
        }

        /// <summary>
        /// Fjerner oppholdene fra listen av opphold
        /// </summary>
        private static List<Opphold> SlettOpphold(
            IList<Opphold> oppholdsListe,
            IEnumerable<Opphold> oppholdSomSkalSlettes)
        {
            // A HashSet gives constant-time lookups. Removal is by reference unless Opphold
            // overrides equality.
            var oppholdSet = new HashSet<Opphold>(oppholdSomSkalSlettes);
            var liste = oppholdsListe as List<Opphold>;
            if (liste != null)
            {
                // RemoveAll removes every match in one pass.
                liste.RemoveAll(oppholdSet.Contains);
            }
            else
            {
                // The index only advances when nothing is removed, so the element shifted into
                // place is still checked.
                for (var i = 0; i < oppholdsListe.Count;)
                {
                    if (oppholdSet.Contains(oppholdsListe[i]))
                    {
                        oppholdsListe.RemoveAt(i);
                    }
                    else
                    {
                        i++;
                    }
                }
            }

            return liste;
        }
    }
}
