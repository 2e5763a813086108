using System;
using System.Runtime.Serialization;

namespace DevExpress.EasyTest.Framework {
    /// <summary>
    /// Base of the errors a test reports; it crosses the remoting boundary with its message and
    /// script position.
    /// </summary>
    [Serializable]
    public class EasyTestException : Exception {
        private PositionInScript positionInScript;
        public EasyTestException(string message) : base(message) { }
        public EasyTestException(string message, PositionInScript position) : base(message) {
            this.positionInScript = position;
        }
        protected EasyTestException(SerializationInfo info, StreamingContext context) : base(info, context) {
            positionInScript = (PositionInScript)info.GetValue("PositionInScript", typeof(PositionInScript));
        }
        public override void GetObjectData(SerializationInfo info, StreamingContext context) {
            base.GetObjectData(info, context);
            info.AddValue("PositionInScript", positionInScript);
        }
        public PositionInScript PositionInScript {
            get { return positionInScript; }
            set { positionInScript = value; }
        }
    }
    [Serializable]
    public class AdapterOperationException : EasyTestException {
        public AdapterOperationException(string message) : base(message) { }
        protected AdapterOperationException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
    [Serializable]
    public class AdapterException : EasyTestException {
        public AdapterException(string message) : base(message) { }
        protected AdapterException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
    [Serializable]
    public class CommandException : EasyTestException {
        public CommandException(string message, PositionInScript position) : base(message, position) { }
        protected CommandException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
    [Serializable]
    public class TestException : EasyTestException {
        public TestException(string message) : base(message) { }
        public TestException(string message, PositionInScript position) : base(message, position) { }
        protected TestException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
    [Serializable]
    public class ParserException : EasyTestException {
        public ParserException(string message) : base(message) { }
        public ParserException(string message, PositionInScript position) : base(message, position) { }
        protected ParserException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
    [Serializable]
    public class WarningException : EasyTestException {
        public WarningException(string message) : base(message) { }
        public WarningException(string message, PositionInScript position) : base(message, position) { }
        protected WarningException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
