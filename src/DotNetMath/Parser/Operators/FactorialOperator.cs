/*
 * Unary factorial: Evaluate binds its one operand and drops the fraction with Math.Floor, then
 * multiplies down recursively, so 4.7! gives 4*3*2*1 = 24.
 */
using System;

namespace DotNetMath.Parser.Operators
{
    internal class FactorialOperator : IOperator, IMathExpression
    {
        public Int32 ParameterCount
        {
            get { return 1; }
        }

        public OperatorAssociation OperatorAssociation
        {
            get { return OperatorAssociation.Right; }
        }

        public String Symbol
        {
            get { return "!"; }
        }

        public Double Evaluate(MathContext context, params IValueExpression[] p)
        {
            Double[] pVals = context.Bind(p);

            Double v = Math.Floor(pVals[0]);

            if (Double.IsNaN(v))
                return Double.NaN;

            // 171! and above are beyond the range of a Double
            if (v > 170)
                return Double.PositiveInfinity;

            return Fact(v);
        }

        /// <summary>
        /// Returns 1 for any value of 1 or less, so 0!, 1! and every negative input such as (-3)!
        /// give 1; the 170 cap in Evaluate keeps the recursion at most 170 calls deep.
        /// </summary>
        private Double Fact(Double val)
        {
            if (val <= 1)
                return 1;

            return val * Fact(val - 1);
        }

        public override String ToString()
        {
            return "!";
        }
    }
}
