using System;
using System.Configuration;
using System.ServiceModel;
using Common;
using LocksmithBusinessLogic;
using LocksmithBusinessLogic.LocksmithService;
using LocksmithBusinessLogic.ReportMgmt.ReportsAsFile;
using Mono.Unix;
using Mono.Unix.Native;
using PdfSharpCore.Fonts;
using TaskManager;

namespace LocksmithHost
{
    /// <summary>
    /// The start of the service: reads the settings from the app.config, opens the WCF hosts of
    /// Locksmith and LocksmithService on 127.0.0.1 and starts the background task managers.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            log4net.Config.XmlConfigurator.Configure();
            new DataConstants().InitializeFromAppConfig();

            string port = ConfigurationManager.AppSettings["WcfPort"] ?? "8733";
            var hosts = Start("http://127.0.0.1:" + port + "/");

            Console.WriteLine("Locksmith service listening on http://127.0.0.1:" + port + "/Locksmith and /LocksmithService");
            UnixSignal.WaitAny(new[] { new UnixSignal(Signum.SIGINT), new UnixSignal(Signum.SIGTERM) });

            Stop(hosts);
            return 0;
        }

        /// <summary>
        /// Opens both service hosts under baseAddress and starts the task supervisor. The report
        /// font resolver is installed first: PdfSharpCore fixes its font resolver at the first font
        /// any PDF uses, and the report renderer stand-in draws with PdfSharpCore too.
        /// </summary>
        public static ServiceHost[] Start(string baseAddress)
        {
            GlobalFontSettings.FontResolver = new DemoFontResolver();
            var locksmith = new ServiceHost(typeof(Locksmith), new Uri(baseAddress + "Locksmith"));
            locksmith.AddServiceEndpoint(typeof(Locksmith), new BasicHttpBinding(), string.Empty);
            var service = new ServiceHost(typeof(LocksmithService), new Uri(baseAddress + "LocksmithService"));
            service.AddServiceEndpoint(typeof(ILocksmithService), new BasicHttpBinding(), string.Empty);
            locksmith.Open();
            service.Open();

            TaskSupervisor.Instance.Init();
            return new[] { locksmith, service };
        }

        /// <summary>Stops the task managers and closes the hosts.</summary>
        public static void Stop(ServiceHost[] hosts)
        {
            TaskSupervisor.Instance.ShutdownAll();
            foreach (ServiceHost host in hosts)
            {
                host.Close();
            }
        }
    }
}
