/*
 * Evaluates the built-in named functions. A name is matched case-insensitively against a fixed
 * table, and a parallel array gives each function's argument count. Evaluate first reduces each
 * argument to a double, taking constants directly and numeric variables from the context. It then
 * dispatches on the canonical name to a Math call, to a logic helper that treats nonzero as true
 * and returns 1 or 0, or to a date helper that works in DateTime ticks. Date and UtcDate bind
 * their arguments again through the context so they can accept a string. The parser gets one
 * shared instance per name from BuiltInFunctions.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using DotNetMath.Parser.Operators;

namespace DotNetMath.Parser.Functions
{
    internal class MathFunction : IFunction, IMathExpression
    {
        /// <summary>
        /// Entry i pairs with PARAMETER_COUNTS[i], so the two arrays must change together. For
        /// example, "Log" at index 12 maps to 2 and "If" at index 27 maps to 3.
        /// </summary>
        static string[] SUPPORTED_NAMES = new string[] { "Clear", 
            "Abs", "ACos", "ASin", "ATan", "Ceiling", "Cos", 
            "Cosh", "Exp", "Floor", "Log10", "Ln", "Log", "Max", 
            "Min", "Pow", "Round", "Sign", "Sin", "Sinh", "Sqrt", 
            "Tan", "Tanh", "Deg", "Rad", "Infinity", "NegativeInfinity", 
            "If", "Pi", "And", "Or", "Not", "Xor", "Date", "Now", "Day", "Month", 
            "Year", "Hour", "Minute", "Second", "UtcNow", "UtcDate", 
            "UtcOffset"
        };

        static int[] PARAMETER_COUNTS = {
            0,
            1, 1, 1, 1, 1, 1, 
            1, 1, 1, 1, 1, 2, 
            2, 2, 2, 1, 1, 1, 
            1, 1, 1, 1, 1, 1, 
            0, 0, 3, 0, 
            2, 2, 1, 2, 1, 0, 
            2, 1, 1, 2, 2, 2, 
            0, 1, 0
        };

        string name;
        int paramCount;

        /// <summary>
        /// The first case-insensitive match wins. The canonical spelling from the table is stored
        /// because Evaluate compares with the case-sensitive ==, so "sqrt" is stored as "Sqrt" and
        /// still dispatches.
        /// </summary>
        internal MathFunction(string name)
        {
            bool isValid = false;

            for (int i=0; i<SUPPORTED_NAMES.Length; i++)
            {
                if (SUPPORTED_NAMES[i].Equals(name, StringComparison.InvariantCultureIgnoreCase))
                {
                    this.paramCount = PARAMETER_COUNTS[i];
                    this.name = SUPPORTED_NAMES[i];
                    isValid = true;
                    break;
                }
            }

            if (!isValid)
            {
                throw new System.ArgumentException();
            }
        }

        public string Name
        {
            get
            {
                return this.name;
            }
        }

        public int ParameterCount
        {
            get
            {
                return this.paramCount;
            }
        }

        /// <summary>
        /// Arguments are bound by position into one slot per supplied argument. An argument that is
        /// neither a ConstantExpression nor a VariableExpression, such as a string constant, stays
        /// 0. The branches below read fixed indices, so each one relies on at least as many
        /// arguments as it reads.
        /// </summary>
        public double Evaluate(MathContext context, params IValueExpression[] p)
        {
            double[] binded_values = new double[p.Length];

            for (int i = 0; i < p.Length; i++)
            {
                if (p[i] is ConstantExpression)
                {
                    binded_values[i] = (p[i] as ConstantExpression).Value;
                }
                else if (p[i] is VariableExpression)
                {
                    binded_values[i] = context.GetValue((p[i] as VariableExpression).Name);
                }
            }
            if (this.name == "Abs")
            {
                return System.Math.Abs(binded_values[0]);
            }
            else if (this.name == "ACos")
            {
                return System.Math.Acos(binded_values[0]);
            }
            else if (this.name == "ASin")
            {
                return System.Math.Asin(binded_values[0]);
            }
            else if (this.name == "ATan")
            {
                return System.Math.Atan(binded_values[0]);
            }
            else if (this.name == "Ceiling")
            {
                return System.Math.Ceiling(binded_values[0]);
            }
            else if (this.name == "Cos")
            {
                return System.Math.Cos(binded_values[0]);
            }
            else if (this.name == "Cosh")
            {
                return System.Math.Cosh(binded_values[0]);
            }
            else if (this.name == "Exp")
            {
                return System.Math.Exp(binded_values[0]);
            }
            else if (this.name == "Floor")
            {
                return System.Math.Floor(binded_values[0]);
            }
            else if (this.name == "Log10")
            {
                return System.Math.Log10(binded_values[0]);
            }
            else if (this.name == "Ln")
            {
                return System.Math.Log(binded_values[0]);
            }
            else if (this.name == "Log")
            {
                return System.Math.Log(binded_values[0], binded_values[1]);
            }
            else if (this.name == "Max")
            {
                return System.Math.Max(binded_values[0], binded_values[1]);
            }
            else if (this.name == "Min")
            {
                return System.Math.Min(binded_values[0], binded_values[1]);
            }
            else if (this.name == "Pow")
            {
                return System.Math.Pow(binded_values[0], binded_values[1]);
            }
            else if (this.name == "Round")
            {
                return System.Math.Round(binded_values[0]);
            }
            else if (this.name == "Sign")
            {
                return System.Math.Sign(binded_values[0]);
            }
            else if (this.name == "Sin")
            {
                return System.Math.Sin(binded_values[0]);
            }
            else if (this.name == "Sinh")
            {
                return System.Math.Sinh(binded_values[0]);
            }
            else if (this.name == "Sqrt")
            {
                return System.Math.Sqrt(binded_values[0]);
            }
            else if (this.name == "Tan")
            {
                return System.Math.Tan(binded_values[0]);
            }
            else if (this.name == "Tanh")
            {
                return System.Math.Tanh(binded_values[0]);
            }
            else if (this.name == "Deg")
            {
                // Converts radians to degrees: PI gives 180.
                return binded_values[0] * (180 / System.Math.PI);
            }
            else if (this.name == "Rad")
            {
                // Converts degrees to radians: 180 gives PI.
                return binded_values[0] * (System.Math.PI / 180);
            }
            else if (this.name == "Clear")
            {
                // Clear removes all variables from the context and returns 0 so the call still has
                // a numeric value.
                context.ClearAllVariables();
                return 0;
            }
            else if (this.name == "Infinity")
            {
                return double.PositiveInfinity;
            }
            else if (this.name == "NegativeInfinity")
            {
                return double.NegativeInfinity;
            }
            else if (this.name == "If")
            {
                // Only a strictly positive condition selects the second argument. Zero, negatives
                // and NaN select the third, so If(-1, a, b) gives b. This differs from And, Or and
                // Not, which treat any nonzero value as true.
                return (binded_values[0] > 0) ? binded_values[1] : binded_values[2];
            }
            else if (this.name == "Pi")
            {
                return System.Math.PI;
            }
            else if (this.name == "And")
            {
                return AndFunction(binded_values[0], binded_values[1]);
            }
            else if (this.name == "Or")
            {
                return OrFunction(binded_values[0], binded_values[1]);
            }
            else if (this.name == "Not")
            {
                return NotFunction(binded_values[0]);
            }
            else if (this.name == "Xor")
            {
                return XorFunction(binded_values[0], binded_values[1]);
            }
            else if (this.name == "Date")
            {
                // The numeric binding above left string arguments at 0, so the original arguments
                // are bound again with string support. Only the first argument is used, and it
                // must come out as a string constant.
                IValueExpression[] stringBoundParameters = context.BindWithStringSupport(p);
                StringConstantExpression sce = stringBoundParameters.FirstOrDefault() as StringConstantExpression;
                if (sce == null)
                {
                    throw new Exception("The Date function requires a string parameter.");
                }
                return DateFunction(sce.Value);
            }
            else if (this.name == "UtcDate")
            {
                IValueExpression[] stringBoundParameters = context.BindWithStringSupport(p);
                StringConstantExpression sce = stringBoundParameters.FirstOrDefault() as StringConstantExpression;
                if (sce == null)
                {
                    throw new Exception("The UtcDate function requires a string parameter.");
                }
                return DateFunction(sce.Value, true);
            }
            else if (this.name == "UtcOffset")
            {
                // Returns the offset of local time from UTC at this moment, in ticks of 100 ns.
                // For example, UTC+2 gives 72,000,000,000.
                var offset = System.TimeZoneInfo.Local.GetUtcOffset(DateTime.Now);
                return offset.Ticks;
            }
            else if (this.name == "Now")
            {
                // Now, UtcNow, Date and UtcDate all return tick counts as doubles. These are the
                // values that Year through Second take apart.
                return DateTime.Now.Ticks;
            }
            else if (this.name == "UtcNow")
            {
                return DateTime.UtcNow.Ticks;
            }
            else if (this.name == "Year")
            {
                return YearFunction(binded_values[0]);
            }
            else if (this.name == "Month")
            {
                return MonthFunction(binded_values[0]);
            }
            else if (this.name == "Day")
            {
                // The second argument is a flag. If it is nonzero, the first argument is read as a
                // duration and the total days, fractions included, are returned. If it is zero,
                // the first argument is read as a point in time and the day of the month is
                // returned.
                return DayFunction(binded_values[0], binded_values[1] != 0.0);
            }
            else if (this.name == "Hour")
            {
                return HourFunction(binded_values[0], binded_values[1] != 0.0);
            }
            else if (this.name == "Minute")
            {
                return MinuteFunction(binded_values[0], binded_values[1] != 0.0);
            }
            else if (this.name == "Second")
            {
                return SecondFunction(binded_values[0], binded_values[1] != 0.0);
            }
            return double.NaN;

        }

        /// <summary>
        /// The cast to long truncates. In relative mode, 900,000,000 ticks gives 90 total seconds.
        /// In absolute mode, the 0–59 seconds component is returned, and a negative tick count
        /// makes the DateTime constructor throw.
        /// </summary>
        private double SecondFunction(double p, bool relative)
        {
            if(relative)
            {
                var ts = new TimeSpan((long)p);
                return ts.TotalSeconds;
            }
            else
            {
                var dateTime = new DateTime((long)p);
                return dateTime.Second;
            }
        }

        private double MinuteFunction(double p, bool relative)
        {
            if (relative)
            {
                var ts = new TimeSpan((long)p);
                return ts.TotalMinutes;
            }
            else
            {
                var dateTime = new DateTime((long)p);
                return dateTime.Minute;
            }
        }

        private double HourFunction(double p, bool relative)
        {
            if (relative)
            {
                var ts = new TimeSpan((long)p);
                return ts.TotalHours;
            }
            else
            {
                var dateTime = new DateTime((long)p);
                return dateTime.Hour;
            }
        }

        private double DayFunction(double p, bool relative)
        {
            if (relative)
            {
                var ts = new TimeSpan((long)p);
                return ts.TotalDays;
            }
            else
            {
                var dateTime = new DateTime((long)p);
                return dateTime.Day;
            }
        }

        /// <summary>
        /// Month and Year have no relative flag and always read the value as a point in time.
        /// </summary>
        private double MonthFunction(double p)
        {            
            var dateTime = new DateTime((long)p);
            return dateTime.Month;            
        }

        private double YearFunction(double p)
        {
            var dateTime = new DateTime((long)p);
            return dateTime.Year;
        }

        /// <summary>
        /// Each read builds new instances. MathParser reads this once, in its static constructor.
        /// </summary>
        internal static IFunction[] BuiltInFunctions
        {
            get
            {
                List<IFunction> ret = new List<IFunction>();
                foreach (string s in SUPPORTED_NAMES)
                {
                    ret.Add(new MathFunction(s));
                }

                return ret.ToArray();
            }
        }

        public override string ToString()
        {
            return this.name;
        }

        /// <summary>
        /// In UTC mode a trailing Z marks the text as UTC, so AdjustToUniversal keeps that time
        /// instead of converting from local time. Otherwise the text is parsed with the current
        /// culture, because the provider is null. Text that cannot be parsed throws.
        /// </summary>
        private double DateFunction(string dateString, bool useUtc = false)
        {
            if(useUtc && !dateString.EndsWith("Z"))
            {
                dateString += "Z";
            }
            DateTime ret;
            if (!DateTime.TryParse(dateString, null, useUtc ? System.Globalization.DateTimeStyles.AdjustToUniversal : System.Globalization.DateTimeStyles.None, out ret))
            {
                throw new Exception("The date/time string that was specified is not valid.");
            }
            else
            {
                // The result is in ticks, the same unit Now returns. The difference of two Date
                // results can therefore go to Day or Hour with the relative flag set.
                return ret.Ticks;
            }
        }

        /// <summary>
        /// Any nonzero value, including negatives and NaN, counts as true. The result is exactly 1
        /// or 0.
        /// </summary>
        private double AndFunction(double a, double b)
        {
            bool aVal = a != 0;
            bool bVal = b != 0;
            return (aVal && bVal) ? 1 : 0;
        }

        private double OrFunction(double a, double b)
        {
            bool aVal = a != 0;
            bool bVal = b != 0;
            return (!aVal && !bVal) ? 0 : 1;
        }

        private double NotFunction(double p)
        {
            return p == 0 ? 1 : 0;
        }

        private double XorFunction(double a, double b)
        {
            bool aVal = a != 0;
            bool bVal = b != 0;
            return (aVal ^ bVal) ? 1 : 0;
        }
    }
}
