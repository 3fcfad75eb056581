/*
 * Stateless marker expression that prints as a closing parenthesis.
 */
namespace DotNetMath.Parser
{
    internal class CloseBracketExpression : IMathExpression
    {
        public override string ToString()
        {
            return ")";
        }
    }
}
