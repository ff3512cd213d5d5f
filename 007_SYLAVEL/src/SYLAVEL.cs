/*
 * Public entry point for the calculation. Initialiser must run first. It stores the configuration,
 * rejects duplicate codes, finds and loads the DRG, STG, TFG and EOC definition files, and starts
 * the Unity bootstrapper. The Start overloads fill in empty lists for the inputs they do not take,
 * then resolve a KjørejobbDirigent from that container and run it. The stored Brukerkonfigurasjon
 * is shared: a non-null configuration passed to Start replaces it for that call and for later
 * calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using SYLAVEL.Regler;

using Bootstrap;
using Bootstrap.Unity;

using Unity;
using Unity.Injection;


namespace SYLAVEL
{
    public class SYLAVEL
    {
        /// <summary>
        /// Set only by the two-argument Initialiser. The search for definition files reads the
        /// folder from the configuration instead.
        /// </summary>
        public string KonfigurasjonsMappesti { get; private set; }
        public Brukerkonfigurasjon Brukerkonfigurasjon { get; private set; }

        /// <summary>
        /// The list of stays starts empty, and special services and care pathways are passed as
        /// empty lists. The call goes on through the six-argument overload.
        /// </summary>
        public Resultat Start(
            List<Episode> episoder,
            Brukerkonfigurasjon brukerKonfigurasjon = null, 
            List<HReseptOppgjørsdata> hReseptOppgjørsdata = null)
        {

            if (brukerKonfigurasjon != null)
            {
                Brukerkonfigurasjon = brukerKonfigurasjon;
            }

            if(hReseptOppgjørsdata == null)
            {
                hReseptOppgjørsdata = new List<HReseptOppgjørsdata>();
            }

            List<Opphold> oppholdsliste = new List<Opphold>();

            return Start(episoder, oppholdsliste, new List<Særtjeneste>(), new List<Tjenesteforløp>(), Brukerkonfigurasjon, hReseptOppgjørsdata);
        }
        public Resultat Start(
            List<Episode> episoder,
            List<Opphold> oppholdsliste,
            Brukerkonfigurasjon brukerKonfigurasjon = null,
            List<HReseptOppgjørsdata> hReseptOppgjørsdata = null)
        {
            if (brukerKonfigurasjon != null)
            {
                Brukerkonfigurasjon = brukerKonfigurasjon;
            }

            if (hReseptOppgjørsdata == null)
            {
                hReseptOppgjørsdata = new List<HReseptOppgjørsdata>();
            }

            // Bootstrapper.Container is the container started at the end of Initialiser, so Start
            // cannot resolve the job runner before Initialiser has been called.
            var dirigent = ((IUnityContainer)Bootstrapper.Container).Resolve<KjørejobbDirigent>();
            return dirigent.Start(episoder, oppholdsliste, new List<Særtjeneste>(), new List<Tjenesteforløp>(), Brukerkonfigurasjon, hReseptOppgjørsdata);
        }



        public Resultat Start(
            List<Episode> episoder,
            List<Opphold> oppholdsliste,
            List<Særtjeneste> særtjenester,
            List<Tjenesteforløp> tjenesteforløpListe,
            Brukerkonfigurasjon brukerKonfigurasjon = null,
            List<HReseptOppgjørsdata> hReseptOppgjørsdata = null)
        {
            if (brukerKonfigurasjon != null)
            {
                Brukerkonfigurasjon = brukerKonfigurasjon;
            }

            if (hReseptOppgjørsdata == null)
            {
                hReseptOppgjørsdata = new List<HReseptOppgjørsdata>();
            }

            var dirigent = ((IUnityContainer)Bootstrapper.Container).Resolve<KjørejobbDirigent>();
            return dirigent.Start(episoder, oppholdsliste, særtjenester, tjenesteforløpListe, Brukerkonfigurasjon, hReseptOppgjørsdata);
        }

        // Leser brukerkonfigurasjonsparameterne og circut breaker ved feil, SYLAVELException
        // Leser nødvendige komponent og circut breaker ved feil, SYLAVELException
        // Kjøre GenererDrgKomponentListe
        public void Initialiser(Brukerkonfigurasjon brukerkonfigurasjon)
        {
            // The order matters: duplicates are checked first, the definition files are loaded
            // next, and the bootstrapper is started last. A failing check therefore throws before
            // the container is started.
            Brukerkonfigurasjon = brukerkonfigurasjon;

            KonsistensSjekk.SjekkDRGListeogSTGListeforDuplikater(Brukerkonfigurasjon);

            InitialiserDRGogTFGKomponenter(Brukerkonfigurasjon);

            Bootstrapper.With.Unity().Start();
        }

        /// <summary>
        /// As Initialiser(Brukerkonfigurasjon), with the definition files and
        /// RegelGyldighetsperiode.txt looked for in the given folder.
        /// </summary>
        public void Initialiser(Brukerkonfigurasjon brukerkonfigurasjon, string konfigurasjonsMappesti)
        {
            KonfigurasjonsMappesti = konfigurasjonsMappesti;
            // The folder is also written into the configuration itself. HentFilstiTilKomponent and
            // the job runner's rule-period repository both read it from there.
            brukerkonfigurasjon.KonfigurasjonsMappesti = konfigurasjonsMappesti;
            Initialiser(brukerkonfigurasjon);
        }

        /// <summary>
        /// Each definition file is looked up only when a listed job step needs it; otherwise its
        /// path stays an empty string. A needed parameter that is missing or empty raises a
        /// SYLAVELException naming that parameter.
        /// </summary>
        private void InitialiserDRGogTFGKomponenter(Brukerkonfigurasjon brukerkonfigurasjon)
        {
            string defSTG = string.Empty;
            string defDRG = string.Empty;
            string defTFG = string.Empty;
            string defEOC = string.Empty;

            if (brukerkonfigurasjon.KjørejobbsekvensListe == null || brukerkonfigurasjon.KjørejobbsekvensListe.Count == 0)
            {
                // Used only when no step list was given. For example, Kjørejobbsekvens "1,2,8"
                // gives [1, 2, 8]. Convert.ToInt32 throws a FormatException for a part that is not
                // a number, such as an empty part from "1,,2".
                brukerkonfigurasjon.KjørejobbsekvensListe = brukerkonfigurasjon.Parametere.Kjørejobbsekvens.Split(',').ToList().ConvertAll(Convert.ToInt32);
            }

            // DRG definitions are needed only when the rule set date is 1 January 2017 or later
            // and step 2 or 6 is in the list.
            if (brukerkonfigurasjon.Parametere.RegelsettDato >= new DateTime(2017, 1, 1))
            {
                if (brukerkonfigurasjon.KjørejobbsekvensListe.Contains(2) || brukerkonfigurasjon.KjørejobbsekvensListe.Contains(6))
                {
                    if (!string.IsNullOrEmpty(brukerkonfigurasjon.Parametere.DefinisjonsdataForDRG))
                    {
                        defDRG = HentFilstiTilKomponent(brukerkonfigurasjon.Parametere.DefinisjonsdataForDRG);
                    }
                    else
                    {
                        throw new SYLAVELException("Mangler verdi for parameter 'DefinisjonsdataForDRG' i brukerkonfigurasjonen");
                    }
                }
            }

            // STG definitions depend only on steps 8, 11, 12 and 13, not on the rule set date.
            if (brukerkonfigurasjon.KjørejobbsekvensListe.Contains(8) || brukerkonfigurasjon.KjørejobbsekvensListe.Contains(11) || brukerkonfigurasjon.KjørejobbsekvensListe.Contains(12) || brukerkonfigurasjon.KjørejobbsekvensListe.Contains(13))
            {
                if (!string.IsNullOrEmpty(brukerkonfigurasjon.Parametere.DefinisjonsdataForSTG))
                {
                    defSTG = HentFilstiTilKomponent(brukerkonfigurasjon.Parametere.DefinisjonsdataForSTG);
                }
                else
                {
                    throw new SYLAVELException("Mangler verdi for parameter 'DefinisjonsdataForSTG' i brukerkonfigurasjonen");
                }
            }

            if (brukerkonfigurasjon.Parametere.RegelsettDato >= new DateTime(2020, 1, 1) && brukerkonfigurasjon.KjørejobbsekvensListe.Contains(33))
            {
                if (!string.IsNullOrEmpty(brukerkonfigurasjon.Parametere.DefinisjonsdataForTFG))
                {
                    defTFG = HentFilstiTilKomponent(brukerkonfigurasjon.Parametere.DefinisjonsdataForTFG);
                }
                else
                {
                    throw new SYLAVELException("Mangler verdi for parameter 'DefinisjonsdataForTFG' i brukerkonfigurasjonen");
                }                
            }

            // Called on every run. Any of the three paths can be empty when its steps are not in
            // the list.
            DRGKomponent.GenererDrgKomponentListe(defDRG, defSTG, defTFG);

            // --------------------------------------------------------------------------------------------
            // Sjekk konsistensen på tvers av DRGListen, STGListen og definisjonsdata for STG- og DRG-listen
            // --------------------------------------------------------------------------------------------
            if (brukerkonfigurasjon.Parametere.RegelsettDato >= new DateTime(2017, 1, 1))
            {
                // Runs after GenererDrgKomponentListe and only for rule set dates from 2017 on.
                // For earlier dates no cross-check is done.
                KonsistensSjekk.SjekkDefinisjonsdata(brukerkonfigurasjon);
            }
            // --------------------------------------------------------------------------------------------

            if (brukerkonfigurasjon.Parametere.RegelsettDato >= new DateTime(2020, 1, 1) && brukerkonfigurasjon.KjørejobbsekvensListe.Contains(31))
            {
                if (!string.IsNullOrEmpty(brukerkonfigurasjon.Parametere.EOCDefinisjonsdataForTjenesteforløp))
                {
                    defEOC = HentFilstiTilKomponent(brukerkonfigurasjon.Parametere.EOCDefinisjonsdataForTjenesteforløp);
                }
                else
                {
                    throw new SYLAVELException("Mangler verdi for parameter 'EOCDefinisjonsdataForTjenesteforløp' i brukerkonfigurasjonen");
                }
            }

            // Called even when defEOC is empty, that is, when step 31 is not selected or the rule
            // set date is before 2020.
            EOCKomponent.GenererEOCKomponentListe(defEOC);
        }

        // Henter filstien til komponenten ut i fra mappestruktur
        private string HentFilstiTilKomponent(string filnavn)
        {
            // Directory.GetFiles throws when this folder is null or does not exist. The
            // one-argument Initialiser relies on the configuration already holding a path.
            string folderPath = Brukerkonfigurasjon.KonfigurasjonsMappesti;

            // The file name is used as a search pattern and every subfolder is searched. Wildcards
            // in the parameter therefore match too.
            var komponentbaneListe = Directory.GetFiles(folderPath, filnavn, SearchOption.AllDirectories);

            if (komponentbaneListe.Length == 0)
            {
                throw new SYLAVELException("Finner ikke filen '" + filnavn + "' i mappen '" + folderPath + "'.");
            }

            // When several files match, the first entry GetFiles returns is used.
            return komponentbaneListe.First();
        }
    }
}
