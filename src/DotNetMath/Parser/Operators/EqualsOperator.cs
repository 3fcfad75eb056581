/*
 * Tests two operands for equality and returns 1 or 0; unlike the numeric-only comparisons, it also
 * accepts strings.
 */
using System;

namespace DotNetMath.Parser.Operators
{
    internal class EqualsOperator : IOperator, IMathExpression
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
            get { return "=="; }
        }

        public Double Evaluate(MathContext context, params IValueExpression[] p)
        {
            IValueExpression[] pVals = context.BindWithStringSupport(p);

            // Strings use C# ordinal, case-sensitive equality, so "a" == "A" gives 0.
            if ((pVals[0] is StringConstantExpression) && (pVals[1] is StringConstantExpression))
            {
                String v0 = (pVals[0] as StringConstantExpression).Value;
                String v1 = (pVals[1] as StringConstantExpression).Value;

                return v0 == v1 ? 1 : 0;
            }
            else if ((pVals[0] is ConstantExpression) && (pVals[1] is ConstantExpression))
            {
                Double v0 = (pVals[0] as ConstantExpression).Value;
                Double v1 = (pVals[1] as ConstantExpression).Value;

                // This is an exact double comparison, so 0.1 + 0.2 does not equal 0.3.
                return v0 == v1 ? 1 : 0;
            }
            else
            {
                // Comparing a string with a number is not an error; the pair simply counts as
                // unequal.
                return 0;
            }
        }
    }
}
