using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using DevExpress.EasyTest.Framework;

namespace EasyTest.Tests {
    class FakeCommandAdapter : BaseEasyTestCommandAdapter {
        public Dictionary<string, string> Fields = new Dictionary<string, string>();
        public bool ActionDone;
        class Field : BaseControl {
            FakeCommandAdapter owner;
            public Field(FakeCommandAdapter owner, string name) { this.owner = owner; Name = name; }
            public override string Text {
                get { string value; return owner.Fields.TryGetValue(Name, out value) ? value : ""; }
                set { owner.Fields[Name] = value; }
            }
            public override void Act(string parameterValue) {
                if(Name == "Crash") throw new InvalidOperationException("crash");
                owner.ActionDone = true;
            }
        }
        public override bool IsControlExists(testTagTypes testTagType, string name) { return name != "Missing"; }
        public override BaseControl CreateControl(testTagTypes testTagType, string name) {
            return IsControlExists(testTagType, name) ? new Field(this, name) : null;
        }
        public override void RunApplication(TestApplication testApplication) { }
        protected override bool IsActionVisibleInTable(string tableName, string actionName) { return false; }
        protected override bool IsActionAvailableInTable(string tableName, string actionName) { return false; }
        protected override void ExecuteActionInTable(ITableControl table, int rowIndex, int colIndex, string actionName) { }
    }
    class FakeApplicationAdapter : IEasyTest {
        public FakeCommandAdapter CommandAdapter = new FakeCommandAdapter();
        public bool Killed;
        public void KillApplication(TestApplication testApplication) { Killed = true; }
        public void RunApplication(TestApplication testApplication) { }
        public Stream ApplicationViewStream() { return new MemoryStream(Encoding.ASCII.GetBytes("view")); }
        public string ApplicationViewExtension() { return "txt"; }
        public IEasyTestCommand CreateCommandAdapter() { return CommandAdapter; }
        public IEasyTestCustomCommand CreateCustomCommandAdapter() { return null; }
        public void Dispose() { }
    }
    class FakeTestExecutor : TestExecutor {
        public FakeApplicationAdapter Adapter = new FakeApplicationAdapter();
        public FakeTestExecutor(Options options) : base(options) { }
        protected override IEasyTest GetCommonAdapter(string applicationName) { return Adapter; }
    }
}
