/*
 * Numeric constant fixed at construction; MathContext binding reads its Value directly without any
 * lookup.
 */
namespace DotNetMath.Parser
{
    internal class ConstantExpression : IValueExpression
    {
        readonly double value;

        internal virtual double Value
        {
            get
            {
                return value;
            }
        }

        internal ConstantExpression(double value)
        {
            this.value = value;
        }

        public override string ToString()
        {
            // Formats with the current culture, so the decimal separator depends on the locale.
            return value.ToString();
        }
    }
}
