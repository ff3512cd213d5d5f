/*
 * Loads a native DRG grouping library whose file product version matches the configured version,
 * binds its exported entry point as a delegate, and turns episode or stay data into a
 * comma-separated input record for it. The constructor does the setup in a fixed order: read the
 * version, search the configuration folder for the file, then LoadLibrary, GetProcAddress and
 * delegate binding. All Beregn overloads end in the six-argument overload, which calls the native
 * function, parses its comma-separated output and increments a shared result-id counter held in
 * the configuration. Dispose frees the library, and Beregn cannot be used after that.
 */
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using SYLAVEL.Støtteklient;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// Modell for nye og gamle DRG-Beregning dll-er
    /// </summary>
    public class DRGBeregning : IDisposable
    {
        private readonly Konfigurasjon _konfigurasjon;
        private readonly string _produktversjon;

        /// <summary>
        /// Bound to the exported native function in the constructor and set to null by Dispose.
        /// </summary>
        private DrgDll _nordDRG;
        /// <summary>
        /// Module handle from LoadLibrary, kept so that Dispose can pass it to FreeLibrary.
        /// </summary>
        private IntPtr _dllPeker;

        private string _filsti;
        private string _metodenavn;
#pragma warning disable CS1591
        /// <summary>
        /// The version must be read and the file search run before LoadLibrary, because the search
        /// fills _filsti and _metodenavn. Only an ArgumentNullException raised during setup is
        /// rewrapped, with a message naming the product version that was sought. Other exceptions
        /// pass through unchanged.
        /// </summary>
        public DRGBeregning(Konfigurasjon konfigurasjon)
        {
            try
            {
                _produktversjon = konfigurasjon.Brukerkonfigurasjon.Parametere.DRGKomponentProduktversjon;
                _konfigurasjon = konfigurasjon;
                HentUtFilstiOgMetodenavnFraProduktversjon();
                _dllPeker = SafeNativeMethods.LoadLibrary(_filsti);
                IntPtr pDll = SafeNativeMethods.GetProcAddress(_dllPeker, _metodenavn);
                _nordDRG = (DrgDll)Marshal.GetDelegateForFunctionPointer(pDll, typeof(DrgDll));
            }
            catch (ArgumentNullException e)
            {
                throw new Exception("Feil i initialisering av DRG Gruppering" + Environment.NewLine +
                                   "Finner ingen DRG grupperingsdll med produktversjon: " + _produktversjon + Environment.NewLine +
                                   "Exception: " + e + Environment.NewLine, e.InnerException);
            }
        }

        /// <summary>
        /// Searches every .dll below the configuration folder recursively and keeps the first file
        /// whose ProductVersion equals the configured one, ignoring case. The entry name is
        /// "NordDRG" plus the four characters at index 4 of that version, so "abcd1234xy" gives
        /// "NordDRG1234". If no file matches, both fields stay null.
        /// </summary>
        private void HentUtFilstiOgMetodenavnFraProduktversjon()
        {
            string[] filstier = Directory.GetFiles(_konfigurasjon.Brukerkonfigurasjon.KonfigurasjonsMappesti, "*.dll", SearchOption.AllDirectories);
            foreach (var fil in filstier)
            {
                string produktversjon = FileVersionInfo.GetVersionInfo(fil).ProductVersion;
                if (String.Equals(produktversjon, _produktversjon, StringComparison.InvariantCultureIgnoreCase))
                {
                    _filsti = fil;
                    _metodenavn = "NordDRG" + produktversjon.Substring(4, 4);
                    break;
                }
            }
        }

        /// <summary>
        /// Frees the native library when Dispose was never called.
        /// </summary>
        ~DRGBeregning()
        {
            Dispose(false);
        }

        /// <summary>
        /// Cdecl signature of the native entry point: an ANSI input record, a caller-owned output
        /// buffer, and the maximum input and output lengths.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int DrgDll(
            [MarshalAs(UnmanagedType.LPStr)] string inrec,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder outrec,
            int maxd, int maxo);

        public DRGBeregningResultat Beregn(Episode episode)
        {
            return Beregn(episode.Pasient.KjønnKode, episode.Resultat.DRGGrupperingAlder, episode.Resultat.DRGGrupperingAvslutningsmåte, episode.Resultat.DRGGrupperingVarighet, episode.DRGGrupperingDiagnosekodeListeStreng,
                episode.DRGGrupperingProsedyrekodeListeStreng);
        }

        /// <summary>
        /// A stay with exactly one episode reuses that episode's stored result without calling the
        /// library, so episode grouping must already have run. Stays with several episodes are
        /// grouped on their own stay-level values.
        /// </summary>
        public DRGBeregningResultat Beregn(Opphold opphold)
        {
            if (opphold.Episoder.Count == 1)
            {
                return
                   (opphold.Episoder.Select(p => p.Resultat.DRGBeregningResultat))
                      .First();
            }
            return Beregn(opphold.Pasient.KjønnKode, opphold.DRGGrupperingAlder, opphold.DRGGrupperingAvslutningsmåte, opphold.DRGGrupperingVarighet,
                            opphold.DRGGrupperingDiagnosekodeListeStreng, opphold.DRGGrupperingProsedyrekodeListeStreng);
        }

        /// <summary>
        /// Joins sex, age, discharge mode, duration, an empty field, diagnoses and procedures with
        /// commas, and null ints become empty fields. For example, 1, null, "1", 0 gives a record
        /// that starts "1,,1,0,,".
        /// </summary>
        public DRGBeregningResultat Beregn(int kjønnKode, int? drgGrupperingsAlder, string drgGrupperingsAvslutningsmåte, int? drgGrupperingsVarighet, string tilstandskodeverdier, string prosedyrekodeverdier)
        {
            string inRec = string.Join(",", kjønnKode, drgGrupperingsAlder, drgGrupperingsAvslutningsmåte, drgGrupperingsVarighet, string.Empty, tilstandskodeverdier, prosedyrekodeverdier);

            // Capacity 100 matches the output maximum passed to the native call.
            StringBuilder outRec = new StringBuilder(string.Empty, 100);

            try
            {
                //hent_drg
                _nordDRG.Invoke(inRec, outRec, 60, 100); //  '60' lengde på inndata, '100' lengde på utdata
            }
            catch (COMException e)
            {
                throw new Exception($"Det oppstod en feil i DRGGrupperingskomponenten: {e.HResult} - {e.Message}");
            }
            // Output fields are read by position: 1 is the DRG code (trimmed of spaces), 3 the
            // return code and 4 the grouping rule. An output with fewer than five fields throws
            // IndexOutOfRangeException.
            string[] drgResultat = outRec.ToString().Split(',');

            Model.Konfigurasjon.DRG drg = _konfigurasjon.Brukerkonfigurasjon.FinnDRG(drgResultat[1].Trim(' '));
            // The counter is incremented before it is read, so each result gets the new value. The
            // counter lives in the shared configuration, so ids keep increasing across all calls
            // and instances.
            _konfigurasjon.Brukerkonfigurasjon.Parametere.FørsteLedigeDRGBeregningResultatId++;

            // The input record is kept on the result only when saving grouping strings is enabled.
            if (!_konfigurasjon.Brukerkonfigurasjon.Parametere.LagreDRGGrupperingStreng)
                inRec = string.Empty;

            return new DRGBeregningResultat
            {
                Id = _konfigurasjon.Brukerkonfigurasjon.Parametere.FørsteLedigeDRGBeregningResultatId,
                DRG = drg,
                Returkode = drgResultat[3],
                Grupperingsregel = drgResultat[4],
                Grupperingsstreng = inRec
            };
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Does the same work whether it is called from Dispose or from the finalizer. It clears
        /// the handle and the delegate, so any later Beregn call fails.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            SafeNativeMethods.FreeLibrary(_dllPeker);
            _dllPeker = IntPtr.Zero;
            _nordDRG = null;
            _filsti = null;
            _metodenavn = null;
        }
    }
}
