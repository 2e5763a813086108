using System;
using System.IO;
using System.Text;
using System.Xml;
using DevExpress.EasyTest.Framework;
using Xunit;

namespace EasyTest.Tests {
    public class RunnerTests {
        const string Config = @"<?xml version='1.0' encoding='utf-8'?>
<Options DefaultTimeout='2'>
  <Applications>
    <Application Name='Win' FileName='[Folder]/app.exe' AdapterFileName='WinAdapter' CommunicationPort='4100' Arguments='[Data] [Shell] [Query]'/>
  </Applications>
  <Aliases>
    <Alias Name='Folder' Value='/opt/app'/>
    <Alias Name='Data' Value='%HKEY_CURRENT_USER\Software\EasyTestTests\Data%/orders'/>
    <Alias Name='Shell' Value='%EASYTEST_SHELL%'/>
    <Alias Name='Query' Value='?user=Sam&amp;db=Orders'/>
    <Alias Name='Folder' Value='/opt/release' ProfileName='Release'/>
  </Aliases>
  <TestDatabases>
    <AccessDatabase DBName='Data' BackupFileName='[Folder]/data.bak' DBSourceLocation='[Folder]/data.mdb'/>
    <MSSQLDatabase DBName='Orders' Server='(local)'/>
  </TestDatabases>
</Options>";

        static Options Load(string profile) {
            return Options.LoadOptions(new MemoryStream(Encoding.UTF8.GetBytes(Config)), profile);
        }

        [Fact]
        public void OptionsLoadApplicationsAliasesAndDatabases() {
            Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\EasyTestTests").SetValue("Data", "/srv");
            Environment.SetEnvironmentVariable("EASYTEST_SHELL", "bash");
            Options options = Load("Release");
            Assert.Equal("/srv/orders bash ?user=Sam&db=Orders", options.Applications["Win"].GetParamValue("Arguments"));
            Assert.Equal("Release", options.ProfileName);
            Assert.Equal(2, options.DefaultTimeout);
            TestApplication application = options.Applications["Win"];
            Assert.Equal("/opt/release/app.exe", application.GetParamValue("FileName"));
            Assert.Equal("4100", application.GetParamValue("CommunicationPort"));
            Assert.Throws<EasyTestException>(() => application.GetParamValue("Url"));
            TestAccessDatabase access = (TestAccessDatabase)options.TestDatabases["Data"];
            Assert.Equal("/opt/release/data.mdb", access.DBSourceLocation);
            Assert.IsType<TestMSSQLDatabase>(options.TestDatabases["Orders"]);
            Assert.IsType<MSSQLDatabaseUtils>(options.TestDatabases["Orders"].CreateDatabaseUtils());
            Assert.Equal("/opt/app/app.exe", Load(null).Applications["Win"].GetParamValue("FileName"));
            Assert.Throws<Exception>(() => options.Applications["Web"]);
        }

        [Fact]
        public void FileDatabaseIsRestoredFromItsBackupAndDropped() {
            string folder = Path.Combine(Path.GetTempPath(), "easytest-db");
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "data.mdb"), backup = Path.Combine(folder, "data.bak");
            File.WriteAllText(backup, "backup");
            File.WriteAllText(file, "changed");
            DatabaseUtils utils = new TestAccessDatabase(file, "Data", backup).CreateDatabaseUtils();
            utils.Restore();
            Assert.Equal("backup", File.ReadAllText(file));
            utils.Drop();
            Assert.False(File.Exists(file));
        }

        [Fact]
        public void FailingScriptIsLoggedWithMessagePositionAndView() {
            Options options = new Options();
            options.Applications.Add(new TestApplication("Fake", "fake.exe", "", "Fake"));
            string script = Path.Combine(Path.GetTempPath(), "FailingScript.ets");
            File.WriteAllText(script, "#Application Fake\n*FillForm\n Name = Ann\n*CheckFieldValues\n Name = Bob\n*Action Never\n");
            FakeTestExecutor executor = new FakeTestExecutor(options);
            executor.RunTest(script);
            Assert.Equal("Ann", executor.Adapter.CommandAdapter.Fields["Name"]);
            Assert.False(executor.Adapter.CommandAdapter.ActionDone);
            XmlElement test = (XmlElement)LoadLog().SelectSingleNode("/Tests/Test[@Name='FailingScript'][last()]");
            Assert.Equal("Failed", test.GetAttribute("Result"));
            XmlElement error = (XmlElement)test.SelectSingleNode("Application[@Name='Fake']/Error");
            Assert.Equal("CheckFieldValues: Incorrect 'Name' field value (expected value: 'Bob', actual value: 'Ann')", error.InnerText);
            Assert.Equal("line 5", error.GetAttribute("Position"));
            string view = ((XmlElement)test.SelectSingleNode("Application/ApplicationView")).GetAttribute("File");
            Assert.Equal("view", File.ReadAllText(view));
        }

        [Fact]
        public void UnexpectedErrorIsAWarningAndExpectedFailurePasses() {
            Options options = new Options();
            options.Applications.Add(new TestApplication("Fake", "fake.exe", "", "Fake"));
            string script = Path.Combine(Path.GetTempPath(), "WarningScript.ets");
            File.WriteAllText(script, "#Application Fake\n!Action Missing\n*Action Crash\n");
            new FakeTestExecutor(options).RunTest(script);
            XmlElement test = (XmlElement)LoadLog().SelectSingleNode("/Tests/Test[@Name='WarningScript'][last()]");
            Assert.Equal("Warning", test.GetAttribute("Result"));
            Assert.Contains("System.InvalidOperationException", test.SelectSingleNode("Application/Warning").InnerText);
        }

        static XmlDocument LoadLog() {
            XmlDocument log = new XmlDocument();
            log.Load(Logger.FileName);
            return log;
        }
    }
}
