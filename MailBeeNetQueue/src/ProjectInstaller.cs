using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;
using MailBee.Queue;

/// <summary>
/// Found by AssemblyInstaller for -i, -r and -u.
/// </summary>
[RunInstaller(true)]
public class ProjectInstaller : Installer
{
    public ProjectInstaller()
    {
        Installers.Add(new ServiceProcessInstaller { Account = ServiceAccount.LocalSystem });
        Installers.Add(new ServiceInstaller { ServiceName = ServiceRunner.ServiceName });
    }
}
