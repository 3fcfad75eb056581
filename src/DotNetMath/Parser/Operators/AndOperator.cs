/*
 * Logical AND over numbers, where any nonzero value counts as true and the result is 1 or 0: 2 &&
 * -3 gives 1, and 2 && 0 gives 0.
 */
using System;

namespace DotNetMath.Parser.Operators
{
    internal class AndOperator : IOperator, IMathExpression
    {
        public Int32 ParameterCount
        {
            get { return 2; }
        }

        public OperatorAssociation OperatorAssociation
        {
            get { return OperatorAssociation.Left; }
        }

        public String Symbol
        {
            get { return "&&"; }
        }

        public Double Evaluate(MathContext context, params IValueExpression[] parameters)
        {
            // Both operands are bound to numbers before the test, so the right side is never
            // skipped.
            Double[] bindVals = context.Bind(parameters);
            Boolean p0 = bindVals[0] != 0;
            Boolean p1 = bindVals[1] != 0;

            return p0 && p1 ? 1 : 0;
        }

        public override String ToString()
        {
            return "&&";
        }
    }
}
