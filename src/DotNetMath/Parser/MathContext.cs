/*
 * Base for a store of named values that expressions are resolved against. Subclasses supply
 * numeric variable storage, and the string variable methods throw InvalidOperationException unless
 * they are overridden. Bind turns value expressions into plain doubles for number-only operations.
 * BindWithStringSupport returns expressions instead, swapping each variable for a constant that
 * holds its current value.
 */
using System;

namespace DotNetMath.Parser
{
    public abstract class MathContext
    {
        public abstract void SetVariable(string name, double value);
        public abstract void ClearAllVariables();
        public abstract double GetValue(string name);
        public abstract void ClearVariable(string name);
        public virtual void SetStringVariable(string name, string value)
        {
            throw new InvalidOperationException("String variables are not supported by this MathContext.");
        }

        public virtual string GetStringValue(string name)
        {
            throw new InvalidOperationException("String variables are not supported by this MathContext.");
        }

        internal double[] Bind(IValueExpression[] expressions)
        {
            double[] ret = new double[expressions.Length];
            for(int i=0; i<ret.Length; i++)
            {
                // A constant gives its stored number and a numeric variable is looked up by name
                // through GetValue; any other expression type ends in a BindException.
                if (expressions[i] is ConstantExpression)
                {
                    ret[i] = (expressions[i] as ConstantExpression).Value;
                }
                else if (expressions[i] is VariableExpression)
                {
                    ret[i] = GetValue((expressions[i] as VariableExpression).Name);
                }
                else
                {
                    throw new Exceptions.BindException("String value types are not supported by this operation.");
                }
            }
            return ret;
        }

        /// <summary>
        /// Values are resolved at call time, so later SetVariable calls don't change the returned
        /// array. An element that matches none of the four types is left null in the result.
        /// </summary>
        internal IValueExpression[] BindWithStringSupport(IValueExpression[] expressions)
        {
            IValueExpression[] ret = new IValueExpression[expressions.Length];
            for (int i = 0; i < ret.Length; i++)
            {
                if (expressions[i] is ConstantExpression)
                {
                    ret[i] = expressions[i];
                }
                else if (expressions[i] is VariableExpression)
                {
                    ret[i] = new ConstantExpression(GetValue((expressions[i] as VariableExpression).Name));
                }
                else if(expressions[i] is StringConstantExpression)
                {
                    ret[i] = expressions[i];
                }
                else if(expressions[i] is StringVariableExpression)
                {
                    // String variables go through GetStringValue, which throws
                    // InvalidOperationException in this base class unless a subclass overrides it.
                    ret[i] = new StringConstantExpression(GetStringValue((expressions[i] as StringVariableExpression).Name));
                }
            }
            return ret;
        }
    }
}
