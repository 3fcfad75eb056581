/*
 * Turns an expression string into a flat list of tokens with a character-driven state machine, and
 * Compile passes that list to RPNConverter. Wait skips unrecognised characters and picks the next
 * state from the upcoming character. Number collects digits. Symbol consumes one punctuation or
 * symbol character, or a two-character operator. Text collects names, string literals and
 * variables. A state that ends a token only peeks at the next character, so the following state
 * reads that character again. The operator and function tables are built once and shared by every
 * call. Unary minus and implicit multiplication are resolved here by inserting extra tokens.
 */
using System;
using System.Linq;
using System.Text;
using System.Globalization;
using System.Collections.Generic;

using DotNetMath.Parser.Operators;
using DotNetMath.Parser.Functions;
using DotNetMath.Parser.Solvers;
using DotNetMath.Parser.Exceptions;

namespace DotNetMath.Parser
{
    public static class MathParser
    {

        enum StateMachineStates { Wait, Number, Symbol, Text };

        /// <summary>
        /// Symbol matching takes the first operator whose Symbol equals the tested text, so list
        /// order decides between equal symbols.
        /// </summary>
        private static List<IOperator> operatorList;
        /// <summary>
        /// Function tokens are these shared instances. CompleteTextParse returns the same objects
        /// for every expression rather than new ones.
        /// </summary>
        static List<IFunction> functionList;

        static MathParser()
        {
            operatorList = new List<IOperator>();
            functionList = new List<IFunction>();

            operatorList.Add(new AdditionOperator());
            operatorList.Add(new SubtractionOperator());
            operatorList.Add(new MultiplicationOperator());
            operatorList.Add(new DivisionOperator());
            operatorList.Add(new DegreeOperator());
            operatorList.Add(new FactorialOperator());
            operatorList.Add(new ModuloOperator());
            operatorList.Add(new PowerOperator());
            operatorList.Add(new AssignmentOperator());
            operatorList.Add(new EqualsOperator());
            operatorList.Add(new NotEqualsOperator());
            operatorList.Add(new GreaterThanOperator());
            operatorList.Add(new LessThanOperator());
            operatorList.Add(new GreaterThanOrEqualOperator());
            operatorList.Add(new LessThanOrEqualOperator());
            operatorList.Add(new AndOperator());
            operatorList.Add(new OrOperator());

            functionList.AddRange(MathFunction.BuiltInFunctions);
        }

        public static CompiledMathExpression Compile(string expression)
        {
            ParsedMathExpression parsedExpression = MathParser.Parse(expression);
            return RPNConverter.Convert(parsedExpression);
        }

        public static ParsedMathExpression Parse(string expression)
        {
            // The stack yields characters in reading order.
            Stack<char> expressionStack = GetExpressionStack(expression);
            List<IMathExpression> tokenList = new List<IMathExpression>();

            StateMachineStates currentState = StateMachineStates.Wait;

            // stringMode is set by a prefix character (" $ # or .) before entering Text. It is
            // reset to None after each text token, and None means a numeric name or a function.
            StringParseMode stringMode = StringParseMode.None;
            // The buffer is shared by Number and Text and is replaced after each completed token.
            StringBuilder buffer = new StringBuilder();
            while (expressionStack.Count > 0)
            {
                char currentChar;
                switch (currentState)
                {
                    case StateMachineStates.Wait:
                        currentChar = expressionStack.Peek();
                        // char.IsNumber also accepts non-ASCII numerals. For example, '½' enters
                        // Number and then fails in CompleteNumberParse with MathParseException.
                        if (char.IsNumber(currentChar))
                        {
                            currentState = StateMachineStates.Number;
                        }
                        else if (IsSymbol(currentChar))
                        {
                            currentState = StateMachineStates.Symbol;
                        }
                        else if (char.IsLetter(currentChar))
                        {
                            currentState = StateMachineStates.Text;
                        }
                        else
                        {
                            // Whitespace and other characters are dropped, so spaces only separate
                            // tokens.
                            expressionStack.Pop();
                        }
                        break;
                    case StateMachineStates.Number:
                        currentChar = expressionStack.Peek();

                        // Digits and dots accumulate freely. A malformed number such as "1.2.3"
                        // fails only when it is parsed.
                        if (char.IsNumber(currentChar) || currentChar == '.')
                        {
                            buffer.Append(expressionStack.Pop());
                        }
                        else if (buffer.ToString() == "-" && !(tokenList.LastOrDefault() is DivisionOperator || tokenList.LastOrDefault() is ModuloOperator || tokenList.LastOrDefault() is PowerOperator))
                        {
                            //a negative bracket, variable, function or spaced number is taken as -1 * it (not after / % ^, which bind tighter)
                            tokenList.Add(new ConstantExpression(-1));
                            tokenList.Add(new MultiplicationOperator());
                            buffer = new StringBuilder();
                            // For example, "-(2+3)" gives the tokens -1, *, (, 2, +, 3, ). The
                            // bracket stays on the stack for Wait to pick up.
                            currentState = StateMachineStates.Wait;
                        }
                        else if (IsSymbol(currentChar))
                        {
                            // The symbol ends the number without being consumed, and Symbol pops
                            // it next.
                            tokenList.Add(CompleteNumberParse(buffer.ToString()));
                            buffer = new StringBuilder();
                            currentState = StateMachineStates.Symbol;
                        }
                        else if (char.IsLetter(currentChar))
                        {
                            tokenList.Add(CompleteNumberParse(buffer.ToString()));
                            // This is implicit multiplication: "2x" gives 2 * x. It also means
                            // "1e5" becomes 1 * e5, a variable, rather than 100000.
                            tokenList.Add(new MultiplicationOperator());
                            buffer = new StringBuilder();
                            currentState = StateMachineStates.Text;
                        }
                        else
                        {
                            // A space ends the number with no operator inserted, so "2 x" gives 2
                            // and x with nothing between them.
                            tokenList.Add(CompleteNumberParse(buffer.ToString()));
                            buffer = new StringBuilder();
                            currentState = StateMachineStates.Wait;
                        }
                        break;
                    case StateMachineStates.Symbol:
                        char symbolChar = expressionStack.Pop();

                        if (symbolChar == '(')
                        {
                            tokenList.Add(new OpenBracketExpression());
                            currentState = StateMachineStates.Wait;
                        }
                        else if (symbolChar == ')')
                        {
                            tokenList.Add(new CloseBracketExpression());
                            currentState = StateMachineStates.Wait;
                        }
                        else if (symbolChar == ',')
                        {
                            tokenList.Add(new SeparatorExpression());
                            currentState = StateMachineStates.Wait;
                        }
                        else if (symbolChar == '\"')
                        {
                            // The opening quote is consumed. Text then collects characters
                            // verbatim until the closing quote.
                            stringMode = StringParseMode.StringConstant;
                            currentState = StateMachineStates.Text;
                        }
                        else if (symbolChar == '.')
                        {
                            // A '.' at the very end of the input peeks an empty stack, and
                            // Stack.Peek throws InvalidOperationException.
                            char nextCharInStack = expressionStack.Peek();
                            if (char.IsDigit(nextCharInStack))
                            {
                                // ".5" is read as "0.5".
                                buffer.Append("0.");
                                currentState = StateMachineStates.Number;
                            }
                            else if (char.IsLetter(nextCharInStack))
                            {
                                // The dot stays at the front of the name, so ".x" becomes a
                                // variable named ".x". No function name contains a dot.
                                stringMode = StringParseMode.NumericVariableOrFunction;
                                buffer.Append('.');
                                currentState = StateMachineStates.Text;
                            }
                            else
                            {
                                throw new MathParseException(symbolChar.ToString());
                            }
                        }
                        else if (symbolChar == '$')
                        {
                            // The '$' is dropped, and the name that follows becomes a string
                            // variable.
                            stringMode = StringParseMode.StringVariable;
                            currentState = StateMachineStates.Text;
                        }
                        else if (symbolChar == '#')
                        {
                            // The '#' is dropped, and the name is read as an unprefixed one would
                            // be.
                            stringMode = StringParseMode.NumericVariableOrFunction;
                            currentState = StateMachineStates.Text;
                        }
                        else if (symbolChar == '-')
                        {
                            // A '-' is kept as a sign, entering Number with "-" in the buffer, at
                            // the start of the input, after an operator with more than one
                            // parameter, after '(' or after ','. Anywhere else it is subtraction.
                            // So "(-2" gives (, -2, while "3-2" gives 3, -, 2.
                            if (tokenList.Count == 0)
                            {
                                //need to check for negatives at the beginning of an expression
                                buffer.Append('-');
                                currentState = StateMachineStates.Number;
                            }
                            else
                            {
                                IMathExpression lastToken = tokenList.Last();
                                if ((lastToken is IOperator && (lastToken as IOperator).ParameterCount > 1) || lastToken is OpenBracketExpression || lastToken is SeparatorExpression)
                                {
                                    //and after a binary operator, open bracket or separator
                                    buffer.Append('-');
                                    currentState = StateMachineStates.Number;
                                }
                                else
                                {
                                    tokenList.Add(new SubtractionOperator());
                                    currentState = StateMachineStates.Wait;
                                }
                            }
                        }
                        else
                        {
                            // A two-character operator is tried first when the next character is
                            // also a symbol or punctuation, so "<=" is matched before "<". The
                            // second character is popped only when a match is found.
                            bool symbolMatched = false;

                            if (expressionStack.Count > 0)
                            {
                                if (char.IsSymbol(expressionStack.Peek()) || char.IsPunctuation(expressionStack.Peek()))
                                {
                                    string testSymbol = symbolChar.ToString() + expressionStack.Peek().ToString();
                                    foreach (IOperator op in operatorList)
                                    {
                                        if (testSymbol == op.Symbol)
                                        {
                                            tokenList.Add(op);
                                            expressionStack.Pop();
                                            symbolMatched = true;
                                            break;
                                        }
                                    }
                                }
                            }

                            if (!symbolMatched)
                            {
                                string testSymbol = symbolChar.ToString();
                                foreach (IOperator op in operatorList)
                                {
                                    if (testSymbol == op.Symbol)
                                    {
                                        tokenList.Add(op);
                                        symbolMatched = true;
                                        break;
                                    }
                                }
                            }

                            if (!symbolMatched)
                            {
                                // A symbol that matches no operator ends parsing, and the
                                // offending character is reported.
                                throw new MathParseException(symbolChar.ToString());
                            }

                            currentState = StateMachineStates.Wait;
                        }
                        break;
                    case StateMachineStates.Text:
                        // Text entered from Wait on a letter has no prefix, so it reads a numeric
                        // name or a function.
                        if (stringMode == StringParseMode.None)
                        {
                            stringMode = StringParseMode.NumericVariableOrFunction;
                        }
                        currentChar = expressionStack.Peek();
                        // Inside a string constant everything except a quote is taken verbatim,
                        // spaces and symbols included.
                        if (currentChar != '\"' && stringMode == StringParseMode.StringConstant)
                        {
                            buffer.Append(expressionStack.Pop());
                        }
                        else if (currentChar == '"' && buffer.Length > 0 && buffer[buffer.Length - 1] == '\\')
                        {
                            // A backslash directly before a quote is overwritten by that quote,
                            // and the string continues. So the literal "a\"b" yields a"b.
                            buffer[buffer.Length - 1] = expressionStack.Pop();
                        }
                        else if (char.IsLetterOrDigit(currentChar) || currentChar == '.' || currentChar == '_')
                        {
                            // Names may contain letters, digits, '.' and '_', so "x1.y" is a
                            // single name.
                            buffer.Append(expressionStack.Pop());
                        }
                        else if (currentChar == '\"' && stringMode == StringParseMode.StringConstant)
                        {
                            expressionStack.Pop();
                            tokenList.Add(CompleteTextParse(buffer.ToString(), stringMode));
                            buffer = new StringBuilder();
                            currentState = StateMachineStates.Wait;
                            stringMode = StringParseMode.None;
                        }
                        else if (IsSymbol(currentChar))
                        {
                            // A symbol ends the name without being consumed. For example, "Sin("
                            // gives the Sin function token, and Symbol then reads '('.
                            tokenList.Add(CompleteTextParse(buffer.ToString(), stringMode));
                            buffer = new StringBuilder();
                            currentState = StateMachineStates.Symbol;
                            stringMode = StringParseMode.None;
                        }
                        else
                        {
                            tokenList.Add(CompleteTextParse(buffer.ToString(), stringMode));
                            buffer = new StringBuilder();
                            currentState = StateMachineStates.Wait;
                            stringMode = StringParseMode.None;
                        }
                        break;
                }
            }
            // Only Number and Text can hold a pending token when input runs out, so it is flushed
            // here. An unterminated string constant is flushed with whatever it has read.
            if (currentState == StateMachineStates.Number)
            {
                tokenList.Add(CompleteNumberParse(buffer.ToString()));
            }
            else if (currentState == StateMachineStates.Text)
            {
                tokenList.Add(CompleteTextParse(buffer.ToString(), stringMode));
            }

            return new ParsedMathExpression(tokenList.ToArray());
        }


        /// <summary>
        /// "e" and "pi" are matched case-sensitively before any function. So "pi" becomes the PI
        /// constant, "PI" matches the Pi function, and "E" becomes a variable.
        /// </summary>
        private static IMathExpression CompleteTextParse(string buffer, StringParseMode mode)
        {
            if (mode == StringParseMode.NumericVariableOrFunction)
            {
                if (buffer == "e")
                {
                    return new EConstantExpression();
                }
                else if (buffer == "pi")
                {
                    return new PIConstantExpression();
                }
                else
                {
                    // A function name takes precedence over a variable in any letter case, so no
                    // variable can be called "max" or "MAX".
                    foreach (IFunction f in functionList)
                    {
                        if (f.Name.Equals(buffer, StringComparison.InvariantCultureIgnoreCase))
                        {
                            return f;
                        }
                    }
                    //it's not a known function, so it must be a variable.
                    return new VariableExpression(buffer);
                }                
            }
            else if (mode == StringParseMode.StringConstant)
            {
                return new StringConstantExpression(buffer);
            }
            else if (mode == StringParseMode.StringVariable)
            {
                return new StringVariableExpression(buffer);
            }
            else
            {
                throw new Exception("Error parsing string expression - not in a valid string parsing mode.");
            }
        }

        /// <summary>
        /// With the invariant culture, '.' is the decimal point. A ',' never reaches here, because
        /// it is a symbol that ends the number first.
        /// </summary>
        private static ConstantExpression CompleteNumberParse(string buffer)
        {
            double val = 0;
            if (!double.TryParse(buffer, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out val))
            {
                throw new MathParseException(buffer);
            }
            ConstantExpression constExpression = new ConstantExpression(val);
            return constExpression;
        }

        /// <summary>
        /// '_' is connector punctuation, so it can continue a name in Text but cannot start one.
        /// From Wait it goes to Symbol and fails unless an operator uses it.
        /// </summary>
        private static bool IsSymbol(char c)
        {
            return char.IsPunctuation(c) || char.IsSymbol(c);
        }

        /// <summary>
        /// Characters are pushed from last to first, so Pop returns them in reading order. A null
        /// expression throws at ToCharArray.
        /// </summary>
        private static Stack<char> GetExpressionStack(string expression)
        {
            char[] chars = expression.ToCharArray();
            Stack<char> ret = new Stack<char>();

            for (int i = chars.Length - 1; i >= 0; i--)
            {
                ret.Push(chars[i]);
            }

            return ret;
        }
    }
}
