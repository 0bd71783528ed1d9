/*
 * Holds the shared pieces behind the settings window: message ids and layout sizes, the current
 * monitor count, registry access for the stored mode and tile order, and Win32 calls for talking
 * to the other window. registry reads and writes two values under one key in the 32-bit view of
 * HKEY_LOCAL_MACHINE: a DWORD mode (0 for default, otherwise the monitor count) and a string of
 * tile numbers. Utility posts requests to the window found by class and title and opens this
 * window's message filter for the replies. monitor.numberOfMonitors and registry.configuration are
 * static and shared by all callers.
 */
using System;
using System.Linq;
using System.Text;

using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.Windows.Forms;



namespace mumo_config
{
    class constants
    {
        /// <summary>
        /// Timer interval in milliseconds between checks that the other window still exists.
        /// </summary>
        public const int SLEEP_TIME = 5000;

        /// <summary>
        /// The WM_USER-based values are not sent as message ids here. They travel in wParam of the
        /// single WMAPP_MONITOR_CONFIG message, in both directions.
        /// </summary>
        public const int WM_USER = 0x0400;
        public const int WM_CONFIG_UPDATED = WM_USER + 1;
        public const int WM_MONITOR_DATA = WM_USER + 2;
        public const int WM_IDENTIFY_MONITORS = WM_USER + 3;
        public const int WM_MUMOAPP_RESPONSE = WM_USER + 4;
        public const int WM_APP = 0x8000;
        /// <summary>
        /// Private message id in the WM_APP range, 0x8003.
        /// </summary>
        public const int WMAPP_MONITOR_CONFIG = WM_APP + 3;


        /// <summary>
        /// Tile size, first-tile offset and gap, all in pixels, used by the layout in MainForm.
        /// </summary>
        public const int MONITOR_WIDTH_HEIGHT = 60;
        public const int MONITOR_XPOS = 35;
        public const int MONITOR_YPOS = 20;
        public const int MONITOR_GAP = 15;
    }

    public class monitor
    {
        public const int DEFAULT_CONFIG = 0;
        /// <summary>
        /// Shared current count, set from the command line and from monitor-data replies. It bounds
        /// every loop over tiles.
        /// </summary>
        public static int numberOfMonitors = 1;
        /// <summary>
        /// Sizes the tile and menu arrays, so the letters run up to 'P'.
        /// </summary>
        public const int MAX_MONITORS = 16;
    }

    class registry
    {
        string registryKey = "Software\\Adder Technology Ltd.\\Multi-Monitor USB Mouse Driver";
        string monitorConfigKey = "Monitor Config"; //DWORD
        string monitorsKey = "Monitors";           //STRING

        /// <summary>
        /// Current mode, shared by all instances: 0 for default, otherwise the monitor count last
        /// written.
        /// </summary>
        public static int configuration;

        public registry()
        {
            // Each new instance reloads the shared mode from the registry.
            configuration = getMonitorConfig();
        }
        public int getMonitorConfig()
        {
            int rValue = monitor.DEFAULT_CONFIG;
            try
            {
                // Opened read-only. A missing key or value leaves the default, and a value that is
                // not an integer throws on the cast and is caught.
                RegistryKey rk = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(registryKey);
                if (rk != null)
                {
                    var monConfig = rk.GetValue(monitorConfigKey);

                    if (monConfig != null)
                        rValue = (Int32)monConfig;

                }
            }
            catch (Exception ex)
            {
                return monitor.DEFAULT_CONFIG;
            }

            return rValue;
        }

        public bool setMonitorConfig(int value)
        {
            try
            {
                // Opened writable. If the key does not exist it is created and then reopened
                // writable, since the result of CreateSubKey is not kept.
                RegistryKey rk = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(registryKey, true);

                if (rk == null)
                {
                    RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).CreateSubKey(registryKey);
                    rk = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(registryKey, true);
                }
                rk.SetValue(monitorConfigKey, value);
            }
            catch (Exception ex)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns one byte per character, each minus '0' (48), so "312" gives 3, 1, 2 and ':'
        /// gives 10. Null means the key or the value is missing or the read failed.
        /// </summary>
        public byte[] GetMonitorsfromReg()
        {
            string valueString = null;
            try
            {
                RegistryKey rk = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(registryKey);
                if (rk != null)
                {
                    var monitorsValue = rk.GetValue(monitorsKey);

                    if (monitorsValue != null)
                        valueString = (string)monitorsValue;
                    else
                        return null;
                }
                else
                    return null;
            }
            catch (Exception ex)
            {
                return null;
            }

            byte[] stringBytesArray = Encoding.ASCII.GetBytes(valueString);

            for(int loop=0; loop<stringBytesArray.Length; loop++)
                stringBytesArray[loop] -= 48;

            return stringBytesArray;
        }

        public bool setMonitors(String monitors)
        {

            try
            {
                RegistryKey rk = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(registryKey, true);
                // An empty list deletes the value when the key exists. If the key is absent it is
                // created and an empty string is written instead.
                if (monitors == "" && rk != null)
                {
                    rk.DeleteValue(monitorsKey);
                    return true;
                }
                else if (rk == null)
                {
                    RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).CreateSubKey(registryKey);
                    rk = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(registryKey, true);
                }
                rk.SetValue(monitorsKey, monitors);
            }
            catch (Exception ex)
            {
                return false;
            }
            return true;
        }
    }

    class Utility
    {
        [DllImport("user32.dll", SetLastError = true)]
        static extern bool ChangeWindowMessageFilterEx(IntPtr hWnd, uint msg, ChangeWindowMessageFilterExAction action, ref CHANGEFILTERSTRUCT changeInfo);

        [DllImport("user32.dll", SetLastError = false)]
        static extern bool PostMessage(IntPtr hWnd, uint Msg, Int32 wParam, Int32 lParam);

        /// <summary>
        /// Public because MainForm's timer also calls it directly to check for the window.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = false)]
        public static extern IntPtr FindWindow(String lpClassName, String lpWindowName);



        public static void changeMessageFilter(IntPtr hWnd)
        {
            CHANGEFILTERSTRUCT changeFilterStruct = new CHANGEFILTERSTRUCT();
            changeFilterStruct.size = (uint)Marshal.SizeOf(changeFilterStruct);
            changeFilterStruct.info = MessageFilterInfo.None;
            // Lets WMAPP_MONITOR_CONFIG reach this window even when it comes from a process at a
            // lower integrity level. A failure only shows a message.
            if (!ChangeWindowMessageFilterEx(hWnd, constants.WMAPP_MONITOR_CONFIG, ChangeWindowMessageFilterExAction.Allow, ref changeFilterStruct))
                MessageBox.Show("Unable to communicate with mumoapp! Please restart the application");
        }

        /// <summary>
        /// Reads letters as a bijective base-26 number: "A" is 1, "C" is 3, and "AB" is 1 * 26 + 2
        /// = 28. Null gives 0.
        /// </summary>
        public static int TextToNumber(String text)
        {
            if (text == null)
                return 0;
            return text
                    .Select(c => (c - 'A') + 1)
                    .Aggregate((sum, next) => sum * 26 + next);
        }

       public static void enableButton(Button btn)
        {
            btn.Enabled = true;
            // The same blue the designer gives the buttons, so enabled buttons look as they do at
            // startup.
            btn.BackColor = System.Drawing.Color.FromArgb(14, 74, 135);
        }

        public static void disableButton(Button btn)
        {
            btn.Enabled = false;
            btn.BackColor = System.Drawing.Color.Gray;
        }
        /// <summary>
        /// PostMessage returns without waiting, and the reply arrives later as WM_MUMOAPP_RESPONSE
        /// in MainForm.WndProc. If the window is not found nothing is sent.
        /// </summary>
        public static void sendMessagetoMumoapp(int message)
        {

            IntPtr findWindow = FindWindow("MUMOAPPGUI", "mumoapp_gui");
            if (findWindow == IntPtr.Zero)
            {
                MessageBox.Show("couldn't find the process");
                return;
            }

            PostMessage(findWindow, constants.WMAPP_MONITOR_CONFIG, message, 0);
        }


        /// <summary>
        /// Layout passed to ChangeWindowMessageFilterEx. size must hold the struct's byte count
        /// before the call.
        /// </summary>
        struct CHANGEFILTERSTRUCT
        {
            public uint size;
            public MessageFilterInfo info;
        }

        enum ChangeWindowMessageFilterExAction : uint
        {
            Reset = 0,
            Allow = 1,
            DisAllow = 2
        }

        enum MessageFilterInfo : uint
        {
            None = 0,
            AlreadyAllowed = 1,
            AlreadyDisAllowed = 2,
            AllowedHigher = 3

        }
    }
}
