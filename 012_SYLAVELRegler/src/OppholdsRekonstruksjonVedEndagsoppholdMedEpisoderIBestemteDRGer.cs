using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// Klassen implementerer regelen for rekonstruksjon av opphold ved endagsopphold med episoder i bestemte DRG-er
    /// </summary>
    public class OppholdsRekonstruksjonVedEndagsoppholdMedEpisoderIBestemteDRGer : RegelBase, IRegelOpphold
    {
        /// <summary>
        /// Identifikator-guid
        /// </summary>
        public Guid Id
        {
            get { return new Guid("BEA9E22E-EC8E-49C8-9FEE-2D2418C28DEF"); }
        }

        /// <summary>
        /// Beskrivende tekst
        /// </summary>
        public string Beskrivelse
        {
            get { return "Regel for rekonstruksjon av opphold ved endagsopphold med episoder i bestemte DRG-er"; }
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
        public OppholdsRekonstruksjonVedEndagsoppholdMedEpisoderIBestemteDRGer()
        {
            
        }

        /// <summary>
        /// Konstruktør
        /// </summary>
        public OppholdsRekonstruksjonVedEndagsoppholdMedEpisoderIBestemteDRGer(int sekvensNummer) : base(sekvensNummer)
        {
            
        }

        /// <summary>
        /// Implementasjon av det spesifikke regle-API-et for oppholdsstruktur og ditto prosessering
        /// </summary>
        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            var kodeUnntaksDRGKoderSomDannerGrunnlagForSelvstendigOppholdSammeDagListe = konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Where(x => x.Unntakstype == "DRGKoder som danner grunnlag for selvstendige Opphold samme dag").ToList();
            var kodeUnntakDRGkoderSomHindrerRekonstruksjonListe = konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Where(x => x.Unntakstype == "DRGKoder som hindrer rekonstruksjon av Opphold").ToList();

            var slettOppholdListe = new List<Opphold>();
            var nyeOppholdListe = new List<Opphold>();
            
            foreach (var opphold in oppholdsListe)
            {
                // The same entry conditions apply as for the other rebuild rule: closed stay,
                // several episodes, no department stays, more than one contact.
                if (opphold.UtDatoTid.HasValue && opphold.Episoder.Count > 1 && opphold.AntallAvdelingsopphold <= 0 && opphold.AntallKontakter > 1)
                {
                    // Any episode whose DRG code starts with a blocking code leaves the stay
                    // untouched. An empty blocking list blocks nothing.
                    if (!opphold.Episoder.Any(k =>
                        kodeUnntakDRGkoderSomHindrerRekonstruksjonListe.Exists(u =>
                            k != null
                            && !(k.Resultat.DRGBeregningResultat is null)
                            && !(k.Resultat.DRGBeregningResultat.DRG is null)
                            && k.Resultat.DRGBeregningResultat.DRG.DRGKode.StartsWith(u.Kode))))
                    {
                        // Episodes are matched by prefix. For example, the configured code "901"
                        // matches DRG codes "901B" and "901C". Episodes without a DRG result are
                        // never extracted.
                        var unntakstabellKoderepisodeListeForDRGkoderSomDannerGrunnlagForSelvstendigOpphold = opphold.Episoder.Where(k =>
                            kodeUnntaksDRGKoderSomDannerGrunnlagForSelvstendigOppholdSammeDagListe.Exists(u =>
                                k != null
                                && !(k.Resultat.DRGBeregningResultat is null)
                                && !(k.Resultat.DRGBeregningResultat.DRG is null)
                                && k.Resultat.DRGBeregningResultat.DRG.DRGKode.StartsWith(u.Kode))
                            ).ToList();

                        // This iterates a separate list, so removing episodes from the stay inside
                        // the loop is allowed.
                        foreach (var episode in unntakstabellKoderepisodeListeForDRGkoderSomDannerGrunnlagForSelvstendigOpphold)
                        {
                            // Nytt Opphold som inneholder Episode med DRG som skal trekkes ut som eget Opphold
                            var nyttOpphold = new Opphold();
                            // Each extracted episode becomes a one-episode stay of its own.
                            nyttOpphold.LeggTilEpisode(episode);
                            nyttOpphold.ErUnntaksbehandlet = true;
                            nyeOppholdListe.Add(nyttOpphold);

                            // Før Episode ut fra Opphold vi gjennomløper
                            opphold.FjernEpisode(episode);
                            // The source stay is also marked, whether or not any episodes remain
                            // in it.
                            opphold.ErUnntaksbehandlet = true;
                        }

                        // If every episode was extracted, the now empty source stay is removed
                        // after the loop.
                        if (opphold.Episoder.Count == 0)
                        {
                            slettOppholdListe.Add(opphold);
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
            var oppholdSet = new HashSet<Opphold>(oppholdSomSkalSlettes);
            var liste = oppholdsListe as List<Opphold>;
            if (liste != null)
            {
                liste.RemoveAll(oppholdSet.Contains);
            }
            else
            {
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
