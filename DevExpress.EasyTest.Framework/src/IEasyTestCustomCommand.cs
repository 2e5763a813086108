/*
 * Single entry point through which a CustomCommand is executed.
 */
namespace DevExpress.EasyTest.Framework
{
	public interface IEasyTestCustomCommand {
		void ExecuteCustomCommand(CustomCommand command);
	}
}
