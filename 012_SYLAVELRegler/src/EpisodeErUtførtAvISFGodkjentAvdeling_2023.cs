/*
 * Sets each episode's ErUtførtAvISFGodkjentAvdeling flag: it is reset to false, then set to true
 * if any department-type unit has ISFRefusjon equal to 1. Episodes with no unit list stay false,
 * and the stay list, configuration and logger are not used.
 */
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// Denne klassen implementerer HDLD regel
    /// </summary>
    public class EpisodeErUtførtAvISFGodkjentAvdeling_2023 : RegelBase, IRegelOpphold
    {
        /// <summary>
        /// Only this exact value marks an approved unit; any other number, or no value, leaves the
        /// flag false.
        /// </summary>
        private const int ISFGodkjentEnhetJa = 1;
        public System.Guid Id => new System.Guid("FB384930-B909-4CCB-A58A-FB2D5DB8A2BA");

        public string Beskrivelse => "Regel for evaluering av hvorvidt en episode er knyttet til godkjent avdeling for ISF";

        public System.DateTime GyldigFraDato => new System.DateTime(2023, 01, 01);

        public System.DateTime GyldigTilDato => new System.DateTime(2099, 12, 31);

        public EpisodeErUtførtAvISFGodkjentAvdeling_2023()
        { }

        public EpisodeErUtførtAvISFGodkjentAvdeling_2023(int sekvensNummer) : base(sekvensNummer)
        {
        }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (Episode e in episoder)
            {
                // setter oppholdet til å ikke å være DRG-avregnbart:
                e.Resultat.ErUtførtAvISFGodkjentAvdeling = false;
                if (e.Enheter != null)
                {
                    IEnumerable<Enhet> alleAvdelinger = e.Enheter.Where(enhet => enhet.Type == Konstanter.EnhetAvdelingType);

                    // The HasValue check excludes null; with no break, each matching unit sets
                    // true again, which gives the same result as a single match.
                    foreach (Enhet enhet in alleAvdelinger.Where(enhet => enhet.ISFRefusjon.HasValue && enhet.ISFRefusjon.GetValueOrDefault() == ISFGodkjentEnhetJa))
                    {
                        e.Resultat.ErUtførtAvISFGodkjentAvdeling = true;
                    }
                }
            }
        }
    }
}
