/*
 * Unary degree sign that converts its single operand from degrees to radians, so 180° gives π and
 * 90° gives about 1.5708.
 */
using System;

namespace DotNetMath.Parser.Operators
{
    internal class DegreeOperator : IOperator, IMathExpression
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
            get { return "°"; }
        }

        public Double Evaluate(MathContext context, params IValueExpression[] p)
        {
            // The operand is bound to a number first, so a variable holding 45 yields π/4.
            Double[] pVals = context.Bind(p);

            return (pVals[0] * (Math.PI / 180));
        }

        public override String ToString()
        {
            return "°";
        }
    }
}
