/*
 * Holds the loaded configuration for one run: lookup tables, parameters and the folder the
 * configuration files live in. The constructor sets every list to an empty list and Parametere to
 * a default instance, so callers can add to them without null checks. The Finn methods look up a
 * DRG, STG or TFG entry by its code.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SYLAVEL.Model.Konfigurasjon
{
    public class Brukerkonfigurasjon
    {
        public List<int> KjørejobbsekvensListe { get; set; }
        public List<DRG> DRGListe { get; set; }
        public Parametere Parametere { get; set; }
        public List<EpisodeseleksjonVilkår> EpisodeseleksjonVilkårListe { get; set; }
        public List<HelsepersonellOgDRGKombinasjoner> HelsepersonellOgDRGKombinasjonerListe { get; set; }
        public List<EnhetOgDRGKombinasjoner> EnhetOgDRGKombinasjoner { get; set; }

        public List<STG> STGListe { get; set; }
        public List<TFG> TFGListe { get; set; }
        public List<KodeUnntak> KodeUnntaksListe { get; set; }
        public List<Kommune> KommuneListe { get; set; }
        public string KonfigurasjonsMappesti { get; set; }

        public Brukerkonfigurasjon(string konfigurasjonsMappesti = "")
        {
            DRGListe = new List<DRG>();
            STGListe = new List<STG>();
            TFGListe = new List<TFG>();
            EpisodeseleksjonVilkårListe = new List<EpisodeseleksjonVilkår>();
            KjørejobbsekvensListe = new List<int>();
            HelsepersonellOgDRGKombinasjonerListe = new List<HelsepersonellOgDRGKombinasjoner>();
            EnhetOgDRGKombinasjoner = new List<EnhetOgDRGKombinasjoner>();
            Parametere = new Parametere();
            KodeUnntaksListe = new List<KodeUnntak>();
            KommuneListe = new List<Kommune>();

            // A non-empty path is used exactly as given, with no separator appended. Otherwise the
            // default is the working directory plus a Konfigurasjon subfolder, written with
            // Windows backslashes.
            if (!String.IsNullOrEmpty(konfigurasjonsMappesti))
            {
                KonfigurasjonsMappesti = konfigurasjonsMappesti;
                return;
            }
            KonfigurasjonsMappesti = Environment.CurrentDirectory + "\\Konfigurasjon\\";
        }

        public DRG FinnDRG(string drgKode)
        {
            // Linear scan with case-sensitive string equality. If codes repeat, the first entry
            // wins. Returns null when there is no match or the list has been set to null; the
            // other two Finn methods work the same way.
            return DRGListe?.FirstOrDefault(d => d.DRGKode == drgKode);
        }

        public STG FinnSTG(string stgKode)
        {
            return STGListe?.FirstOrDefault(p => p.STGKode == stgKode);
        }

        public TFG FinnTFG(string tfgKode)
        {
            return TFGListe?.FirstOrDefault(t => t.TFGKode == tfgKode);
        }

    }
}
