/*
 * Immutable string literal used as a value operand; ToString wraps it in double quotes, so abc
 * prints as "abc".
 */
using System;

namespace DotNetMath.Parser
{
    internal class StringConstantExpression : IValueExpression, IMathExpression
    {
        private readonly String value;

        internal String Value
        {
            get { return value; }
        }

        internal StringConstantExpression(String value)
        {
            this.value = value;
        }

        public override String ToString()
        {
            return String.Format("\"{0}\"", value);
        }
    }
}
