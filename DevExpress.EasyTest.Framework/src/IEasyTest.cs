/*
 * Defines the application adapter contract: start and kill a test application, export its view
 * with a file extension, and create command adapters. DBType names two database kinds.
 */
using System;
using System.IO;

namespace DevExpress.EasyTest.Framework{

    public enum DBType {
        MSSQL,
        Access
    }

	public interface IEasyTest: IDisposable{
		void KillApplication(TestApplication testApplication);
        void RunApplication(TestApplication testApplication);
        Stream ApplicationViewStream();
        string ApplicationViewExtension();
		IEasyTestCommand CreateCommandAdapter();
		IEasyTestCustomCommand CreateCustomCommandAdapter();
    }
}
