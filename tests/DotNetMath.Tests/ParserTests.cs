/*
 * Tests for the expression parser and solver. They cover evaluation of raw strings, and variables
 * kept in a DefaultMathContext across calls. They also cover solving pre-parsed and compiled
 * expressions, date functions, and the exceptions and messages produced for malformed input.
 */
using System;
using System.Linq;
using DotNetMath.Parser;
using DotNetMath.Parser.Exceptions;
using DotNetMath.Parser.Solvers;
using Xunit;

namespace DotNetMath.Tests
{
    public class ParserTests
    {
        /// <summary>
        /// Cases pin down several behaviours. 2^3^2 is right-associative: 2^9=512, not 8^2=64.
        /// Factorial binds tighter than subtraction, and unary minus works after an operator.
        /// Comparisons and &amp;&amp; yield 1 or 0. Log takes the base second, and ° converts
        /// degrees. The last case sums If(0,…)=2, 7%4=3, Round(e)=3 and Round(pi)=3 to get 11.
        /// </summary>
        [Theory]
        [InlineData("1+2*3", 7)]
        [InlineData("(1+2)*3", 9)]
        [InlineData("2^3^2", 512)]
        [InlineData("5!", 120)]
        [InlineData("Sin(90°)", 1)]
        [InlineData("Max(2,3)+Min(4,5)", 7)]
        [InlineData("Log(8,2)", 3)]
        [InlineData("1<2", 1)]
        [InlineData("1&&0", 0)]
        [InlineData("2*-3", -6)]
        [InlineData("5!-1", 119)]
        [InlineData("-(1+2) - -Sin(90°)", -2)]
        [InlineData("1==1 && 2==2", 1)]
        [InlineData("(0/0)!", double.NaN)]
        [InlineData("1000000!", double.PositiveInfinity)]
        [InlineData("If(0, 1, 2) + 7%4 + Round(e) + Round(pi)", 11)]
        public void SolvesExpressions(string expression, double expected)
        {
            // Equality is checked to 10 decimal places; NaN and infinity expectations still
            // compare equal.
            Assert.Equal(expected, SymbolicMathSolver.Solve(expression), 10);
        }

        [Fact]
        public void KeepsVariablesAndStringVariablesInContext()
        {
            DefaultMathContext context = new DefaultMathContext();

            Assert.Equal(3, SymbolicMathSolver.Solve("x = 3", context));
            Assert.Equal(10, SymbolicMathSolver.Solve("y = x^2 + 1", context));
            // A number followed by a name is read as multiplication, so 2x with x=3 gives 6.
            Assert.Equal(6, SymbolicMathSolver.Solve("2x", context));
            // Assigning a string to a $-prefixed name returns 0. Comparing strings with == yields
            // 1.
            Assert.Equal(0, SymbolicMathSolver.Solve("$s = \"hi\"", context));
            Assert.Equal(1, SymbolicMathSolver.Solve("$s == \"hi\"", context));
            Assert.Equal("hi", context.GetStringValue("s"));
            // String variables are kept apart from numeric ones, so s is not listed here. ToString
            // prints numeric variables first, with string values quoted, one per line.
            Assert.Equal(new[] { "x", "y" }, context.VariableNames.ToArray());
            Assert.Equal("x=3" + Environment.NewLine + "y=10" + Environment.NewLine + "s=\"hi\"" + Environment.NewLine, context.ToString());

            context.ClearVariable("y");
            Assert.Equal(new[] { "x" }, context.VariableNames.ToArray());

            // The Clear() function, called inside an expression, empties both numeric and string
            // variables and returns 0.
            Assert.Equal(0, SymbolicMathSolver.Solve("Clear()", context));
            Assert.Empty(context.VariableNames);
            Assert.Empty(context.StringVariableNames);
        }

        [Fact]
        public void SolvesParsedExpression()
        {
            ParsedMathExpression parsed = MathParser.Parse("Max(2, x)*3");
            DefaultMathContext context = new DefaultMathContext();
            context["x"] = 4;

            // The parsed form prints back as infix with whitespace removed.
            Assert.Equal("Max(2,x)*3", parsed.ToString());
            Assert.Equal(12, SymbolicMathSolver.Solve(parsed, context));
        }

        [Fact]
        public void SolvesCompiledExpressionWithAndWithoutContext()
        {
            CompiledMathExpression compiled = MathParser.Compile("(1+2)*3");
            DefaultMathContext context = new DefaultMathContext();
            context.SetVariable("x", 2);

            // The compiled form prints in postfix order. Solving it gives the same 9 whether or
            // not a context is passed.
            Assert.Equal("12+3*", compiled.ToString());
            Assert.Equal(9, SymbolicMathSolver.Solve(compiled));
            Assert.Equal(9, SymbolicMathSolver.Solve(compiled, context));
            // With x=2 from the context, 2·(2+1)=6.
            Assert.Equal(6, SymbolicMathSolver.Solve(MathParser.Compile("x*(x+1)"), context));
        }

        [Theory]
        [InlineData("Day(Date(\"2020-03-15\"),0)", 15)]
        [InlineData("Month(Date(\"2020-03-15\"))", 3)]
        [InlineData("Year(Date(\"2020-03-15\"))", 2020)]
        [InlineData("Hour(Date(\"2020-03-15 13:45:10\"),0)", 13)]
        [InlineData("Hour(UtcDate(\"2020-03-15 13:45:10\"),0)", 13)]
        [InlineData("Minute(36000000000,1)", 60)]
        [InlineData("Now() - UtcNow() - UtcOffset() < 10000000", 1)]
        public void SolvesDateFunctions(string expression, double expected)
        {
            // Dates are compared to 6 decimal places.
            Assert.Equal(expected, SymbolicMathSolver.Solve(expression), 6);
        }

        [Fact]
        public void ReportsBadExpressionsWithResourceMessages()
        {
            // An unrecognised character surfaces as MathParseException itself. The later
            // structural errors are all reported as SolverException, with a message taken from the
            // resources.
            Assert.Throws<MathParseException>(() => SymbolicMathSolver.Solve("1 + @"));
            Assert.Equal("ERROR: Mismatched brackets discovered", Assert.Throws<SolverException>(() => SymbolicMathSolver.Solve("(1+2")).Message);
            Assert.Equal("ERROR: Mismatched brackets discovered", Assert.Throws<SolverException>(() => SymbolicMathSolver.Solve("1+2)")).Message);
            Assert.Equal("ERROR: A comma was used outwith its intended function", Assert.Throws<SolverException>(() => SymbolicMathSolver.Solve("1,2")).Message);
            Assert.Equal("Incorrect number of arguments passed to function 'Max'. Expected: 2, got 1", Assert.Throws<SolverException>(() => SymbolicMathSolver.Solve("Max(1)")).Message);
            Assert.Equal("Incorrect number of arguments passed to operator '+'. Expected: 2, got 1", Assert.Throws<SolverException>(() => SymbolicMathSolver.Solve("1+")).Message);
            // Reading an unset variable directly throws BindException. When this happens during
            // Solve, it is wrapped, and the message is prefixed with the inner exception's type
            // name.
            Assert.Throws<BindException>(() => new DefaultMathContext().GetValue("y"));
            Assert.StartsWith("BindException: ", Assert.Throws<SolverException>(() => SymbolicMathSolver.Solve("y + 1")).Message);
            // A name without the $ prefix is numeric, so assigning a string to it is rejected with
            // a wrapped ArgumentException.
            Assert.Equal("ArgumentException: A string value cannot be assigned to a numeric variable.", Assert.Throws<SolverException>(() => SymbolicMathSolver.Solve("x = \"hi\"")).Message);
        }
    }
}
