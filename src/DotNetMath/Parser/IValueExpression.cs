/*
 * Adds no members to IMathExpression, so it serves only as a marker.
 */
namespace DotNetMath.Parser
{
    interface IValueExpression : IMathExpression
    {
    }
}
