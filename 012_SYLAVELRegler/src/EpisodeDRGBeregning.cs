/*
 * Groups each episode through the native DRG library and stores the result on the episode.
 * Episodes lacking discharge mode, grouping age or grouping duration are skipped, so the rules
 * that set those values must run first. When saving is enabled, each result is written to file and
 * its text fields are blanked. A grouping or file error is logged with patient and episode ids and
 * rethrown, which stops the rest of the run. The library is freed only after the loop completes.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;

#pragma warning disable CS1591

namespace SYLAVEL.Regler
{
    public class EpisodeDRGBeregning : RegelBase, IRegelOpphold
    {
        public override Guid Id
        {
            get { return new Guid("32A342D6-35D7-4208-A322-BEA6CB12B4C0"); }
        }

        public override string Beskrivelse
        {
            get { return "Beregning av DRG for en episode"; }
        }

        public override DateTime GyldigFraDato
        {
            get { return new DateTime(2014, 1, 1); }
        }

        public override DateTime GyldigTilDato
        {
            get { return new DateTime(2016, 12, 31); }
        }

        public EpisodeDRGBeregning()
        {
        }

        public EpisodeDRGBeregning(int sekvensNummer)
           : base(sekvensNummer)
        {
        }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // Created once per run, so the file search and library load happen once for all
            // episodes.
            DRGBeregning drgBeregning = new DRGBeregning(konfigurasjon);

            using (EpisodeDRGBeregningFilaksess epDrgBeregningFilaksess = new EpisodeDRGBeregningFilaksess(true))
            {
                foreach (var episode in episoder)
                {
                    // Each of these three values is left null by its own rule when it cannot be
                    // derived, and any single null means the episode is not grouped.
                    if (episode.Resultat.DRGGrupperingAvslutningsmåte == null) // Ingen DRG-beregning
                    {
                        continue;
                    }

                    if (episode.Resultat.DRGGrupperingAlder == null) // Ingen DRG-beregning
                    {
                        continue;
                    }

                    if (episode.Resultat.DRGGrupperingVarighet == null) // Ingen DRG-beregning
                    {
                        continue;
                    }
                    DRGBeregningResultat drgBeregningresultat;
                    try
                    {
                        // Each call also advances the shared result-id counter in the
                        // configuration.
                        drgBeregningresultat = drgBeregning.Beregn(episode);
                    }
                    catch (Exception exception)
                    {
                        logger.Error($"DRGBeregning feilet på pasient: {episode.Pasient.Nr} - episode: {episode.EpisodeId}", exception);
                        throw;
                    }

                    //lagring av DRGGrupperingStreng til diskfil
                    if (konfigurasjon.Brukerkonfigurasjon.Parametere.LagreDRGGrupperingStreng)
                    {
                        try
                        {
                            // The file is written first, and only then are the strings blanked. Id
                            // and DRG stay on the result for later rules.
                            epDrgBeregningFilaksess.LagreDRGBeregningResultatTilFil(drgBeregningresultat);

                            // rydd opp pga mange minneproblemer
                            drgBeregningresultat.Grupperingsstreng = string.Empty;
                            drgBeregningresultat.Grupperingsregel = string.Empty;
                            drgBeregningresultat.Returkode = string.Empty;
                        }
                        catch (Exception exception)
                        {
                            var message = $"Kunne ikke skrive DRGGrupperingStreng til fil for episode: {episode.EpisodeId} - Pasient: {episode.Pasient.Nr}";
                            logger.Error(message, exception);
                            throw;
                        }
                    }

                    // The result is attached to the episode whether or not its strings were
                    // blanked.
                    episode.Resultat.DRGBeregningResultat = drgBeregningresultat;

                }
            }
            drgBeregning.Dispose();
            logger.LogMemory("etter DRG beregning episode");
        }
    }
}
