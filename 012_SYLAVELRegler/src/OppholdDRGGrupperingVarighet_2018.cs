/*
 * Sets each stay's DRG grouping duration from its episodes and its length-of-stay values. Only
 * episodes whose Resultat marks them valid for the stay description are considered. With exactly
 * one such episode, the stay copies that episode's own DRG grouping duration, so the episode-level
 * rule must already have run. Otherwise LOSDøgnskillerForPoengberegning and the truncated
 * LOS24TimersperioderForPoengberegning decide between null, 0, 1 and
 * LOSDøgnskillerForPoengberegning plus one, and the urgency and PHV/TSB test uses the stay's
 * FørsteTellendeEpisode.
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
    /// <summary>
    /// Regel for beregning av oppholdets varighet for DRG-grupperingsformål
    /// </summary>
    public class OppholdDRGGrupperingVarighet_2018 : RegelBase, IRegelOpphold
    {
        #region IRegelOpphold Members

        public Guid Id
        {
            get
            {
                return new Guid("8BC0302A-B855-4A2D-9371-5BBC241A76FC");
            }
        }

        public string Beskrivelse
        {
            get
            {
                return "Regel for beregning av oppholdets varighet for DRG-grupperingsformål";
            }
        }

        public DateTime GyldigFraDato
        {
            get
            {
                return new DateTime(2018, 1, 1);
            }
        }

        public DateTime GyldigTilDato
        {
            get
            {
                return new DateTime(2019, 12, 31);
            }
        }

        #endregion

        #region Konstruktører

        public OppholdDRGGrupperingVarighet_2018() : base()
        {
        }

        public OppholdDRGGrupperingVarighet_2018(int sekvensNummer) : base(sekvensNummer)
        {
        }

        #endregion

        #region Member methods

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (var opphold in oppholdsListe)
            {
                decimal? DRGLOSInklAvgrensning = null;

                if (opphold.LOS24TimersperioderForPoengberegning.HasValue)
                {
                    // Truncates rather than rounds to five decimals, so 0.2083349 becomes 0.20833.
                    // With no input value the variable stays null, and the comparison further down
                    // is then false.
                    DRGLOSInklAvgrensning = Math.Truncate(opphold.LOS24TimersperioderForPoengberegning.Value * 100000) / 100000;
                }

                //For å denne berenges må epsoden være en gyldig episode for oppholdsbeskrivelsen
                var oppholdsbeskrivendeEpisoder = opphold.Episoder.Where(p => p.Resultat.ErGyldigForOppholdsbeskrivelse).ToList();

                // Zero valid episodes also falls through to the else branch.
                if (oppholdsbeskrivendeEpisoder.Count == 1)
                {
                    //Her kan gjøre følgende:
                    //DRG-grupperingsvarigheten for opphold som inneholder én episode kan settes til samme verdi som for episodens DRG-grupperingsvarighet.
                    opphold.DRGGrupperingVarighet = oppholdsbeskrivendeEpisoder.First().Resultat.DRGGrupperingVarighet;
                }
                else
                {
                    if (opphold.LOSDøgnskillerForPoengberegning == null)
                    {
                        opphold.DRGGrupperingVarighet = null;
                    }
                    else if (oppholdsbeskrivendeEpisoder.All(x => x.Resultat.Spesialisering == EpisodeSpesialisering.Kontakt))
                    {
                        // Also reached when there are no valid episodes, since All on an empty
                        // list is true.
                        opphold.DRGGrupperingVarighet = 0;
                    }
                    else if (DRGLOSInklAvgrensning < (Math.Truncate(5M / 24M * 100000) / 100000))
                    {
                        // The limit is 5/24 truncated the same way, giving 0.20833. A stay of 0.15
                        // periods (3.6 hours) lands here.
                        if (opphold.FørsteTellendeEpisode.Resultat.ErPHVEllerTSB || opphold.FørsteTellendeEpisode.InnmåteHastegrad == 1)
                        {
                            opphold.DRGGrupperingVarighet = 1;
                        }
                        else
                        {
                            opphold.DRGGrupperingVarighet = 0;
                        }
                    }
                    else
                    {
                        // Example: LOSDøgnskillerForPoengberegning of 2 gives 3. A null
                        // DRGLOSInklAvgrensning also ends here, because the lifted comparison
                        // above is false.
                        opphold.DRGGrupperingVarighet = opphold.LOSDøgnskillerForPoengberegning + 1;
                    }
                }
            }
        }
        #endregion
    }
}
