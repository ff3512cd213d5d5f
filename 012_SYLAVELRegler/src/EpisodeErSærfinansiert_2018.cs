/*
 * Decides whether each episode is specially financed by looking up its Debitor in the user
 * configuration's exception list. Only entries whose Unntakstype exactly equals the text below are
 * used, and the list is filtered once before the loop. With no such entries, every episode is
 * marked false.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// Regel for å evaluere om en episode er forutsatt finansiert på en særskilt måte (ikke ordinær finansiering)
    /// </summary>
    public class EpisodeErSærfinansiert_2018 : RegelBase, IRegelOpphold
    {
        #region IRegelOpphold Members

        public Guid Id
        {
            get
            {
                return new Guid("BA96ABE4-2BDA-466A-96EF-2B3A44001841");
            }
        }

        public string Beskrivelse
        {
            get
            {
                return "Regel for å evaluere om en episode er forutsatt finansiert på en særskilt måte (ikke ordinær finansiering)";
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
                return new DateTime(2099, 12, 31);
            }
        }
        #endregion

        public EpisodeErSærfinansiert_2018() : base()
        {
        }

        public EpisodeErSærfinansiert_2018(int sekvensNummer) : base(sekvensNummer)
        {
        }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            //Sjekker kun avviket pga. ikke-ordinær finansiering, er kun en debitorkode, ikke 2 slik som i 2015 og 2016
            var unntakskoderSærfinansiertSykehusBruker = konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Where(k => k.Unntakstype == "Debitorkoder som indikerer særfinansiering").ToList();

            // ToList above fixes the filtered set, so it is not filtered again for each episode.
            foreach (var episode in episoder)
            {
                // Matching is by exact string. Debitor 24 becomes "24" and matches a Kode of "24",
                // but not "024" or " 24".
                episode.Resultat.ErSærfinansiert = unntakskoderSærfinansiertSykehusBruker.Exists(k => k.Kode == episode.Debitor.ToString());
            }
        }
    }
}
