using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// EpisodeFørsteUtskrivningsklartidspunkt
    /// </summary>
    public class EpisodeFørsteUtskrivningsklartidspunkt : RegelBase, IRegelOpphold
    {
        #region Egenskaper

        /// <summary>
        /// EpisodeFørsteUtskrivningsklartidspunkt
        /// {9C2CBE6A-42F0-4933-9681-61CB50491C24}
        /// </summary>
        public Guid Id => new Guid("9C2CBE6A-42F0-4933-9681-61CB50491C24");

        /// <summary>
        /// "Regel for evaluering av første utskrivningsklartidspunkt innen episode"
        /// </summary>
        public string Beskrivelse => "Regel for evaluering av første utskrivningsklartidspunkt innen episode";

        /// <summary>
        /// 01.01.2014
        /// </summary>
        public DateTime GyldigFraDato => new DateTime(2014, 1, 1);

        /// <summary>
        /// 31.12.2099
        /// </summary>
        public DateTime GyldigTilDato => new DateTime(2099, 12, 31);

        #endregion

        #region Konstruktør

        /// <summary>
        /// Initializes a new instance of the <see cref="EpisodeFørsteUtskrivningsklartidspunkt" /> class.
        /// </summary>
        public EpisodeFørsteUtskrivningsklartidspunkt() : base() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="EpisodeFørsteUtskrivningsklartidspunkt" /> class.
        /// </summary>
        /// <param name="sekvensNummer">Regelens plass i sekvensen av regler i Regelmotoren</param>
        public EpisodeFørsteUtskrivningsklartidspunkt(int sekvensNummer) : base(sekvensNummer) { }

        #endregion

        #region Metoder

        /// <param name="episoder">Opphold.Episoder</param>
        /// <param name="oppholdsListe">Behandlingsforløp.Opphold</param>
        /// <param name="konfigurasjon">Regelmotorens konfigurasjonsinformasjon</param>
        /// <param name="logger">Mekanisme som sørger for at alle meldinger logges til logg for regelmotoren</param>
        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // The result is cleared per episode, so an episode with no matching time ends null
            // rather than keeping an old value.
            foreach (var episode in episoder)
            {
                episode.Resultat.FørsteUtskrivningsklartidspunkt = null;

                // A null time list is skipped and leaves the result null; an empty list gives the
                // same outcome through the Any checks below.
                if (episode.Tidspunkter == null)
                    continue;

                // Type 3 times take priority. Type 2 is used only when no type 3 time exists, even
                // if a type 2 time is earlier. For example, type 2 at 08:00 and type 3 at 12:00
                // gives 12:00.
                if (episode.Tidspunkter.Any(p=>p.Type==3))
                {
                    // The list is sorted ascending before filtering, so the earliest time of the
                    // type is picked. Ties keep input order, because OrderBy is stable.
                    episode.Resultat.FørsteUtskrivningsklartidspunkt =
                        episode.Tidspunkter.OrderBy(t => t.Verdi).First(p => p.Type == Konstanter.TidspunktVarselTilKommunenOmUtskrivningsklarPasient).Verdi;
                    continue;
                }
                if (episode.Tidspunkter.Any(p => p.Type == Konstanter.TidspunktForUtskrivningsklarPasient))
                {
                    episode.Resultat.FørsteUtskrivningsklartidspunkt =
                        episode.Tidspunkter.OrderBy(t => t.Verdi).First(p => p.Type == Konstanter.TidspunktForUtskrivningsklarPasient).Verdi;
                }
            }
        }

        #endregion
    }
}
