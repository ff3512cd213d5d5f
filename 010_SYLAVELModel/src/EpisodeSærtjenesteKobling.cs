/*
 * Links an episode to a special service by id and type, optionally with an H-prescription
 * settlement record.
 */
namespace SYLAVEL.Model
{
    public class EpisodeSærtjenesteKobling
    {
        public long Særtjeneste_Id { get; set; }
        public int Særtjenestetype { get; set; }

        public virtual Episode Episode { get; set; }
        public virtual HReseptOppgjørsdata HReseptOppgjørsdata { get; set; }
        public EpisodeSærtjenesteKobling()
        {
        }
    }
}
