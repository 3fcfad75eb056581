/*
 * Exception for conversion and solving failures; it keeps its own message field and overrides
 * Message to return it.
 */
using System;

namespace DotNetMath.Parser.Solvers
{
    public class SolverException : Exception
    {
        private String message;

        internal SolverException(String message)
        {
            this.message = message;
        }

        public override String Message
        {
            get { return message; }
        }
    }
}
