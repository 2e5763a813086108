using System.IO;
using System.Text;
using System.Xml;
using DevExpress.EasyTest.Framework;
using Xunit;

namespace EasyTest.Tests {
    public class EndToEndTest {
        [Fact]
        public void RunnerDrivesTheExampleProgramOverRemoting() {
            string folder = Path.GetDirectoryName(typeof(EndToEndTest).Assembly.Location);
            string config = "<Options DefaultTimeout='2'><Applications><Application Name='WinApp' FileName='" + Path.Combine(folder, "WinApp.exe") +
                "' Arguments='4187' CommunicationPort='4187' AdapterFileName='DevExpress.ExpressApp.EasyTest.WinAdapter' /></Applications></Options>";
            Options options = Options.LoadOptions(new MemoryStream(Encoding.UTF8.GetBytes(config)), null);
            string script = Path.Combine(Path.GetTempPath(), "EndToEnd.ets");
            File.WriteAllText(script, "#Application WinApp\n*FillForm\n User Name = Sam\n*Action Log On\n*FillForm\n Customer = Ann\n*Action Save\n" +
                "*CheckFieldValues\n Customer = Ann\n Status = Saved\n*CheckTable Orders\n*CheckFieldValues\n Status = Lost\n");
            new TestExecutor(options).RunTest(script);
            XmlDocument log = new XmlDocument();
            log.Load(Logger.FileName);
            XmlElement test = (XmlElement)log.SelectSingleNode("/Tests/Test[@Name='EndToEnd'][last()]");
            Assert.Equal("Failed", test.GetAttribute("Result"));
            XmlElement error = (XmlElement)test.SelectSingleNode("Application/Error");
            Assert.Equal("CheckFieldValues: Incorrect 'Status' field value (expected value: 'Lost', actual value: 'Saved')", error.InnerText);
            Assert.Equal("line 13", error.GetAttribute("Position"));
            Assert.True(new FileInfo(((XmlElement)test.SelectSingleNode("Application/ApplicationView")).GetAttribute("File")).Length > 0);
        }
    }
}
