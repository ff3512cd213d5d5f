/*
 * Gives Opphold and Særtjeneste Ids from one shared static counter starting at 1, so an Opphold
 * and a Særtjeneste created in turn get 1 and 2.
 */
namespace SYLAVEL.Model
{
    public class OppholdSærtjenesteBase
    {
        static OppholdSærtjenesteBase()
        {
            IdTeller = 1;
        }

        public OppholdSærtjenesteBase()
        {
            Id = IdTeller++;
        }

        public long Id { get; set; }

        private static long IdTeller { get; set; }
    }
}
