/*
 * Sets each episode's age in days for DRG grouping from the admission year and the patient's birth
 * year. Every episode is reset to null first, so an episode that fits no case ends with no age and
 * is later skipped by episode grouping.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;
#pragma warning disable CS1591

namespace SYLAVEL.Regler
{
    public class EpisodeDRGGrupperingAlder : RegelBase, IRegelOpphold
    {
        public override Guid Id
        {
            get { return new Guid("84A60335-60B0-4CC4-98EE-D78D12C8E545"); }
        }

        public override string Beskrivelse
        {
            get { return "Regel for beregning av alder målt i dager til bruk ved DRG-gruppering"; }
        }

        public override DateTime GyldigFraDato
        {
            get { return new DateTime(2014, 1, 1); }
        }

        public override DateTime GyldigTilDato
        {
            get { return new DateTime(2099, 12, 31); }
        }

        public EpisodeDRGGrupperingAlder()
        {
        }

        public EpisodeDRGGrupperingAlder(int sekvensNummer)
           : base(sekvensNummer)
        {
        }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (var episode in episoder)
            {
                episode.Resultat.DRGGrupperingAlder = null;
                // An exact day count is used only when admission falls in the birth year or the
                // year after and the count is in 0–364. For example, an AlderIDager of 200 is kept
                // as 200.
                if (episode.InnDatoTid.Year == episode.Pasient.Fødselsår || episode.InnDatoTid.Year == (episode.Pasient.Fødselsår + 1))
                {
                    if (episode.AlderIDager != null && (episode.AlderIDager >= 0 && episode.AlderIDager < 365))
                    {
                        episode.Resultat.DRGGrupperingAlder = episode.AlderIDager.Value;
                        continue;
                    }
                }
                if (episode.InnDatoTid.Year == episode.Pasient.Fødselsår)
                {
                    // Admission in the birth year without a valid day count gives a fixed 180.
                    episode.Resultat.DRGGrupperingAlder = 180;
                }
                else if (episode.InnDatoTid.Year >= episode.Pasient.Fødselsår + 1 && episode.Pasient.Fødselsår != 0)
                {
                    // A whole-year age times 366. For example, born 2000 and admitted 2010 gives
                    // 3660. Born 2020, admitted 2021 with a day count of 400 gives 366. A birth
                    // year of 0, or admission before the birth year, leaves the value null.
                    episode.Resultat.DRGGrupperingAlder =
                            ((episode.InnDatoTid.Year - episode.Pasient.Fødselsår) * 366);
                }
            }
        }
    }
}
