// Stand-in for Windows' service manager (System.ServiceProcess), which Mono does not implement: it lists no services.
namespace System.ServiceProcess {
    public enum ServiceControllerStatus { Stopped = 1, StartPending, StopPending, Running }
    public class ServiceController {
        public string ServiceName { get { return null; } }
        public ServiceControllerStatus Status { get { return ServiceControllerStatus.Stopped; } }
        public static ServiceController[] GetServices() { return new ServiceController[0]; }
        public void Stop() { }
        public void WaitForStatus(ServiceControllerStatus status) { }
    }
}
