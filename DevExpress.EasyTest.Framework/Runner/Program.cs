using System;
using System.IO;
using DevExpress.EasyTest.Framework;

namespace DevExpress.EasyTest.Runner {
    /// <summary>
    /// EasyTestRunner config.xml script.ets|folder [profile]: runs one script, or every script of
    /// a folder, against the applications of the config file. The exit code is 1 when a test did
    /// not pass.
    /// </summary>
    public static class Program {
        public static int Main(string[] args) {
            if(args.Length < 2) {
                Console.WriteLine("Usage: EasyTestRunner config.xml script.ets|folder [profile]");
                return 2;
            }
            Options options;
            using(FileStream stream = File.OpenRead(args[0])) {
                options = Options.LoadOptions(stream, args.Length > 2 ? args[2] : null);
            }
            TestExecutor executor = new TestExecutor(options);
            string scripts = Path.GetFullPath(args[1]);
            if(Directory.Exists(scripts)) {
                executor.RunBatch(scripts);
            }
            else {
                executor.RunTest(scripts);
            }
            Console.WriteLine("Log: {0}", Path.GetFullPath(Logger.FileName));
            return Logger.NotPassedCount == 0 ? 0 : 1;
        }
    }
}
