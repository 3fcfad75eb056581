/*
 * Evaluates a postfix token list with a value stack. Value tokens are pushed unchanged, and each
 * function or operator pops its fixed number of operands, evaluates them against the MathContext
 * and pushes the result as a ConstantExpression. The value left on top is the answer. Any
 * exception raised along the way reaches the caller as SolverException.
 */
using System;
using System.Collections.Generic;
using DotNetMath.Properties;

namespace DotNetMath.Parser.Solvers
{
    internal static class RPNSolver
    {
        internal static Double Solve(CompiledMathExpression expression)
        {
            // Without a context, a new DefaultMathContext is made for this call.
            return Solve(expression, new DefaultMathContext());
        }

        internal static Double Solve(CompiledMathExpression expression, MathContext context)
        {
            try
            {
                Stack<IValueExpression> stack = new Stack<IValueExpression>();

                foreach (IMathExpression me in expression.ExpressionList)
                {
                    // Variables are pushed unresolved; operators and functions look up their
                    // values through the context when binding.
                    if (me is IValueExpression)
                    {
                        stack.Push(me as IValueExpression);
                    }
                    else if (me is IFunction)
                    {
                        IFunction f = me as IFunction;

                        if (stack.Count < f.ParameterCount)
                            throw new SolverException(String.Format(Resources.ERROR_FUNCTION_ARGS_COUNT, f.Name, f.ParameterCount, stack.Count));

                        List<IValueExpression> args = new List<IValueExpression>(f.ParameterCount);

                        // Popping returns operands last-first, so each one is inserted at the
                        // front to restore source order: for 5 2 >, the pops give 2 then 5, and
                        // args become [5, 2].
                        for (Int32 i = 0; i < f.ParameterCount; i++)
                            args.Insert(0, stack.Pop());

                        stack.Push(new ConstantExpression(f.Evaluate(context, args.ToArray())));
                    }
                    else if (me is IOperator)
                    {
                        IOperator op = me as IOperator;

                        if (stack.Count < op.ParameterCount)
                            throw new SolverException(String.Format(Resources.ERROR_OPERATOR_ARGS_COUNT, op.Symbol, op.ParameterCount, stack.Count));

                        List<IValueExpression> args = new List<IValueExpression>(op.ParameterCount);

                        for (Int32 i = 0; i < op.ParameterCount; i++)
                            args.Insert(0, stack.Pop());

                        stack.Push(new ConstantExpression(op.Evaluate(context, args.ToArray())));
                    }
                }

                if (stack.Count < 1)
                    throw new SolverException(Resources.ERROR_RPN_SOLUTION);

                // Only the top item is read; anything left below it is ignored.
                IValueExpression result = stack.Pop();

                // A lone variable as the whole expression is resolved here, but a string value as
                // the final result is rejected.
                if (result is ConstantExpression)
                    return (result as ConstantExpression).Value;
                else if (result is VariableExpression)
                    return context.GetValue((result as VariableExpression).Name);
                else
                    throw new SolverException(Resources.ERROR_RPN_SOLUTION);
            }
            catch (SolverException e)
            {
                // An existing SolverException is passed on as is rather than wrapped again.
                throw e;
            }
            catch (Exception e)
            {
                // Any other exception becomes a SolverException carrying the innermost exception's
                // type name and the outer message.
                throw new SolverException(String.Format(Resources.ERROR_EXCEPTION_THROWN_DURING_SOLUTION, e.GetBaseException().GetType().Name, e.Message));
            }
        }
    }
}
