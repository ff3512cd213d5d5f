/*
 * Builds stays by merging episodes that are valid for stay construction. Episodes are grouped by
 * patient, then by the configured organisational level, and optionally split into PHV/TSB and
 * other episodes. Each resulting group is sorted by InnDatoTid and passed to LagOpphold, which
 * appends new stays to oppholdsListe. The hour limit is kept in a field that Utfør sets before
 * LagOpphold runs, because the merge check reads it.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using static SYLAVEL.Model.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    public class Oppholdskonstruksjon : RegelBase, IRegelOpphold
    {

        /// <summary>
        /// Set at the start of each Utfør from configuration and read by
        /// ErDøgnskillOgAvstandMindreEnnKonfigTimeverdi.
        /// </summary>
        private int _tidsgrenseForEpisoderITimer;

        public Guid Id { get { return new Guid("DA1F8CB0-C4F7-4C88-BB41-B677578C3B89"); } }
        public string Beskrivelse { get { return "Regel for konstruksjon av opphold"; } }
        public DateTime GyldigFraDato { get { return new DateTime(2014, 1, 1); } }
        public DateTime GyldigTilDato { get { return new DateTime(2099, 12, 31); } }

        public Oppholdskonstruksjon() : base() { }
        public Oppholdskonstruksjon(int sekvensNummer) : base(sekvensNummer) { }

        public void Utfør(List<Episode> episoder,
            List<Opphold> oppholdsListe,
            Konfigurasjon konfigurasjon,
            ILogger logger)
        {
            // Utvalg av episoder for filteret
            var episoderIUtvalg = episoder.Where(p => p.Resultat.ErGyldigForOppholdskonstruksjon).ToList();

            _tidsgrenseForEpisoderITimer =
                konfigurasjon.Brukerkonfigurasjon.Parametere.TidsgrenseForEpisoderITimer;

            // Grupperer Episodene med Organisatorisk Nivå på rapporteringsenhetene
            string orgNiva = konfigurasjon.Brukerkonfigurasjon.Parametere.OrganisatoriskNivå.ToLowerInvariant();

            foreach (var episodeGruppeIEresultat in episoderIUtvalg.GroupBy(p => p.Pasient.Nr).ToList())
            {
                // This list stays empty if the configured level matches none of the three names,
                // so that patient then gets no stays; both sides are lower-cased, so case in the
                // configuration does not matter.
                var episodelisteForSamleopphold = new List<IGrouping<string, Episode>>();

                // Group behandlinger to separate episoder into a common stay based on patient identifier, organization and discharge- and admission dates/times
                if (orgNiva == OrganisatoriskNivå.SammeRapporteringsenhet.ToString().ToLowerInvariant())
                {
                    episodelisteForSamleopphold = episodeGruppeIEresultat.GroupBy(episode => episode.Rapporteringsenhet.Rapporteringsenhetsnummer).ToList();
                }
                else if (orgNiva == OrganisatoriskNivå.Uavhengig.ToString().ToLowerInvariant())
                {
                    // When the level is independent of who reported, the whole patient group is
                    // one candidate group, with no split by unit.
                    episodelisteForSamleopphold = new List<IGrouping<string, Episode>>() { episodeGruppeIEresultat }.ToList();
                }
                else if (orgNiva == OrganisatoriskNivå.SammeForetak.ToString().ToLowerInvariant())
                {
                    episodelisteForSamleopphold = episodeGruppeIEresultat.GroupBy(episode => episode.Rapporteringsenhet.Foretaksnummer).ToList();
                }

                foreach (var episodelisteGruppert in episodelisteForSamleopphold)
                {
                    // With this exception type configured, PHV/TSB episodes and other episodes are
                    // built into stays separately and are never merged with each other.
                    if (konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Exists(k => k.Unntakstype == "Spesialprosessering av PHV/TSB"))
                    {
                        var grupperPHVogTSBVsAnnet = episodelisteGruppert.GroupBy(e => e.Resultat.ErPHVEllerTSB).ToList();

                        foreach (var episodelisteGruppertPHVogTSB in grupperPHVogTSBVsAnnet)
                        {
                            var episoderForSamleopphold = episodelisteGruppertPHVogTSB.OrderBy(e => e.InnDatoTid); //alle nye episoder som skal brukes til opphold

                            //lag opphold 
                            LagOpphold(oppholdsListe, episoderForSamleopphold);
                        }
                    }
                    else
                    {
                        //alle episoder som skal brukes til opphold
                        var episoderForSamleopphold = episodelisteGruppert.OrderBy(e => e.InnDatoTid);

                        //lag opphold 
                        LagOpphold(oppholdsListe, episoderForSamleopphold);
                    }
                }
            }
        }

        /// <summary>
        /// Walks episodes in InnDatoTid order, keeping the end of the current stay as the latest
        /// UtDatoTid seen so far. An episode that cannot join starts a new stay, which is added to
        /// the list before its first episode. The MaxValue start is never compared, because a null
        /// stay short-circuits the check.
        /// </summary>
        private void LagOpphold(List<Opphold> oppholdsListe, IOrderedEnumerable<Episode> episoderIGruppe)
        {
            Opphold opphold = null;
            DateTime utDatoTidForInneværendeOpphold = DateTime.MaxValue;

            foreach (var getOrderedPersoner in episoderIGruppe)
            {
                // Sjekker om Episoden er initiell (skal lage nytt opphold) eller om den hører til det eksisterede samleOppholdet
                if (opphold == null || !KanEpisodeLeggesTilOpphold(opphold, getOrderedPersoner, utDatoTidForInneværendeOpphold))
                {
                    opphold = new Opphold();
                    oppholdsListe.Add(opphold);

                    // An open episode has no UtDatoTid, so its InnDatoTid serves as the stay's end
                    // until a later episode extends it.
                    utDatoTidForInneværendeOpphold = getOrderedPersoner.UtDatoTid ?? getOrderedPersoner.InnDatoTid;
                }

                // The end only moves forward, so an episode nested inside a longer one does not
                // shorten the stay.
                if (getOrderedPersoner.UtDatoTid != null && getOrderedPersoner.UtDatoTid > utDatoTidForInneværendeOpphold)
                {
                    utDatoTidForInneværendeOpphold = (DateTime)getOrderedPersoner.UtDatoTid;
                }

                opphold.LeggTilEpisode(getOrderedPersoner);
            }
        }

        /// <summary>
        /// Checks in order: a start within the stay, a start on the stay's end date, or a start on
        /// the next day within the hour limit. Example with a limit of 12 and a stay ending 1 Jan
        /// 20:00: 2 Jan 06:00 joins (10 hours), 2 Jan 09:00 does not (13 hours), and 3 Jan never
        /// does.
        /// </summary>
        private bool KanEpisodeLeggesTilOpphold(Opphold opphold, Episode episode, DateTime utDatoTid)
        {
            if (EpisodeInnTidspunktMellomOppholdsInnOgUtTidspunkt(episode, opphold, utDatoTid))
                return true;

            if (EpisodeBegynnerSammeDagSomOppholdetSlutter(episode, utDatoTid))
                return true;

            return ErDøgnskillOgAvstandMindreEnnKonfigTimeverdi(episode, utDatoTid);
        }

        private static bool EpisodeInnTidspunktMellomOppholdsInnOgUtTidspunkt(Episode episode, Opphold opphold,
            DateTime utDatoTid)
        {
            // Both bounds are inclusive, so an episode starting exactly at the stay's end joins.
            return episode.InnDatoTid >= opphold.InnDatoTid && episode.InnDatoTid <= utDatoTid;
        }

        private static bool EpisodeBegynnerSammeDagSomOppholdetSlutter(Episode episode, DateTime utTidspunkt)
        {
            return episode.InnDatoTid.Date == utTidspunkt.Date;
        }

        private bool ErDøgnskillOgAvstandMindreEnnKonfigTimeverdi(Episode episode, DateTime utTidspunkt)
        {
            var timespan = episode.InnDatoTid.Date - utTidspunkt.Date;

            // Only an episode starting on the calendar day after the stay's end qualifies; a gap
            // of two dates or more never merges, whatever the hour limit.
            if (timespan.Days != 1)
                return false;

            return (episode.InnDatoTid - utTidspunkt).TotalHours <= _tidsgrenseForEpisoderITimer;
        }
    }
}
