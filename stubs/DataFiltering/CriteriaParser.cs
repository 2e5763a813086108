// Stand-in for the criteria language reader of DevExpress.Data.Filtering: comparisons, And, Or, Not, property paths, constants and '?' parameters.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace DevExpress.Data.Filtering.Helpers {
    public class CriteriaParser {
        private static readonly Regex Token = new Regex(@"\s*(\[[^\]]*\]|'(?:[^']|'')*'|\d+(?:\.\d+)?|==|<>|!=|<=|>=|[=<>()?!]|[A-Za-z_][\w.]*)");
        private static readonly Dictionary<string, BinaryOperatorType> Comparisons = new Dictionary<string, BinaryOperatorType> {
            { "=", BinaryOperatorType.Equal }, { "==", BinaryOperatorType.Equal }, { "<>", BinaryOperatorType.NotEqual }, { "!=", BinaryOperatorType.NotEqual },
            { "<", BinaryOperatorType.Less }, { ">", BinaryOperatorType.Greater }, { "<=", BinaryOperatorType.LessOrEqual }, { ">=", BinaryOperatorType.GreaterOrEqual } };
        private List<string> tokens = new List<string>();
        private int position;
        private object[] parameters;
        private int parameterIndex;
        public CriteriaParser(string criteria, object[] parameters) {
            this.parameters = parameters;
            int index = 0;
            criteria = criteria.TrimEnd();
            while(index < criteria.Length) {
                Match match = Token.Match(criteria, index);
                if(!match.Success || match.Index != index) {
                    throw new FormatException(string.Format("Cannot read the criteria \"{0}\" at {1}", criteria, index));
                }
                tokens.Add(match.Groups[1].Value);
                index += match.Length;
            }
        }
        public CriteriaOperator Parse() {
            if(tokens.Count == 0) return null;
            CriteriaOperator result = ParseOr();
            if(position != tokens.Count) throw new FormatException("Unexpected '" + tokens[position] + "' in the criteria");
            return result;
        }
        private string Peek { get { return position < tokens.Count ? tokens[position] : null; } }
        private bool Take(string word) {
            if(Peek != null && string.Equals(Peek, word, StringComparison.OrdinalIgnoreCase)) {
                position++;
                return true;
            }
            return false;
        }
        private CriteriaOperator ParseOr() {
            CriteriaOperator left = ParseAnd();
            while(Take("Or")) left = GroupOperator.Combine(GroupOperatorType.Or, left, ParseAnd());
            return left;
        }
        private CriteriaOperator ParseAnd() {
            CriteriaOperator left = ParseNot();
            while(Take("And")) left = GroupOperator.Combine(GroupOperatorType.And, left, ParseNot());
            return left;
        }
        private CriteriaOperator ParseNot() {
            if(Take("Not") || Take("!")) return new UnaryOperator(UnaryOperatorType.Not, ParseNot());
            CriteriaOperator left = ParseOperand();
            BinaryOperatorType type;
            if(Peek != null && Comparisons.TryGetValue(Peek, out type)) {
                position++;
                return new BinaryOperator(left, ParseOperand(), type);
            }
            if(Take("Is")) {
                bool not = Take("Not");
                if(!Take("Null")) throw new FormatException("Null expected after Is");
                CriteriaOperator isNull = new UnaryOperator(UnaryOperatorType.IsNull, left);
                return not ? new UnaryOperator(UnaryOperatorType.Not, isNull) : isNull;
            }
            return left;
        }
        private CriteriaOperator ParseOperand() {
            string token = Peek;
            if(token == null) throw new FormatException("The criteria ends too early");
            position++;
            if(token == "(") {
                CriteriaOperator inner = ParseOr();
                if(!Take(")")) throw new FormatException("')' expected in the criteria");
                return inner;
            }
            if(token == "?") return new OperandValue(parameters[parameterIndex++]);
            if(token.StartsWith("[")) return new OperandProperty(token.Substring(1, token.Length - 2));
            if(token.StartsWith("'")) return new OperandValue(token.Substring(1, token.Length - 2).Replace("''", "'"));
            if(char.IsDigit(token[0])) {
                return token.Contains(".") ? new OperandValue(decimal.Parse(token, CultureInfo.InvariantCulture)) : new OperandValue(int.Parse(token, CultureInfo.InvariantCulture));
            }
            if(string.Equals(token, "True", StringComparison.OrdinalIgnoreCase)) return new OperandValue(true);
            if(string.Equals(token, "False", StringComparison.OrdinalIgnoreCase)) return new OperandValue(false);
            if(string.Equals(token, "Null", StringComparison.OrdinalIgnoreCase)) return new OperandValue(null);
            if(char.IsLetter(token[0]) || token[0] == '_') return new OperandProperty(token);
            throw new FormatException("Unexpected '" + token + "' in the criteria");
        }
    }
}
