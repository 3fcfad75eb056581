/*
 * Contract for an operator token; its symbol, operand count and grouping direction guide RPN
 * conversion, and Evaluate computes the number.
 */
using System;

namespace DotNetMath.Parser
{
    interface IOperator : IMathExpression
    {
        Int32 ParameterCount { get; }
        OperatorAssociation OperatorAssociation { get; }
        String Symbol { get; }
        Double Evaluate(MathContext context, params IValueExpression[] parameters);
    }
}
