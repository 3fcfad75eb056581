/*
 * Linear interpolation through a list of System.Windows.Point values. GetValue picks the segment
 * around x and hands its two end points to LinearModel. Before the first point or beyond the last,
 * the end segment's line is extended unless clamping is requested.
 */
using System;
using System.Linq;
using System.Windows;
using System.Collections.Generic;

namespace DotNetMath.Models
{
    public class PiecewiseLinearModel
    {
        Point[] points;

        /// <summary>
        /// Pairs x[i] with y[i] in the given order, with no sorting or duplicate removal, unlike
        /// the Point[] constructor.
        /// </summary>
        public PiecewiseLinearModel(double[] x, double[] y)
        {
            if(x.Length != y.Length)
            {
                throw new ArgumentException();
            }
            
            this.points = new Point[x.Length];
            for(int i=0; i<x.Length; i++)
            {
                points[i] = new Point(x[i], y[i]);
            }
        }

        public PiecewiseLinearModel(Point[] points)
        {
            if (points == null || points.Length == 0)
            {
                this.points = new Point[0];
            }
            else
            {
                List<Point> pointList = new List<Point>();
                pointList.Add(points[0]);
                // A point is kept only if its X exceeds the last kept X, so the stored X values
                // rise strictly; X values 0, 2, 1, 3 keep 0, 2, 3.
                for (int i = 1; i < points.Length; i++)
                {
                    if (points[i].X > pointList[pointList.Count-1].X)
                    {
                        pointList.Add(points[i]);
                    }
                }
                this.points = pointList.ToArray();
            }
        }

        public double GetValue(double x)
        {
            return GetValue(x, false);
        }

        public double GetValue(double x, bool limitToMaxMin)
        {
            // Fewer than two points leave no segment to interpolate on.
            if (this.points.Length < 2)
            {
                return double.NaN;
            }

            if (limitToMaxMin)
            {
                // Clamping moves x onto the nearest end point, so an outside x returns the first
                // or last Y.
                if (x < points[0].X)
                {
                    x = points[0].X;
                }
                else if (x > points[points.Length - 1].X)
                {
                    x = points[points.Length - 1].X;
                }                
            }

            int p1_index = -1;
            // Before the first X the first segment is used, and at or past the last X the last
            // one; otherwise it is the segment with X[i] ≤ x < X[i+1]. For (0,0), (2,4), (5,10)
            // and x = 3 that is segment 1, which gives 6.
            if (x < points[0].X)
            {
                p1_index = 0;
            }
            else if (x >= points[points.Length - 1].X)
            {
                p1_index = points.Length - 2;
            }
            else
            {
                for (int i = 0; i < points.Length - 1; i++)
                {
                    if (x >= points[i].X && x < points[i + 1].X)
                    {
                        p1_index = i;
                        break;
                    }
                }
            }

            Models.LinearModel model = new Models.LinearModel(points[p1_index].X, points[p1_index + 1].X, points[p1_index].Y, points[p1_index + 1].Y);
            return model.GetValue(x);
        }
    }
}
