/*
 * Public entry point for the pipeline: text goes through MathParser.Parse, then
 * RPNConverter.Convert, then RPNSolver.Solve, and callers can join at any stage. Overloads without
 * a context make a new DefaultMathContext for each call.
 */
using System;
using System.Text;

namespace DotNetMath.Parser.Solvers
{
    public static class SymbolicMathSolver
    {
        public static Double Solve(CompiledMathExpression expression, MathContext context)
        {
            return RPNSolver.Solve(expression, context);
        }

        /// <summary>
        /// Overloads are chosen by static type, so a CompiledMathExpression held in a
        /// ParsedMathExpression variable lands here and is converted again.
        /// </summary>
        public static Double Solve(ParsedMathExpression expression, MathContext context)
        {
            CompiledMathExpression cexpression = RPNConverter.Convert(expression);

            return RPNSolver.Solve(cexpression, context);
        }

        public static Double Solve(String expression, MathContext context)
        {
            ParsedMathExpression pexpression = MathParser.Parse(expression);

            return SymbolicMathSolver.Solve(pexpression, context);
        }

        public static Double Solve(String expression)
        {
            return SymbolicMathSolver.Solve(expression, new DefaultMathContext());
        }

        public static Double Solve(CompiledMathExpression expression)
        {
            return RPNSolver.Solve(expression);
        }

        public static Double Solve(ParsedMathExpression expression)
        {
            return SymbolicMathSolver.Solve(expression, new DefaultMathContext());
        }
    }
}
