/*
 * Holds the XML-serialized test configuration: applications, databases and aliases, plus a default
 * timeout and a scripts path. LoadOptions first passes the raw options stream through
 * AliasesComposer.ComposeAliases. That method deserializes the stream once to pick the aliases for
 * the requested profile, resolves registry, environment and nested alias references in their
 * values, re-serializes the options and substitutes each [Name] token in that text. Only the
 * result of that is deserialized into the Options callers use. The parser also applies the same
 * composer's ReplaceAliases to script text, and name lookups on the application and database lists
 * throw when a name is absent.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
namespace DevExpress.EasyTest.Framework {
	public class TestAccessDatabase : TestDatabase {
		string dbSourceLocation;
		[XmlAttribute]
		public string DBSourceLocation {
			get { return dbSourceLocation; }
			set { dbSourceLocation = value; }
		}
		public TestAccessDatabase(string dbSourceLocation, string dbname, string backupfilename)
			: base(dbname, backupfilename) {
			this.DBSourceLocation = dbSourceLocation;
		}
		public TestAccessDatabase() {
		}
		/// <summary>
		/// DBSourceLocation is concatenated unquoted into the Data Source part of a Jet OLE DB
		/// connection string; a null location gives an empty Data Source.
		/// </summary>
		public override string GetConnectionString() {
			return "Provider=Microsoft.Jet.OLEDB.4.0;User ID=Admin;Data Source=" + DBSourceLocation +
				";Mode=Share Deny None;";
		}
	}
	[XmlInclude(typeof(TestOutlookDataFile))]
	[XmlInclude(typeof(TestMSSQLDatabase))]
	[XmlInclude(typeof(TestAccessDatabase))]
	public class TestDatabaseList : ArrayList {
		[XmlArrayItem(typeof(TestMSSQLDatabase))]
		[XmlArrayItem(typeof(TestOutlookDataFile))]
		[XmlArrayItem(typeof(TestAccessDatabase))]
		public new TestDatabase this[int index] {
			get { return (TestDatabase)base[index]; }
		}
		/// <summary>
		/// Linear search by DBName in which the first match wins when names repeat; an unknown name
		/// throws rather than returning null.
		/// </summary>
		public TestDatabase this[string dbName] {
			get {
				for(int i = 0; i < Count; i++) {
					if(this[i].DBName == dbName) {
						return this[i];
					}
				}
				throw new Exception("Database " + dbName + " not defined within configuration file");
			}
		}
	}
	[Serializable]
	public class ApplicationLogin : TestLogin {
		string databaseName;
		public string DatabaseName {
			get { return databaseName; }
			set { databaseName = value; }
		}
	}
	[Serializable]
	public class TestApplication {
		string name;
		string adapterFileName;
		/// <summary>
		/// Filled either by the four-argument constructor or lazily from additionalAttributes on
		/// first lookup; after XML deserialization it stays null until FindParamValue runs.
		/// </summary>
		StringDictionary attributes;
		[XmlAnyAttribute]
		public System.Xml.XmlAttribute[] additionalAttributes;
		[XmlAttribute]
		public string Name {
			get { return name; }
			set { name = value; }
		}
		[XmlAttribute]
		public string AdapterFileName {
			get { return adapterFileName; }
			set { adapterFileName = value; }
		}
		public TestApplication() {
		}
		/// <summary>
		/// Each argument feeds two keys: fileName becomes both FileName and PhysicalPath, and
		/// argumentsOrUrl becomes both Arguments and Url, so either name finds the value.
		/// </summary>
		public TestApplication(string appName, string fileName, string argumentsOrUrl, string adapterFileName)
			: this() {
			Name = appName;
			attributes = new StringDictionary();
			attributes["FileName"] = fileName;
			attributes["PhysicalPath"] = fileName;
			attributes["Arguments"] = argumentsOrUrl;
			attributes["Url"] = argumentsOrUrl;
			this.AdapterFileName = adapterFileName;
		}
		/// <summary>
		/// FindParamValue runs first so that attributes is filled before ContainsKey is called; a
		/// freshly deserialized instance would otherwise hit a null dictionary. ContainsKey, not a
		/// null check, decides the error, so a key present with a null value returns null while a
		/// missing key throws.
		/// </summary>
		public string GetParamValue(string name) {
			string paramValue = FindParamValue(name);
			if(!attributes.ContainsKey(name)) {
				throw new EasyTestException(string.Format("It's impossible to get attribute '{0}' value for application '{1}'", name, Name));
			}
			return paramValue;
		}
		/// <summary>
		/// Returns null for a missing name instead of throwing. StringDictionary compares keys
		/// without regard to case, so a lookup of FileName finds an XML attribute stored under its
		/// lowercased name.
		/// </summary>
		internal string FindParamValue(string name) {
			if(attributes == null) {
				attributes = new StringDictionary();
				// With no extra attributes in the XML the dictionary ends up empty rather than
				// failing.
				foreach(System.Xml.XmlAttribute attribute in additionalAttributes ?? new System.Xml.XmlAttribute[0]) {
					attributes[attribute.Name.ToLower()] = attribute.Value;
				}
			}
			return attributes[name];
		}
	}
	public class TestApplicationList : CollectionBase {
		/// <summary>
		/// Name index kept alongside List and used by the string indexer, so it only knows
		/// applications that went through Add.
		/// </summary>
		Hashtable hash = new Hashtable();
		public new TestApplication this[int index] {
			get {
				return (TestApplication)List[index];
			}
		}
		public TestApplication this[string appName] {
			get {
				TestApplication result = (TestApplication)hash[appName];
				if(result == null) {
					throw new Exception("Application " + appName + " not defined within configuration file ");
				}
				return result;
			}
		}
		/// <summary>
		/// Hashtable.Add runs first: a duplicate or null name throws before the list changes, which
		/// keeps hash and list in step.
		/// </summary>
		public void Add(TestApplication app) {
			hash.Add(app.Name, app);
			List.Add(app);
		}
	}
	public class TestAlias {
		string name;
		string aliasValue;
		string profileName;
		[XmlAttribute]
		public string Name {
			get { return name; }
			set { name = value; }
		}
		[XmlAttribute]
		public string Value {
			get { return aliasValue; }
			set { aliasValue = value; }
		}
		[XmlAttribute]
		public string ProfileName {
			get { return profileName; }
			set { profileName = value; }
		}
	}
	public class ProfileValues : CollectionBase {
		public void Add(ProfileValue item) {
			this.InnerList.Add(item);
		}
		public new ProfileValue this[int item] {
			get { return (ProfileValue)this.InnerList[item]; }
		}
	}
	public class ProfileValue {
		string profileName;
		string aliasValue;
		[XmlAttribute]
		public string ProfileName {
			get { return profileName; }
			set { profileName = value; }
		}
		[XmlAttribute]
		public string Value {
			get { return aliasValue; }
			set { aliasValue = value; }
		}
	}
	public class TestAliasList : CollectionBase {
		public void SetProfile(string profileName) {
		}
		public new TestAlias this[int index] {
			get {
				return (TestAlias)InnerList[index];
			}
		}
		public void Add(TestAlias alias) {
			InnerList.Add(alias);
		}
	}
	public class Options {
		int defaultTimeout;
		[XmlArrayItem("Alias")]
		public TestAliasList Aliases = new TestAliasList();
		[XmlArrayItem("Application")]
		public TestApplicationList Applications = new TestApplicationList();
		[XmlArrayItem("Database")]
		[XmlArrayItem("MSSQLDatabase", typeof(TestMSSQLDatabase))]
		[XmlArrayItem("AccessDatabase", typeof(TestAccessDatabase))]
		public TestDatabaseList TestDatabases = new TestDatabaseList();
		string scriptsPath;
		/// <summary>
		/// DefaultTimeout is 10 unless the XML sets the DefaultTimeout attribute.
		/// </summary>
		public Options() {
			DefaultTimeout = 10;
		}
		/// <summary>
		/// FileMode.Create overwrites an existing file; the current in-memory values are written,
		/// including alias values already substituted at load time.
		/// </summary>
		public void Save(string fileName) {
			using(FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite)) {
				XmlSerializer serializer = new XmlSerializer(typeof(Options));
				serializer.Serialize(stream, this);
			}
		}
		string profileName;
		/// <summary>
		/// profileName selects profile-specific aliases; null keeps only aliases without a profile.
		/// ProfileName is assigned after deserialization because it is XmlIgnore'd and never read
		/// from the XML.
		/// </summary>
		public static Options LoadOptions(Stream optionsStream, string profileName) {
			AliasesComposer aliasesComposer = new AliasesComposer(profileName);
			Stream preprocessedStream = aliasesComposer.ComposeAliases(optionsStream);
			XmlSerializer serializer = new XmlSerializer(typeof(Options));
			Options options = (Options)serializer.Deserialize(preprocessedStream);
			options.profileName = profileName;
			return options;
		}
		[XmlAttribute]
		public int DefaultTimeout {
			get { return defaultTimeout; }
			set { defaultTimeout = value; }
		}
		[XmlAttribute]
		public string ScriptsPath {
			get { return scriptsPath; }
			set { scriptsPath = value; }
		}
		[XmlIgnore]
		public string ProfileName { get { return profileName; } }
	}
	/// <summary>
	/// With only a profile name it serves ComposeAliases, which builds its own alias list;
	/// ReplaceAliases dereferences aliases, so it needs the list given to the two-argument
	/// constructor.
	/// </summary>
	public class AliasesComposer {
		TestAliasList aliases;
		public string profileName;
		public AliasesComposer(TestAliasList aliases, string profileName) {
			this.aliases = aliases;
			this.profileName = profileName;
		}
		public AliasesComposer(string profileName) {
			this.profileName = profileName;
		}
		/// <summary>
		/// Virtual, so a subclass can supply values without the registry. Any exception thrown
		/// here, such as one from a missing key or value, is caught in ComposeAliases, which falls
		/// back to environment-variable expansion.
		/// </summary>
		protected virtual string GetRegistryValue(string keyPath, string valueName) {
			return RegistryKeyHelper.GetRegistryKey(keyPath).GetValue(valueName).ToString();
		}
		/// <summary>
		/// Rewinds the stream first, so the stream must be seekable, then reads all of it as text.
		/// Each [Name] token is replaced by the alias value with double quotes turned into
		/// &amp;quot;, so a value landing inside an XML attribute cannot close it. Returns a new
		/// MemoryStream positioned at 0.
		/// </summary>
		public Stream ReplaceAliases(Stream optionsStream) {
			optionsStream.Position = 0; 
			StreamReader reader = new StreamReader(optionsStream, System.Text.Encoding.Default);
			string str = reader.ReadToEnd();
			// Running the filter again on a list ComposeAliases already filtered changes nothing,
			// since no duplicates or foreign-profile aliases remain.
			RemoveAliases(aliases, profileName);
			foreach(TestAlias alias in aliases) {
				str = str.Replace(@"[" + alias.Name + "]", alias.Value.Replace("\"", "&quot;"));
			}
			MemoryStream stream = new MemoryStream();
			// Written back in the encoding it was read in, so an options document that the composer
			// serialized as UTF-8 stays UTF-8.
			StreamWriter writer = new StreamWriter(stream, reader.CurrentEncoding);
			writer.Write(str);
			writer.Flush();
			stream.Position = 0;
			return stream;
		}
		/// <summary>
		/// Keeps the aliases valid for profileName, walking backwards so RemoveAt does not skip
		/// items. With a profile, an alias of that profile removes every other alias with the same
		/// name, and aliases of other profiles are dropped. Example for profile dev: A(no
		/// profile)=x, A(dev)=y, B(prod)=z leaves only A=y. With null, every profile-specific alias
		/// is dropped.
		/// </summary>
		void RemoveAliases(TestAliasList aliases, string profileName) {
			if(profileName != null) {
				for(int i = aliases.Count - 1; i >= 0; i--) {
					TestAlias alias1 = aliases[i];
					if(alias1.ProfileName == profileName) {
						for(int j = aliases.Count - 1; j >= 0; j--) {
							if(i != j) {
								TestAlias alias2 = aliases[j];
								if(alias1.Name == alias2.Name) {
									aliases.RemoveAt(j);
								}
							}
						}
					}
					else if(aliases[i].ProfileName != null) {
						aliases.RemoveAt(i);
					}
				}
			}
			else {
				for(int i = aliases.Count - 1; i >= 0; i--) {
					if(aliases[i].ProfileName != null) {
						aliases.RemoveAt(i);
					}
				}
			}
		}
		/// <summary>
		/// Returns the options XML with profile filtering and alias substitution applied,
		/// positioned at 0 and ready for deserialization.
		/// </summary>
		public Stream ComposeAliases(Stream optionsStream) {
			XmlSerializer serializer = new XmlSerializer(typeof(Options));
			Options options = (Options) serializer.Deserialize(optionsStream);
			TestAliasList alases = options.Aliases;
			RemoveAliases(alases, profileName);
			foreach(TestAlias alias in alases) {
				// Matches the first % and the run of non-% characters after it. For
				// %HKEY_CURRENT_USER\Software\Tool\Dir%, the key path is everything before the
				// last backslash and Dir is the value name; the whole %...% is replaced by the
				// registry value. For %TEMP%, which has no backslash, Substring(0, -1) throws and
				// the catch expands environment variables instead.
				Match m = new Regex(@"(\%)(?<RegKey>[^\%]+)").Match(alias.Value);
				string regStr = m.Groups["RegKey"].Value;
				if(m.Success) {
					try {
						string path = regStr.Substring(0, regStr.LastIndexOf(@"\"));
						string name = regStr.Remove(0, regStr.LastIndexOf(@"\") + 1);
						alias.Value = alias.Value.Replace("%" + regStr + "%", GetRegistryValue(path, name));
					}
					catch { alias.Value = Environment.ExpandEnvironmentVariables(alias.Value); }
				}
			}
			// Each alias's [Name] token is replaced in every other alias value, in one pass over
			// the list. With A=C:\Root and B=[A]\Bin, B becomes C:\Root\Bin.
			foreach(TestAlias alias in alases) {
				foreach(TestAlias nestedAlias in alases) {
					if(alias != nestedAlias) {
						nestedAlias.Value = nestedAlias.Value.Replace("[" + alias.Name + "]", alias.Value);
					}
				}
			}
			MemoryStream stream = new MemoryStream();
			serializer.Serialize(new StreamWriter(stream, System.Text.Encoding.UTF8), options);
			// The values go into XML attributes, so their markup characters are escaped.
			foreach(TestAlias alias in alases) {
				alias.Value = System.Security.SecurityElement.Escape(alias.Value);
			}
			// A new composer carries the resolved, escaped list, so ReplaceAliases substitutes
			// those values into the serialized XML text.
			AliasesComposer composer = new AliasesComposer(alases, this.profileName);
			return composer.ReplaceAliases(stream);
		}
	}
}
