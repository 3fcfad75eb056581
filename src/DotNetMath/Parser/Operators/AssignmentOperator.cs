using System;

namespace DotNetMath.Parser.Operators
{
    internal class AssignmentOperator : IOperator, IMathExpression
    {
        public Int32 ParameterCount
        {
            get { return 2; }
        }

        public OperatorAssociation OperatorAssociation
        {
            get { return OperatorAssociation.Right; }
        }

        public String Symbol
        {
            get { return "="; }
        }

        public Double Evaluate(MathContext context, params IValueExpression[] parameters)
        {
            // Assignment operator works differently to all other operators.
            // Instead of the operands being of the same type, here, they can differ.
            // Operand1 must always be a variable (either numeric or string). Operand2 can either be numeric or a string.
            // This means that the assignment operator has to return a value even if it's being used
            // to assign a string value to a string variable (in order to be assigned by the context as a numeric variable.
            // If this is the case, the operator should return 0.

            VariableExpression numV = parameters[0] as VariableExpression;
            StringVariableExpression strV = parameters[0] as StringVariableExpression;

            IValueExpression[] p = context.BindWithStringSupport(new IValueExpression[] { parameters[1] });

            StringConstantExpression strC = p[0] as StringConstantExpression;
            ConstantExpression numC = p[0] as ConstantExpression;

            if (strV != null)
            {
                if (strC != null)
                {
                    context.SetStringVariable(strV.Name, strC.Value);
                    return 0;
                }
                else
                {
                    context.SetStringVariable(strV.Name, numC.Value.ToString());
                    return numC.Value;
                }
            }
            else if (numV != null)
            {
                if (numC != null)
                {
                    context.SetVariable(numV.Name, numC.Value);

                    return numC.Value;
                }
                else
                {
                    throw new ArgumentException("A string value cannot be assigned to a numeric variable.");
                }
            }
            else
            {
                throw new ArgumentException("The first parameter in an assignment operator must be a variable.");
            }
        }

        public override String ToString()
        {
            return Symbol;
        }
    }
}
