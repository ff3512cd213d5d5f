/*
 * Gives a fixed palliative care points bonus to a stay whose condition codes include the
 * BehandlingVedPalliativtSenter value and whose LOSDøgnskillerForPoengberegning is at least one.
 * Condition codes from all of the stay's Tilstander are flattened into one sequence and searched
 * for that value. Every other stay keeps zero.
 */
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    public class OppholdPoengtilleggPalliativBehandling : RegelBase, IRegelOpphold
    {
        private const string BehandlingVedPalliativtSenter = "Z5150";


        public OppholdPoengtilleggPalliativBehandling()
        {
        }

        public OppholdPoengtilleggPalliativBehandling(int sekvensNummer)
            : base(sekvensNummer)
        {
        }

        #region IRegelOpphold Members

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon,
                          ILogger logger)
        {
            foreach (var opphold in oppholdsListe)
            {

                // Reset so a stay that stops qualifying loses a bonus set by an earlier run.
                opphold.Poeng.PoengtilleggPalliativBehandling = 0m;

                if (opphold.Tilstander == null)
                {
                    continue;
                }

                // The query is deferred and runs only inside Any, which stops at the first match.
                var tilstandskoderForOppholdet = opphold.Tilstander.SelectMany(p => p.Koder.Select(q => q.Verdi));

                var finnesKodenForPalliativtSenter = tilstandskoderForOppholdet.Any(p => p == BehandlingVedPalliativtSenter);

                if (finnesKodenForPalliativtSenter)
                {
                    // A stay with zero day boundaries gets nothing even with the code, and the
                    // amount does not grow with a longer stay.
                    if (opphold.LOSDøgnskillerForPoengberegning >= 1)
                    {
                        opphold.Poeng.PoengtilleggPalliativBehandling = 0.66m;
                    }
                }
            }
        }

        #endregion

        #region IRegel Members

        public System.Guid Id
        {
            get { return new System.Guid("30FF9DDD-9531-4BA1-8A6B-BD021F867936"); }
        }

        public string Beskrivelse
        {
            get { return "Regel for beregning av poengtillegg for palliativ behandling"; }
        }

        public System.DateTime GyldigFraDato
        {
            get { return new System.DateTime(2014, 1, 1); }
        }

        public System.DateTime GyldigTilDato
        {
            get { return new System.DateTime(2017, 12, 31); }
        }

        #endregion
    }
}
