/*
 * Constant operand fixed to Math.PI that prints as the symbol π.
 */
using System;

namespace DotNetMath.Parser
{
    internal class PIConstantExpression : ConstantExpression
    {
        internal PIConstantExpression()
            : base(Math.PI)
        { }

        public override string ToString()
        {
            return "π";
        }
    }
}
