/*
 * Exception holding an expression string, which Message formats into the ERROR_EXPRESSION_PARSE
 * resource each time it is read.
 */
using System;

using DotNetMath.Properties;

namespace DotNetMath.Parser.Exceptions
{
    public class MathParseException : Exception
    {
        string expression;
        internal MathParseException(string expression)
        {
            this.expression = expression;
        }

        public override string Message
        {
            get
            {
                return string.Format(Resources.ERROR_EXPRESSION_PARSE, this.expression);
            }
        }
    }
}
