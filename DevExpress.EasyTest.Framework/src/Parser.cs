/*
 * Turns a test script into commands. ParseTest resets its state, loads the script through an
 * AliasesComposer that substitutes alias tokens, and inlines #IncludeFile files while dropping
 * blank and ';' lines. It then walks the resulting lines, tracking #IfDef/#EndIf blocks, and
 * passes each line that names a command to the first creator with a matching signature; that
 * creator parses from the line and reports where it ended. Parameter and ParameterList hold name =
 * value or name != value lines, with array indexes and comma lists, and PositionInScript carries
 * file and line for error messages. Helpers for .NET Remoting registration and for locating and
 * creating an application's test adapter from an assembly sit alongside.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.ComponentModel.Design.Serialization;
namespace DevExpress.EasyTest.Framework {
	using System.Collections.Generic;
	using System.Collections.Specialized;
	[Serializable]
	public class MainParameter {
		protected string paramValue;
		public MainParameter() {
		}
		public MainParameter(string paramValue) {
			this.paramValue = paramValue;
		}
		public string Value {
			get { return paramValue; }
			set { paramValue = value; }
		}
	}
	[Serializable]
	public class ParameterList : System.Collections.CollectionBase {
		MainParameter mainParameter;
		MainParameter extraParameter;
		public new Parameter this[int index] {
			get {
				return (Parameter)InnerList[index];
			}
		}
		/// <summary>
		/// Returns the first parameter with that Name, or null; a Parameter's name no longer
		/// carries the [n] suffix that ExtractIndex removed.
		/// </summary>
		public Parameter this[string name] {
			get {
				foreach(Parameter param in this) {
					if(param.Name == name) {
						return param;
					}
				}
				return null;
			}
		}
		public int IndexOf(Parameter param) {
			return InnerList.IndexOf(param);
		}
		public MainParameter MainParameter {
			get { return mainParameter; }
			set { mainParameter = value; }
		}
		public MainParameter ExtraParameter {
			get { return extraParameter; }
			set { extraParameter = value; }
		}
		public void Add(Parameter parameter) {
			InnerList.Add(parameter);
		}
		/// <summary>
		/// One line per entry, with MainParameter first if it is set, for example "  Name=John" or
		/// "  Name!=John".
		/// </summary>
		public override string ToString() {
			string str = "";
			if(this.MainParameter != null) {
				str = "  MainParameter = " + this.MainParameter.Value + "\n";
			}
			foreach(Parameter parameter in InnerList) {
				str += "  " + parameter.Name + (parameter.IsEqual ? "=" : "!=") + parameter.Value + "\n";
			}
			return str;
		}
	}
	[Serializable]
	public class Parameter : MainParameter {
		string name;
		bool isEqual;
		PositionInScript positionInScript;
		bool isArray;
		int index;
		/// <summary>
		/// The delimiter is placed in both the character class and the group, so with \!\=|\= the
		/// name cannot contain !, = or |. Whitespace is required before the name and on both sides
		/// of the delimiter: " Name = John" matches, "Name=John" does not.
		/// </summary>
		static string RegExString(string delimiter) {
			return string.Format(@"\s(?<ParameterName>[^{0}]+)\s({0})\s(?<ParameterValue>[^\n]+)", delimiter);
		}
		public static bool IsValid(string line) {
			Regex regEx = new Regex(RegExString(@"\!\=|\="));
			Match m = regEx.Match(line);
			return m.Success;
		}
		public Parameter(string Line, PositionInScript position) {
			this.positionInScript = position;
			Parse(Line);
		}
		public Parameter(string name, string paramValue, bool isEqual, PositionInScript position) {
			this.name = name;
			this.paramValue = paramValue;
			this.isEqual = isEqual;
			this.positionInScript = position;
		}
		/// <summary>
		/// Splits a trailing [n] off the name: Row[2] gives Name Row, Index 2 and IsArray true. A
		/// non-integer such as Row[x] fails int.Parse, which leaves the name whole, IsArray false
		/// and Index at 0.
		/// </summary>
		void ExtractIndex() {
			int openIndex = name.LastIndexOf('[');
			if(openIndex != -1 && name[name.Length - 1] == ']') {
				try {
					index = int.Parse(name.Substring(openIndex + 1, name.Length - openIndex - 2));
					isArray = true;
					name = name.Substring(0, openIndex);
				}
				catch(Exception) {
					isArray = false;
				}
			}
		}
		/// <summary>
		/// The value is trimmed, and ParseValue runs here only for its side effect of turning
		/// literal \r\n escapes into line breaks; its array result is discarded. After that, ''
		/// stands for an empty value.
		/// </summary>
		void Parse(string line) {
			if(IsValid(line)) {
				Regex regEx = new Regex(RegExString(@"\!\=|\="));
				Match m = regEx.Match(line);
				name = m.Groups["ParameterName"].ToString().Trim();
				ExtractIndex();
				paramValue = m.Groups["ParameterValue"].ToString().Trim();
				ParseValue();
				if(paramValue == "''") { 
					paramValue = "";
				}
				// Equality comes from a second match with = alone: in " Name != John" the
				// character before = is !, not whitespace, so the match fails and IsEqual is
				// false.
				regEx = new Regex(RegExString(@"\="));
				m = regEx.Match(line);
				isEqual = m.Success;
			}
			else {
				throw new ParserException("Invalid parameter string", positionInScript);
			}
		}
		public string Name {
			get { return name; }
		}
		public bool IsArray {
			get { return isArray; }
		}
		public int Index {
			get { return index; }
		}
		public PositionInScript PositionInScript {
			get { return positionInScript; }
		}
		/// <summary>
		/// Splits Value on commas; single quotes protect commas and are removed. Spaces before an
		/// unquoted item are skipped but trailing ones are kept, and after a closing quote
		/// everything up to the next comma is ignored. Trace for a, 'b,c' x, d: a is added at the
		/// first comma, the quoted part collects b,c, " x" is ignored, and d follows, giving three
		/// items: a, then b,c, then d. An empty Value yields one empty string.
		/// </summary>
		public string[] ParseValue() {
			List<string> values = new List<string>();
			string value = "";
			bool insideQuotes = false;
			bool containsPair = false;
			Value = Value.Replace(@"\r\n", "\r\n");
			for(int i = 0; i < Value.Length; i++) {
				switch(Value[i]) {
					case '\'':
						containsPair = true;
						if(!insideQuotes) {
							value = "'";
						}
						else {
							// At the closing quote, the opening quote stored at the start is
							// stripped, leaving only the quoted text.
							value = value.Replace("'", "");
						}
						insideQuotes = !insideQuotes;
						break;
					case ',':
						if(containsPair) {
							if(insideQuotes) {
								value += Value[i];
								break;
							}
						}
						values.Add(value);
						value = "";
						containsPair = false;
						break;
					default:
						if(!containsPair || insideQuotes) {
							if(insideQuotes || value != string.Empty || Value[i] != ' ') {
								value += Value[i];
							}
						}
						break;
				}
			}
			values.Add(value);
			return values.ToArray();
		}
		public bool IsEqual {
			get { return isEqual; }
		}
	}
	/// <summary>
	/// Each Register method checks the current remoting configuration first, so repeated calls do
	/// not register the same channel name or type twice.
	/// </summary>
	public class BaseRemotingRegistration {
		static bool IsChannelRegistered(System.Runtime.Remoting.Channels.IChannel channel) {
			System.Runtime.Remoting.Channels.IChannel[] channels = System.Runtime.Remoting.Channels.ChannelServices.RegisteredChannels;
			foreach(System.Runtime.Remoting.Channels.IChannel currentChannel in channels) {
				if(currentChannel.ChannelName == channel.ChannelName) {
					return true;
				}
			}
			return false;
		}
		static bool IsRegisteredType(Type type, System.Runtime.Remoting.TypeEntry[] registeredEntries) {
			foreach(System.Runtime.Remoting.TypeEntry currentEntry in registeredEntries) {
				if(currentEntry.TypeName == type.FullName) {
					return true;
				}
			}
			return false;
		}
		static bool IsRegisteredServiceType(Type type) {
			return IsRegisteredType(type, System.Runtime.Remoting.RemotingConfiguration.GetRegisteredActivatedServiceTypes());
		}
		static bool IsRegisteredClientType(Type type) {
			return IsRegisteredType(type, System.Runtime.Remoting.RemotingConfiguration.GetRegisteredActivatedClientTypes());
		}
		public static void RegisterChannel(System.Runtime.Remoting.Channels.IChannel channel) {
			if(!IsChannelRegistered(channel)) {
				System.Runtime.Remoting.Channels.ChannelServices.RegisterChannel(channel, false);
			}
		}
		public static void RegisterServiceType(Type type) {
			if(!IsRegisteredServiceType(type))
				System.Runtime.Remoting.RemotingConfiguration.RegisterActivatedServiceType(type);
		}
		public static void RegisterClientType(Type type, string appUri) {
			if(!IsRegisteredClientType(type)) {
				System.Runtime.Remoting.RemotingConfiguration.RegisterActivatedClientType(type, appUri);
			}
		}
		/// <summary>
		/// Opens a TCP server channel on communicationPort with a binary formatter at
		/// TypeFilterLevel.Low, then registers type as a client-activated service type. Only the
		/// port is set, so the channel keeps its default name, and a later call with another port
		/// finds that name already registered and adds no channel.
		/// </summary>
		public static void Register(int communicationPort, Type type) {
			System.Runtime.Remoting.Channels.BinaryServerFormatterSinkProvider serverProvider = new System.Runtime.Remoting.Channels.BinaryServerFormatterSinkProvider();
			serverProvider.TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Low;
			System.Collections.IDictionary properties = new System.Collections.Hashtable();
			properties.Add("port", communicationPort);
			RegisterChannel(new System.Runtime.Remoting.Channels.Tcp.TcpChannel(properties, null, serverProvider));
			RegisterServiceType(type);
		}
	}
	public class ScriptLine {
		string line;
		PositionInScript position;
		public string Line {
			get { return line; }
		}
		public PositionInScript Position {
			get { return position; }
		}
		public ScriptLine(string line, PositionInScript position) {
			this.line = line;
			this.position = position;
		}
	}
	public class ScriptStringList : System.Collections.IEnumerable {
		System.Collections.ArrayList Items = new System.Collections.ArrayList();
		/// <summary>
		/// Lines get 0-based positions with no file name, in argument order.
		/// </summary>
		public ScriptStringList(params string[] Strings) {
			int i = 0;
			foreach(string s in Strings) {
				Add(new ScriptLine(s, new PositionInScript(i)));
				i++;
			}
		}
		public ScriptLine this[int index] {
			get {
				return (ScriptLine)Items[index];
			}
		}
		public void Add(ScriptLine scriptLine) {
			this.Items.Add(scriptLine);
		}
		public void Clear() {
			Items.Clear();
		}
		public System.Collections.IEnumerator GetEnumerator() {
			return Items.GetEnumerator();
		}
		public int Count { get { return Items.Count; } }
	}
	[Serializable]
	public class PositionInScript { 
		int lineNumber;
		string fileName;
		public PositionInScript(int lineNumber) {
			this.lineNumber = lineNumber;
		}
		public PositionInScript(int lineNumber, string fileName) {
			this.lineNumber = lineNumber;
			this.fileName = fileName;
		}
		public int LineNumber {
			get { return lineNumber; }
		}
		public string FileName {
			get { return fileName; }
		}
		public override string ToString() {
			if(FileName != null) {
				return string.Format(", file '{0}' line {1}", fileName, LineNumber + 1);
			}
			else {
				return string.Format(", line {0}", LineNumber + 1);
			}
		}
	}
	public class ScriptParser {
		const string IfDefSignature = "#IfDef";
		const string EndIfSignature = "#EndIf";
		ScriptStringList scriptLines = new ScriptStringList();
		TestParameters testParameters = new TestParameters();
		Commands commands = new Commands();
		/// <summary>
		/// Shared by every parser and filled once by the static constructor. Order matters because
		/// ProcessCommand takes the first creator whose signature matches.
		/// </summary>
		static System.Collections.ArrayList commandCreators;
		static System.Collections.ArrayList parameterCommandCreators;
		protected virtual Stream CreateStream(string fileName) {
			return new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
		}
		static ScriptParser() {
			commandCreators = new System.Collections.ArrayList();
			parameterCommandCreators = new System.Collections.ArrayList();
			commandCreators.Add(new OpenModuleCommandCreator());
			commandCreators.Add(new ActionCommandCreator());
			commandCreators.Add(new FillFormCommandCreator());
			commandCreators.Add(new CheckFieldValuesCommandCreator());
			commandCreators.Add(new SelectRecordCommandCreator());
			commandCreators.Add(new FillRecordCommandCreator());
			commandCreators.Add(new HandleDialogCommandCreator());
			commandCreators.Add(new CheckTableCommandCreator());
			commandCreators.Add(new SelectRowsCommandCreator());
			commandCreators.Add(new CheckHintCommandCreator());
			commandCreators.Add(new ActionAvailableCommandCreator());
			commandCreators.Add(new ActionVisibleCommandCreator());
			commandCreators.Add(new FieldVisibleCommandCreator());
			parameterCommandCreators.Add(new ApplicationTestParameterCreator());
			parameterCommandCreators.Add(new TimeoutTestParameterCreator());
			parameterCommandCreators.Add(new DBToRestoreTestParameterCreator());
			parameterCommandCreators.Add(new DropDBTestParameterCreator());
		}
		/// <summary>
		/// Aliases are replaced in each file, included ones too, before its lines are read.
		/// lineIndex counts every line, including dropped blank and ';' lines, so positions match
		/// the file. An #IncludeFile line is replaced in place by the named file's lines, loaded
		/// recursively. The name is the text after the first space and is tried as given, then
		/// under testParameters.ScriptsPath; if neither exists, opening it as given throws.
		/// </summary>
		void LoadScript(Stream scriptStream, string fileName, AliasesComposer aliasesComposer) {
			scriptStream = aliasesComposer.ReplaceAliases(scriptStream);
			StreamReader sr = new StreamReader(scriptStream, System.Text.Encoding.Default);
			string line = "";
			int lineIndex = 0;
			while(sr.Peek() > -1) {
				line = sr.ReadLine();
				line = line.TrimEnd();
				if(line.StartsWith("#IncludeFile")) {
					int spaceIndex = line.IndexOf(" ");
					string fName = line.Remove(0, spaceIndex + 1).Trim();
					if(!File.Exists(fName)) {
						if(File.Exists(testParameters.ScriptsPath + "\\" + fName)) {
							fName = testParameters.ScriptsPath + "\\" + fName;
						}
					}
					LoadScript(CreateStream(fName), fName, aliasesComposer);
				}
				else if(line != "" && !line.StartsWith(";")) {
					scriptLines.Add(new ScriptLine(line, new PositionInScript(lineIndex, fileName)));
				}
				lineIndex++;
			}
		}
		/// <summary>
		/// Looks the signature up among command creators first, then parameter creators, and
		/// otherwise falls back to a CustomCommand that records the signature, so it never returns
		/// null. Regular and custom commands are added to Commands before they are parsed, while
		/// parameter commands are parsed but not added. The #IfDef condition becomes the command's
		/// ApplicationName.
		/// </summary>
		Command ProcessCommand(string CommandSignature, string applicationName, int ScriptLineIndex) {
			Command resultCommand = null;
			CommandCreationParam param = new CommandCreationParam(scriptLines, ScriptLineIndex, this.TestParameters);
			foreach(CommandCreator creator in commandCreators) {
				if(creator.GetSignature() == CommandSignature) {
					resultCommand = creator.CreateCommand();
					this.Commands.Add(resultCommand);
					resultCommand.ParseCommand(param);
					break;
				}
			}
			if(resultCommand == null) {
				foreach(CommandCreator creator in parameterCommandCreators) {
					if(creator.GetSignature() == CommandSignature) {
						resultCommand = creator.CreateCommand();
						resultCommand.ParseCommand(param);
						break;
					}
				}
			}
			if(resultCommand == null) {
				resultCommand = new CustomCommand();
				this.Commands.Add(resultCommand);
				resultCommand.ParseCommand(param);
				((CustomCommand)resultCommand).Signature = CommandSignature;
			}
			resultCommand.ApplicationName = applicationName;
			return resultCommand;
		}
		/// <summary>
		/// Clears the results of any previous run. ScriptsPath is set before LoadScript because
		/// #IncludeFile falls back to it.
		/// </summary>
		public virtual void ParseTest(Stream scriptStream, AliasesComposer aliasesComposer, string scriptsPath) {
			commands.Clear();
			testParameters.ApplicationNames.Clear();
			testParameters.ScriptsPath = scriptsPath;
			testParameters.DatabasesToRestore.Clear();
			testParameters.DatabasesToDrop.Clear();
			int index = 0;
			scriptLines.Clear();
			LoadScript(scriptStream, null, aliasesComposer);
			string ifDefCondition = null;
			bool ifDefStarted = false;
			while(index < scriptLines.Count) {
				string line = scriptLines[index].Line;
				// #IfDef and #EndIf are found anywhere in the line. Commands between them get the
				// condition text as ApplicationName; a second #IfDef before #EndIf throws, while a
				// stray #EndIf just clears the condition.
				if(line.IndexOf(IfDefSignature) != -1) {
					if(ifDefStarted) {
						throw new ParserException("The nested #IfDef is not allowed", scriptLines[index].Position);
					}
					index++;
					ifDefCondition = line.Replace(IfDefSignature, "").Trim();
					ifDefStarted = true;
					continue;
				}
				else if(line.IndexOf(EndIfSignature) != -1) {
					index++;
					ifDefCondition = null;
					ifDefStarted = false;
					continue;
				}
				// The pattern is not anchored: the first *, #, ; or ! followed by non-space text
				// anywhere in the line names the command, so *Action Save gives Action. A command
				// may consume several lines, so parsing resumes after its EndLineIndex.
				Match m = new Regex(@"(\*|#|;|!)(?<ActionName>[^\s]+)").Match(line);
				if(m.Success) {
					Command lastCommand = ProcessCommand(m.Groups["ActionName"].ToString(), ifDefCondition, index);
					if(lastCommand != null) {
						index = lastCommand.EndLineIndex + 1;
					}
					else {
						throw new ParserException(m.Groups["ActionName"].ToString() + ": Unknown Command", scriptLines[index].Position);
					}
				}
				else {
					throw new ParserException("Syntax error", scriptLines[index].Position);
				}
			}
		}
		public TestParameters TestParameters {
			get { return testParameters; }
		}
		public Commands Commands {
			get { return commands; }
		}
	}
	public class TestParameters {
		public TimeSpan TimeLimit;
		public string ScriptsPath;
		public List<string> ApplicationNames = new List<string>(); 
		public StringCollection DatabasesToRestore = new StringCollection();
		public StringCollection DatabasesToDrop = new StringCollection();
	}
	public class CommonAdapterCreator {
		IEasyTest commonAdapter;
		/// <summary>
		/// A missing file returns false without loading anything. Otherwise it picks the first type
		/// with an interface whose simple name equals IEasyTest's, matching by name rather than
		/// type identity.
		/// </summary>
		bool FindAdapterInterface(string assemblyFileName, out Type adapterType) {
			adapterType = null;
			if(!File.Exists(assemblyFileName)) {
				return false;
			}
			System.Reflection.Assembly ass = System.Reflection.Assembly.LoadFrom(assemblyFileName);
			Type[] types = ass.GetTypes();
			foreach(Type type in types) {
				if(type.GetInterface(typeof(IEasyTest).Name) != null) {
					adapterType = type;
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Probes AdapterFileName + ".dll" in up to three places: as given (relative to the current
		/// directory), next to the application's FileName parameter when one is set, and next to
		/// this framework's assembly. The exception lists every path tried.
		/// </summary>
		Type GetAdapterType(TestApplication testApplication) {
			string dllFileName = (testApplication.AdapterFileName + ".dll");
			string failedAssembliesString = dllFileName;
			Type result = null;
			if(FindAdapterInterface(dllFileName, out result)) {
				return result;
			}
			string applicationFileName = testApplication.FindParamValue("FileName");
			if(applicationFileName != null) {
				string appFolder = Path.GetDirectoryName(applicationFileName);
				string fullDllFileName = Path.Combine(appFolder, dllFileName);
				failedAssembliesString = failedAssembliesString + "\n\r" + fullDllFileName;
				if(FindAdapterInterface(fullDllFileName, out result)) {
					return result;
				}
			}
			string folder = Path.GetDirectoryName(GetType().Assembly.Location);
			string fullPath = Path.Combine(folder, dllFileName);
			failedAssembliesString = failedAssembliesString + "\n\r" + fullPath;
			if(FindAdapterInterface(fullPath, out result)) {
				return result;
			}
			throw new Exception(string.Format("Cannot find adapter '{0}' for application '{1}': \n\r{2}", testApplication.AdapterFileName, applicationFileName, failedAssembliesString));
		}
		/// <summary>
		/// Called from the constructor, so an override runs before a derived class's constructor
		/// body.
		/// </summary>
		protected virtual IEasyTest CreateAdapter(TestApplication testApplication) {
			return (IEasyTest)Activator.CreateInstance(GetAdapterType(testApplication));
		}
		/// <summary>
		/// An unknown appName throws from the Applications lookup before any assembly is probed.
		/// </summary>
		public CommonAdapterCreator(string appName, Options options) {
			TestApplication testApp = options.Applications[appName];
			commonAdapter = CreateAdapter(testApp);
		}
		public IEasyTest CommonAdapter {
			get { return commonAdapter; }
		}
	}
	public class TestApplicationEventArgs : EventArgs {
		string applicationName;
		public string ApplicationName {
			get { return applicationName; }
		}
		public TestApplicationEventArgs(string applicationName) {
			this.applicationName = applicationName;
		}
	}
}
