/*
 * Lists four string parsing states: none, string constant, string variable, and numeric variable
 * or function.
 */
namespace DotNetMath.Parser
{
    enum StringParseMode
    {
        None,
        StringConstant,
        StringVariable,
        NumericVariableOrFunction
    }
}
