/*
 * Registers WinEasyTestCommandAdapter as the remoted type on the given communication port through
 * the shared base registration.
 */
using DevExpress.EasyTest.Framework;

namespace DevExpress.ExpressApp.EasyTest.WinAdapter{
    public class RemotingRegistration {
        public static void Register(int communicationPort) {
            BaseRemotingRegistration.Register(communicationPort, typeof(WinEasyTestCommandAdapter));
        } 
    }
}
