/*
 * Checks two registry-backed settings. The first is the monitor registration: HttpUnit asks a
 * local HTTP server once, stores the confirmed result under the bar code in the EDID key, and
 * answers the next check from the registry. The second is the lighting state that the lighting
 * unit reads from its key and reports as a six-digit hex string.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using GamingMonitor;
using Microsoft.Win32;
using Xunit;

namespace Tests.GamingMonitor
{
    // Settings that the OSD program keeps in the registry (Mono keeps it in a file store): the
    // monitor's registration, confirmed once by the registration server that the RegisterServer
    // setting points at (here a server on this machine), and the lighting state that the lighting
    // program leaves for the OSD program to report.
    public class RegistrySettingTests
    {
        const string EDIDKey = @"Software\PELRAVEL\CreatorOSD\EDID";
        const string LEDKey = @"Software\PELRAVEL\CreatorMysticLight";

        [Fact]
        public void RegistrationConfirmedByTheServerIsRecordedAndNotAskedAgain()
        {
            // Binding port 0 lets the system pick a free port. The listener is stopped again so
            // that HttpListener can take the port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            HttpListener server = new HttpListener();
            server.Prefixes.Add("http://127.0.0.1:" + port + "/");
            server.Start();
            var requests = new BlockingCollection<string>();
            // Records the path and body of each request and answers every request with "Y", which
            // HttpUnit takes as registered.
            Task.Run(() =>
            {
                while (server.IsListening)
                {
                    HttpListenerContext context = server.GetContext();
                    using (var reader = new System.IO.StreamReader(context.Request.InputStream))
                        requests.Add(context.Request.Url.AbsolutePath + " " + reader.ReadToEnd());
                    byte[] answer = Encoding.UTF8.GetBytes("Y");
                    context.Response.OutputStream.Write(answer, 0, answer.Length);
                    context.Response.Close();
                }
            });
            // Removes any earlier registration, so the first check has to go to the server.
            Registry.CurrentUser.DeleteSubKeyTree(EDIDKey, false);
            global::GamingMonitor.Properties.Settings.Default["RegisterServer"] = "http://127.0.0.1:" + port;
            AppSetting.SetBarCode("00FFAB");
            HttpUnit http = new HttpUnit();
            var results = new BlockingCollection<bool>();
            http.OnCheckDone += (sender, e) => results.Add((bool)sender);
            http.Start();
            try
            {
                http.CheckBarCode();
                Assert.True(results.TryTake(out bool registered, 20000));
                Assert.True(registered);
                // The request goes to the register path, and its body carries the bar code as
                // URL-escaped Base64 in the b field.
                Assert.Equal("/ap_register/mnt_check/ b=" + Uri.EscapeDataString(Convert.ToBase64String(Encoding.UTF8.GetBytes("00FFAB"))), requests.Take());
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(EDIDKey))
                    Assert.Equal("True", key.GetValue("00FFAB"));

                http.CheckBarCode();
                Assert.True(results.TryTake(out registered, 20000));
                Assert.True(registered);
                // The second check got its answer without any request reaching the server, so it
                // came from the registry.
                Assert.Empty(requests);
            }
            finally
            {
                http.Dispose();
                server.Close();
                // Removes the registration again, so other runs start without one.
                Registry.CurrentUser.DeleteSubKeyTree(EDIDKey, false);
            }
        }

        [Fact]
        public void LightingStateIsReportedAsCountIndexAndModeInHex()
        {
            Registry.CurrentUser.DeleteSubKeyTree(LEDKey, false);
            try
            {
                var unit = global::GamingMonitor.Monitor.MysticLight.Unit.GetInstance();
                // When the key is missing, all three parts come out as 00.
                Assert.Equal("000000", unit.ConvertLEDDeviceNumber());

                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(LEDKey))
                {
                    key.SetValue("DeviceCount", "2");
                    key.SetValue("IndexOfDevice", "1");
                    key.SetValue("LEDMode", ((int)MysticLightLibrary.LEDMsg.CmdMode.Meteor).ToString());
                }
                // Count 2 and index 1 become 02 and 01, and the Meteor mode's number follows as
                // two hex digits.
                Assert.Equal("02010B", unit.ConvertLEDDeviceNumber());
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(LEDKey, false);
            }
        }
    }
}
