/*
 * Straight line y = m·x + c, built from a slope and intercept or from two points.
 */
namespace DotNetMath.Models
{
    public class LinearModel
    {
        double m;
        double c;

        public LinearModel(double m, double c)
        {
            this.m = m;
            this.c = c;
        }

        /// <summary>
        /// Slope comes from the two points, then the intercept from (x2, y2); (0, 1) and (2, 5)
        /// give m = 2, c = 1. Equal x values make the slope infinite or NaN.
        /// </summary>
        public LinearModel(double x1, double x2, double y1, double y2)
        {
            this.m = (y2 - y1) / (x2 - x1);
            this.c = y2 - m * x2;
        }

        public double GetValue(double x)
        {
            return m * x + c;
        }
    }
}
