/*
 * Builds a Brukerkonfigurasjon from the CSV files in one configuration folder, and separately a
 * ResultatKonfigurasjon. Each list loader opens its own FilAksess on the same folder, reads the
 * file with a fixed prefix, drops the header row and turns every remaining line into a model
 * object through that type's string constructor. LastBrukerkonfigurasjon must fill Parametere
 * before it derives KjørejobbsekvensListe, because that list is parsed from one of the parameter
 * values.
 */
using SYLAVEL.Modell;
using SYLAVEL.Modell.Konfigurasjon;
using SYLAVEL.Modell.Verktøy;
using System.Diagnostics.CodeAnalysis;

namespace SYLAVEL.Fil.Csv
{
    /// <summary>
    /// The attribute removes this class from code coverage results.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class BrukerkonfigurasjonRepositoryCsvFil
    {
        /// <summary>
        /// Each list property comes from a separate read of the same folder, and the object is
        /// returned only after all nine reads and the job sequence parse have completed.
        /// </summary>
        public Brukerkonfigurasjon LastBrukerkonfigurasjon(string konfigurasjonsMappesti)
        {
            // The object initializer runs before the sequence parse below, which reads Parametere.
            // Kjørejobbsekvens is a comma-separated value such as "1,3,2", which becomes [1, 3, 2]
            // in that order. Any piece that is not a whole number makes Convert.ToInt32 throw a
            // FormatException.
            var brukerkonfigurasjon = new Brukerkonfigurasjon(konfigurasjonsMappesti)
            {
                Parametere = LastParametere(konfigurasjonsMappesti),
                DRGListe = LastDRGListe(konfigurasjonsMappesti),
                STGListe = LastSTGGListe(konfigurasjonsMappesti),
                TFGListe = LastTFGListe(konfigurasjonsMappesti),
                EpisodeseleksjonVilkårListe = LastEpisodeseleksjon(konfigurasjonsMappesti),
                HelsepersonellOgDRGKombinasjonerListe = LagHelsepersonellOgDRGKombinasjonerListe(konfigurasjonsMappesti),
                EnhetOgDRGKombinasjoner = LagEnhetOgDRGKombinasjoner(konfigurasjonsMappesti),
                KodeUnntaksListe = LagKodeUnntaksListe(konfigurasjonsMappesti),
                KommuneListe = LagKommuneListe(konfigurasjonsMappesti)
            };

            // bygger opp kjørejobbsekvensListe
            brukerkonfigurasjon.KjørejobbsekvensListe = brukerkonfigurasjon.Parametere.Kjørejobbsekvens.Split(',').ToList().ConvertAll(Convert.ToInt32);

            return brukerkonfigurasjon;
        }

        /// <summary>
        /// Public entry for the result settings, which fall back to built-in defaults when the file
        /// yields no lines.
        /// </summary>
        public ResultatKonfigurasjon HentResultatKonfigurasjon(string konfigurasjonsMappesti)
        {
            return LastResultatKonfigurasjon(konfigurasjonsMappesti);
        }

        private List<HelsepersonellOgDRGKombinasjoner> LagHelsepersonellOgDRGKombinasjonerListe(
            string konfigurasjonsMappesti)
        {
            var filAksess = new FilAksess(konfigurasjonsMappesti);
            // Skip(1) drops the header row, and each data row is passed as a raw line to the
            // HelsepersonellOgDRGKombinasjoner constructor.
            return filAksess.LesFil("SYLAVEL_HelsepersonellOgDRGKombinasjoner")
                            .Skip(1)
                            .Select(rad => new HelsepersonellOgDRGKombinasjoner(rad)).ToList();
        }

        /// <summary>
        /// Follows the same header-skip and one-object-per-line pattern as the other list loaders.
        /// </summary>
        private List<EnhetOgDRGKombinasjoner> LagEnhetOgDRGKombinasjoner(string konfigurasjonsMappesti)
        {
            var filAksess = new FilAksess(konfigurasjonsMappesti);
            return filAksess.LesFil("SYLAVEL_EnhetOgDRGKombinasjoner")
                            .Skip(1)
                            .Select(rad => new EnhetOgDRGKombinasjoner(rad)).ToList();
        }

        private List<KodeUnntak> LagKodeUnntaksListe(string konfigurasjonsMappesti)
        {
            var filAksess = new FilAksess(konfigurasjonsMappesti);
            return filAksess.LesFil("SYLAVEL_Kodeunntaksliste")
                            .Skip(1)
                            .Select(rad => new KodeUnntak(rad)).ToList();
        }

        private List<Kommune> LagKommuneListe(string konfigurasjonsMappesti)
        {
            var filAksess = new FilAksess(konfigurasjonsMappesti);
            return filAksess.LesFil("SYLAVEL_Kommuneliste")
                            .Skip(1)
                            .Select(rad => new Kommune(rad)).ToList();
        }

        private List<EpisodeseleksjonVilkår> LastEpisodeseleksjon(string konfigurasjonsMappesti)
        {
            var filAksess = new FilAksess(konfigurasjonsMappesti);
            // The false argument is passed to LesFil for this file only, while the other list
            // loaders rely on its default.
            return filAksess.LesFil("SYLAVEL_Episodeseleksjon", false)
                            .Skip(1)
                            .Select(rad => new EpisodeseleksjonVilkår(rad)).ToList();
        }

        private List<DRG> LastDRGListe(string konfigurasjonsMappesti)
        {
            var filAksess = new FilAksess(konfigurasjonsMappesti);
            return filAksess.LesFil("SYLAVEL_DRGListe")
                            .Skip(1)
                            .Select(rad => new DRG(rad)).ToList();
        }

        private List<STG> LastSTGGListe(string konfigurasjonsMappesti)
        {
            var filAksess = new FilAksess(konfigurasjonsMappesti);
            return filAksess.LesFil("SYLAVEL_STGListe")
                            .Skip(1)
                            .Select(rad => new STG(rad)).ToList();
        }

        private List<TFG> LastTFGListe(string konfigurasjonsMappesti)
        {
            var filAksess = new FilAksess(konfigurasjonsMappesti);
            return filAksess.LesFil("SYLAVEL_TFGListe")
                            .Skip(1)
                            .Select(rad => new TFG(rad)).ToList();
        }

        private Parametere LastParametere(string konfigurasjonsMappesti)
        {
            var filAksess = new FilAksess(konfigurasjonsMappesti);
            // Unlike the list loaders, this one does not skip the header: Parametere receives
            // every line of the file.
            return new Parametere(filAksess.LesFil("SYLAVEL_Parametere"));
        }

        private static ResultatKonfigurasjon LastResultatKonfigurasjon(string konfigurasjonsMappesti)
        {
            var filAksess = new FilAksess(konfigurasjonsMappesti);

            // This file is read with false, and the null check below handles the case where no
            // content is returned.
            var linjer = filAksess.LesFil("SYLAVEL_ForCSVData_Resultatkonfigurasjon", false);

            // Hvis filen for resultatkonfigurasjon ikke finnes, bruk standard verdier i ResultatKonfigurasjon klassen (SYLAVEL_ForCSVData_Resultat)
            if (linjer[0] is null)
            {
                // The defaults are a header plus two Parameter;Verdi rows in the same shape as the
                // file, so ResultatKonfigurasjon parses them exactly like file content.
                linjer = new string[3];
                linjer[0] = "Parameter;Verdi";
                linjer[1] = "SYLAVEL_ForCSVData_Resultat_Alle;1";
                linjer[2] = "GrenseForOppsplittingAvOppholdFil;0";
            }

            return new ResultatKonfigurasjon(linjer);
        }
    }
}
