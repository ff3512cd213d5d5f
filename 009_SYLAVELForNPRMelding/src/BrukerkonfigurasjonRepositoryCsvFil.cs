/*
 * Builds a Brukerkonfigurasjon by reading a set of named configuration files from one folder, one
 * private loader per file, each opening a fresh FilAksess on the same path. Most loaders treat the
 * file as a header row followed by data rows and turn each data row into one model object, while
 * Parametere receives every line. Once the object is built, the comma-separated job sequence in
 * Parametere is turned into a list of integers, so Parametere must be loaded before that step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.ForNPRMelding
{
    public class BrukerkonfigurasjonRepositoryCsvFil
    {
        /// <summary>
        /// Every part is loaded eagerly from the same folder, and nothing here catches exceptions,
        /// so a failure in any loader propagates and no partial configuration is returned.
        /// </summary>
        public Brukerkonfigurasjon LastBrukerkonfigurasjon(string konfigurasjonsMappesti)
        {
            var brukerkonfigurasjon = new Brukerkonfigurasjon
            {
                Parametere = LastParametere(konfigurasjonsMappesti),
                DRGListe = LastDRGListe(konfigurasjonsMappesti),
                STGListe = LastSTGGListe(konfigurasjonsMappesti),
                TFGListe = LastTFGListe(konfigurasjonsMappesti),
                EpisodeseleksjonVilkårListe = LastEpisodeseleksjon(konfigurasjonsMappesti),
                HelsepersonellOgDRGKombinasjonerListe = LagHelsepersonellOgDRGKombinasjonerListe(konfigurasjonsMappesti),
				EnhetOgDRGKombinasjoner = LagEnhetOgDRGKombinasjoner(konfigurasjonsMappesti),
				KodeUnntaksListe = LagKodeUnntaksListe(konfigurasjonsMappesti),
                KommuneListe = new KommuneRepository().HentKommuneListe(konfigurasjonsMappesti),
            };
            
            // Example: a Kjørejobbsekvens of "1,3,2" becomes [1, 3, 2], keeping the order in the
            // file; an entry that is not a whole number makes Convert.ToInt32 throw a
            // FormatException.
            brukerkonfigurasjon.KjørejobbsekvensListe = brukerkonfigurasjon.Parametere.Kjørejobbsekvens.Split(',').ToList().ConvertAll(Convert.ToInt32);

            return brukerkonfigurasjon;
        }

        private List<HelsepersonellOgDRGKombinasjoner> LagHelsepersonellOgDRGKombinasjonerListe(string systemKonfigurasjonsMappesti)
        {
            var filaksess = new FilAksess(systemKonfigurasjonsMappesti);
            string[] innholdFraFil = filaksess.LesKonfigurasjonsFil("SYLAVEL_HelsepersonellOgDRGKombinasjoner");
            // Skip(1) drops the header row, and each remaining line becomes one object through its
            // row-parsing constructor, in file order; a file holding only a header gives an empty
            // list.
            return innholdFraFil.Skip(1).Select(rad => new HelsepersonellOgDRGKombinasjoner(rad)).ToList();
        }

		private List<EnhetOgDRGKombinasjoner> LagEnhetOgDRGKombinasjoner(string konfigurasjonsMappesti)
		{
			var filaksess = new FilAksess(konfigurasjonsMappesti);
			string[] innholdFraFil = filaksess.LesKonfigurasjonsFil("SYLAVEL_EnhetOgDRGKombinasjoner");
			return innholdFraFil.Skip(1).Select(rad => new EnhetOgDRGKombinasjoner(rad)).ToList();

		}

		private List<KodeUnntak> LagKodeUnntaksListe(string konfigurasjonsMappesti)
		{
			var filaksess = new FilAksess(konfigurasjonsMappesti);
			string[] innholdFraFil = filaksess.LesKonfigurasjonsFil("SYLAVEL_Kodeunntaksliste");
			return innholdFraFil.Skip(1).Select(rad => new KodeUnntak(rad)).ToList();

		}

		private List<EpisodeseleksjonVilkår> LastEpisodeseleksjon(string konfigurasjonsMappesti)
        {
            var filaksess = new FilAksess(konfigurasjonsMappesti);
            string[] innholdFraFil = filaksess.LesKonfigurasjonsFil("SYLAVEL_Episodeseleksjon");
            return innholdFraFil.Skip(1).Select(rad => new EpisodeseleksjonVilkår(rad)).ToList();
        }

        private List<Model.Konfigurasjon.DRG> LastDRGListe(string konfigurasjonsMappesti)
        {
            var filaksess = new FilAksess(konfigurasjonsMappesti);
            string[] innholdFraFil = filaksess.LesKonfigurasjonsFil("SYLAVEL_DRGListe");
            return innholdFraFil.Skip(1).Select(rad => new Model.Konfigurasjon.DRG(rad)).ToList();
        }

        private List<STG> LastSTGGListe(string konfigurasjonsMappesti)
        {
            var filaksess = new FilAksess(konfigurasjonsMappesti);
            string[] innholdFraFil = filaksess.LesKonfigurasjonsFil("SYLAVEL_STGListe");
            return innholdFraFil.Skip(1).Select(rad => new STG(rad)).ToList();
        }

        private List<TFG> LastTFGListe(string konfigurasjonsMappesti)
        {
            var filaksess = new FilAksess(konfigurasjonsMappesti);
            string[] innholdFraFil = filaksess.LesKonfigurasjonsFil("SYLAVEL_TFGListe");
            return innholdFraFil.Skip(1).Select(rad => new TFG(rad)).ToList();
        }

        private Parametere LastParametere(string konfigurasjonsMappesti)
        {
            var filaksess = new FilAksess(konfigurasjonsMappesti);
            string[] innholdFraFil = filaksess.LesKonfigurasjonsFil("SYLAVEL_Parametere");
            // Unlike the list loaders, this passes on the whole file including its first line, so
            // Parametere does its own parsing of the header and values.
            return new Parametere(innholdFraFil);
        }
    }
}
