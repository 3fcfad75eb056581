/*
 * Solves each command-line argument symbolically against one shared context, printing each result
 * or error message.
 */
using System;
using DotNetMath.Parser;
using DotNetMath.Parser.Solvers;

namespace DotNetMath.Example
{
    class Program
    {
        static void Main(string[] args)
        {
            DefaultMathContext context = new DefaultMathContext();

            foreach (string expression in args)
            {
                try
                {
                    Console.WriteLine(SymbolicMathSolver.Solve(expression, context));
                }
                catch (Exception e)
                {
                    // A failing expression does not stop the remaining arguments from being
                    // solved.
                    Console.WriteLine(e.Message);
                }
            }
        }
    }
}
