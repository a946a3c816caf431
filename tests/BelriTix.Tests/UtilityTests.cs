using System.IO;
using System.Net;
using System.Net.Sockets;
using Microsoft.Win32;
using Xunit;

namespace BelriTix.Tests
{
    public class UtilityTests
    {
        [Fact]
        public void IsServerOnlineTriesThePortAfterTheColon()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            // The port is parsed from after the colon; the timeout is in milliseconds.
            Assert.True(Utility.IsServerOnline("127.0.0.1:" + port, 1000));
            listener.Stop();
            // Once the listener stops, the connection is refused and the check returns false.
            Assert.False(Utility.IsServerOnline("127.0.0.1:" + port, 1000));
        }

        [Fact]
        public void GetIMProfileFindsTheFirstProfileFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // A folder that does not exist returns "not found" instead of throwing.
            Assert.Equal("not found", Utility.GetIMProfile(folder, true));
            Directory.CreateDirectory(Path.Combine(folder, "alice"));
            // With true, a folder named alice is not accepted, yet 1234567 is.
            Assert.Equal("not found", Utility.GetIMProfile(folder, true));
            Assert.Equal("alice", Utility.GetIMProfile(folder, false));
            Directory.CreateDirectory(Path.Combine(folder, "1234567"));
            Assert.Equal("1234567", Utility.GetIMProfile(folder, true));
        }

        [Fact]
        public void IsInstalledMatchesAnUninstallDisplayNameIgnoringCase()
        {
            const string key = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\BelriTixTestEntry";
            using (RegistryKey entry = Registry.LocalMachine.CreateSubKey(key))
                entry.SetValue("DisplayName", "uTorrent 3.5");
            try
            {
                // Matches part of DisplayName regardless of case: "UTORRENT" finds "uTorrent 3.5".
                Assert.True(Utility.IsInstalled("UTORRENT"));
                Assert.False(Utility.IsInstalled("Bitcomet"));
            }
            finally
            {
                // Removed in finally so the fake uninstall entry never lingers; writing HKLM needs
                // admin rights.
                Registry.LocalMachine.DeleteSubKeyTree(key);
            }
        }
    }
}
