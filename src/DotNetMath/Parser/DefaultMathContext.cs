/*
 * Stores variable values for expression evaluation in two separate dictionaries: one for numbers
 * and one for strings. Both are keyed by case-sensitive name. Setting a value overwrites any
 * existing one, and reading a name that was never set throws BindException instead of returning a
 * default. Because the maps are independent, a number and a string can share a name. ClearVariable
 * and ClearAllVariables remove names from both maps together.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace DotNetMath.Parser
{
    public class DefaultMathContext : MathContext
    {
        Dictionary<string, double> variableMap = new Dictionary<string, double>();
        Dictionary<string, string> stringVariableMap = new Dictionary<string, string>();

        public IEnumerable<String> VariableNames
        {
            get
            {
                return this.variableMap.Keys;
            }
        }

        public IEnumerable<String> StringVariableNames
        {
            get
            {
                return this.stringVariableMap.Keys;
            }
        }

        /// <summary>
        /// The indexer reads and writes only the numeric map. String variables are reached only
        /// through GetStringValue and SetStringVariable.
        /// </summary>
        public double this[string variableName]
        {
            get
            {
                return this.GetValue(variableName);
            }
            set
            {
                this.SetVariable(variableName, value);
            }
        }

        public override void SetVariable(string name, double value)
        {
            this.variableMap[name] = value;            
        }

        /// <summary>
        /// Each map is checked on its own, so a name present in either one, or in both, is removed.
        /// Clearing an unknown name does nothing.
        /// </summary>
        public override void ClearVariable(string name)
        {
            if (this.variableMap.ContainsKey(name))
            {
                this.variableMap.Remove(name);
            }

            if(this.stringVariableMap.ContainsKey(name))
            {
                this.stringVariableMap.Remove(name);
            }            
        }

        public override void ClearAllVariables()
        {
            this.variableMap.Clear();
            this.stringVariableMap.Clear();
        }

        /// <summary>
        /// A missing name is an error here rather than a zero, so an unset variable in an
        /// expression stops evaluation with the variable's name in the exception.
        /// </summary>
        public override double GetValue(string name)
        {
            if (!this.variableMap.ContainsKey(name))
            {
                throw new Exceptions.BindException(name);
            }
            return this.variableMap[name];
        }

        public override string GetStringValue(string name)
        {
            if(!this.stringVariableMap.ContainsKey(name))
            {
                throw new Exceptions.BindException(name);
            }
            return this.stringVariableMap[name];
        }

        public override void SetStringVariable(string name, string value)
        {
            this.stringVariableMap[name] = value;
        }

        /// <summary>
        /// Numbers are listed first as name=value, then strings as name="value", one per line.
        /// Quotes inside a string value are written as they are.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            foreach (string key in this.variableMap.Keys)
            {
                // Formatting the double with string.Format uses the current culture, so 1.5 may
                // print as 1,5.
                sb.AppendLine(string.Format("{0}={1}", key, this.variableMap[key]));
            }

            foreach (string key in this.stringVariableMap.Keys)
            {
                sb.AppendLine(string.Format("{0}=\"{1}\"", key, this.stringVariableMap[key]));
            }

            return sb.ToString();
        }
    }
}
