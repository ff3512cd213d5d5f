/*
 * Records, for each stay where no valid episode has an Avdelingsopphold, the DRG codes of valid
 * episodes in which a health professional of the lege type took part. Codes are appended to the
 * stay's UnikeLegekontaktDRGKoder, and any code already present there is skipped. A failure while
 * adding is logged with the episode's identifiers and then rethrown.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SYLAVEL.Regler
{
    public class OppholdUnikLegekontaktDRGKode : RegelBase, IRegelOpphold
    {
        public Guid Id { get { return new Guid("6CD68FF3-4326-4D3F-9EAD-5FF83D328387"); } }
        public string Beskrivelse { get { return "Regel for evaluering av hvilke unike legekonsultasjonstyper som har funnet sted innen samme polikliniske opphold"; } }
        public DateTime GyldigFraDato { get { return new DateTime(2014, 1, 1); } }
        public DateTime GyldigTilDato { get { return new DateTime(2099, 12, 31); } }

        public OppholdUnikLegekontaktDRGKode() : base() { }
        public OppholdUnikLegekontaktDRGKode(int sekvensNummer) : base(sekvensNummer) { }

        public void Utfør(List<Episode> episoder,
            List<Opphold> oppholdsListe,
            Konfigurasjon konfigurasjon,
            ILogger logger)
        {
            foreach (var opphold in oppholdsListe)
            {
                // A stay where any valid episode has an Avdelingsopphold is skipped, and its code
                // list is left as it was.
                if (!opphold.Episoder.Any(p => p.Resultat.ErGyldigForOppholdsbeskrivelse && p.Avdelingsopphold != null))
                {
                    // Only the episode list is materialised; the pairs after SelectMany are
                    // evaluated lazily inside the foreach below, so the All check sees codes added
                    // earlier in the same loop. Two lege entries on one episode, or two episodes
                    // with DRG code X, therefore add X once.
                    var episodelisteLedendeLegeDRGKode = opphold.Episoder
                        .Where(p => p.Resultat.ErGyldigForOppholdsbeskrivelse && p.Kontakt != null && p.Kontakt.Helsepersoner != null)
                        .ToList()
                        .SelectMany(episode => episode.Kontakt.Helsepersoner, (episode, helseperson) => new { episode, helseperson })
                        .Where(d => d.episode.Resultat.DRGBeregningResultat != null)
                        .Where(d => d.helseperson.UtførendeHelsepersonell == Konstanter.UtførendeHelsePersonLege && opphold.UnikeLegekontaktDRGKoder.All(p => p.DRGKode != d.episode.Resultat.DRGBeregningResultat.DRG.DRGKode))
                        .Select(d => d.episode);

                    foreach (var legekontaktDRGKode in episodelisteLedendeLegeDRGKode)
                    {
                        try
                        {
                            opphold.UnikeLegekontaktDRGKoder.Add(new UnikLegekontaktDRGKode { DRGKode = legekontaktDRGKode.Resultat.DRGBeregningResultat.DRG.DRGKode });
                        }
                        catch (Exception e)
                        {
                            // Null-conditional access lets the message be built even when the
                            // failure came from a null link in the chain.
                            var feilmelding = $"Det oppstod en feil på EpisodeId: {legekontaktDRGKode.EpisodeId}, Resultat: {legekontaktDRGKode.Resultat}, DRGBeregningResultat: {legekontaktDRGKode.Resultat?.DRGBeregningResultat}, DRG: {legekontaktDRGKode.Resultat?.DRGBeregningResultat?.DRG}, DRGKode: {legekontaktDRGKode.Resultat?.DRGBeregningResultat?.DRG?.DRGKode}";
                            logger.Error(feilmelding, e);
                            throw;
                        }
                    }

                }
            }
        }
    }
}
