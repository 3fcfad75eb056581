/*
 * Tests for the numeric classes: the simultaneous equation solver, the polynomial curve fitter,
 * and the linear and piecewise linear models. Each test feeds small inputs whose answers can be
 * checked by hand, then asserts exact results, or the exception type and message for bad input.
 */
using System;
using System.Windows;
using DotNetMath.CurveFit;
using DotNetMath.Models;
using DotNetMath.SimEq;
using Xunit;

namespace DotNetMath.Tests
{
    public class NumericTests
    {
        [Fact]
        public void SolvesSimultaneousEquations()
        {
            SimEqSolver solver = new SimEqSolver(2);
            // The equations x+y=2 and x+y=3 are inconsistent, so Solve must fail rather than
            // return numbers.
            solver.AddEquation(new double[] { 1, 1 }, 2);
            solver.AddEquation(new double[] { 1, 1 }, 3);
            Assert.Equal("No solution to these equations could be found.", Assert.Throws<InvalidOperationException>(() => solver.Solve()).Message);

            // Clearing lets the same two-variable solver be reused; with only one equation added,
            // Solve reports how many it needs.
            solver.ClearEquations();
            solver.AddEquation(new double[] { 1, 1 }, 3);
            Assert.Equal("You must enter 2 equations prior to attempting to solve them!", Assert.Throws<InvalidOperationException>(() => solver.Solve()).Message);
            solver.AddEquation(new double[] { 1, -1 }, 1);
            // x+y=3 and x-y=1 give x=2, y=1.
            Assert.Equal(new double[] { 2, 1 }, solver.Solve());

            // The first coefficient is zero in the first two rows, so solving depends on the third
            // row's leading 1. Trace: y+z=3 and y-z=1 give y=2, z=1, then x=6-2-1=3.
            SimEqSolver secondPivot = new SimEqSolver(3);
            secondPivot.AddEquation(new double[] { 0, 1, 1 }, 3);
            secondPivot.AddEquation(new double[] { 0, 1, -1 }, 1);
            secondPivot.AddEquation(new double[] { 1, 1, 1 }, 6);
            Assert.Equal(new double[] { 3, 2, 1 }, secondPivot.Solve());

            Assert.Equal("The number of coefficients in this equation must be 2", Assert.Throws<ArgumentException>(() => solver.AddEquation(new double[] { 1 }, 1)).Message);
            Assert.Equal("A simultaneous equations solver needs at least one variable!", Assert.Throws<ArgumentException>(() => new SimEqSolver(0)).Message);
        }

        [Fact]
        public void FitsPolynomial()
        {
            // The four points lie exactly on y=x²+1, so a degree-2 fit should reproduce it. The
            // coefficients come back constant term first, as {1, 0, 1}.
            PolynomialCurveFitter fitter = new PolynomialCurveFitter(2, new double[] { 0, 1, 2, 3 }, new double[] { 1, 2, 5, 10 });

            Assert.Equal(new double[] { 1, 0, 1 }, fitter.SolutionCoefficients);
            // 4²+1=17; the exact fit also makes both error measures zero.
            Assert.Equal(17, fitter.GetPrediction(4), 9);
            Assert.Equal(0, fitter.MeanSquaredError, 9);
            Assert.Equal(0, fitter.MeanPercentageError, 9);

            Assert.Throws<ArgumentNullException>(() => new PolynomialCurveFitter(2, null, new double[] { 1 }));
            Assert.Throws<ArgumentException>(() => new PolynomialCurveFitter(0, new double[] { 0, 1 }, new double[] { 1, 2 }));
            Assert.Equal("The length of datax and datay must be equal and at least 3.", Assert.Throws<ArgumentException>(() => new PolynomialCurveFitter(2, new double[] { 0, 1, 2 }, new double[] { 1, 2 })).Message);
        }

        [Fact]
        public void EvaluatesLinearModel()
        {
            // 2·3+1=7, so the first argument acts as the slope.
            Assert.Equal(7, new LinearModel(2, 1).GetValue(3));
            // The expected 3 matches a line through (0,1) and (2,5).
            Assert.Equal(3, new LinearModel(0, 2, 1, 5).GetValue(1));
        }

        [Fact]
        public void InterpolatesPiecewiseLinearModel()
        {
            // The slope is 2 on [0,1] and flat on [1,3]. So 0.5 maps to 1, and 5 continues the
            // flat segment to 2. Likewise, -1 continues the first segment to -2, unless the extra
            // true argument is passed, which gives 0 instead.
            PiecewiseLinearModel model = new PiecewiseLinearModel(new double[] { 0, 1, 3 }, new double[] { 0, 2, 2 });

            Assert.Equal(1, model.GetValue(0.5));
            Assert.Equal(2, model.GetValue(5));
            Assert.Equal(-2, model.GetValue(-1));
            Assert.Equal(0, model.GetValue(-1, true));

            // The points are not sorted by x. The expected 2 is the value on the segment from
            // (0,0) to (2,4), not the listed point (1,9).
            Assert.Equal(2, new PiecewiseLinearModel(new[] { new Point(0, 0), new Point(2, 4), new Point(1, 9), new Point(4, 0) }).GetValue(1));
            // A single point defines no segment, so the result is NaN rather than an exception.
            Assert.True(double.IsNaN(new PiecewiseLinearModel(new[] { new Point(0, 0) }).GetValue(1)));
            Assert.Throws<ArgumentException>(() => new PiecewiseLinearModel(new double[] { 0, 1 }, new double[] { 0 }));
        }
    }
}
