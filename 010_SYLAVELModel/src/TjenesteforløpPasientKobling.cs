/*
 * Ties a patient to a stay and a special service with accumulated point sums; NotMapped keeps it
 * out of Entity Framework mapping.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace SYLAVEL.Model
{
    [NotMapped]
    public class TjenesteforløpPasientKobling
    {
        public Pasient Pasient { get; set; }
        public Opphold Opphold { get; set; }
        public Særtjeneste Særtjeneste { get; set; }
        public decimal AkkumulertOppholdPoengsum { get; set; }
        public decimal AkkumulertSærtjenestePoengsum { get; set; }
    }
}
