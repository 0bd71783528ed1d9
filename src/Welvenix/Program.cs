using System;
using System.Threading;
using System.Windows.Forms;

namespace Welvenix
{
    static class Program
    {
        private static string appGuid = "557f95c7-14c7-400f-a393-bfdc51d2ad78";
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {

            // make sure that there is only one settings thread running at one time
            using (Mutex mutex = new Mutex(false, "Global\\" + appGuid))
            {
                // WaitOne(0) returns at once. The "Global\\" prefix makes the mutex visible across
                // sessions, so a second instance in any session exits.
                if (!mutex.WaitOne(0, false))
                {
                    MessageBox.Show("Instance already running");
                    return;
                }

                // An optional first argument sets the monitor count. Non-numeric text leaves it
                // at 1.
                int count;
                if (args.Length != 0 && Int32.TryParse(args[0], out count))
                    mumo_config.monitor.numberOfMonitors = count;
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new MainForm());

            }
        }
    }
}
