/*
 * Numeric greater-than test that returns 1 or 0; both operands are bound to numbers and arrive in
 * source order, and any comparison with NaN gives 0.
 */
using System;

namespace DotNetMath.Parser.Operators
{
    internal class GreaterThanOperator : IOperator, IMathExpression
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
            get { return ">"; }
        }

        public Double Evaluate(MathContext context, params IValueExpression[] p)
        {
            Double[] pVals = context.Bind(p);

            return (pVals[0] > pVals[1] ? 1 : 0);
        }
    }
}
