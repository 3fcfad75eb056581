/*
 * A constant holding Math.E that prints as "e" rather than as its digits.
 */
namespace DotNetMath.Parser
{
    internal class EConstantExpression : ConstantExpression
    {
        internal EConstantExpression()
            : base(System.Math.E)
        {

        }

        public override string ToString()
        {
            return "e";
        }
    }
}
