using System;
using System.ServiceProcess;

namespace MailBee.Queue
{
    /// <summary>
    /// ServiceControllerStatus's numbers, and NotInstalled.
    /// </summary>
    public enum ServiceStatus
    {
        NotInstalled = 0,
        Stopped = ServiceControllerStatus.Stopped,
        StartPending = ServiceControllerStatus.StartPending,
        StopPending = ServiceControllerStatus.StopPending,
        Started = ServiceControllerStatus.Running,
        ContinuePending = ServiceControllerStatus.ContinuePending,
        PausePending = ServiceControllerStatus.PausePending,
        Paused = ServiceControllerStatus.Paused
    }

    public static class ServiceRunner
    {
        /// <summary>
        /// The one name of the service, its installer and the Control Panel.
        /// </summary>
        public const string ServiceName = "MailBeeNetQueue";

        /// <summary>
        /// NotInstalled where no such service exists or no service manager answers.
        /// </summary>
        public static ServiceStatus GetServiceStatus(string serviceName)
        {
            try
            {
                using (ServiceController controller = new ServiceController(serviceName))
                    return (ServiceStatus)controller.Status;
            }
            catch (Exception ex) when (ex is InvalidOperationException || ex is NotImplementedException)
            {
                return ServiceStatus.NotInstalled;
            }
        }
    }
}
