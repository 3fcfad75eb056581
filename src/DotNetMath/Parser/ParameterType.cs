/*
 * Tells numeric parameters apart from string parameters.
 */
using System;

namespace DotNetMath.Parser
{
    enum ParameterType
    {
        Numeric,
        String
    }
}
