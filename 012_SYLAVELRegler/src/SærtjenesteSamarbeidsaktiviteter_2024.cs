/*
 * Creates a new special service for each episode marked both valid for special-service creation
 * and a collaboration activity. This happens when one of the episode's procedure codes or fee
 * numbers matches an exception code of type "Samarbeidsaktiviteter" and the episode has a
 * discharge time. Stays with at least one department stay are first grouped by patient number, and
 * creation is suppressed when the patient has such a stay on the same track covering the episode's
 * discharge date. Each new special service is linked to its episode through an
 * EpisodeSærtjenesteKobling and appended to the særtjenester list passed in.
 */
namespace SYLAVEL.Regler
{
    using SYLAVEL.Logg;
    using SYLAVEL.Model;
    using SYLAVEL.Model.Konfigurasjon;

    using System.Collections.Generic;
    using System.Linq;

    public class SærtjenesteSamarbeidsaktiviteter_2024 : RegelBase, IRegelSærtjeneste
    {
        public System.Guid Id => new System.Guid("4E1058E4-E0A2-453E-8C15-87235D5B2ADF");
        public string Beskrivelse => "Regel for opprettelse av Særtjenester basert på samarbeidsaktiviteter";

        public System.DateTime GyldigFraDato => new System.DateTime(2024, 1, 1);
        public System.DateTime GyldigTilDato => new System.DateTime(2099, 12, 31);

        public SærtjenesteSamarbeidsaktiviteter_2024() : base() { }
        public SærtjenesteSamarbeidsaktiviteter_2024(int sekvensnummer) : base(sekvensnummer) { }

        public void Utfør(List<Episode> episoder, List<Særtjeneste> særtjenester, List<Opphold> opphold, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // Hent liste over unntak for gitt type
            var kodeUnntak = konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Where(x => x.Unntakstype == "Samarbeidsaktiviteter");

            // Only stays with department stays are collected. A patient whose stays all have zero
            // department stays therefore never blocks creation.
            Dictionary<string, List<Opphold>> oppholdPerPasient = new Dictionary<string, List<Opphold>>();

            foreach (var o in opphold)
            {
                if (o.AntallAvdelingsopphold > 0)
                {
                    if (!oppholdPerPasient.ContainsKey(o.Pasient.Nr))
                    {
                        oppholdPerPasient.Add(o.Pasient.Nr, new List<Opphold>() { o });
                    }
                    else
                    {
                        oppholdPerPasient[o.Pasient.Nr].Add(o);
                    }
                }
            }

            foreach (var episode in episoder)
            {
                if (episode.Resultat.ErGyldigForOpprettelseAvSærtjeneste && episode.Resultat.ErSamarbeidsaktivitet)
                {
                    // Samarbeidsaktiviteter gir særtjeneste kun når pasienten ikke er inneliggende
                    // på et identisk trinn på episodens utdato

                    // Sjekk om det finnes prosedyrer med unntakskode
                    bool fullførtSøknadStatus = false;
                    if (episode.Prosedyrer != null)
                    {
                        // A procedure matches when any of its codes equals an exception code
                        // exactly. The comparison is case-sensitive, unlike the code matching in
                        // the non-real-contact rule.
                        fullførtSøknadStatus = episode.Prosedyrer.Any(k => kodeUnntak.Any(u => k.Koder.Any(p => p.Verdi == u.Kode)));
                    }

                    // Sjekk takstkoder
                    bool takstkoderMatcher = false;
                    if (episode.Kontakt?.Takster != null)
                    {
                        // Fee numbers are compared to the same exception codes, so one exception
                        // list serves both procedure and fee triggers.
                        takstkoderMatcher = episode.Kontakt.Takster.Any(k => kodeUnntak.Any(u => k.Takstnummer == u.Kode));
                    }

                    // Hvis trigger på kode og nødvendig informasjon er tilstede
                    if (fullførtSøknadStatus || takstkoderMatcher)
                    {
                        // Episodes without a discharge time are skipped, because the overlap test
                        // below needs the discharge date.
                        if (episode.UtDatoTid != null)
                        {
                            // Opprett kun særtjeneste dersom pasienten ikke er i opphold med identisk trinn (ABF eller PHV/TSB)
                            if (!(oppholdPerPasient.ContainsKey(episode.Pasient.Nr) &&
                                ((!episode.Resultat.ErPHVEllerTSB && oppholdPerPasient[episode.Pasient.Nr].Any(o => o.UtDatoTid is not null && episode.UtDatoTid.Value.Date >= o.InnDatoTid.Date && episode.UtDatoTid.Value.Date <= o.UtDatoTid.Value.Date && o.FørsteUtskrivningsklartidspunkt == null && !o.ErPHVEllerTSB))
                                || (episode.Resultat.ErPHVEllerTSB && oppholdPerPasient[episode.Pasient.Nr].Any(o => o.UtDatoTid is not null && episode.UtDatoTid.Value.Date >= o.InnDatoTid.Date && episode.UtDatoTid.Value.Date <= o.UtDatoTid.Value.Date && o.ErPHVEllerTSB)))))
                            {

                                var særtjeneste = new Særtjeneste()
                                {
                                    Pasient = episode.Pasient,
                                    STG = new STG()
                                };

                                // The link copies whatever Id the special service has right after
                                // construction, so that Id ties the link to the special service.
                                var episodeKobling = new EpisodeSærtjenesteKobling()
                                {
                                    Episode = episode,
                                    Særtjenestetype = (int)Enums.SærtjenesteType.Samarbeidsaktiviteter,
                                    Særtjeneste_Id = særtjeneste.Id,
                                };

                                // An episode may arrive without a link list, so the list is
                                // created on first use before the link is added.
                                if (episode.EpisodeSærtjenesteKoblinger is null)
                                {
                                    episode.EpisodeSærtjenesteKoblinger = new List<EpisodeSærtjenesteKobling>();
                                }

                                episode.EpisodeSærtjenesteKoblinger.Add(episodeKobling);

                                særtjenester.Add(særtjeneste);
                            }
                        }
                    }

                }
            }
        }
    }
}
