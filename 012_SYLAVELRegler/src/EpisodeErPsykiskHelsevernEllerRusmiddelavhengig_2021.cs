/*
 * Decides for each episode whether it belongs to mental health care or substance addiction
 * treatment, and stores the answer in ErPHVEllerTSB. It first loads a JSON definitions file and
 * collects the diagnosis codes whose varval is 19X99. It then checks the episode's units by their
 * official department code, and for addiction units it also checks the main condition's code
 * against that list. The file is read again on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System.IO;

namespace SYLAVEL.Regler
{
    public class EpisodeErPsykiskHelsevernEllerRusmiddelavhengig_2021 : RegelBase, IRegelOpphold
    {

        public Guid Id => new Guid("B5BFDEAC-18C9-4B86-A58C-0811759B0E99");
        public string Beskrivelse => "Regel for evaluering av episodens tilhørighet til psykisk helsevern eller TSB";
        public DateTime GyldigFraDato => new DateTime(2021, 1, 1);
        public DateTime GyldigTilDato => new DateTime(2022, 12, 31);


        public EpisodeErPsykiskHelsevernEllerRusmiddelavhengig_2021() : base()
        {

        }

        public EpisodeErPsykiskHelsevernEllerRusmiddelavhengig_2021(int sekvensNummer) : base(sekvensNummer)
        {

        }
        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {

            // Searches the configuration folder and all its subfolders with the configured file
            // name pattern and takes the first match. First throws if nothing matches.
            dynamic dg = JsonConvert.DeserializeObject<dynamic>(File.ReadAllText(Directory.GetFiles(konfigurasjon.Brukerkonfigurasjon.KonfigurasjonsMappesti, konfigurasjon.Brukerkonfigurasjon.Parametere.DefinisjonsdataForDRG, SearchOption.AllDirectories).First()));
            var diagnoser = new List<KeyValuePair<string, string>>();

            foreach (var d in dg["dg"])
            {
                var code = Convert.ToString(d["code"]);
                var varval = Convert.ToString(d["varval"]);

                if (varval.Equals("19X99"))
                {
                    diagnoser.Add(new KeyValuePair<string, string>(code, varval));
                }
            }

            foreach (var e in episoder)
            {
                e.Resultat.ErPHVEllerTSB = false;

                if (e.Enheter != null)
                {

                    // Only department and service unit types count, and units without an official
                    // code are dropped before any prefix test.
                    var aktuelleEnheter = e.Enheter.Where(p => p.Type == Konstanter.EnhetAvdelingType || p.Type == Konstanter.EnhetTjenesteenhetType);
                    var eMedKode = aktuelleEnheter.Where(enhet => enhet.OffisiellAvdelingskode != null);
                    var psykiskeHelsevernKoder = eMedKode.Where(enhet => enhet.OffisiellAvdelingskode.StartsWith("6") || enhet.OffisiellAvdelingskode.StartsWith("7"));
                    var tsbKoder = eMedKode.Where(enhet => enhet.OffisiellAvdelingskode.StartsWith("B99981") || enhet.OffisiellAvdelingskode.StartsWith("B99982") || enhet.OffisiellAvdelingskode.StartsWith("B99983"));

                    // Any unit code starting with 6 or 7 is enough on its own, with no diagnosis
                    // needed.
                    foreach (var enhet in psykiskeHelsevernKoder)
                    {
                        e.Resultat.ErPHVEllerTSB = true;
                        break;
                    }

                    foreach (var enhet in tsbKoder)
                    {
                        // The same first main condition is looked up for each addiction unit. In
                        // effect, one such unit plus a main condition whose first code is in the
                        // list sets the flag. For example, a B99982 unit with an unlisted main
                        // condition leaves the flag false.
                        var tilstand = e.Tilstander?.Where(t => t.ErHovedtilstand.HasValue && t.ErHovedtilstand.Value).FirstOrDefault();

                        if (tilstand != null && diagnoser.Any(k => k.Key == tilstand.Koder[0].Verdi))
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
