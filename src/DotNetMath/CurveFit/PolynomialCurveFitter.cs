/*
 * Fits a polynomial of a chosen order to paired x and y samples by least squares, then predicts
 * and scores with it. The constructor builds the normal equations as an (n+1) by (n+2) augmented
 * matrix, each term doubled because it comes from the derivative of the squared error. It passes
 * the rows to SimEqSolver and keeps the coefficients that come back. GetPrediction reads those
 * coefficients, and both error properties run every training x through it and cache the first
 * result. The training arrays are stored by reference, not copied.
 */
namespace DotNetMath.CurveFit
{
    public class PolynomialCurveFitter
    {
        double[] y_train;
        double[] x_train;

        double[] solution;

        int order;

        public PolynomialCurveFitter(int n, double[] x_train, double[] y_train)
        {
            this.x_train = x_train;
            this.y_train = y_train;
            this.order = n;

            if (x_train == null || y_train == null)
            {
                throw new System.ArgumentNullException(DotNetMath.Properties.Resources.POLYFIT_ERROR_NULL);
            }

            if (x_train.Length != y_train.Length || x_train.Length < 1)
            {
                throw new System.ArgumentException(DotNetMath.Properties.Resources.POLYFIT_ERROR_ARGS_DATA);
            }

            if (n < 1)
            {
                throw new System.ArgumentException(DotNetMath.Properties.Resources.POLYFIT_ERROR_ARGS_ORDER);
            }

            // One row per coefficient a0..an plus one column for the right-hand side; n = 2 gives
            // 3 rows by 4 columns.
            double[,] equations = new double[n + 1, n + 2];

            for (int i=0; i<n+1; i++)
            {
                for (int j=0; j<n+1; j++)
                {
                    // Row i is the derivative by a_i, so column j holds 2·Σ x^(i+j) and the matrix
                    // is symmetric; Math.Pow(x, 0) is 1, so entry [0,0] is twice the sample count.
                    equations[i, j] = GetCoefficient(x_train, y_train, j, i);
                }
                // The right-hand side of row i is 2·Σ x^i·y.
                equations[i, equations.GetLength(1)-1] = GetConstantTerm(x_train, y_train, i);
            }

            SimEq.SimEqSolver s = new SimEq.SimEqSolver(n + 1);
            
            for(int i=0; i<n+1; i++)
            {
                // SimEqSolver takes the coefficients and the right-hand side separately, so each
                // augmented row is split back apart.
                double[] row = new double[n + 1];
                for (int j = 0; j < row.Length; j++)
                {
                    row[j] = equations[i, j];
                }
                s.AddEquation(row, equations[i, equations.GetLength(1)-1]);
            }

            solution = s.Solve();
        }

        public double[] SolutionCoefficients
        {
            get
            {
                return this.solution;
            }
        }

        public int Order
        {
            get
            {
                return this.order;
            }
        }

        double cachePercentError = 0.0;
        bool percentErrorCached = false;
        public double MeanPercentageError
        {
            get
            {
                if(!percentErrorCached)
                {
                    // Mean of |predicted − y| / |y|, times 100; y = 4 with prediction 5 adds 0.25,
                    // so one such sample gives 25. A y of zero makes its term infinite, or NaN if
                    // the prediction is also zero, and that carries into the mean.
                    cachePercentError = 0;
                    for (int i = 0; i < x_train.Length; i++)
                    {
                        double targetY = y_train[i];
                        double predictedY = GetPrediction(x_train[i]);
                        double error = predictedY - targetY;
                        double percentError = System.Math.Abs(error) / System.Math.Abs(targetY);
                        cachePercentError += percentError;
                        percentErrorCached = true;
                    }
                    cachePercentError /= x_train.Length;
                    cachePercentError *= 100.0; //map to percentage value
                }

                return cachePercentError;
            }
        }

        double cacheMSE = 0.0;
        bool mseCached = false;
        public double MeanSquaredError
        {
            get
            {
                if(!mseCached)
                {
                    // Mean of squared residuals; residuals 1 and −3 give (1 + 9) / 2 = 5.
                    cacheMSE = 0;
                    for (int i = 0; i < x_train.Length; i++)
                    {
                        double targetY = y_train[i];
                        double predictedY = GetPrediction(x_train[i]);
                        cacheMSE += (targetY - predictedY)*(targetY - predictedY);
                    }
                    cacheMSE /= x_train.Length;
                    mseCached = true;
                }

                return cacheMSE;
            }
        }

        public double GetPrediction(double x)
        {
            double prediction = 0.0;
            // solution[i] multiplies x^i, constant term first; coefficients {1, 2, 3} at x = 2
            // give 1 + 4 + 12 = 17.
            for (int i = 0; i < solution.Length; i++)
            {
                prediction += solution[i] * System.Math.Pow(x, i);
            }

            return prediction;
        }

        private static double GetConstantTerm(double[] x, double[] t, int pd_number)
        {
            double result = 0.0;
            for (int p_set = 0; p_set < x.Length; p_set++)
            {
                result += 2 * System.Math.Pow(x[p_set], pd_number) * t[p_set];
            }

            return result;
        }

        private static double GetCoefficient(double[] x, double[] t, int coefficient_power, int pd_number)
        {
            double result = 0.0;
            for (int p_set = 0; p_set < x.Length; p_set++)
            {
                result += 2 * System.Math.Pow(x[p_set], coefficient_power) * System.Math.Pow(x[p_set], pd_number);
            }

            return result;
        }
    }
}
