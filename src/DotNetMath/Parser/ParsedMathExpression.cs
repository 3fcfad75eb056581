/*
 * Wraps the parser's token array, keeping it by reference; ToString joins each token's text with
 * no spaces, so the tokens 1, + and 2 print as 1+2.
 */
using System;
using System.Text;

namespace DotNetMath.Parser
{
    public class ParsedMathExpression
    {
        private IMathExpression[] expressionList;

        internal ParsedMathExpression(IMathExpression[] expressionList)
        {
            this.expressionList = expressionList;
        }

        internal IMathExpression[] ExpressionList
        {
            get { return expressionList; }
        }

        public override String ToString()
        {
            StringBuilder r = new StringBuilder();

            foreach (IMathExpression me in expressionList)
                r.Append(me.ToString());

            return r.ToString();
        }
    }
}
