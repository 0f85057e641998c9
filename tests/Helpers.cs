using System;
using System.IO;
using System.Reflection;
using MailBee;
using Xunit;

// The tests change the current folder and the licence flag, which the whole process shares.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Helpers
{
    /// <summary>
    /// The settings file that the service and the Control Panel read from the program's own folder.
    /// </summary>
    public static readonly string SettingsPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "app.config");

    /// <summary>
    /// Sets the stand-in's "a key is installed on this machine" flag, as only a test may.
    /// </summary>
    public static void InstallKey(bool installed)
    {
        typeof(Global).GetField("licenseKeyInstalled", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, installed);
    }

    /// <summary>
    /// Runs a program's Main, returning what it returns and throwing what it throws.
    /// </summary>
    public static object RunMain(string assembly, params string[] args)
    {
        MethodInfo main = Assembly.Load(assembly).EntryPoint;
        try
        {
            return main.Invoke(null, main.GetParameters().Length == 0 ? null : new object[] { args });
        }
        catch (TargetInvocationException ex)
        {
            throw ex.InnerException;
        }
    }
}

/// <summary>
/// A new empty folder, current while the object lives.
/// </summary>
sealed class TempFolder : IDisposable
{
    private readonly string previous = Environment.CurrentDirectory;
    public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N"));

    public TempFolder()
    {
        Directory.CreateDirectory(Path);
        Environment.CurrentDirectory = Path;
    }

    public void Dispose()
    {
        Environment.CurrentDirectory = previous;
        Directory.Delete(Path, true);
    }
}
