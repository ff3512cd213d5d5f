/*
 * One log entry: when, level, message and a separate error text.
 */
using System;

namespace SYLAVEL.Model
{
    public class Logg
    {
        public long Id { get; set; }
        public DateTime Dato { get; set; }
        public string Nivå { get; set; }
        public string Melding { get; set; }
        public string Feilmelding { get; set; }
    }
}
