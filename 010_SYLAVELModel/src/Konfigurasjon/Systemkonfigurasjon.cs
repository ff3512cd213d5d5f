using System.Collections.Generic;
using System.IO;

namespace SYLAVEL.Model.Konfigurasjon
{
    /// <summary>
    /// Abstrahering av system configurasjonen
    /// </summary>
    public class Systemkonfigurasjon
    {
        /// <summary>List of all kommune "instances" in the system</summary>
        public List<Kommune> KommuneListe { get; private set; }

        /// <summary>Directory to configuration files like Kommuner.xml, Bruksklasser.xml and so forth</summary>
		public string KonfigurasjonsMappesti { get; private set; }

        /// <summary>
        /// Konstruktør
        /// </summary>
        public Systemkonfigurasjon(string konfigurasjonsMappesti = "")
        {
            // Both null and an empty string fall back to the default folder, so omitting the
            // argument and passing "" behave the same.
            if (!string.IsNullOrEmpty(konfigurasjonsMappesti))
            {
                KonfigurasjonsMappesti = konfigurasjonsMappesti;
            }
            else
            {
                // The default ends with a backslash, so the repository receives a path ending in a
                // separator, while a caller-given path is used exactly as passed.
                KonfigurasjonsMappesti = System.Environment.CurrentDirectory + @"\Konfigurasjon\";
            }

            // The list is loaded once here, so later changes to the files are not picked up.
            KommuneRepository kommuneRepository = new KommuneRepository();
            KommuneListe = kommuneRepository.HentKommuneListe(KonfigurasjonsMappesti);
        }
    }
}
