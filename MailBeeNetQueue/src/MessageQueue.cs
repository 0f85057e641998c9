/*
 * Runs as a Windows service that repeatedly processes a mail queue through a QueueRunner, or, when
 * given a command-line switch, installs, uninstalls, starts or queries that service and returns an
 * exit code. Main lowercases the first argument, maps '/' to '-', and dispatches on its prefix,
 * while a trailing '+' also starts the service. An optional second argument is passed as the
 * service's start argument, which OnStart hands to QueueRunner. OnStart must run before the pause,
 * continue, stop and timer handlers, which all use the timer and runner it creates and share the
 * stopped flag.
 */
using System;
using System.ServiceProcess;
using System.Configuration.Install;
using System.Reflection;
using System.Threading;
using MailBee;
using MailBee.SmtpMail;
using MailBee.Queue;

public class MessageQueue : ServiceBase

{
    public System.Threading.Timer timer1;
    private System.ComponentModel.Container components = null;
    private Smtp mailer;
    /// <summary>
    /// Set by pause and stop so a timer callback already in progress does not reschedule itself.
    /// </summary>
    private bool stopped;
    private QueueRunner _qr;
    /// <summary>
    /// Delay in milliseconds between the end of one queue run and the start of the next.
    /// </summary>
    private int pollingInterval = 5000;

    public MessageQueue()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Shows the message and waits for any keypress to continue.
    /// </summary>
    /// <param name="message"></param>
    private static void ShowErrorAndWaitAnyKey(string message)
    {
        Console.WriteLine();
        Console.WriteLine("Error: " + message);
        Console.WriteLine();
        Console.WriteLine("Press any key to continue");
        Console.ReadKey(true);
    }

    static int Main(string[] args)
    {
        if (args.Length > 0)
        {
            // For example "/I+" becomes "-i+", which matches both the install prefix and the start
            // suffix.
            string cmd = args[0].ToLower().Replace('/', '-');
            string csidl = null;
            if (args.Length > 1)
                csidl = args[1];
            
            AssemblyInstaller installer = new AssemblyInstaller(Assembly.GetExecutingAssembly().Location, new string[] { });
            // The -r branch stops a running service, installs only if the service is absent, and
            // then always tries to start it.
            if (cmd.StartsWith("-i") || cmd.StartsWith("-r"))
            {
                bool serviceNotInstalled = false;

                // if we need to remove service first
                if (cmd.StartsWith("-r"))
                {
                    ServiceController svc = new ServiceController(ServiceRunner.ServiceName);
                    ServiceControllerStatus status = ServiceControllerStatus.Stopped;
                    try
                    {
                        // ServiceController.Status throws InvalidOperationException when no
                        // service of that name exists, which is how absence is detected here and
                        // below.
                        status = svc.Status;
                    }
                    catch (InvalidOperationException)
                    {
                        serviceNotInstalled = true;
                    }

                    if (status == ServiceControllerStatus.Running)
                    {
                        svc.Stop();
                        svc.Close();
                    }

                    Console.WriteLine("The service stopped successfully");
                }
                else
                    serviceNotInstalled = true;

                if (serviceNotInstalled)
                {
                    try
                    {
                        // try to install service
                        installer.Install(new System.Collections.Hashtable());
                    }
                    catch (System.ComponentModel.Win32Exception ex)
                    {
                        // An install failure is compared with whether the service already exists:
                        // if it does not, the install error is shown and 6 is returned.
                        ServiceController svc = new ServiceController(ServiceRunner.ServiceName);

                        ServiceControllerStatus status;
                        try
                        {
                            status = svc.Status;
                        }
                        catch (InvalidOperationException)
                        {
                            ShowErrorAndWaitAnyKey(ex.Message);
                            return 6;
                        }

                        // With '+', an existing service that is not running or starting falls
                        // through to the start step; without '+', an existing service returns 2.
                        if (cmd.EndsWith("+"))
                        {
                            if (status == ServiceControllerStatus.Running || status == ServiceControllerStatus.StartPending)
                            {
                                Console.WriteLine("Error: The service is already running");
                                return 3;
                            }
                        }
                        else
                        {
                            Console.WriteLine("Error: The service is already installed");
                            return 2;
                        }
                    }
                }

                bool serviceStarted = false;

                if (cmd.EndsWith("+") || cmd.StartsWith("-r"))
                {
                    ServiceController svc = new ServiceController(ServiceRunner.ServiceName);
                    // Blocks with no timeout, so a service stopped just above finishes stopping
                    // before Start is called.
                    svc.WaitForStatus(ServiceControllerStatus.Stopped);

                    try
                    {
                        if (csidl == null)
                            svc.Start();
                        else
                            svc.Start(new string[] { csidl });
                    }
                    catch (InvalidOperationException ex)
                    {
                        Console.WriteLine("Error: The service could not be started. " + ex.Message);
                        if (ex.InnerException != null)
                            Console.WriteLine(ex.InnerException.Message);
                        svc.Close();
                        return 5;
                    }

                    // Timed: the service may pass StartPending before it is seen, and the loop below
                    // waits for the end state.
                    try
                    {
                        svc.WaitForStatus(ServiceControllerStatus.StartPending, TimeSpan.FromSeconds(5.0));
                    }
                    catch (System.ServiceProcess.TimeoutException) { }

                    // Waits in 5-second slices until the service settles at Running or Stopped;
                    // ending at Stopped counts as a failed start and returns 5.
                    TimeSpan yield = TimeSpan.FromSeconds(5.0);
                    do
                    {
                        try
                        {
                            svc.WaitForStatus(ServiceControllerStatus.Running, yield);
                        }
                        catch (System.ServiceProcess.TimeoutException) { }
                    } while (svc.Status != ServiceControllerStatus.Running && svc.Status != ServiceControllerStatus.Stopped);
                    
                    if (svc.Status == ServiceControllerStatus.Running)
                        serviceStarted = true;

                    svc.Close();

                    if (serviceStarted)
                        Console.WriteLine("The service started successfully");
                    else
                    {
                        Console.WriteLine();
                        Console.WriteLine("Error: The service could not be started. See Event Viewer / Application log for details.");
                    }

                    return serviceStarted ? 0 : 5;
                }
                return 0;
            }
            else if (cmd.StartsWith("-u"))
            {
                // Uninstall returns 4 if the service is absent, and stops a running service before
                // removing it.
                ServiceController svc = new ServiceController(ServiceRunner.ServiceName);
                ServiceControllerStatus status;
                try
                {
                    status = svc.Status;
                }
                catch (InvalidOperationException)
                {
                    Console.WriteLine("Error: The service was not installed");
                    return 4;
                }

                if (status == ServiceControllerStatus.Running)
                {
                    svc.Stop();
                    svc.Close();
                }

                installer.Uninstall(null);
                return 0;
            }
            else if (cmd.StartsWith("-s"))
            {
                // The value from GetServiceStatus is returned directly as the process exit code.
                return (int)ServiceRunner.GetServiceStatus(ServiceRunner.ServiceName);
            }
            else
            {
                Console.WriteLine("Bad command-line arguments");
                return 1;
            }
        }
        else
        {
            // With no arguments the process is being launched by the service control manager, so
            // it hands control to ServiceBase.Run.
            ServiceBase[] servicesToRun;
            servicesToRun = new ServiceBase[] {new MessageQueue()};
            ServiceBase.Run(servicesToRun);
            return 0;
        }    
    }

    private void InitializeComponent()
    {
        this.CanPauseAndContinue = true;
        this.ServiceName = ServiceRunner.ServiceName;
    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
        if( disposing )
        {
            if (timer1 != null)
                timer1.Dispose();

            if (components != null)
                components.Dispose();
        }
        base.Dispose( disposing );
    }
    
    /// <summary>
    /// Set things in motion so your service can do its work.
    /// </summary>
    protected override void OnStart(string[] args)
    {
        string csidl = null;
        // The start argument is null when the service is started without one, and args is null
        // when called from DebugRun.
        if (args != null && args.Length > 0)
            csidl = args[0];

        _qr = new QueueRunner(true, csidl);
        _qr.SetRootFolderIfNotSet();
        // Root folder, event log and folder checks all happen before the timer is created, so the
        // first Run sees a configured runner.
        _qr.EventLogger = EventLog;

        _qr.AssertPickupFolder();
        _qr.AssertBadFolder();
        _qr.AssertLogsFolder();

        stopped = false;
        timer1 = new System.Threading.Timer(new System.Threading.TimerCallback(timer1_Elapsed));
        // Due in 1 ms with no period: a single early tick, so the first queue check runs right
        // after start and later ticks come only from the callback.
        timer1.Change(1, Timeout.Infinite);
    }

    private void DebugRun()
    {
        // Runs the startup path in the console and keeps the process alive until Enter is pressed.
        OnStart(null);
        Console.ReadLine();
    }

    /// <summary>
    /// Called when a service has been resumed from paused.
    /// </summary>
    protected override void OnContinue()
    {
        // Clears the flag and schedules an immediate tick, restarting polling without waiting a
        // full interval.
        stopped = false;
        timer1.Change(1, Timeout.Infinite);
    }

    /// <summary>
    /// Called when a service has been paused.
    /// </summary>
    protected override void OnPause()
    {
        // The flag is set before disarming the timer so a callback already inside Run will not
        // rearm it afterwards.
        stopped = true;
        timer1.Change(Timeout.Infinite, Timeout.Infinite);

        _qr.Mailer.StopJobs();
    }
        
    /// <summary>
    /// Ends the service.
    /// </summary>
    protected override void OnStop()
    {
        // Same order as pausing, and the timer is disposed and cleared so OnContinue cannot rearm
        // it later.
        stopped = true;
        timer1.Change(Timeout.Infinite, Timeout.Infinite);
        timer1.Dispose();
        timer1 = null;

        // Only aborts when the mailer reports a job in progress.
        if (_qr.Mailer.IsBusy) 
            _qr.Mailer.Abort();
    }

    private void timer1_Elapsed(object state)
    {
        // Disarming first means a slow Run cannot overlap with another tick, since the timer has
        // no period.
        timer1.Change(Timeout.Infinite, Timeout.Infinite);
        // Pause or stop may arrive between the tick firing and this check, so no run starts after
        // either.
        if (stopped) return;

        _qr.Run();

        // Checked again because pause or stop may have happened during Run; rearming then would
        // undo them.
        if (stopped) return;
        // Rearming after the run means ticks are spaced 5000 ms from the end of one run, not from
        // its start.
        timer1.Change(pollingInterval, Timeout.Infinite);
    }
}
