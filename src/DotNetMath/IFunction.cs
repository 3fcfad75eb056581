/*
 * Contract for a named function token that takes a fixed number of arguments and computes a number
 * from them.
 */
using System;
using DotNetMath.Parser;

namespace DotNetMath.Parser
{
    interface IFunction : IMathExpression
    {
        String Name { get; }
        Int32 ParameterCount { get; }

        Double Evaluate(MathContext context, params IValueExpression[] parameters);
    }
}
