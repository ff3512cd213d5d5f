/*
 * Gathers the user-editable lookup tables and run parameters into one object. The constructor
 * starts every list empty and creates a default Parametere, leaving callers to fill them. The Finn
 * methods look up a DRG, STG or TFG by its code and return null when nothing matches.
 */
using System.Linq;

namespace SYLAVEL.Modell.Konfigurasjon;

public class Brukerkonfigurasjon
{
   public List<int> KjørejobbsekvensListe { get; set; } // KJ1, KJ1.2 og KJ2.1 kan f.eks. representeres med 11, 12, 21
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

      // An empty or null path falls back to a Konfigurasjon subfolder of the current directory,
      // ending in a backslash, e.g. C:\app gives C:\app\Konfigurasjon\.
      if (!string.IsNullOrEmpty(konfigurasjonsMappesti))
      {
         KonfigurasjonsMappesti = konfigurasjonsMappesti;
      }
      else
      {
         KonfigurasjonsMappesti = Environment.CurrentDirectory + @"\Konfigurasjon\";
      }
   }

   /// <summary>
   /// Returns the first match, so duplicate codes resolve to the earliest added entry. The
   /// comparison is exact and case-sensitive.
   /// </summary>
   public DRG? FinnDRG(string drgKode) => DRGListe?.FirstOrDefault(d => d.DRGKode == drgKode);
   public STG? FinnSTG(string stgKode) => STGListe?.FirstOrDefault(p => p.STGKode == stgKode);
   public TFG? FinnTFG(string tfgKode) => TFGListe?.FirstOrDefault(t => t.TFGKode == tfgKode);
}
