using System.IO;
using System.Linq;
using System.Text;
using DevExpress.EasyTest.Framework;
using Xunit;

namespace EasyTest.Tests {
    public class ScriptTests {
        internal static ScriptParser Parse(string script, TestAliasList aliases = null, string profile = null, string scriptsPath = null) {
            ScriptParser parser = new ScriptParser();
            parser.ParseTest(new MemoryStream(Encoding.Default.GetBytes(script)), new AliasesComposer(aliases ?? new TestAliasList(), profile), scriptsPath);
            return parser;
        }
        static TestAlias Alias(string name, string value, string profile) {
            return new TestAlias { Name = name, Value = value, ProfileName = profile };
        }

        [Fact]
        public void CommandsTakePrefixesAndParameters() {
            ScriptParser parser = Parse("*Action Save(Fast)\n!FillForm\n Name = Ann\n Age != 5\n; comment\n*CheckFieldIsAbsent Secret\n");
            Assert.Equal(3, parser.Commands.Count);
            Assert.IsType<ActionCommand>(parser.Commands[0]);
            Assert.Equal("Save", parser.Commands[0].Parameters.MainParameter.Value);
            Assert.Equal("Fast", parser.Commands[0].Parameters.ExtraParameter.Value);
            Parameter age = parser.Commands[1].Parameters["Age"];
            Assert.False(age.IsEqual);
            Assert.Equal("5", age.Value);
            CustomCommand custom = (CustomCommand)parser.Commands[2];
            Assert.Equal("CheckFieldIsAbsent", custom.Signature);
            Assert.Equal("Secret", custom.Parameters.MainParameter.Value);
        }

        [Fact]
        public void WrongPrefixAndSyntaxErrorsNameTheirLine() {
            ParserException prefix = Assert.Throws<ParserException>(() => Parse("*Action A\n#CheckTable\n"));
            Assert.StartsWith("Wrong command prefix symbol: '#'", prefix.Message);
            ParserException syntax = Assert.Throws<ParserException>(() => Parse("*Action A\n\nnot a command\n"));
            Assert.Equal("Syntax error", syntax.Message);
            Assert.Equal(", line 3", syntax.PositionInScript.ToString());
        }

        [Fact]
        public void ParameterLinesFillTestParameters() {
            ScriptParser parser = Parse("#Application Win\n#Timeout 3\n#DBToRestore Orders, Customers\n#DropDB Temp\n*Action A\n");
            Assert.Equal(new[] { "Win" }, parser.TestParameters.ApplicationNames.ToArray());
            Assert.Equal(3, parser.TestParameters.TimeLimit.TotalMinutes);
            Assert.Equal(new[] { "Orders", "Customers" }, parser.TestParameters.DatabasesToRestore.Cast<string>().ToArray());
            Assert.Equal(new[] { "Temp" }, parser.TestParameters.DatabasesToDrop.Cast<string>().ToArray());
            Assert.Equal(1, parser.Commands.Count);
            Assert.Throws<ParserException>(() => Parse("#Timeout soon\n"));
            Assert.Empty(Parse("*Action A\n").TestParameters.DatabasesToDrop);
        }

        [Fact]
        public void IfDefTagsCommandsWithTheApplication() {
            ScriptParser parser = Parse("*Action A\n#IfDef Web\n*Action B\n#EndIf\n*Action C\n");
            Assert.Equal(new string[] { null, "Web", null }, parser.Commands.Cast<Command>().Select(c => c.ApplicationName).ToArray());
            Assert.Throws<ParserException>(() => Parse("#IfDef Web\n#IfDef Win\n"));
        }

        [Fact]
        public void IncludeFileIsLoadedFromTheScriptsFolder() {
            string folder = Path.Combine(Path.GetTempPath(), "easytest-include");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "login.inc"), "*FillForm\n User = Sam\n");
            ScriptParser parser = Parse("#IncludeFile login.inc\n*Action Log On\n", null, null, folder);
            Assert.IsType<FillFormCommand>(parser.Commands[0]);
            Assert.Equal("Sam", parser.Commands[0].Parameters["User"].Value);
            Assert.Equal("Log On", parser.Commands[1].Parameters.MainParameter.Value);
        }

        [Fact]
        public void AliasesAreReplacedByProfile() {
            TestAliasList aliases = new TestAliasList();
            aliases.Add(Alias("User", "Sam", null));
            aliases.Add(Alias("User", "Admin", "Release"));
            aliases.Add(Alias("Db", "Test", null));
            Assert.Equal("Admin", Parse("*Action [User] [Db]\n", aliases, "Release").Commands[0].Parameters.MainParameter.Value.Split(' ')[0]);
            aliases = new TestAliasList();
            aliases.Add(Alias("User", "Sam", null));
            aliases.Add(Alias("User", "Admin", "Release"));
            Assert.Equal("Sam", Parse("*Action [User]\n", aliases).Commands[0].Parameters.MainParameter.Value);
        }
    }
}
