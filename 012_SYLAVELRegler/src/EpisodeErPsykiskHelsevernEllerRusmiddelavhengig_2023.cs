/*
 * Sets each episode's ErPHVEllerTSB result flag from its department units and, for some units,
 * from its main condition. First a definition JSON file is read from the configured folder, and
 * the codes of its "dg" entries whose varval is "19X99" are collected. Then each episode's flag is
 * reset to false and set to true if a department unit's official code starts with "6" or "7", or
 * if a unit code starts with B99981, B99982 or B99983 and the main condition's first code is among
 * the collected codes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// Denne klassen implementerer HDLD regel
    /// </summary>
    public class EpisodeErPsykiskHelsevernEllerRusmiddelavhengig_2023 : RegelBase, IRegelOpphold
    {
        public System.Guid Id => new System.Guid("276CA212-B1CB-43E8-A058-C2851CDC088B");

        public string Beskrivelse => "Regel for evaluering av episodens tilhørighet til psykisk helsevern eller TSB";

        public System.DateTime GyldigFraDato => new System.DateTime(2023, 01, 01);

        public System.DateTime GyldigTilDato => new System.DateTime(2099, 12, 31);

        public EpisodeErPsykiskHelsevernEllerRusmiddelavhengig_2023()
        { }

        public EpisodeErPsykiskHelsevernEllerRusmiddelavhengig_2023(int sekvensNummer) : base(sekvensNummer)
        {
        }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // Searches the configuration folder and all its subfolders for names matching the
            // configured pattern and reads the first hit; First throws if nothing matches, so the
            // rule stops instead of running without a code list.
            dynamic definisjonsdata = JsonConvert.DeserializeObject<dynamic>(File.ReadAllText(Directory.GetFiles(konfigurasjon.Brukerkonfigurasjon.KonfigurasjonsMappesti, konfigurasjon.Brukerkonfigurasjon.Parametere.DefinisjonsdataForDRG, SearchOption.AllDirectories).First()));

            // Only the Key (the dg code) is looked up later; the stored varval is always "19X99".
            List<KeyValuePair<string, string>> kodelisteForDGSomErPHV = new List<KeyValuePair<string, string>>();
            foreach (var dg in definisjonsdata["dg"])
            {
                var verdi = Convert.ToString(dg["code"]);
                var varval = Convert.ToString(dg["varval"]);
                if (varval.Equals("19X99"))
                {
                    kodelisteForDGSomErPHV.Add(new KeyValuePair<string, string>(verdi, varval));
                }
            }

            foreach (Episode e in episoder)
            {
                // Resetting first means the flag reflects only this run, and an episode with no
                // units ends up false.
                e.Resultat.ErPHVEllerTSB = false;
                if (e.Enheter != null)
                {
                    IEnumerable<Enhet> alleAvdelinger = e.Enheter.Where(p => p.Type == Konstanter.EnhetAvdelingType);
                    // Because of the break, this loop acts as an "any unit matches" test and sets
                    // the flag at most once.
                    foreach (Enhet enhet in alleAvdelinger.Where(enhet => enhet.OffisiellAvdelingskode != null).Where(enhet => enhet.OffisiellAvdelingskode.StartsWith("6") || enhet.OffisiellAvdelingskode.StartsWith("7")))
                    {
                        e.Resultat.ErPHVEllerTSB = true;
                        break;
                    }

                    // This second check runs even when the first already set the flag; it can only
                    // set true, never clear it.
                    foreach (Enhet enhet in alleAvdelinger.Where(enhet => enhet.OffisiellAvdelingskode != null).Where(enhet =>
                                 enhet.OffisiellAvdelingskode.StartsWith("B99981") || enhet.OffisiellAvdelingskode.StartsWith("B99982") ||
                                 enhet.OffisiellAvdelingskode.StartsWith("B99983")))
                    {
                        // Takes the first condition marked as main; a null ErHovedtilstand counts
                        // as not main, and a null Tilstander list gives no main condition.
                        Tilstand hovedTilstand = e.Tilstander?.Where(t => t.ErHovedtilstand.HasValue && t.ErHovedtilstand.Value).FirstOrDefault();
                        // Precondition: the main condition has at least one code, since only
                        // Koder[0] is compared, e.g. a first code in the "19X99" list with unit
                        // B99982 sets true.
                        if (hovedTilstand != null && kodelisteForDGSomErPHV.Any(k => k.Key == hovedTilstand.Koder[0].Verdi))
                        {
                            e.Resultat.ErPHVEllerTSB = true;
                            break;
                        }
                    }
                }
            }
        }
    }
}
