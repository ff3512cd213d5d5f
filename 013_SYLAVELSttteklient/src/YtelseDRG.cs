/*
 * Measures the speed of a native DRG grouper DLL. HentDLL must run its steps in order: find the
 * DLL whose product version matches _produktversjon, load it, resolve the exported grouping
 * function, and only then call it. Each grouping string from a CSV file is run through the grouper
 * once. The total and average Stopwatch ticks are then logged.
 */
using SYLAVEL.Logg;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace SYLAVEL.Støtteklient
{
    public class YtelseDRG
    {
        private readonly ILogger _logger;
        /// <summary>
        /// Delegate bound to the exported grouping function. It is set in HentDLL and called by
        /// BeregnDRG.
        /// </summary>
        private DrgDll _nordDRG;
        private nint _dllPeker;
        private string _filsti;
        private string _metodenavn;
        /// <summary>
        /// Compared case-insensitively with each DLL's ProductVersion. Characters 4 to 7 of the
        /// matching version are also used in the export name.
        /// </summary>
        private readonly string _produktversjon = "NOR 2015 PR1c 64-bits 2015-04-01";
        public YtelseDRG(ILogger logger)
        {
            _logger = logger;
        }
        public void HentDLL()
        {
            HentUtFilstiOgMetodenavnFraProduktversjon();

            _dllPeker = SafeNativeMethods.LoadLibrary(_filsti);

            var dllPrt = SafeNativeMethods.GetProcAddress(_dllPeker, _metodenavn);
            // Wraps the native function pointer in a managed Cdecl delegate.
            _nordDRG = (DrgDll)Marshal.GetDelegateForFunctionPointer(dllPrt, typeof(DrgDll));
            var testData = HentTestData();

            var stopWatch = new Stopwatch();
            stopWatch.Start();
            foreach (var streng in testData)
            {
                BeregnDRG(streng);
            }
            stopWatch.Stop();
            // These are Stopwatch timer ticks, and the average uses integer division. For example,
            // 1,000,005 ticks over 10 strings gives 100,000. An empty test file makes Count()
            // zero, and this division then throws DivideByZeroException.
            long gjennomsnitt = stopWatch.ElapsedTicks / testData.Count();
            _logger.Info($"Totalttidsforbruk (ticks) DRG grouper for {testData.Count()} grupperingsstrenger: {stopWatch.ElapsedTicks}");
            _logger.Info($"Gjennomsnittlig tidsforbruk (ticks) pr grupperingsstreng er {gjennomsnitt}");
        }

        /// <summary>
        /// Reads .\Testdata\TestDataFull.csv relative to the current directory, skipping empty
        /// lines and the header line that starts with "RegelNr". Only the fourth
        /// semicolon-separated field is kept. A line with fewer than five fields throws
        /// IndexOutOfRangeException. The do-while reads at least once and stops when Peek reports
        /// end of file, so an empty file gives an empty list.
        /// </summary>
        private List<string> HentTestData()
        {
            var file = new StreamReader(@".\Testdata\TestDataFull.csv");
            var teststrenger = new List<string>();
            do
            {
                var linje = file.ReadLine();
                if (string.IsNullOrEmpty(linje) || linje.StartsWith("RegelNr"))
                {
                    continue;
                }

                var celler = linje.Split(';');
                var regelNr = celler[0];
                var beskrivelse = celler[1];
                var kategori = celler[2];
                var grupperingsstreng = celler[3];
                var beskrivelse2 = celler[4];
                teststrenger.Add(grupperingsstreng);
            } while (file.Peek() != -1);

            return teststrenger;
        }
        /// <summary>
        /// Calls the grouper once for a single grouping string.
        /// </summary>
        private void BeregnDRG(string inputString)
        {
            var outputStringBuilder = new StringBuilder(string.Empty, 100);
            // The output buffer starts with a capacity of maxo. 60 and 100 are passed as maxd and
            // maxo to the grouper.
            _nordDRG(inputString, outputStringBuilder, 60, 100);
            var grp = outputStringBuilder.ToString().Split(',');
        }


        /// <summary>
        /// Searches every folder under SYLAVELKonfigurasjon\DRGGrupperingsKomponent on the root
        /// drive of the app's base directory, and the first DLL with a matching version wins.
        /// Substring(4, 4) of "NOR 2015 PR1c ..." is "2015", so the export name becomes
        /// NordDRG2015.
        /// </summary>
        private void HentUtFilstiOgMetodenavnFraProduktversjon()
        {
            //Henter ut aktuell dll. Hardkoder pga av at vi må vite hvilken dll vi skal hente
            foreach (string file in Directory.GetFiles(Path.Combine(Path.GetPathRoot(AppContext.BaseDirectory), "SYLAVELKonfigurasjon", "DRGGrupperingsKomponent"), "*.dll", SearchOption.AllDirectories))
            {
                var produktversjon = FileVersionInfo.GetVersionInfo(file).ProductVersion;
                // A null ProductVersion is never equal, so such files are skipped.
                if (!string.Equals(produktversjon, _produktversjon, StringComparison.InvariantCultureIgnoreCase))
                {
                    continue;   //Dette er ikke dllen vi skal ha
                }

                _filsti = file;
                _metodenavn = "NordDRG" + produktversjon.Substring(4, 4);
                return;
            }
        }


        /// <summary>
        /// Cdecl native signature. Both strings are marshalled as ANSI char pointers, and the
        /// StringBuilder acts as the output buffer the native code writes into.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int DrgDll([MarshalAs(UnmanagedType.LPStr)]string inrec, [MarshalAs(UnmanagedType.LPStr)] StringBuilder outrec, int maxd, int maxo);


    }
}
