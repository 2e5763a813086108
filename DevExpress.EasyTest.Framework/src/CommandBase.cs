/*
 * Defines the parsed form of a script command and how it is read from script lines. ParseCommand
 * checks the header line's first character against the prefixes the command type allows. It then
 * extracts the main parameter (text after the command word) and the extra parameter (text in
 * parentheses) when the subclass asks for them. After that it consumes the following lines as
 * named parameters until one is not valid. Execute later runs InternalExecute against an adapter,
 * and MultiLineComparisionHelper builds the mismatch messages that checking commands raise.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections;

namespace DevExpress.EasyTest.Framework {
    public class Commands : CollectionBase {
        public Command this[int index] {
            get { return (Command)this.InnerList[index]; }
        }

        public void Add(Command command) {
            this.InnerList.Add(command);
        }
    }
    
    [Serializable]
    public abstract class Command {
        #region Types
        /// <summary>
        /// Each flag allows one prefix character: Command allows '*', Exceptional allows '!' and
        /// Precondition allows '#'.
        /// </summary>
        [Flags]
        protected enum PrefixType {
            Command = 1,
            Exceptional = 2,
            Precondition = 4,
            ExceptionalCommand = Command | Exceptional,
        }
        #endregion
        protected ParameterList parameters = new ParameterList();
        private string applicationName;
        private int endLineIndex;
        private int startLineIndex;

        protected PositionInScript startPosition;
        private PositionInScript endPosition;
        protected PrefixType PrefixTypes = PrefixType.Command;
        protected bool HasMainParameter = false;
        protected bool HasExtraParameter = false;

        /// <summary>
        /// Walks the three flags in the same order as the characters "*!#". Example:
        /// ExceptionalCommand (Command | Exceptional) accepts '*' and '!' but rejects '#'.
        /// </summary>
        private bool CheckPrefix(char Prefix) {
            string s = "*!#";    
            int index = 0;
            foreach (PrefixType p in new PrefixType[] { PrefixType.Command, PrefixType.Exceptional, PrefixType.Precondition }) {
                if ((p & PrefixTypes) > 0 && Prefix == s[index]) {
                    return true;
                }
                index++;
            }
            return false;
        }
        protected string GetMethodParameter(string parameterStr) {
			// Takes the text after the first whitespace-delimited word, up to '(', '|' or a line
			// break, then trims it. Example: "*Action Save(abc)" gives "Save". With no match, the
			// result is an empty string.
			return new Regex(@"([^\s]+)\s(?<Parameter>[^\(|\n]+)").Match(parameterStr).Groups["Parameter"].ToString().Trim();
        }
        protected string GetMethodExtraParameter(string parameterStr) {
            // Example: "*Action Save(abc)" gives "abc", and "*Action Save()" gives an empty
            // string. Without any '(' there is no match and null is returned.
            Match fullMatch = new Regex(@"([^\s]+)\((?<Parameter>[^\)]*)").Match(parameterStr);
            string param = fullMatch.Groups["Parameter"].ToString().Trim();
            if (fullMatch.Success)
                return param;
            else
                return null;
        }
        /// <summary>
        /// Reads lines after the header until Parameter.IsValid fails or the script ends. Example:
        /// a header at index 10 with parameters on 11 and 12 and a non-parameter on 13 leaves
        /// endLineIndex at 12. With no parameters it stays on the header line.
        /// </summary>
        protected void ParseParameters(ScriptStringList scriptLines) {
            Parameters.Clear();
			string parameterStr = "";
            int k = startLineIndex + 1;
            for (; k < scriptLines.Count; k++) {
                parameterStr = scriptLines[k].Line;
                if (!Parameter.IsValid(parameterStr)) {
                    break;
                }
                parameters.Add(new Parameter(parameterStr, scriptLines[k].Position));
            }
            endLineIndex = k - 1;
            endPosition = scriptLines[endLineIndex].Position;
        }
        public virtual PositionInScript StartPosition {
            get { return startPosition; }
        }
        public PositionInScript EndPosition {
            get { return endPosition; }
        }
        public string ApplicationName {
            get { return applicationName; }
            set { applicationName = value; }
        }
        public int EndLineIndex {
            get { return endLineIndex; }
        }
		public ParameterList Parameters {
			get { return parameters; }
		}

		public virtual void Execute(IEasyTestCommand adapter, Options options) {
            this.InternalExecute(adapter);
        }
        protected abstract void InternalExecute(IEasyTestCommand adapter);
        
        public virtual void ParseCommand(CommandCreationParam commandCreationParam) {
            // The start index must be set before ParseParameters runs, because that method begins
            // reading at the line after it.
            startLineIndex = commandCreationParam.LineIndex;
            endLineIndex = startLineIndex;
            startPosition = commandCreationParam.ScriptLines[startLineIndex].Position;
            endPosition = startPosition;
            if (!CheckPrefix(commandCreationParam.ScriptLines[startLineIndex].Line[0]))
                throw new ParserException("Wrong command prefix symbol: '" + commandCreationParam.ScriptLines[startLineIndex].Line[0] + "'", startPosition);
            if (HasMainParameter) {
                string mainParameter = GetMethodParameter(commandCreationParam.ScriptLines[startLineIndex].Line);                
                parameters.MainParameter = new MainParameter(mainParameter);
            }
            if (HasExtraParameter) {
                string extraParameter = GetMethodExtraParameter(commandCreationParam.ScriptLines[startLineIndex].Line);
                parameters.ExtraParameter = new MainParameter(extraParameter);
            }
            ParseParameters(commandCreationParam.ScriptLines);
        }
	}
    /// <summary>
    /// Only a '#' prefix is accepted.
    /// </summary>
    public abstract class PreconditionCommand : Command {
        public PreconditionCommand() {
            PrefixTypes = PrefixType.Precondition;
        }
    }
	
    public class MultiLineComparisionHelper {
        public MultiLineComparisionHelper() {
        }
        /// <summary>
        /// For array parameters, the actual text is split into lines after CRLF is normalized, and
        /// the line at param.Index is compared after trimming. Example: "A\r\nB" with index 1
        /// compares "B". The method returns null when the check passes and an error message
        /// otherwise.
        /// </summary>
        public string Compare(string commandName, Parameter param, string actualValue, string valueCaption) {
            if (param.IsArray) {
                actualValue = actualValue.Replace("\r\n", "\n");
                string[] lines = actualValue.Split('\n');
                if (param.Index < lines.Length) {
                    actualValue = lines[param.Index].Trim();
                }
                else {
                    return string.Format("{0}: Incorrect index (the '{1}' {2} does not contain row {3})", commandName, param.Name, valueCaption, param.Index);
                }
            }
            // IsEqual false turns the check around: equal values fail, and different values pass.
            if (actualValue != param.Value && param.IsEqual || actualValue == param.Value && !param.IsEqual) {
                if (param.IsEqual) {
                    return string.Format("{0}: Incorrect '{1}' {2} (expected value: '{3}', actual value: '{4}')", commandName, param.Name, valueCaption, param.Value, actualValue);
                }
                else {
                    return string.Format("{0}: The '{1}' {2} should not be equal to '{3}'", commandName, param.Name, valueCaption, param.Value);
                }
            }
            return null;
        }
    }
}
