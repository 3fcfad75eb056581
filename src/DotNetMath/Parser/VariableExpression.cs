/*
 * Operand naming a numeric variable and holding only the name; its value is looked up in the
 * MathContext when an operator binds it, or when it is the solver's final result.
 */
using System;
using DotNetMath.Parser.Operators;

namespace DotNetMath.Parser
{
    internal class VariableExpression : IValueExpression, IMathExpression
    {
        private readonly String name;

        internal String Name
        {
            get { return this.name; }
        }

        internal VariableExpression(String name)
        {
            this.name = name;
        }

        public override String ToString()
        {
            return this.name;
        }
    }
}
