/*
 * Sets the application culture from a small config file before any window exists, and lets the
 * user switch culture later by rewriting that file and rebuilding the main window. At startup it
 * also hooks assembly resolution so the ThermalLabel SDK assemblies load from a subfolder chosen
 * by process bitness. CultureCode is shared static state that MainWindow's constructor reads
 * again, so it must hold the wanted value before a window is created.
 */
using PrintServiceLib;
using System;
using System.Globalization;
using System.Reflection;
using System.Windows;

namespace DRATEREX
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private const string ConfigFilePath = "config.cfg";

        public static string CultureCode { get; set; } = "cs-CZ";

        public static DatabaseType ApplicationDatabaseType = DatabaseType.SQLServer;

        public App()
        {
            if (System.IO.File.Exists(ConfigFilePath))
            {
                var fileContent = System.IO.File.ReadAllText(ConfigFilePath);
                // Any file content containing "en-US" anywhere selects English. Any other content,
                // or a missing file, keeps the cs-CZ default.
                if (fileContent.Contains("en-US"))
                {
                    CultureCode = "en-US";
                }
            }

            var cultureInfo = new System.Globalization.CultureInfo(CultureCode);
            System.Threading.Thread.CurrentThread.CurrentCulture = cultureInfo;
            System.Threading.Thread.CurrentThread.CurrentUICulture = cultureInfo;
            // Setting the Default properties as well makes threads created later, such as Task.Run
            // workers, use the same culture as the UI thread.
            System.Globalization.CultureInfo.DefaultThreadCurrentCulture = cultureInfo;
            System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = cultureInfo;
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            // The handler is attached before base.OnStartup, so it is already active when Startup
            // event handlers run.
            AppDomain.CurrentDomain.AssemblyResolve += ResolveDependentAssembly;
            base.OnStartup(e);
        }

        private Assembly ResolveDependentAssembly(object sender, ResolveEventArgs args)
        {
            // Only ThermalLabel SDK names are handled. Returning null for any other name leaves
            // resolution to the runtime's normal behaviour.
            if (args.Name.StartsWith("Neodynamic.SDK.ThermalLabel"))
            {
                // For a name like "Neodynamic.SDK.ThermalLabel, Version=..., Culture=neutral", the
                // part before the first comma gives "Neodynamic.SDK.ThermalLabel.dll". In a 64-bit
                // process this resolves to the application base plus "x64".
                var dependentAssemblyFilename = args.Name.Split(',')[0] + ".dll";
                var applicationLocation = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
                var architecture = Environment.Is64BitProcess ? "x64" : "x86";
                var dependentAssemblyLocation = System.IO.Path.Combine(applicationLocation, architecture, dependentAssemblyFilename);
                return System.IO.File.Exists(dependentAssemblyLocation) ? Assembly.LoadFile(dependentAssemblyLocation) : null;
            }
            return null;
        }

        public static void ChangeCulture(string newCultureCode)
        {
            // The file is overwritten with just the culture code, which the constructor reads back
            // on the next launch.
            System.IO.File.WriteAllText(ConfigFilePath, newCultureCode);
            CultureCode = newCultureCode;
            var cultureInfo = new System.Globalization.CultureInfo(CultureCode);
            System.Threading.Thread.CurrentThread.CurrentCulture = cultureInfo;
            System.Threading.Thread.CurrentThread.CurrentUICulture = cultureInfo;
            System.Globalization.CultureInfo.DefaultThreadCurrentCulture = cultureInfo;
            System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = cultureInfo;

            // The old window is closed only after the new one is assigned and shown. Closing it
            // while it was still the main or only window could trigger WPF's shutdown.
            var previousWindow = Application.Current.MainWindow;
            Application.Current.MainWindow = new MainWindow();
            Application.Current.MainWindow.Show();
            previousWindow.Close();
        }
    }
}
