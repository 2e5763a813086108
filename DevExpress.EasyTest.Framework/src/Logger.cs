using System;
using System.IO;
using System.Xml;

namespace DevExpress.EasyTest.Framework {
    /// <summary>
    /// The test log: each test, each application run in it and their results, written to
    /// TestsLog.xml by Save and printed to the console as it is recorded.
    /// </summary>
    public static class Logger {
        public const string FileName = "TestsLog.xml";
        private static XmlDocument log = CreateLog();
        private static XmlElement currentTest;
        private static XmlElement currentApplication;
        private static int notPassedCount;
        private static XmlDocument CreateLog() {
            XmlDocument document = new XmlDocument();
            document.AppendChild(document.CreateElement("Tests"));
            return document;
        }
        private static XmlElement Current {
            get { return currentApplication ?? currentTest ?? log.DocumentElement; }
        }
        private static XmlElement Append(XmlElement parent, string elementName, string text) {
            XmlElement element = log.CreateElement(elementName);
            if(text != null) {
                element.InnerText = text;
            }
            parent.AppendChild(element);
            return element;
        }
        /// <summary>
        /// Tests that failed or ended with a warning.
        /// </summary>
        public static int NotPassedCount {
            get { return notPassedCount; }
        }
        public static void StartTest(string testName) {
            lock(log) {
                currentTest = Append(log.DocumentElement, "Test", null);
                currentTest.SetAttribute("Name", testName);
                currentTest.SetAttribute("Result", "Passed");
                Console.WriteLine("Test '{0}' started", testName);
            }
        }
        public static void FinishTest() {
            lock(log) {
                if(currentTest != null) {
                    string result = currentTest.GetAttribute("Result");
                    if(result != "Passed") {
                        notPassedCount++;
                    }
                    Console.WriteLine("Test '{0}': {1}", currentTest.GetAttribute("Name"), result);
                }
                currentTest = null;
                currentApplication = null;
            }
        }
        public static void StartApplication(string applicationName) {
            lock(log) {
                currentApplication = Append(currentTest ?? log.DocumentElement, "Application", null);
                currentApplication.SetAttribute("Name", applicationName);
                Console.WriteLine("  Application '{0}'", applicationName);
            }
        }
        public static void FinishApplication() {
            lock(log) {
                currentApplication = null;
            }
        }
        /// <summary>
        /// A WarningException marks the test as a warning; any other exception fails it, with its
        /// message and script position.
        /// </summary>
        public static void Exception(Exception exception) {
            lock(log) {
                bool isWarning = exception is WarningException;
                EasyTestException easyTestException = exception as EasyTestException;
                string position = easyTestException != null && easyTestException.PositionInScript != null ? easyTestException.PositionInScript.ToString() : "";
                XmlElement error = Append(Current, isWarning ? "Warning" : "Error", exception.Message);
                if(position != "") {
                    error.SetAttribute("Position", position.TrimStart(',', ' '));
                }
                if(currentTest != null && currentTest.GetAttribute("Result") != "Failed") {
                    currentTest.SetAttribute("Result", isWarning ? "Warning" : "Failed");
                }
                Console.WriteLine("  {0}: {1}{2}", isWarning ? "Warning" : "Error", exception.Message, position);
            }
        }
        /// <summary>
        /// Saves the tested application's view beside the log, named after the test and the
        /// application.
        /// </summary>
        public static void ApplicationView(Stream stream, string extension) {
            lock(log) {
                string name = currentTest != null ? currentTest.GetAttribute("Name") : "Test";
                if(currentApplication != null) {
                    name += "_" + currentApplication.GetAttribute("Name");
                }
                string fileName = Path.GetFullPath(name + "_View." + extension);
                // A stream of the tested program is read through remoting, so it is copied whole
                // rather than handed a local stream to write to.
                MemoryStream memoryStream = stream as MemoryStream;
                if(memoryStream == null) {
                    memoryStream = new MemoryStream();
                    stream.CopyTo(memoryStream);
                }
                File.WriteAllBytes(fileName, memoryStream.ToArray());
                Append(Current, "ApplicationView", null).SetAttribute("File", fileName);
                Console.WriteLine("  Application view saved to {0}", fileName);
            }
        }
        public static void AddMessage(string message) {
            lock(log) {
                Append(Current, "Message", message);
                Console.WriteLine("  {0}", message);
            }
        }
        public static void Save() {
            lock(log) {
                log.Save(FileName);
            }
        }
    }
}
