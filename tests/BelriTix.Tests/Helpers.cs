using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BelriTix.Tests
{
    static class AppData
    {
        /// <summary>
        /// Installs the shipped settings and language files into a new application-data folder, as
        /// run.sh does, with serversIP pointing at server.
        /// </summary>
        public static void Install(string server)
        {
            // A random root gives each install an empty folder, so choices saved by an earlier
            // test, such as a language, never carry over.
            string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string dir = Path.Combine(root, ResourceManager.APPLICATION_DIRECTORY);
            string shipped = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "shipped");
            Directory.CreateDirectory(Path.Combine(dir, "lang"));
            string config = File.ReadAllText(Path.Combine(shipped, ResourceManager.APP_CONFIG_NAME));
            // Only this exact default address is swapped; a config with any other address keeps
            // it.
            File.WriteAllText(Path.Combine(dir, ResourceManager.APP_CONFIG_NAME), config.Replace("127.0.0.1:8631", server));
            foreach (string ini in Directory.GetFiles(Path.Combine(shipped, "lang")))
                File.Copy(ini, Path.Combine(dir, "lang", Path.GetFileName(ini)));
            // This setting applies to the whole process, which is why the assembly turns off
            // parallel tests.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", root);
        }

        public static int FreePort()
        {
            // Port 0 lets the system pick a free port. It is released on Stop, so another process
            // could take it before it is reused.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }

    /// <summary>
    /// The scan server stand-in (stubs/scan_server.py) on a free port.
    /// </summary>
    public class ScanServer : IDisposable
    {
        public readonly string Address;
        private readonly Process process;

        public ScanServer()
        {
            int port = AppData.FreePort();
            Address = "127.0.0.1:" + port;
            string script = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "stubs", "scan_server.py");
            process = Process.Start(new ProcessStartInfo("python3", "\"" + script + "\" " + port) { UseShellExecute = false });
            // Waits at most 100 tries of a 100 ms probe plus 50 ms, about 15 s. It continues even
            // if the server never answers.
            for (int i = 0; i < 100 && !Utility.IsServerOnline(Address, 100); i++)
                Thread.Sleep(50);
        }

        public void Dispose()
        {
            // Without this, the python process outlives the test run.
            process.Kill();
        }
    }

    static class Views
    {
        public static T Find<T>(Form form, string name) where T : Control
        {
            // Searches nested controls; an unknown name throws instead of returning null.
            return (T)form.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// Opens the window as Program does, with a UI synchronization context on this thread.
        /// </summary>
        public static DefaultView Open(DefaultModel model)
        {
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            DefaultView view = new DefaultView(new DefaultController(model));
            model.OnChange += view.OnModelChange;
            view.Show();
            return view;
        }

        /// <summary>
        /// Clicks Scan and pumps the UI until the worker has completed.
        /// </summary>
        public static void Scan(DefaultView view)
        {
            Button scan = Find<Button>(view, "btnScan");
            scan.PerformClick();
            DateTime end = DateTime.Now.AddMinutes(2);
            // Scan stays disabled while the worker runs, so re-enabling marks completion. Gives up
            // after two minutes.
            while (!scan.Enabled && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            // Flushes updates posted at the moment the button was re-enabled.
            Application.DoEvents();
        }
    }
}
