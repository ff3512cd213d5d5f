/*
 * Chooses which procedures go into each opphold's DRG grouping string, then stores that string
 * with width 100. All procedures are used when exactly one episode is valid for the opphold
 * description, when OppholdsgrupperingMedUtvalgteProsedyrer is off, or when the main episode's DRG
 * code is on the exception list for including all episodes' procedures. Otherwise the list starts
 * from the main episode's procedures, then adds the codes from other episodes that are on the
 * always-include list, then adds procedures from department-stay episodes with LOSDøgnskiller 0.
 * The main episode's DRG must already be set on its result for the exception check to match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using static SYLAVEL.Model.Enums;

namespace SYLAVEL.Regler
{
    public class OppholdDRGGrupperingRekkefølgeProsedyrekoderInputstringen : RegelBase, IRegelOpphold
    {
        public Guid Id
        {
            get { return new Guid("01C9777B-7FCD-4905-B43A-198EE8A98530"); }
        }

        public string Beskrivelse
        {
            get
            {
                return "Regel for utvalg og rekkefølge av prosedyrekoder i inputstrengen for DRG-gruppering av Opphold";
            }
        }

        public DateTime GyldigFraDato
        {
            get { return new DateTime(2014, 1, 1); }
        }

        public DateTime GyldigTilDato
        {
            get { return new DateTime(2016, 12, 31); }
        }

        public OppholdDRGGrupperingRekkefølgeProsedyrekoderInputstringen()
        {
        }

        /// <summary>
        /// Konstruktør for opprettelse av et regelobjekt med sekvensnummer som primærnøkkel
        /// </summary>
        /// <param name="sekvensNummer">I primærnøkkel</param>
        public OppholdDRGGrupperingRekkefølgeProsedyrekoderInputstringen(int sekvensNummer)
            : base(sekvensNummer)
        {
        }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon,
                          ILogger logger)
        {

            using (var drgBeregning = new DRGBeregningLagKodeLister(konfigurasjon))
            {
                foreach (var opphold in oppholdsListe)
                {
                    // True only when exactly one episode is valid; zero valid episodes, like two
                    // or more, lead to the selective branch unless another condition holds.
                    var utenOverliggende = opphold.Episoder.Count(x => x.Resultat.ErGyldigForOppholdsbeskrivelse) == 1;
                    var brukerRegelSomBareInkludererProsedyrerIHovedepisodeEtterDRG = konfigurasjon.Brukerkonfigurasjon.Parametere.OppholdsgrupperingMedUtvalgteProsedyrer;

                    // False when the exception list is null, when no entry has this type, or when
                    // the main episode, its result, DRG result, DRG or DRG code is missing; a
                    // match needs an equal DRG code.
                    bool finnesEpisodeKoderForInklusjon = konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe != null
                        && konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe
                        .Where(k => k.Unntakstype == "HovedEpisodeDRGKoder for inklusjon av alle Episoders prosedyrer ved DRG-gruppering")
                        .Any(k => opphold.Hovedepisode != null
                           && opphold.Hovedepisode.Resultat != null
                           && opphold.Hovedepisode.Resultat.DRGBeregningResultat != null
                           && opphold.Hovedepisode.Resultat.DRGBeregningResultat.DRG != null
                           && opphold.Hovedepisode.Resultat.DRGBeregningResultat.DRG.DRGKode != null
                           && k.Kode == opphold.Hovedepisode.Resultat.DRGBeregningResultat.DRG.DRGKode);


                    if (utenOverliggende
                            || brukerRegelSomBareInkludererProsedyrerIHovedepisodeEtterDRG == false
                            || finnesEpisodeKoderForInklusjon)

                    {
                        // All of the opphold's procedures, in their stored order.
                        opphold.DRGGrupperingProsedyrekodeListeStreng = LagKommaseparertStreng(drgBeregning, LagListeMedProsedyrekodeverdier(drgBeregning, opphold.Prosedyrer));
                    }
                    else
                    {
                        // Hvis flere enn en gjelder - Hvis parameterstyring og ikke inneholder Episode kode for inkludering
                        var alleProsedyrer = opphold.Prosedyrer.Where(x => opphold.Hovedepisode != null && x.OpphavEpisode.Id == opphold.Hovedepisode.Id).ToList();

                            // alleProsedyrer holds the procedures whose origin is the main
                            // episode, and is empty if there is none; always-include codes are
                            // searched only when an exception list exists.
                            if (konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe != null)
                            {
                                var prosedyrekoder = konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Where(
                                    k => k.Unntakstype == "Prosedyrekoder som alltid inkluderes ved DRG-gruppering").ToList();

                                // With no main episode this selection is empty as well, so nothing
                                // from other episodes is added.
                                var andreProsedyrerSomSkalInkluderes = opphold.Prosedyrer.Where(x => opphold.Hovedepisode != null && x.OpphavEpisode.Id != opphold.Hovedepisode.Id);

                                foreach (var prosedyre in andreProsedyrerSomSkalInkluderes)
                                {
                                    // Keeps each code of the procedure whose value equals an
                                    // always-include entry, ordered by list entry; a code matching
                                    // two entries is kept twice.
                                    var forProsedyre = prosedyrekoder
                                        .SelectMany(u => prosedyre.Koder.Where(x => x.Verdi == u.Kode)).ToList();

                                    if (forProsedyre.Count > 0)
                                    {
                                        // The copy carries the number, origin episode and id of
                                        // the source but only the matching codes, so the
                                        // procedure's other codes stay out of the string.
                                        var procedure = new Prosedyre { ProsedyreNr = prosedyre.ProsedyreNr, OpphavEpisode = prosedyre.OpphavEpisode, Id = prosedyre.Id, Koder = new List<Kode>() };
                                        foreach (var kode in forProsedyre )
                                        {
                                            procedure.Koder.Add(kode);
                                        }
                                        alleProsedyrer.Add(procedure);
                                    }
                                }
                            }
                            // Legge til de prosedyrene som originalt var fra episoder av typen avdelingsopphold og med LOS lik 0
                            
                            alleProsedyrer.AddRange(FinnProsedyrerSomStammerFraEpisoderAvTypenAvdOppholdOgLOSDøgnskillerEr0(opphold));

                            // The list holds the main episode's procedures, then the filtered
                            // copies, then the department-stay procedures; one procedure can
                            // appear more than once, for instance when the main episode is itself
                            // a department stay with LOSDøgnskiller 0.
                            opphold.DRGGrupperingProsedyrekodeListeStreng = LagKommaseparertStreng(drgBeregning, LagListeMedProsedyrekodeverdier(drgBeregning, alleProsedyrer));

                    }
                }
            }
        }

        /// <summary>
        /// Applies the fixed procedure width of 100 for both branches.
        /// </summary>
        private static string LagKommaseparertStreng(DRGBeregningLagKodeLister drgBeregning, List<string> drgGrupperingProsedyrekodeListe)
        {
            return drgBeregning.LagKommaseparertStreng(drgGrupperingProsedyrekodeListe, 100);
        }

        /// <summary>
        /// Both procedure selections go through the same helper for code extraction.
        /// </summary>
        private static List<string> LagListeMedProsedyrekodeverdier(DRGBeregningLagKodeLister drgBeregning, List<Prosedyre> prosedyrer)
        {
            return drgBeregning.LagListeMedProsedyrekodeverdier(prosedyrer);
        }

        /// <summary>
        /// Returns, in opphold order, each procedure whose origin episode among the opphold's
        /// episodes has spesialisering Avdelingsopphold and LOSDøgnskiller 0; procedures whose
        /// origin is not among the opphold's episodes are left out.
        /// </summary>
        private static List<Prosedyre> FinnProsedyrerSomStammerFraEpisoderAvTypenAvdOppholdOgLOSDøgnskillerEr0(
            Opphold opphold)
        {
            var ikkeMedOverliggendeSomKandidater = new List<Prosedyre>();

            foreach (var prosedyre in opphold.Prosedyrer)
                {
                    if (opphold.Episoder.Any( e => e.Id == prosedyre.OpphavEpisode.Id && e.Resultat.Spesialisering == EpisodeSpesialisering.Avdelingsopphold && e.Resultat.LOSDøgnskiller == 0))
                    {
                        ikkeMedOverliggendeSomKandidater.Add(prosedyre);
                }
            }

            return ikkeMedOverliggendeSomKandidater;
        }
        
    }
}
