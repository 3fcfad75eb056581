using System;
using System.Windows;
using DotNetMath.Models;
using Xunit;

namespace DotNetMath.Tests
{
    public class NumericTests
    {
        [Fact]
        public void EvaluatesLinearModel()
        {
            Assert.Equal(7, new LinearModel(2, 1).GetValue(3));
            Assert.Equal(3, new LinearModel(0, 2, 1, 5).GetValue(1));
        }

        [Fact]
        public void InterpolatesPiecewiseLinearModel()
        {
            PiecewiseLinearModel model = new PiecewiseLinearModel(new double[] { 0, 1, 3 }, new double[] { 0, 2, 2 });

            Assert.Equal(1, model.GetValue(0.5));
            Assert.Equal(2, model.GetValue(5));
            Assert.Equal(-2, model.GetValue(-1));
            Assert.Equal(0, model.GetValue(-1, true));

            Assert.Equal(2, new PiecewiseLinearModel(new[] { new Point(0, 0), new Point(2, 4), new Point(1, 9), new Point(4, 0) }).GetValue(1));
            Assert.True(double.IsNaN(new PiecewiseLinearModel(new[] { new Point(0, 0) }).GetValue(1)));
            Assert.Throws<ArgumentException>(() => new PiecewiseLinearModel(new double[] { 0, 1 }, new double[] { 0 }));
        }
    }
}
