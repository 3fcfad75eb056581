/*
 * Holds a fixed table from operator class to an integer precedence and compares two operator types
 * by it. The static constructor fills the table once. Factorial is 7, power 5, multiplication and
 * division 3, addition and subtraction 2, the comparison and equality operators 1 down to -4,
 * and/or -7 and -8, and assignment -9.
 */
using System;
using System.Collections.Generic;
using DotNetMath.Parser.Operators;

namespace DotNetMath.Parser
{
    internal static class OperatorPrecedenceTable
    {
        private static Dictionary<Type, Int32> table = new Dictionary<Type, Int32>();

        static OperatorPrecedenceTable()
        {
            table.Add(typeof(FactorialOperator), 7);
            table.Add(typeof(DegreeOperator), 6);
            table.Add(typeof(PowerOperator), 5);

            table.Add(typeof(ModuloOperator), 4);
            table.Add(typeof(MultiplicationOperator), 3);
            table.Add(typeof(DivisionOperator), 3);

            table.Add(typeof(AdditionOperator), 2);
            table.Add(typeof(SubtractionOperator), 2);

            table.Add(typeof(LessThanOperator), 1);
            table.Add(typeof(LessThanOrEqualOperator), 0);
            table.Add(typeof(GreaterThanOperator), -1);
            table.Add(typeof(GreaterThanOrEqualOperator), -2);

            table.Add(typeof(AndOperator), -7);
            table.Add(typeof(OrOperator), -8);

            table.Add(typeof(EqualsOperator), -3);
            table.Add(typeof(NotEqualsOperator), -4);

            table.Add(typeof(AssignmentOperator), -9);
        }

        /// <summary>
        /// Returns 1 when o1's number is higher, -1 when lower and 0 on a tie, so multiplication
        /// against addition gives 1 (3 &gt; 2) and multiplication against division gives 0; a type
        /// not in the table makes the indexer throw KeyNotFoundException.
        /// </summary>
        internal static Int32 Compare(Type o1, Type o2)
        {
            Int32 p1 = table[o1];
            Int32 p2 = table[o2];

            if (p1 < p2)
                return -1;
            else if (p1 > p2)
                return 1;
            else
                return 0;
        }
    }
}
