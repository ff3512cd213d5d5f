/*
 * Holds two codes, D and M, both starting as empty strings.
 */
using System.Collections.Generic;

namespace SYLAVEL.Model
{
    public class Kodepar
    {
        public Kodepar()
        {
            D = "";
            M = "";
        }
        public string D { get; set; }
        public string M { get; set; }

        /// <summary>
        /// Always returns two items, D first, keeping empty values.
        /// </summary>
        public List<string> ToList()
        {
            return new List<string>
            {
                D,
                M
            };
        }
    }
}
