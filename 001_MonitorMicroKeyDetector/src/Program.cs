/*
 * Keeps the application to a single instance, hands on a key argument when started with "-Admin",
 * and then runs the hidden detector form on an STA thread.
 */
namespace MonitorMicroKeyDetector
{
    using System;
    using System.Windows.Forms;
    using System.Diagnostics;
    using System.Threading;
    using System.Reflection;

    static class Program
    {
        public static Mutex mutex;
        /// <summary>
        /// 主要的进入点.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            string assemblyName = Assembly.GetExecutingAssembly().GetName().Name;
            bool isNew;
            // The mutex is named after the assembly and taken with initial ownership; a second
            // copy sees isNew false and exits before any UI starts, while the static field lets
            // MicrokeyDetector.FreeMutex close it.
            mutex = new Mutex(true, assemblyName, out isNew);
            if (!isNew) return;
            //Elevated   
            if (args.Length == 2
                && args[0].Equals("-Admin"))
            {
                // For "-Admin 3", if no window has CreatorMonitorName as its title, the program is
                // started with "-key 3"; otherwise 3 is posted as wParam, and Convert.ToInt32
                // throws on a non-numeric value.
                if (MsgSender.FindWindow(null, MsgSender.CreatorMonitorName) == IntPtr.Zero)
                {
                    using (Process p = new Process())
                    {
                        p.StartInfo.FileName = "C:\\Program Files\\CreatorOSD\\CreatorOSD.exe";
                        p.StartInfo.Arguments = "-key " + args[1];
                        p.Start();
                    }
                }
                else
                    MsgSender.Send(MsgSender.CreatorMonitorName, Convert.ToInt32(args[1]), 0);
            }

            //WinForms
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MicrokeyDetector());
        }
    }
}
