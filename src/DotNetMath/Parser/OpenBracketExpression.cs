/*
 * Stateless marker expression that prints as an opening parenthesis.
 */
namespace DotNetMath.Parser
{
    internal class OpenBracketExpression : IMathExpression
    {
        public override string ToString()
        {
            return "(";
        }
    }
}
