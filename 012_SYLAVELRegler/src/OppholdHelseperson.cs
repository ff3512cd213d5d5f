/*
 * Copies the performing health personnel of each stay's valid contact episodes onto the stay, but
 * only for stays whose DRGGrupperingVarighet is zero or less. The episode's own objects are added
 * to the stay, each tagged with that episode as its origin. Each pair of origin episode and
 * performing personnel appears only once per stay.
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
    public class OppholdHelseperson : RegelBase, IRegelOpphold
    {
        #region Implementation of IRegel

        public Guid Id { get { return new Guid("99FC2935-F0B8-4124-9F3E-EE594B889D2C"); } }
        public string Beskrivelse { get { return "Regel for knytning av utførende helsepersoner fra episoder til opphold"; } }
        public DateTime GyldigFraDato { get { return new DateTime(2014, 1, 1); } }
        public DateTime GyldigTilDato { get { return new DateTime(2099, 12, 31); } }

        public OppholdHelseperson()
        {
        }

        public OppholdHelseperson(int sekvensNummer) : base(sekvensNummer)
        {
        }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (var opphold in oppholdsListe.Where(opphold => opphold.DRGGrupperingVarighet <= 0))
            {
                foreach (var episode in opphold.Episoder.Where(p => p.Resultat.ErGyldigForOppholdsbeskrivelse && p.Resultat.Spesialisering == EpisodeSpesialisering.Kontakt).ToList())
                {
                    if (episode.Kontakt.Helsepersoner == null)
                        continue;

                    // The query is lazy, so the already-added check for each entry runs after the
                    // previous entry was added. A repeat of the same UtførendeHelsepersonell
                    // within one episode is therefore skipped, and so are entries added by an
                    // earlier run.
                    var nyeHelsepersoner = episode.Kontakt.Helsepersoner.Select(helseperson =>
                        new { helseperson, erLagtTil = opphold.Helsepersoner.Any(p => p.OpphavEpisode == episode && p.UtførendeHelsepersonell == helseperson.UtførendeHelsepersonell) })
                        .Where(d => !d.erLagtTil).Select(d => d.helseperson);

                    foreach (var helseperson in nyeHelsepersoner)
                    {
                        // The object is not copied, so this OpphavEpisode is also seen through the
                        // episode's contact.
                        helseperson.OpphavEpisode = episode;
                        opphold.Helsepersoner.Add(helseperson);
                    }
                }
            }
        }
        #endregion
    }
}
