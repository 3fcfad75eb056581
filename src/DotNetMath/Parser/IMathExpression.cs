/*
 * Declares no members; IValueExpression extends it as a common base type.
 */
namespace DotNetMath.Parser
{
    interface IMathExpression
    {
    }
}
