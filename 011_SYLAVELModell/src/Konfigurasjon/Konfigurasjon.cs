/*
 * Wraps the given Brukerkonfigurasjon so it can be handed around as one configuration object.
 */
namespace SYLAVEL.Modell.Konfigurasjon;

public class Konfigurasjon
{
    public Brukerkonfigurasjon Brukerkonfigurasjon { get; set; }

    public Konfigurasjon(Brukerkonfigurasjon brukerkonfigurasjon)
    {
        Brukerkonfigurasjon = brukerkonfigurasjon;
    }
}
