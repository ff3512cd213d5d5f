/*
 * Holds a code together with its exception type. The private setters fix both values once a
 * constructor has run.
 */
namespace SYLAVEL.Model.Konfigurasjon
{
    public class KodeUnntak
    {
        public long Id { get; set; }
        public string Kode { get; private set; }
        public string Unntakstype { get; private set; }
        public KodeUnntak() { }
        public KodeUnntak(string kode, string unntakstype)
        {
            Kode = kode;
            Unntakstype = unntakstype;
        }
        /// <summary>
        /// Takes the first two semicolon fields and ignores any further fields.
        /// </summary>
        public KodeUnntak(string rad)
        {
            var data = rad.Split(';');
            Kode = data[0];
            Unntakstype = data[1];
        }

    }
}
