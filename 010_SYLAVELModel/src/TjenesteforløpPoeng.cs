/*
 * Points for one Tjenesteforløp; each parameterless construction takes the next Id from its own
 * static counter starting at 1, which Tjenesteforløp.ResettId does not reset.
 */
namespace SYLAVEL.Model
{
    public class TjenesteforløpPoeng
    {
        static TjenesteforløpPoeng()
        {
            IdTeller = 1;
        }

        public TjenesteforløpPoeng()
        {
            Id = IdTeller++;
        }
        public long Id { get; set; }
        public decimal TFGBasisPoeng { get; set; }
        public decimal ISFPoeng { get; set; }
        public decimal ABFPoeng { get; set; }

        public decimal SumABFPoengDeltjenesterTotalt { get; set; }
        public decimal SumABFPoengDeltjenesterISF { get; set; }
        public bool ErTellendeISFTjenesteforløp { get; set; }
        private static long IdTeller { get; set; }
    }
}
