/*
 * Wraps a user configuration so it can be passed around as one object.
 */
namespace SYLAVEL.Model.Konfigurasjon
{
    public class Konfigurasjon
    {
        public Brukerkonfigurasjon Brukerkonfigurasjon { get; set; }

        public Konfigurasjon(Brukerkonfigurasjon brukerkonfigurasjon)
        {
            Brukerkonfigurasjon = brukerkonfigurasjon;
        }
    }
}
