/*
 * Computes one named item and a threat count for that item. Update turns the item's name into a
 * method name, for example "OSName" into "UpdateOSName", and calls that method through reflection
 * if it exists; if not, it asks the APIHandler for the value. Each Update method returns the text
 * stored in value and sets threatCount as a side effect. GetThreatCount reports whatever the last
 * Update left there, so it only means something after Update has run.
 */
using System;
using System.Reflection;
using Microsoft.VisualBasic;
using System.Management;
using System.Net.NetworkInformation;

namespace BelriTix.DataModel
{
    class Property : DataItem
    {
        #region Variables
        /// <summary>
        /// Starts at 0 and is written only by Update and the Update methods, never reset in
        /// between, so a failed call keeps the previous count.
        /// </summary>
        private int threatCount = 0;
        #endregion

        public Property(string _name, bool _active)
            : base(_name, _active) { }

        public Property(string _name)
            : base(_name) { }

        public override void Update(APIHandler handler)
        {
            string result = null;

            Type type = typeof(Property);
            string nazwaFunkcji = "Update" + this.name;

            // GetMethod(string) matches public methods only and is case-sensitive, so a name such
            // as "osname" finds nothing and the request falls through to the handler.
            MethodInfo funkcja = type.GetMethod(nazwaFunkcji);

            if (funkcja != null)
            {
                try
                {
                    // Invoke passes no arguments, so only parameterless methods fit. An exception
                    // thrown inside the method arrives wrapped in TargetInvocationException and is
                    // swallowed here, which leaves result null.
                    result = (string)funkcja.Invoke(this, null);
                }
                catch (NullReferenceException)
                {
                }
                catch (TargetInvocationException)
                {
                }
            }
            else
            {
                try
                {
                    // A NotSupportedException from the handler is swallowed below, leaving result
                    // null and threatCount unchanged.
                    result = handler.HandleRequest(name);
                    // A server answer counts as a threat only when non-empty; a null or empty
                    // answer resets threatCount, so a vanished threat stops counting.
                    if (result != null && result != "")
                    {
                        threatCount = 1;

                    }
                    else
                    {
                        threatCount = 0;
                    }
                }
                catch (NotSupportedException)
                { }
            }
            // Assigned on every path, so a failed lookup overwrites the previous value with null.
            value = result;
        }

        /// <summary>
        /// Each property counts as a single data item.
        /// </summary>
        public override int GetDataSize()
        {
            int result = 1;
            return result;
        }

        public override int GetThreatCount()
        {
            int result = threatCount;
            return result;
        }

        public string UpdateTorrent()
        {
            // Checked in array order, and the first installed client ends the search. If both
            // uTorrent and Bitcomet are installed, the result is "uTorrent".
            string[] torrentName = { "BitTorrent", "uTorrent", "Bitcomet" };
            string resultName = null;
            for (int i = 0; i < torrentName.Length; i++)
            {
                resultName = torrentName[i];
                if (Utility.IsInstalled(resultName))
                {
                    threatCount = 1;
                    return resultName;
                }
            }
            threatCount = 0;
            return "not found";
        }

        public string UpdateOSName()
        {
            string info = "Unknown";

            switch (Environment.OSVersion.Platform)
            {
                case PlatformID.Win32Windows:

                    // Only the minor number is checked: 0, 10 and 90 give the three names, and any
                    // other minor keeps "Unknown".
                    switch (Environment.OSVersion.Version.Minor)
                    {
                        case 0:
                            info = "Windows 95";
                            break;
                        case 10:
                            info = "Windows 98";
                            break;
                        case 90:
                            info = "Windows ME";
                            break;
                    }
                    break;
                case PlatformID.Win32NT:

                    // Subtracting 3 maps majors 3 to 6 onto cases 0 to 3. For example, version 6.1
                    // gives v = 3 and minor 1, which yields "Windows 7". Any major outside 3 to 6
                    // keeps "Unknown".
                    int v = Environment.OSVersion.Version.Major;
                    v = v - 3;
                    switch (v)
                    {
                        case 0:
                            info = "Windws NT 3.51";
                            break;
                        case 1:
                            info = "Windows NT 4";
                            break;
                        case 2:
                            if (Environment.OSVersion.Version.Minor == 0)
                            {
                                info = "Windows 2000";
                            }
                            else if (Environment.OSVersion.Version.Minor == 1)
                            {
                                info = "Windows XP";

                            }
                            else if (Environment.OSVersion.Version.Minor == 2)
                            {
                                info = "Windows Server 2003";

                            }
                            break;
                        case 3:
                            info = "Windows Vista";
                            if (Environment.OSVersion.Version.Minor == 0)
                            {
                                info = "Windows Vista";
                            }
                            else if (Environment.OSVersion.Version.Minor == 1)
                            {
                                info = "Windows 7";
                            }
                            else if (Environment.OSVersion.Version.Minor == 2)
                            {
                                info = "Windows 8";
                            }
                            else if (Environment.OSVersion.Version.Minor == 3)
                            {
                                info = "Windows 8.1";
                            }
                            break;
                    }
                    break;
            }
            // The OS name always counts as one threat, even when it is "Unknown".
            threatCount = 1;
            return info;
        }
       
        public string UpdateLoginName()
        {
            threatCount = 1;
            string result = Environment.UserName;
            return result;
        }

        public string UpdateMachineName()
        {
            threatCount = 1;
            string result = Environment.MachineName;
            return result;
        }

        /// <summary>
        /// The count equals the number of active TCP connections, and that number becomes
        /// threatCount directly. Twelve open connections give a threat count of 12.
        /// </summary>
        public string UpdateConnections()
        {
            int count = 0;
            IPGlobalProperties ipProperties = IPGlobalProperties.GetIPGlobalProperties();
            TcpConnectionInformation[] tcpConnections = ipProperties.GetActiveTcpConnections();
            for (int i = 0; i < tcpConnections.Length; i++)
            {
                count++;
            }
            threatCount = count;
            string result = count.ToString();
            return result;
        }
        
        public string UpdateGGNumber()
        {
            // "not found" is the text GetIMProfile's result is compared with; any other returned
            // string counts as one threat.
            string result = Utility.GetIMProfile(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Gadu-Gadu 10", true);
            if (result == "not found")
                threatCount = 0;
            else
                threatCount = 1;
            return result;
        }

        public string UpdateICQNumber()
        {
            string result = Utility.GetIMProfile(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\ICQ", true);
            if (result == "not found")
                threatCount = 0;
            else
                threatCount = 1;
            return result;
        }

        public string UpdateAIMProfile()
        {
            // Unlike the two methods above, the AIM lookup starts from the local application data
            // folder and passes false.
            string result = Utility.GetIMProfile((Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\Aim\\Settings"),false);
            if (result == "not found")
                threatCount = 0;
            else
                threatCount = 1;
            return result;
        }

        public string UpdateIsOnline()
        {
            string result;
            // The timeout comes from app settings. Text that is not a number makes Convert.ToInt32
            // throw, and Update then swallows the exception as TargetInvocationException. Being
            // offline counts as the threat here, and being online does not.
            if (Utility.IsServerOnline("google.com", Convert.ToInt32(ResourceManager.GetAppSettingsValue(ResourceManager.TIMEOUT_KEY))))
            {
                threatCount = 0;
                result = "connected";
            }
            else
            {
                threatCount = 1;
                result = "not connected";
            }
            return result;
        }

        /// <summary>
        /// Returns a fixed answer and never counts a threat.
        /// </summary>
        public string UpdateNewestCyteno()
        {
            threatCount = 0;
            string result = "not installed";
            return result;
        }

        /// <summary>
        /// Also fixed: the result text is constant and threatCount is always 0.
        /// </summary>
        public string UpdateFeatures()
        {
            threatCount = 0;
            string result = "not avaible";
            return result;
        }
    }
}
