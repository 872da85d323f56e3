/*
 * Installs an overclocking driver package silently through msiexec, and decides whether a board is
 * supported from its model name and subsystem ID. CheckSupport walks OCInfoList, and the first
 * entry whose model code appears in the model name can return true. Entries without an SSID accept
 * on the model code alone. Entries with an SSID also accept a differing SSID when the model name
 * contains that entry's chipset string. Comparisons are case-insensitive, so the lowercase ID from
 * GetCurrentSSID matches "7A591462".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using Microsoft.Win32;


namespace PostInstallAction
{
    class XTUDriverPELRAVEL
    {
        static string AppFolder = AppDomain.CurrentDomain.BaseDirectory;

        static List<string> XTUSupportList = new List<string>(new string[] { "B902", "B903", "B905", "B909", "B912", "B913" });

        static Dictionary<string, string> SWOCList = new Dictionary<string, string>()
            {
                { "B905", "79981462" },
                { "B913", "7A591462" }
            };

        /// <summary>
        /// Each entry holds a model code, an optional SSID and a chipset string. An empty SSID
        /// means a model-code match alone is enough.
        /// </summary>
        static List<XTUSupportInfo> OCInfoList = new List<XTUSupportInfo>(new XTUSupportInfo[] {
                    new XTUSupportInfo("B902", String.Empty, "Z170"),
                    new XTUSupportInfo("B903",String.Empty, "Z170"),
                    new XTUSupportInfo("B905",  "79981462", "Z170"),
                    new XTUSupportInfo("B909", String.Empty, "Z270"),
                    new XTUSupportInfo("B912", String.Empty, "Z270"),
                    new XTUSupportInfo("B913",  "7A591462", "Z270") });


        public static void Install()
        {
            using (Process pProcess = new Process())
            {
                try
                {
                    pProcess.StartInfo.FileName = "msiexec";
                    // /qn installs with no user interface. The exit code is never read and
                    // exceptions are swallowed, so a failed install is silent.
                    pProcess.StartInfo.Arguments = "/i \"" + AppFolder + "\\OC\\Driver\\OverClockingCommonDrivers.pelravel\" /qn";
                    pProcess.StartInfo.CreateNoWindow = true;
                    pProcess.StartInfo.UseShellExecute = false;
                    pProcess.StartInfo.RedirectStandardOutput = true;
                    pProcess.StartInfo.RedirectStandardInput = true;
                    pProcess.Start();
                    pProcess.StandardInput.WriteLine("exit");
                    pProcess.WaitForExit();
                    pProcess.StandardInput.Close();
                    pProcess.StandardOutput.Close();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Traced for model "B905" with SSID "7a591462": the B905 entry matches the model, but its
        /// SSID "79981462" differs. It returns true only if the model also contains "Z170",
        /// otherwise it continues, and no later entry matches, so the result is false. A null model
        /// or SSID throws.
        /// </summary>
        public static bool CheckSupport(string model, string SSID)
        {
            foreach (XTUSupportInfo item in OCInfoList)
            {
                if (model.ToUpperInvariant().Contains(item.Model.ToUpperInvariant()))
                {
                    if (!string.IsNullOrEmpty(item.SSID) && !item.SSID.ToUpperInvariant().Equals(SSID.ToUpperInvariant()))
                    {
                        if (model.ToUpperInvariant().Contains(item.Chipset.ToUpperInvariant()))
                        {
                            //find NB/SW supported.
                            return true;
                        }

                        continue;
                    }
                    else if (!string.IsNullOrEmpty(item.SSID) && item.SSID.ToUpperInvariant().Equals(SSID.ToUpperInvariant()))
                    {
                        //find NB/SW supported.
                        return true;
                    }
                    else if (string.IsNullOrEmpty(item.SSID))
                    {
                        //find NB/SW supported.
                        return true;
                    }
                    
                }
            }

            return false;
        }
    }


    /// <summary>
    /// Immutable record of one supported board: its fields are set only by the constructor and
    /// exposed through read-only properties.
    /// </summary>
    public class XTUSupportInfo
    {
        private string model;
        private string ssid;
        private string chipset;

        public string Model { get { return model; } }
        public string SSID { get { return ssid; } }
        public string Chipset { get { return chipset; } }

        public XTUSupportInfo(string _model, string _ssid, string _chipset)
        {
            model = _model;
            ssid = _ssid;
            chipset = _chipset;
        }
    }

}
