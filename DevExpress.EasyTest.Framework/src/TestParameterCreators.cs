using System;

namespace DevExpress.EasyTest.Framework {
    /// <summary>
    /// A '#' line that sets a parameter of the test while the script is parsed; it runs nothing.
    /// </summary>
    public abstract class TestParameterCommand : PreconditionCommand {
        protected TestParameterCommand() {
            HasMainParameter = true;
        }
        protected abstract void SetParameter(TestParameters testParameters, string value);
        public override void ParseCommand(CommandCreationParam commandCreationParam) {
            base.ParseCommand(commandCreationParam);
            SetParameter(commandCreationParam.TestParameters, Parameters.MainParameter.Value);
        }
        protected override void InternalExecute(IEasyTestCommand adapter) {
        }
        protected static string[] SplitNames(string value) {
            return value.Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
    public class ApplicationTestParameterCreator : CommandCreator {
        public override Command CreateCommand() {
            return new ApplicationTestParameterCommand();
        }
        public override string GetSignature() {
            return "Application";
        }
    }
    public class ApplicationTestParameterCommand : TestParameterCommand {
        protected override void SetParameter(TestParameters testParameters, string value) {
            testParameters.ApplicationNames.Add(value);
        }
    }
    public class TimeoutTestParameterCreator : CommandCreator {
        public override Command CreateCommand() {
            return new TimeoutTestParameterCommand();
        }
        public override string GetSignature() {
            return "Timeout";
        }
    }
    /// <summary>
    /// The time limit in minutes, like Options.DefaultTimeout.
    /// </summary>
    public class TimeoutTestParameterCommand : TestParameterCommand {
        protected override void SetParameter(TestParameters testParameters, string value) {
            int minutes;
            if(!int.TryParse(value, out minutes)) {
                throw new ParserException("The timeout must be a whole number of minutes", StartPosition);
            }
            testParameters.TimeLimit = new TimeSpan(0, minutes, 0);
        }
    }
    public class DBToRestoreTestParameterCreator : CommandCreator {
        public override Command CreateCommand() {
            return new DBToRestoreTestParameterCommand();
        }
        public override string GetSignature() {
            return "DBToRestore";
        }
    }
    public class DBToRestoreTestParameterCommand : TestParameterCommand {
        protected override void SetParameter(TestParameters testParameters, string value) {
            testParameters.DatabasesToRestore.AddRange(SplitNames(value));
        }
    }
    public class DropDBTestParameterCreator : CommandCreator {
        public override Command CreateCommand() {
            return new DropDBTestParameterCommand();
        }
        public override string GetSignature() {
            return "DropDB";
        }
    }
    public class DropDBTestParameterCommand : TestParameterCommand {
        protected override void SetParameter(TestParameters testParameters, string value) {
            testParameters.DatabasesToDrop.AddRange(SplitNames(value));
        }
    }
}
