/*
 * Token array already in postfix order, produced by RPNConverter and accepted directly by the
 * solvers.
 */
namespace DotNetMath.Parser.Solvers
{
    public class CompiledMathExpression : ParsedMathExpression
    {
        internal CompiledMathExpression(IMathExpression[] expressionList)
            : base(expressionList)
        {
        }
    }
}
