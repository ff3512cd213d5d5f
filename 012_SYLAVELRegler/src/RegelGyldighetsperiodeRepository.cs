/*
 * Filters a list of rules down to those whose validity period contains a given rule-set date. The
 * validity periods are read from a JSON file in the configuration folder.
 * HentGyldigeReglerForRegelsettDato loads the stored periods, builds a period from each rule's own
 * dates for every rule id the file lacks, and then removes out-of-range rules. A period read from
 * the file therefore overrides the dates the rule itself declares.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SYLAVEL.Model.Konfigurasjon;
namespace SYLAVEL.Regler {
    public class RegelGyldighetsperiodeRepository
    {
        private const string Filnavn = "RegelGyldighetsperiode.txt";

        private string _konfigurasjonsMappesti;

        public RegelGyldighetsperiodeRepository(string konfigurasjonMappeSti)
        {
            _konfigurasjonsMappesti = konfigurasjonMappeSti;
        }
        public List<IRegel> HentGyldigeReglerForRegelsettDato(List<IRegel> regler,  DateTime regelsettDato)
        {
            // An empty list is returned as is, before the file is looked up or read.
            if (regler.Count == 0)
            {
                return regler;
            }
            List<RegelGyldighetsperiode> regelGyldighetsperioder = LastGyldighetsperioderFraFil();

            // This must run before the removal step, because that step looks up each rule's period
            // with First, which throws if no period has the rule's id.
            regelGyldighetsperioder = LeggTilGyldighetsperioder(regler, regelGyldighetsperioder);
            regler = FjernReglerUtenforGyldighetsperiode(regelsettDato, regler, regelGyldighetsperioder);

            return regler;
        }

        public List<IRegel> FjernReglerUtenforGyldighetsperiode(DateTime regelsettDato, List<IRegel> regler, List<RegelGyldighetsperiode> gyldighetsperioder)
        {
            // Both ends are inclusive at full DateTime precision. For example, with a period
            // ending 31.12.2019 at midnight, a rule-set date of 31.12.2019 00:00 keeps the rule,
            // but 31.12.2019 10:00 removes it.
            foreach (var regel in regler.Select(
                    regel => new {
                        regel = regel,
                        gyldighetsperiode = gyldighetsperioder.First(p => p.Id == regel.Id)
                    }).Where(d => d.gyldighetsperiode.GyldigFraDato > regelsettDato || d.gyldighetsperiode.GyldigTilDato < regelsettDato)
                    .Select(d => d.regel).ToList())
            {
                // The matches are copied with ToList first, so removing from the same list does
                // not disturb the enumeration. The removal changes the list the caller passed in.
                regler.Remove(regel);
            }
            return regler;
        }

        public List<RegelGyldighetsperiode> LeggTilGyldighetsperioder(List<IRegel> regler, List<RegelGyldighetsperiode> gyldighetsperioder)
        {
            // Only rules whose id has no period yet get one, so a rule already in the file keeps
            // the file's dates. New entries are appended to the list passed in.
            foreach (var gyldighetsperiode in regler.Where(regel => !gyldighetsperioder.Exists(p => p.Id == regel.Id)).Select(regel => new RegelGyldighetsperiode(regel.Id, regel.Beskrivelse, regel.GyldigFraDato, regel.GyldigTilDato)))
            {
                gyldighetsperioder.Add(gyldighetsperiode);
            }
            return gyldighetsperioder;
        }

        private List<RegelGyldighetsperiode> LastGyldighetsperioderFraFil()
        {
            string konfigurasjonfilsti = GetFullFilSti();

            // With no file, the result is an empty list, and every period then comes from the
            // rules themselves.
            if (!File.Exists(konfigurasjonfilsti))
            {
                return new List<RegelGyldighetsperiode>();
            }

            var regelGyldighetsperioderTekst = String.Empty;

            using (var sr = new StreamReader(konfigurasjonfilsti))
            {
                regelGyldighetsperioderTekst = sr.ReadToEnd();
            }

            return DeserialiserObjekt(regelGyldighetsperioderTekst);
        }

        private void LagreGyldighetsperioderTilFil(List<RegelGyldighetsperiode> regelGyldighetsperioder)
        {
            string regelGyldighetsperioderTekst = SerialiserObjekt(regelGyldighetsperioder);

            using (TextWriter tw = new StreamWriter(GetFullFilSti(), false))
            {
                tw.Write(regelGyldighetsperioderTekst);
            }
        }

        public string GetFullFilSti()
        {
            FilAksess filAksess = new FilAksess(_konfigurasjonsMappesti);

            string filsti = Path.Combine(filAksess.KonfigurasjonsMappesti, Filnavn);

            // Searches the configuration folder and all its subfolders for a file with exactly
            // this name. The first path returned wins; otherwise the path directly in the folder
            // is kept.
            var filIBrukerkonfigurasjon = (from filsti2 in Directory.GetFiles(filAksess.KonfigurasjonsMappesti, "*.*", SearchOption.AllDirectories)
                                           select new
                                           {
                                               filsti = filsti2,
                                               filnavn = Path.GetFileName(filsti2)
                                           } into d
                                           where d.filnavn != null && d.filnavn == Filnavn
                                           select d.filsti).ToList();
            foreach (string sti in filIBrukerkonfigurasjon)
            {
                filsti = sti;
                break;
            }
            return filsti;
        }
        public string SerialiserObjekt(List<RegelGyldighetsperiode> regel)
        {
            var isoDateTimeConverter = new Newtonsoft.Json.Converters.IsoDateTimeConverter();
            // Dates are written without time, e.g. 1 January 2014 as "01.01.2014".
            // DeserialiserObjekt sets the same format to read them back.
            isoDateTimeConverter.DateTimeFormat = "dd.MM.yyyy";
            return Newtonsoft.Json.JsonConvert.SerializeObject(regel, Newtonsoft.Json.Formatting.Indented, isoDateTimeConverter);
        }
        public List<RegelGyldighetsperiode> DeserialiserObjekt(string json)
        {
            var isoDateTimeConverter = new Newtonsoft.Json.Converters.IsoDateTimeConverter();
            isoDateTimeConverter.DateTimeFormat = "dd.MM.yyyy";

            return Newtonsoft.Json.JsonConvert.DeserializeObject<List<RegelGyldighetsperiode>>(json, isoDateTimeConverter);
        }
    }
}
