/*
 * Operand naming a string variable; ToString puts $ before the stored name, so the name s prints
 * as $s.
 */
using System;

namespace DotNetMath.Parser
{
    internal class StringVariableExpression : IValueExpression, IMathExpression
    {
        private readonly String name;

        internal StringVariableExpression(String name)
        {
            this.name = name;
        }

        internal String Name
        {
            get { return this.name; }
        }

        public override String ToString()
        {
            return "$" + name;
        }
    }
}
