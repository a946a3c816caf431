using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;

namespace BelriTix
{
    /// <summary>
    /// Probes shared by APIHandler and Property.
    /// </summary>
    static class Utility
    {
        private const string UNINSTALL_KEY = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall";
        private const string NOT_FOUND = "not found";

        /// <summary>
        /// Whether a TCP connection to host (port 80, or the port after a colon) opens within
        /// timeout milliseconds.
        /// </summary>
        public static bool IsServerOnline(string host, int timeout)
        {
            string[] parts = host.Split(':');
            int port = parts.Length > 1 ? Convert.ToInt32(parts[1]) : 80;
            try
            {
                using (TcpClient client = new TcpClient())
                {
                    IAsyncResult connecting = client.BeginConnect(parts[0], port, null, null);
                    return connecting.AsyncWaitHandle.WaitOne(timeout) && client.Connected;
                }
            }
            catch (SocketException)
            {
                return false;
            }
        }

        /// <summary>
        /// The physical address of the first network interface that has one, as hex text.
        /// </summary>
        public static string GetMAC()
        {
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                string mac = nic.GetPhysicalAddress().ToString();
                if (mac != "")
                    return mac;
            }
            return "";
        }

        public static string GenerateHash(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
                return BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant();
            }
        }

        /// <summary>
        /// Whether an uninstall entry's DisplayName contains name, ignoring case.
        /// </summary>
        public static bool IsInstalled(string name)
        {
            using (RegistryKey uninstall = Registry.LocalMachine.OpenSubKey(UNINSTALL_KEY))
            {
                if (uninstall == null)
                    return false;
                foreach (string subKeyName in uninstall.GetSubKeyNames())
                {
                    using (RegistryKey entry = uninstall.OpenSubKey(subKeyName))
                    {
                        string displayName = entry.GetValue("DisplayName") as string;
                        if (displayName != null && displayName.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0)
                            return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The name of the first subfolder of folder (with digitsOnly, the first whose name is all
        /// digits), or "not found".
        /// </summary>
        public static string GetIMProfile(string folder, bool digitsOnly)
        {
            if (!Directory.Exists(folder))
                return NOT_FOUND;
            foreach (string subFolder in Directory.GetDirectories(folder))
            {
                string name = Path.GetFileName(subFolder);
                if (!digitsOnly || name.All(char.IsDigit))
                    return name;
            }
            return NOT_FOUND;
        }
    }
}
