/*
 * Grouping direction of an operator, which RPNConverter reads to decide when stacked operators are
 * popped.
 */
namespace DotNetMath.Parser
{
    enum OperatorAssociation
    {
        Left,
        Right
    }
}
