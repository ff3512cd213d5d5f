/*
 * Holds four string settings for the application, which the static factory fills in one call; the
 * properties stay publicly settable afterwards.
 */
namespace SYLAVEL.Modell
{
    public class ApplikasjonsInnstillinger
    {
        public string LoggFilMappesti { get; set; }

        public string KonfigurasjonsMappeSti { get; set; }

        public string LasteBrukerkonfigurasjonFraFil { get; set; }

        /// <summary>
        /// Kept as unparsed text, so nothing here checks that the value is a number.
        /// </summary>
        public string TidsavbruddgrenseForLesingfraDatabasen { get; set; }

        /// <summary>
        /// Copies each argument unchanged into its matching property, with no validation, so null
        /// or empty values pass straight through.
        /// </summary>
        public static ApplikasjonsInnstillinger Opprett(string loggFilMappesti, string konfigurasjonsMappesti, string lasteBrukerkonfigurasjonFraFil, string tidsavbruddgrenseForLesingFraDatabasen)
        {
            return new ApplikasjonsInnstillinger()
            {
                LoggFilMappesti = loggFilMappesti,
                KonfigurasjonsMappeSti = konfigurasjonsMappesti,
                LasteBrukerkonfigurasjonFraFil = lasteBrukerkonfigurasjonFraFil,
                TidsavbruddgrenseForLesingfraDatabasen = tidsavbruddgrenseForLesingFraDatabasen
            };
        }
    }
}
