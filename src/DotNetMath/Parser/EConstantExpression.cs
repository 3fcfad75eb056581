namespace DotNetMath.Parser
{
    internal class EConstantExpression : ConstantExpression
    {
        internal EConstantExpression()
            : base(2.718281828459045)
        {

        }

        public override string ToString()
        {
            return "e";
        }
    }
}
