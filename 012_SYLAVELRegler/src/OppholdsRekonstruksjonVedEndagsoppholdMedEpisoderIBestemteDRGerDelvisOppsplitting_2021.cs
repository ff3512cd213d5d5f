using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// Regel for rekonstruksjon av opphold ved endagsopphold med episoder i bestemte DRG-er - delvis oppsplitting.
    /// 
    /// 09950035-4284-4F23-B173-B816095F8C9F
    /// 
    /// Denne regel deler opphold med endagskontakter hvor episoder har ulike DRG-koder.
    /// Regelen identifiserer endagskontakter med flere episoder, der disse episodene har
    /// forskjellige DRG-koder. I disse tilfellene opprettes nye opphold for hver unike
    /// DRG-kode blant episodene med DRG-koder som kan utløse oppsplitting.
    /// </summary>
    public class OppholdsRekonstruksjonVedEndagsoppholdMedEpisoderIBestemteDRGerDelvisOppsplitting_2021 : RegelBase, IRegelOpphold
    {
        public Guid Id => new Guid("09950035-4284-4F23-B173-B816095F8C9F");
        public string Beskrivelse => "Regel for rekonstruksjon av opphold ved endagsopphold med episoder i bestemte DRG-er - Delvis oppsplitting";
        public DateTime GyldigFraDato => new DateTime(2021, 1, 1);
        public DateTime GyldigTilDato => new DateTime(2099, 12, 31);
        public OppholdsRekonstruksjonVedEndagsoppholdMedEpisoderIBestemteDRGerDelvisOppsplitting_2021() : base() { }
        public OppholdsRekonstruksjonVedEndagsoppholdMedEpisoderIBestemteDRGerDelvisOppsplitting_2021(int sekvensNummer) : base(sekvensNummer) { }

        /// <summary>
        /// Bruker spesial logikk for å oppdage om ulike episoder i samme opphold ikke har samme DRG-kode.
        /// Episoder med DRG-koder som kan utløse oppsplitting skal splittes opp i egne opphold hvis de er 
        /// en del av en endagskontakt med flere episoder hvor episoder får ulike DRG-koder.
        /// 
        /// I disse tilfellene skal det opprettes nye opphold for hver unike DRG-kode.
        /// I de andre tilfellene skal opphold verken splittes, flettes, eller utelukkes fra rekonstruksjon.
        /// 
        /// Denne regelen er avhengig av Konfigurasjonselementet KodeUnntak som inneholder følgende
        /// unntakstyper:
        /// DRGKoder som kan utløse oppsplitting av Opphold.
        /// DRGKoder som hindrer rekonstruksjon av Opphold.
        /// 
        /// Forutsetninger:
        /// 
        /// Opphold:
        /// - Flere episoder med ulike DRGgrupper.
        /// - Ingen episoder med DRG-koder som hindrer rekonstruksjon.
        /// 
        /// Postkondisjon:
        /// 
        /// Hvis regel inntreffer skal:
        /// - det opprettes nye oppphold for hvert unike DRG-kode
        ///  
        /// - Parameter episoder:      Episoder å vurdere
        /// - Parameter oppholdsListe: Eksisterende oppholdsliste
        /// - Parameter konfigurasjon: Konfigurasjonsmodell
        /// - Parameter logger:        Logginstans
        /// </summary>
        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, SYLAVEL.Model.Konfigurasjon.Konfigurasjon konfigurasjon, ILogger logger)
        {
            // Both exception lists match Unntakstype exactly. Their codes are then used as
            // DRG-code prefixes below, so an entry "X" covers every DRG code that starts with "X".
            List<KodeUnntak> kodeUnntaksDRGKoderSomKanUtløseOppsplittingAvOpphold = konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Where(x => x.Unntakstype == "DRGKoder som kan utløse oppsplitting av Opphold").ToList();
            List<KodeUnntak> kodeUnntakDRGkoderSomHindrerRekonstruksjonListe = konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Where(x => x.Unntakstype == "DRGKoder som hindrer rekonstruksjon av Opphold").ToList();

            List<Opphold> oppholdsSomSkalFjernes = new List<Opphold>();
            List<Opphold> oppholdsSomSkalLeggesTil = new List<Opphold>();           

            foreach (Opphold opphold in oppholdsListe)
            {
                // Only stays with more than one episode, no department stays and more than one
                // contact are considered. Every other stay passes through unchanged.
                if (opphold.Episoder.Count > 1 && opphold.AntallAvdelingsopphold <= 0 && opphold.AntallKontakter > 1)
                {
                    //Hvis DRG-koder som hindrer rekonstruksjon ikke finnes:
                    if (!opphold.Episoder.Any(k => kodeUnntakDRGkoderSomHindrerRekonstruksjonListe.Exists(u => k != null ? (k.Resultat.DRGBeregningResultat != null && k.Resultat.DRGBeregningResultat.DRG != null && k.Resultat.DRGBeregningResultat.DRG.DRGKode.StartsWith(u.Kode)) : false)))
                    {
                        // This stays empty if no episode has a DRG result. The All check below is
                        // then false, so the stay counts as having mixed codes and is still split
                        // on the triggering codes.
                        string foersteDRGKodePaaAvdelignopphold = "";
                        foreach (Episode episode in opphold.Episoder)
                        {
                            if (episode.Resultat.DRGBeregningResultat != null && episode.Resultat.DRGBeregningResultat.DRG != null)
                            {
                                //Første DRG-kode
                                foersteDRGKodePaaAvdelignopphold = episode.Resultat.DRGBeregningResultat.DRG.DRGKode;
                                // Only the first episode with a DRG result sets the reference
                                // code. An episode without a DRG result makes the All check fail,
                                // so the stay is treated as mixed.
                                break;
                            }
                        }
                        //Hvis alle DRG-kodene ikke er like: 
                        if (opphold.Episoder.All(e => e.Resultat.DRGBeregningResultat != null && e.Resultat.DRGBeregningResultat.DRG != null && e.Resultat.DRGBeregningResultat.DRG.DRGKode.Equals(foersteDRGKodePaaAvdelignopphold)) == false)
                        {
                            //Hent alle episoder med DRG-koder som kan utløse oppsplitting
                            List<Episode> listeepisodes = opphold.Episoder.Where(k => kodeUnntaksDRGKoderSomKanUtløseOppsplittingAvOpphold.Exists(u => k != null ? (k.Resultat.DRGBeregningResultat != null && k.Resultat.DRGBeregningResultat.DRG != null && k.Resultat.DRGBeregningResultat.DRG.DRGKode.StartsWith(u.Kode)) : false)).ToList();

                            //Sorter episodene etter DRGKode
                            listeepisodes = listeepisodes.OrderBy(o => o.Resultat.DRGBeregningResultat.DRG.DRGKode).ToList();

                            // Sorting by DRG code makes equal codes adjacent, so one pass can
                            // group them. For example, codes A, A, B give one new stay with two
                            // episodes and one new stay with one episode.
                            string foregaaendeDRGKode = "";
                            // The first episode never opens a new stay, so this initial instance
                            // always receives it. If no episode triggers a split, this instance is
                            // never added.
                            Opphold op2 = new Opphold();
                            foreach (Episode ep in listeepisodes)
                            {
                                //If DRG not equal new Opphold shall be created  
                                if (!ep.Equals(listeepisodes.First()) && !foregaaendeDRGKode.Equals(ep.Resultat.DRGBeregningResultat.DRG.DRGKode))
                                {
                                    //Legger til endagsopphold i endagsoppholdslisten
                                    oppholdsSomSkalLeggesTil.Add(op2);

                                    //Oppretter og legger til nye endagsopphold
                                    op2 = new Opphold();
                                }

                                //Legger til episode i opphold med riktig DRG:
                                op2.LeggTilEpisode(ep);

                                // Both the new stay and the source stay are flagged as
                                // exception-handled whenever at least one episode moves.
                                op2.ErUnntaksbehandlet = true;

                                //Fjerner episoden fra det opprinnelige oppholdet
                                opphold.FjernEpisode(ep);

                                opphold.ErUnntaksbehandlet = true;

                                //Legger til nytt opphold i listen over opphold som skal legges til
                                if (ep.Equals(listeepisodes.Last()))
                                {
                                    // The last group has no following code change to add it, so it
                                    // is added here. An empty trigger list adds no stay at all.
                                    oppholdsSomSkalLeggesTil.Add(op2);
                                }

                                //Oppdaterer variabel med episodens DRG-kode
                                foregaaendeDRGKode = ep.Resultat.DRGBeregningResultat.DRG.DRGKode;
                            }
                            // The source stay is removed only when every episode has moved out.
                            // Otherwise it keeps the episodes whose codes do not trigger a split.
                            if (opphold.Episoder.Count == 0) oppholdsSomSkalFjernes.Add(opphold);
                        }
                    }
                }
            }
            //Slett alle opphold som ikke lenger har episoder
            oppholdsListe = SlettOpphold(oppholdsListe, oppholdsSomSkalFjernes);
            // New stays are appended after the removal, so they can never match the removal set.
            oppholdsListe.AddRange(oppholdsSomSkalLeggesTil);
        }

        /// <summary>
        /// Membership is tested through a HashSet using Opphold's equality. A stay listed twice for
        /// removal is removed once, with no error.
        /// </summary>
        private static List<Opphold> SlettOpphold(IList<Opphold> oppholdsListe, IEnumerable<Opphold> oppholdSomSkalSlettes)
        {
            HashSet<Opphold> oppholdSomSkalSlettesSet = new HashSet<Opphold>(oppholdSomSkalSlettes);

            //Fjern alle opphold som er funnet
            // Optimaliser fjernelsen basert på listetype:
            List<Opphold> concreteList = oppholdsListe as List<Opphold>;
            if (concreteList != null)
            {
                // Rask in-place fjerning for List<T>, unngår O(n²)
                concreteList.RemoveAll(oppholdSomSkalSlettesSet.Contains);
            }
            else
            {
                // Fallback for andre IList<T>-typer
                for (int i = 0; i < oppholdsListe.Count; )
                {
                    if (oppholdSomSkalSlettesSet.Contains(oppholdsListe[i]))
                        oppholdsListe.RemoveAt(i);
                    else
                        i++;
                }
            }
            return concreteList;
        }
    }
}
