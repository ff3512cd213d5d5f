/*
 * The exception type the library throws for configuration errors and for failed jobs.
 */
using System;

namespace SYLAVEL
{
    [Serializable]
    public class SYLAVELException : Exception
    {
        public SYLAVELException()
        {
        }

        public SYLAVELException(string melding)
            : base(melding)
        {
        }

        public SYLAVELException(string melding, Exception ex)
            : base(melding, ex)
        {
        }
    }
}
