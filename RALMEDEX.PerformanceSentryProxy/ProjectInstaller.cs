/*
 * Registers the proxy as a Windows service when run by an installer tool that honours
 * RunInstaller. The service runs under the LocalSystem account and starts automatically with
 * Windows. The AfterInstall handler starts it as soon as installation finishes.
 */
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

namespace RALMEDEX
{
    [RunInstaller(true)]
    public class ProjectInstaller : Installer
    {
        private ServiceProcessInstaller process;
        private ServiceInstaller service;
        public ProjectInstaller()
        {
                process = new ServiceProcessInstaller();
                process.Account = ServiceAccount.LocalSystem;
            

                service = new ServiceInstaller();
                service.ServiceName = PerformanceSentryProxy.PerformanceSentryProxyWindowsService.APP_NAME;
                service.StartType = ServiceStartMode.Automatic;
                service.Description = "Provides management services for Performance Sentry.";
                service.AfterInstall += new InstallEventHandler(Service_AfterInstall);

                Installers.Add(process);
                Installers.Add(service);
            
        }

        /// <summary>
        /// Starts the newly registered service by its name, so it runs without a reboot or a manual
        /// start. If the start fails, the exception from Start is thrown from the install step.
        /// </summary>
        private void Service_AfterInstall(object sender, InstallEventArgs e)
        {
            using (ServiceController sc = new ServiceController(service.ServiceName))
            {
                if (sc != null)
                {
                    sc.Start();
                }
            }
        }
    }
}
