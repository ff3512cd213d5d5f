/*
 * Gives each stay a fixed point bonus for special palliative treatment, valid from 2020 onwards.
 * Utfør reads the configured bonus and the palliative exception codes once. For each stay it
 * resets the bonus to 0, then sets the configured value only when all of these hold: the bonus is
 * non-zero, the DRG service type does not start with "Feilgruppe", the stay is not PHV or TSB, it
 * spans at least one day boundary, and one of its condition or procedure codes matches an
 * exception code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using SYLAVEL.Logg;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// Regel for beregning av poengtillegg for særskilt palliativ behandling
    /// </summary>
    public class OppholdPoengtilleggPalliativBehandling_2020 : RegelBase, IRegelOpphold
    {
        #region IRegel Members

        public Guid Id
        {
            get
            {
                return new Guid("4E1526F8-5CBB-4DD7-B9BA-A51C20032F3C");
            }
        }

        public string Beskrivelse
        {
            get
            {
                return "Regel for beregning av poengtillegg for særskilt palliativ behandling";
            }
        }

        public DateTime GyldigFraDato
        {
            get
            {
                return new DateTime(2020, 1, 1);
            }
        }

        public DateTime GyldigTilDato
        {
            // Valgt en dato lengst frem i tid.

            get
            {
                return new DateTime(2099, 12, 31);
            }
        }

        public OppholdPoengtilleggPalliativBehandling_2020() : base() { }
        public OppholdPoengtilleggPalliativBehandling_2020(int sekvensNummer) : base(sekvensNummer) { }

        #endregion IRegel Members

        #region IRegelOpphold Members

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // Only exception entries whose Unntakstype equals this exact text are used, and the
            // string comparison is case-sensitive.
            List<KodeUnntak> kodeUnntakListe = konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Where(x => x.Unntakstype == "Koder som reflekterer særskilt palliativ behandling").ToList();

            decimal? poengtilleggBehandling = konfigurasjon.Brukerkonfigurasjon.Parametere.PalliativBehandling_Poengtillegg;

            foreach (Opphold opphold in oppholdsListe)
            {
                // The bonus is reset first so that a stay failing any check below ends with 0.
                opphold.Poeng.PoengtilleggPalliativBehandling = 0;

                // A null or zero configured bonus leaves every stay at 0.
                if (poengtilleggBehandling != null && poengtilleggBehandling != 0)
                {
                    // A stay with no result, no DRG or an empty service type passes. The
                    // null/empty test short-circuits, so StartsWith only runs on a non-empty type.
                    if (String.IsNullOrEmpty(opphold.DRGBeregningResultat?.DRG?.DRGTjenestetype) || !opphold.DRGBeregningResultat.DRG.DRGTjenestetype.StartsWith("Feilgruppe"))
                    {
                        if (!opphold.ErPHVEllerTSB)
                        {
                            List<string> koder = new List<string>();

                            if (opphold.Tilstander != null)
                            {
                                // Codes of all conditions and procedures are flattened into one
                                // list of values, and a null collection adds nothing.
                                koder = opphold.Tilstander.SelectMany(p => p.Koder.Select(q => q.Verdi)).ToList();
                            }

                            if (opphold.Prosedyrer != null)
                            {
                                koder.AddRange(opphold.Prosedyrer.SelectMany(p => p.Koder.Select(q => q.Verdi)).ToList());
                            }

                            // Sjekke om det er en palliativkode som gir tillegg
                            if (opphold.LOSDøgnskillerForPoengberegning >= 1)
                            {
                                // Codes are matched as exact strings against the exception codes.
                                // Example: a stay holding a listed code gets nothing when
                                // LOSDøgnskillerForPoengberegning is 0, and the full bonus when it
                                // is 1 or more.
                                if (koder.Any(kode => kodeUnntakListe.Any(k => k.Kode == kode)))
                                {
                                    opphold.Poeng.PoengtilleggPalliativBehandling = (decimal)poengtilleggBehandling;
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion IRegelEpisode Members
    }
}
