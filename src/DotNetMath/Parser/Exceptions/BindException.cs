/*
 * Exception holding a variable name, which Message formats into the BIND_EXCEPTION_MESSAGE
 * resource each time it is read.
 */
using System;

using DotNetMath.Properties;

namespace DotNetMath.Parser.Exceptions
{
    public class BindException : Exception
    {
        string varName;
        internal BindException(string varName)
        {
            this.varName = varName;
        }
        public override string Message
        {
            get
            {                
                return string.Format(Resources.BIND_EXCEPTION_MESSAGE, this.varName);
            }
        }
    }
}
