/*
 * Holds only a numeric identity for a department stay record.
 */
namespace SYLAVEL.Model
{
    public class Avdelingsopphold
    {
        public long Id { get; set; }
    }
}
