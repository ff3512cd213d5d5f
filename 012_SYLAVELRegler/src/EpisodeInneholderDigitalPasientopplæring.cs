/*
 * Flags each episode as containing digital patient education when any of its procedure codes or
 * contact tariff numbers appears among the configured exception codes whose type is "Digital
 * pasientopplæring". The code list is built once from the user configuration. Each episode's
 * result flag is then overwritten with true or false.
 */
using SYLAVEL.Logg;
using SYLAVEL.Modell;

namespace SYLAVEL.Regler;

public class EpisodeInneholderDigitalPasientopplæring : RegelBase, IRegelOpphold
{
    public EpisodeInneholderDigitalPasientopplæring()
    {
    }

    public EpisodeInneholderDigitalPasientopplæring(int sekvensNummer) : base(sekvensNummer)
    {
    }

    public Guid Id => new Guid("48A3F745-5F2F-4CEE-B5AF-F975A260FC7C");

    public string Beskrivelse => "Regel for evaluering av om en episode inneholder digital pasientopplæring.";

    public DateTime GyldigFraDato => new DateTime(2027, 1, 1);

    public DateTime GyldigTilDato => new DateTime(2099, 12, 31);

    public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon.Konfigurasjon konfigurasjon, ISylavelLogger logger)
    {
        // Matching on Unntakstype is exact string equality, so an empty list makes every episode
        // false.
        var koder = konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe
            .Where(kodeUnntak => kodeUnntak.Unntakstype == "Digital pasientopplæring")
            .Select(kodeUnntak => kodeUnntak.Kode)
            .ToList();

        // Loop gjennom episodene og evaluer prosedyrelisten
        foreach (var episode in episoder)
        {
            // A null Prosedyrer or a null Koder list counts as no match instead of throwing.
            var inneholderProsedyreDigitalPasientopplæring = episode.Prosedyrer?.Any(prosedyre =>
                prosedyre.Koder?.Any(kode => koder.Contains(kode.Verdi)) ?? false
            ) ?? false;

            var inneholderTakstDigitalPasientopplæring = episode.Kontakt?.Takster?.Any(takst =>
                koder.Contains(takst.Takstnummer)
            ) ?? false;

            // Assigned for every episode, so an earlier true is cleared when neither source
            // matches.
            episode.Resultat.InneholderDigitalPasientopplæring =
                inneholderProsedyreDigitalPasientopplæring || inneholderTakstDigitalPasientopplæring;
        }
    }
}
