/*
 * Creates a Særtjeneste for each episode whose result is valid for særtjeneste creation, contains
 * digital patient education and is indirect health care. Each one is linked back to its episode
 * through an EpisodeSærtjenesteKobling of type DigitalPasientopplæring. The education flag is the
 * one EpisodeInneholderDigitalPasientopplæring writes, so that rule has to run first for this one
 * to find anything.
 */
using SYLAVEL.Logg;
using SYLAVEL.Modell;

namespace SYLAVEL.Regler;

public class SærtjenesteOpprettelseFraDigitalPasientopplæring : RegelBase, IRegelSærtjeneste
{
    public SærtjenesteOpprettelseFraDigitalPasientopplæring()
    {
    }

    public SærtjenesteOpprettelseFraDigitalPasientopplæring(int sekvensNummer) : base(sekvensNummer)
    {
    }

    public Guid Id => new Guid("2207b0a0-4113-43ff-b84e-d9a4eb95f4b5");

    public string Beskrivelse => "Regel for opprettelse av Særtjenester basert på digital pasientopplæring";

    public DateTime GyldigFraDato => new DateTime(2027, 1, 1);

    public DateTime GyldigTilDato => new DateTime(2099, 12, 31);

    /// <summary>
    /// Results go out by appending to the caller's særtjenester list and to each episode's link
    /// list; nothing is returned.
    /// </summary>
    public void Utfør(
                List<Episode> episoder,
                List<Særtjeneste> særtjenester,
                List<Opphold> oppholdListe,
                Konfigurasjon.Konfigurasjon konfigurasjon,
                ISylavelLogger logger)
    {
        // Nothing checks for existing links, so running this twice on the same episodes gives each
        // qualifying one a second særtjeneste and link.
        foreach (var episode in episoder)
        {
            // Hent for å forenkle
            var resultat = episode.Resultat;

            // Sjekk om alle parametre er oppfylt
            if (resultat.ErGyldigForOpprettelseAvSærtjeneste &&
                resultat.InneholderDigitalPasientopplæring &&
                resultat.ErIndirekteHelsehjelp)
            {
                // Opprett ny Særtjeneste
                var særtjeneste = new Særtjeneste
                {
                    Pasient = episode.Pasient,
                    STG = new Konfigurasjon.STG()
                };

                // Relasjon til episode
                var episodeSærtjenesteKobling = new EpisodeSærtjenesteKobling()
                {
                    Episode = episode,
                    Særtjenestetype = Særtjenestetype.DigitalPasientopplæring,
                    Særtjeneste_Id = særtjeneste.Id
                };
                // An episode with no earlier links may have a null list, so it is created on first
                // use.
                episode.EpisodeSærtjenesteKoblinger ??= [];
                episode.EpisodeSærtjenesteKoblinger.Add(episodeSærtjenesteKobling);

                // Legg til i listen
                særtjenester.Add(særtjeneste);
            }
        }
    }
}
