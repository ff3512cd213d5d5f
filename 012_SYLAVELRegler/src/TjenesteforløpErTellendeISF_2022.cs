using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System.Collections.Generic;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// Regel for evaluering av om Tjenesteforløpet er inkludert i ISF-beregningsgrunnlaget
    /// </summary>
    public class TjenesteforløpErTellendeISF_2022 : RegelBase, IRegelTjenesteForløp
    {
        /// <inheritdoc cref="IRegel.Id" />
        public System.Guid Id { get { return new System.Guid("F7153824-226C-4A2C-B09A-64DBB4B6DBAF"); } }

        /// <inheritdoc cref="IRegel.Beskrivelse" />
        public string Beskrivelse { get { return "Regel for evaluering av om Tjenesteforløpet er inkludert i ISF-beregningsgrunnlaget"; } }

        /// <inheritdoc cref="IRegel.GyldigFraDato" />
        public System.DateTime GyldigFraDato { get { return new System.DateTime(2022, 1, 1); } }

        /// <inheritdoc cref="IRegel.GyldigTilDato" />
        public System.DateTime GyldigTilDato { get { return new System.DateTime(2024, 12, 31); } }

        public TjenesteforløpErTellendeISF_2022() { }

        public TjenesteforløpErTellendeISF_2022(int sekvensNummer) : base(sekvensNummer) { }

        /// <inheritdoc cref="IRegelTjenesteForløp.Utfør(List{Episode}, List{Opphold}, List{Særtjeneste}, List{Tjenesteforløp}, Konfigurasjon, ILogger)" />
        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, List<Særtjeneste> særtjenester, List<Tjenesteforløp> tjenesteforløpListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (var tf in tjenesteforløpListe)
            {
                // The flag is reset first, so every course that fails the checks below ends up
                // false instead of keeping an earlier value.
                tf.Poeng.ErTellendeISFTjenesteforløp = false;

                // Courses with zero or negative TFG base points never count.
                if (tf.Poeng.TFGBasisPoeng <= 0) { continue; }

                // When both a triggering stay and a triggering Særtjeneste are set, only the stay
                // is evaluated.
                if (tf.UtløsendeOpphold != null)
                {
                    if (tf.UtløsendeOpphold.Poeng.ErTellendeISFOpphold) { tf.Poeng.ErTellendeISFTjenesteforløp = true; }
                    else
                    {
                        // A positive total is required before dividing, so courses with no ABF
                        // points in sub-services stay false.
                        if (tf.Poeng.SumABFPoengDeltjenesterTotalt > 0)
                        {
                            var prosentISF = tf.Poeng.SumABFPoengDeltjenesterISF / tf.Poeng.SumABFPoengDeltjenesterTotalt;

                            // The ISF share must be strictly above 0.2, and exactly 0.2 does not
                            // count.
                            if (prosentISF > 0.2m) { tf.Poeng.ErTellendeISFTjenesteforløp = true; }
                        }
                    }
                }
                else if (tf.UtløsendeSærtjeneste != null)
                {
                    // A Særtjeneste that already counts for ISF makes the course count. Otherwise
                    // the same share test as for stays applies.
                    if (tf.UtløsendeSærtjeneste.ErTellendeISFSærtjeneste) { tf.Poeng.ErTellendeISFTjenesteforløp = true; }
                    else
                    {
                        if (tf.Poeng.SumABFPoengDeltjenesterTotalt > 0)
                        {
                            var prosentISF = tf.Poeng.SumABFPoengDeltjenesterISF / tf.Poeng.SumABFPoengDeltjenesterTotalt;

                            if (prosentISF > 0.2m) { tf.Poeng.ErTellendeISFTjenesteforløp = true; }
                        }
                    }
                }
            }
        }
    }
}
