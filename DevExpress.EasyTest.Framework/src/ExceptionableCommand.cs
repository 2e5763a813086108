/*
 * Lets a command be written with '!' to mean it is expected to fail. The prefix is recorded at
 * parse time, and Execute turns adapter failures into success and success into an error.
 */
namespace DevExpress.EasyTest.Framework {
    public abstract class BaseExceptionableCommand : Command {
        protected bool isExceptable = false;
        public BaseExceptionableCommand() {
            PrefixTypes = PrefixType.ExceptionalCommand;
        }
        public override void ParseCommand(CommandCreationParam commandCreationParam) {
            isExceptable = commandCreationParam.ScriptLines[commandCreationParam.LineIndex].Line[0] == '!';
            base.ParseCommand(commandCreationParam);
        }
    }
    public abstract class ExceptionableCommand : BaseExceptionableCommand {
        /// <summary>
        /// For normal commands, AdapterOperationException is rethrown as CommandException at the
        /// command's position. For '!' commands it is swallowed. Only that type and types derived
        /// from it are caught.
        /// </summary>
        public override void Execute(IEasyTestCommand adapter, Options option) {
            try {
                base.Execute(adapter, option);
                if (isExceptable) {
                    throw new CommandException("Exceptional command is executed", StartPosition);
                }
            }
            catch (AdapterOperationException e) {
                if (!isExceptable) {
                    throw new CommandException(e.Message, StartPosition);
                }
            }
        }
    }
}
