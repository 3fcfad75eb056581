/*
 * Solves a square system of n linear equations. The constructor sizes an n by n+1 augmented
 * matrix. AddEquation fills one row per call with the coefficients and the constant, and Solve
 * runs Gauss-Jordan elimination in place and reads each unknown from the last column. Solve needs
 * exactly n rows first; further rows are ignored, and ClearEquations only rewinds the counter so
 * new rows overwrite the old ones.
 */
using System;
using DotNetMath.Properties;

namespace DotNetMath.SimEq
{
    public class SimEqSolver
    {
        /// <summary>
        /// The total number of variables to solve for.
        /// </summary>
        private Int32 variables = 0;
        /// <summary>
        /// Number of rows filled so far, which is also the index of the next row AddEquation
        /// writes.
        /// </summary>
        private Int32 setvariables = 0;

        /// <summary>
        /// Augmented matrix: columns 0 to n-1 hold coefficients and column n holds the constant.
        /// </summary>
        private Double[,] matrix = null;
        
        public SimEqSolver(Int32 variables)
        {
            if (variables < 1)
                throw new ArgumentException(Resources.SIMEQ_ERROR_VARCOUNT);

            this.variables = variables;

            matrix = new Double[variables, variables + 1];
            setvariables = 0;
            
        }

        public void ClearEquations()
        {
            setvariables = 0;
        }

        public void AddEquation(Double[] coefficients, Double constant)
        {
            if (coefficients.Length != variables)
                throw new ArgumentException(String.Format(Resources.SIMEQ_ERROR_COEFFICIENT_COUNT, variables));

            // The length check runs first; after that, equations beyond n are dropped without an
            // error.
            if (setvariables == variables)
                return;

            for (Int32 f = 0; f < coefficients.Length; f++)
            {
                matrix[setvariables, f] = coefficients[f];
            }

            matrix[setvariables, coefficients.Length] = constant;
            setvariables++;
        }

        public Double[] Solve()
        {
            if (setvariables < variables)
                throw new InvalidOperationException(String.Format(Resources.SIMEQ_ERROR_NOTENOUGHEQUATIONS, variables));

            Double[] results = new Double[variables];

            if (!GaussJordanElimination())
                throw new InvalidOperationException(Resources.SIMEQ_ERROR_NOSOLUTION);

            for (Int32 x = 0; x < matrix.GetLength(0); x++)
            {
                for (Int32 y = 0; y < matrix.GetLength(1); y++)
                {
                    // After elimination, row x has 1 on its diagonal and 0 in its other
                    // coefficient columns, so the first exact 1 marks its unknown and the last
                    // column holds its value.
                    if (matrix[x, y] == 1)
                    {
                        results[x] = matrix[x, matrix.GetLength(1) - 1];
                        break;
                    }
                }
            }

            return results;
        }

        private void SwapRows(Int64 row0, Int64 row1)
        {
            for (Int32 i = 0; i < matrix.GetLength(1); i++)
            {
                Double temp = matrix[row0, i];
                matrix[row0, i] = matrix[row1, i];
                matrix[row1, i] = temp;
            }
        }

        /// <summary>
        /// Performs Gauss-Jordan elimination on the augmented matrix.
        /// </summary>
        private Boolean GaussJordanElimination()
        {
            for (Int64 x = 0; x < matrix.GetLength(0); x++)
            {
                // A zero pivot on the last row has no lower row to swap with, so the system is
                // reported as having no solution.
                if (x == matrix.GetLength(0) - 1 && matrix[x, x] == 0)
                {
                    return false;
                }
                // Swaps each lower row into row x in turn until the pivot is nonzero; pivots are
                // compared with exactly zero.
                for (Int64 r = x + 1; r < matrix.GetLength(0) && matrix[x, x] == 0; r++)
                {
                    SwapRows(x, r);
                }
                if (matrix[x, x] == 0)
                {
                    return false;
                }
                Double div = matrix[x, x];
                for (Int64 y = 0; y < matrix.GetLength(1); y++)
                {
                    matrix[x, y] /= div;
                }

                // Forward step: subtracts multiples of the normalized pivot row so every row below
                // it has 0 in column x.
                for (Int64 y = x + 1; y < matrix.GetLength(0); y++)
                {
                    Double fac = matrix[y, x];
                    for (Int64 z = 0; z < matrix.GetLength(1); z++)
                    {
                        matrix[y, z] = matrix[y, z] - (fac * matrix[x, z]);
                    }
                }

            }

            // Back step from the bottom row clears the entries above each pivot. For x+y=3 and
            // x-y=1, the forward steps leave rows [1,1,3] and [0,1,1]; this step turns row 0 into
            // [1,0,2], giving x=2 and y=1.
            for (Int64 x = matrix.GetLength(0) - 1; x >= 0; x--)
            {
                for (Int64 y = x - 1; y >= 0; y--)
                {
                    Double fac = matrix[y, x];
                    for (Int64 z = 0; z < matrix.GetLength(1); z++)
                    {
                        matrix[y, z] = matrix[y, z] - (fac * matrix[x, z]);
                    }
                }
            }
            return true;
        }

   }
}
