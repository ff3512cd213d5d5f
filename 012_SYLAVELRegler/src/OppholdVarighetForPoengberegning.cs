/*
 * Computes each stay's length for point calculation, both as a count of day boundaries crossed and
 * as fractional 24-hour periods, from its episodes that are valid for the stay description. A
 * single episode with no FørsteUtskrivningsklartidspunkt keeps its own values. A stay with an open
 * Avdelingsopphold episode, or with no closed episode, gets null. Otherwise both helpers walk the
 * episodes in InnDatoTid order, carrying the latest UtDatoTid seen so far, so overlapping time is
 * counted once and time after the cap is cut off.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using static SYLAVEL.Model.Enums;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SYLAVEL.Regler
{
    public class OppholdVarighetForPoengberegning : RegelBase, IRegelOpphold
    {
        public Guid Id { get { return new Guid("F49966B8-33C6-4A12-BD4B-CA304F3A5475"); } }
        public string Beskrivelse { get { return "Regel for beregning av oppholdsvarighet for poengberegning"; } }
        public DateTime GyldigFraDato { get { return new DateTime(2014, 1, 1); } }
        public DateTime GyldigTilDato { get { return new DateTime(2099, 12, 31); } }

        public OppholdVarighetForPoengberegning() : base() { }
        public OppholdVarighetForPoengberegning(int sekvensNummer) : base(sekvensNummer) { }

        public void Utfør(List<Episode> episoder,
            List<Opphold> oppholdsListe,
            Konfigurasjon konfigurasjon,
            ILogger logger)
        {
            foreach (var opphold in oppholdsListe)
            {
                var episodeneIOppholdet = opphold.Episoder
                    .Where(p => p.Resultat.ErGyldigForOppholdsbeskrivelse)
                    .OrderBy(p => p.InnDatoTid)
                    .ToList();

                if (episodeneIOppholdet.Count == 1 && opphold.FørsteUtskrivningsklartidspunkt == null)
                {
                    opphold.LOSDøgnskillerForPoengberegning = episodeneIOppholdet.First().Resultat.LOSDøgnskiller;
                    opphold.LOS24TimersperioderForPoengberegning = episodeneIOppholdet.First().Resultat.LOS24Timersperioder;
                }
                else if (episodeneIOppholdet.Any(p => p.Resultat.Spesialisering == EpisodeSpesialisering.Avdelingsopphold && p.UtDatoTid == null))
                {
                    opphold.LOSDøgnskillerForPoengberegning = null;
                    opphold.LOS24TimersperioderForPoengberegning = null;
                }
                else if (episodeneIOppholdet.All(p => p.UtDatoTid == null))
                {
                    // All is true on an empty list, so a stay with no valid episodes also ends up
                    // here with null values.
                    opphold.LOSDøgnskillerForPoengberegning = null;
                    opphold.LOS24TimersperioderForPoengberegning = null;
                }
                else
                {
                    DateTime? maksTidspunkt = null;

                    // The cap applies only when the discharge-ready time falls before the stay's
                    // UtDatoTid; otherwise maksTidspunkt stays null and each episode runs to its
                    // own UtDatoTid.
                    if (opphold.FørsteUtskrivningsklartidspunkt != null && opphold.FørsteUtskrivningsklartidspunkt < opphold.UtDatoTid)
                        maksTidspunkt = opphold.FørsteUtskrivningsklartidspunkt;

                    opphold.LOSDøgnskillerForPoengberegning = BeregnUnikeDøgnskiller(episodeneIOppholdet, maksTidspunkt);
                    opphold.LOS24TimersperioderForPoengberegning = BeregnUnikeLOS4Timersperioder(episodeneIOppholdet, maksTidspunkt);
                }
            }
        }

        /// <summary>
        /// Sums per-episode counts while moving forrigeTilDatoGlobalt forward to the latest
        /// UtDatoTid; open episodes neither count nor move it. Example: episode A, 1 Jan 10:00 to 3
        /// Jan 08:00, gives 2; episode B, 2 Jan 12:00 to 4 Jan 09:00, starts at 3 Jan 08:00 and
        /// gives 1; the total is 3.
        /// </summary>
        private int BeregnUnikeDøgnskiller(IEnumerable<Episode> episoder, DateTime? maksTidspunkt)
        {
            var samletAntallDøgnskiller = 0;
            var forrigeTilDatoGlobalt = DateTime.MinValue;

            foreach (var episode in episoder)
            {
                samletAntallDøgnskiller += BeregnDøgnskilleForEnEpisode(episode, forrigeTilDatoGlobalt, maksTidspunkt);

                if (episode.UtDatoTid != null)
                    if (forrigeTilDatoGlobalt < episode.UtDatoTid.Value)
                        forrigeTilDatoGlobalt = episode.UtDatoTid.Value;
            }

            return samletAntallDøgnskiller;
        }

        private int BeregnDøgnskilleForEnEpisode(Episode episode, DateTime forrigeTilDato, DateTime? maksTidspunkt)
        {
            if (episode.UtDatoTid == null) return 0;
            // An episode ending before the latest earlier UtDatoTid lies wholly inside time
            // already counted and adds nothing.
            if (forrigeTilDato > episode.UtDatoTid.Value) return 0;

            var faktiskFraDato = episode.InnDatoTid;
            if (forrigeTilDato > episode.InnDatoTid)
                faktiskFraDato = forrigeTilDato;

            var faktiskTilDato = episode.UtDatoTid.Value;
            if (maksTidspunkt != null && maksTidspunkt < faktiskTilDato)
                faktiskTilDato = maksTidspunkt.Value;

            if (faktiskFraDato > faktiskTilDato)
                return 0;

            // Only calendar dates are compared, so 23:00 to 01:00 the next day counts 1, and 01:00
            // to 23:00 on the same day counts 0.
            var ts = faktiskTilDato.Date - faktiskFraDato.Date;
            return ts.Days;
        }

        private decimal BeregnUnikeLOS4Timersperioder(IEnumerable<Episode> episoder, DateTime? maksTidspunkt)
        {
            decimal samletAntallUnikeLOS4Timersperioder = default(decimal);
            var forrigeTilDatoGlobalt = DateTime.MinValue;

            foreach (var episode in episoder)
            {
                // Once the marker has passed the cap it is pulled back to the cap; since each
                // episode's end is also capped, every later episode then adds zero.
                if (maksTidspunkt != null && maksTidspunkt < forrigeTilDatoGlobalt)
                    forrigeTilDatoGlobalt = maksTidspunkt.Value;

                samletAntallUnikeLOS4Timersperioder += BeregnLOS24TimersperioderForEnEpisode(episode,
                    forrigeTilDatoGlobalt, maksTidspunkt);

                if (episode.UtDatoTid != null)
                    if (forrigeTilDatoGlobalt < episode.UtDatoTid.Value)
                        forrigeTilDatoGlobalt = episode.UtDatoTid.Value;
            }

            return samletAntallUnikeLOS4Timersperioder;
        }

        private decimal BeregnLOS24TimersperioderForEnEpisode(Episode episode, DateTime forrigeTilDato,
            DateTime? maksTidspunkt)
        {
            if (episode.UtDatoTid == null) return default(decimal);
            if (forrigeTilDato > episode.UtDatoTid.Value) return default(decimal);

            var faktiskFraDato = episode.InnDatoTid;
            if (forrigeTilDato > episode.InnDatoTid)
                faktiskFraDato = forrigeTilDato;

            var faktiskTilDato = episode.UtDatoTid.Value;
            if (maksTidspunkt != null && maksTidspunkt < faktiskTilDato)
                faktiskTilDato = maksTidspunkt.Value;

            if (faktiskFraDato > faktiskTilDato)
                return default(decimal);

            // Exact elapsed time in days, so 36 hours gives 1.5; overlap with earlier episodes is
            // already excluded by faktiskFraDato.
            return (decimal)((faktiskTilDato - faktiskFraDato).TotalSeconds / 86400);
        }
    }
}
