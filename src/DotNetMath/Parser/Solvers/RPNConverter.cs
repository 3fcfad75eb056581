/*
 * Converts an infix token list into postfix (reverse Polish) order with the shunting-yard method.
 * Operands go straight to the output list, while functions, operators and open brackets wait on a
 * stack until precedence, a comma or a closing bracket releases them. Brackets and commas never
 * reach the output, and tokens of any other type are dropped. Mismatched brackets, or a comma
 * outside any bracket, raise SolverException. For example, max ( 1 , 2 ) becomes 1 2 max, which is
 * the order RPNSolver expects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DotNetMath.Parser.Operators;
using DotNetMath.Properties;

namespace DotNetMath.Parser.Solvers
{
    internal static class RPNConverter
    {
        internal static CompiledMathExpression Convert(ParsedMathExpression expression)
        {
            Queue<IMathExpression> expQueue = new Queue<IMathExpression>();

            foreach (IMathExpression me in expression.ExpressionList)
                expQueue.Enqueue(me);

            List<IMathExpression> rpn = new List<IMathExpression>();
            Stack<IMathExpression> stack = new Stack<IMathExpression>();

            while (expQueue.Count > 0)
            {
                IMathExpression me = expQueue.Dequeue();

                #region Constant/Variable

                // Constants and variables, numeric or string, keep their relative order in the
                // output.
                if (me is ConstantExpression || me is StringConstantExpression)
                {
                    rpn.Add(me);
                }
                else if (me is VariableExpression || me is StringVariableExpression)
                {
                    rpn.Add(me);
                }

                #endregion

                #region Function

                else if (me is IFunction)
                {
                    // A function waits on the stack until the closing bracket of its argument
                    // list.
                    stack.Push(me);
                }

                #endregion

                #region Separator

                else if (me is SeparatorExpression)
                {
                    // A comma ends one argument, so pending operators are flushed down to the open
                    // bracket, which stays on the stack for the next argument.
                    while (stack.Count > 0 && !(stack.Peek() is OpenBracketExpression))
                        rpn.Add(stack.Pop());

                    // If no open bracket is found, the comma is not inside any bracketed argument
                    // list.
                    if (stack.Count == 0 || !(stack.Peek() is OpenBracketExpression))
                        throw new SolverException(Resources.RPNCONVERT_ERROR_COMMA_OUTWITH_FUNCTION);

                }

                #endregion

                #region Operator

                else if (me is IOperator)
                {
                    IOperator o1 = me as IOperator;
                    IOperator o2 = null;

                    // Only operators are popped here; an open bracket or a function on top stops
                    // the loop, so operators never cross a bracket.
                    while (stack.Count > 0 && stack.Peek() is IOperator)
                    {
                        o2 = stack.Peek() as IOperator;

                        // A left-associative o1 pops o2 when Compare returns zero or less, but a
                        // right-associative one only when it is below zero. So when Compare
                        // returns 0, a && b && c outputs the first && before pushing the second,
                        // while a = b = c keeps both = on the stack and applies the rightmost
                        // first.
                        if ((o1.OperatorAssociation == OperatorAssociation.Left && OperatorPrecedenceTable.Compare(o1.GetType(), o2.GetType()) <= 0) ||
                            (o1.OperatorAssociation == OperatorAssociation.Right && OperatorPrecedenceTable.Compare(o1.GetType(), o2.GetType()) < 0))
                        {
                            rpn.Add(stack.Pop());
                        }
                        else
                        {
                            break;
                        }
                    }

                    stack.Push(me);
                }

                #endregion

                #region OpenBracket

                else if (me is OpenBracketExpression)
                {
                    stack.Push(me);
                }

                #endregion

                #region CloseBracket

                else if (me is CloseBracketExpression)
                {
                    // A closing bracket empties the stack back to its matching open bracket, which
                    // is then discarded.
                    while (stack.Count > 0 && !(stack.Peek() is OpenBracketExpression))
                        rpn.Add(stack.Pop());

                    if (stack.Count == 0 || !(stack.Peek() is OpenBracketExpression))
                        throw new SolverException(Resources.RPNCONVERT_ERROR_MISMATCHED_BRACKETS);

                    stack.Pop();

                    // A function just below that bracket owned the argument list, so it follows
                    // its arguments in the output.
                    if (stack.Count > 0 && stack.Peek() is IFunction)
                        rpn.Add(stack.Pop());
                }

                #endregion
            }

            // An open bracket still on the stack at the end was never closed.
            while (stack.Count > 0)
            {
                if (stack.Peek() is OpenBracketExpression || stack.Peek() is CloseBracketExpression)
                    throw new SolverException(Resources.RPNCONVERT_ERROR_MISMATCHED_BRACKETS);

                rpn.Add(stack.Pop());
            }

            return new CompiledMathExpression(rpn.ToArray());
        }
    }
}
