/*
 * Comma token between function arguments; RPNConverter consumes it and never emits it.
 */
using System;

namespace DotNetMath.Parser
{
    internal class SeparatorExpression : IMathExpression
    {
        public override String ToString()
        {
            return ",";
        }
    }
}
