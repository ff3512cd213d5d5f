/*
 * Records a code and its exception type, set through a constructor or from a semicolon-separated
 * row. The setters are private.
 */
namespace SYLAVEL.Modell.Konfigurasjon;

public class KodeUnntak
{
    public long Id { get; set; }
    public string Kode { get; private set; }
    public string Unntakstype { get; private set; }

    public KodeUnntak()
    {
    }

    public KodeUnntak(string kode, string unntakstype)
    {
        Kode = kode;
        Unntakstype = unntakstype;
    }

    /// <summary>
    /// Only the first two columns are read, and any extra columns are ignored.
    /// </summary>
    public KodeUnntak(string rad)
    {
        var data = rad.Split(';');
        Kode = data[0];
        Unntakstype = data[1];
    }
}
