/*
 * Holds the point totals for one service pathway and gives each new instance the next number from
 * a shared static counter.
 */
namespace SYLAVEL.Modell;

public class TjenesteforløpPoeng
{
    /// <summary>
    /// Each new instance takes the counter's value and then increments it. The static constructor
    /// sets the counter to 1, so the first three instances get Id 1, 2 and 3.
    /// </summary>
    public long Id { get; set; } = IdTeller++;
    public decimal TFGBasisPoeng { get; set; }
    public decimal ISFPoeng { get; set; }
    public decimal ABFPoeng { get; set; }
    public decimal SumABFPoengDeltjenesterTotalt { get; set; }
    public decimal SumABFPoengDeltjenesterISF { get; set; }
    public bool ErTellendeISFTjenesteforløp { get; set; }

    private static long IdTeller { get; set; }

    static TjenesteforløpPoeng()
    {
        IdTeller = 1;
    }
}
