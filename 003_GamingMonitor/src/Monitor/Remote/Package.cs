/*
 * Parses newline-separated text packets for a remote-control link and keeps the latest fields in
 * public strings. It also creates six-digit pin codes and saves paired client ids with their pins
 * to an XML file. A TCP packet carries up to seven positional fields, and "@FF" in a position
 * leaves that stored field unchanged. A UDP packet is flattened into rdata, and its first field is
 * returned as an integer. CheckDevicePaired looks up CurDeviceName in PairedList, which is loaded
 * from and saved to Setting.xml. MonitorCoodrinatior keeps a current command set and its kind
 * together under one lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.IO;
using System.Security.Cryptography;

using MonitorControlLibrary;

namespace GamingMonitor.Monitor.Remote
{
    public class Package
    {
        public int Command;
        private static Package instance;

        public static Package GetInstance()
        {
            if(instance == null)
            {
                instance = new Package();
            }
            return instance;
        }

        public int GetCurrentUARTVersion() => devCoordinator.GetUARTVersion();

        /// <summary>
        /// Only PS341WU maps to a version (15). Every other model returns 0, the value of None.
        /// </summary>
        public int GetCurrentAppVersion()
        {
            MonitorDevice.SupportModels currentModel = (MonitorDevice.SupportModels)devCoordinator.GetCurrentModel();
            if (currentModel == MonitorDevice.SupportModels.PS341WU)
                return (int)AppVersionType.PS341WU;
            return 0;
        }

        /// <summary>
        /// Analysis command type from server
        /// </summary>
        public int AnalysisCommandType_TCP(byte[] data)
        {
            try
            {
                // The command is the fifth line. Example: "a\nb\nc\nd\n7\n" gives 7. Fewer than
                // five lines or a non-numeric value gives 0, so 0 also means the parse failed.
                return Convert.ToInt32(Encoding.UTF8.GetString(data).Split('\n')[4]);                
            }
            catch(Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Analysis tcp message
        /// </summary>
        public int AnalysisMessage_TCP(byte[] data)
        {
            try
            {
                // Field order is app version, UART version, device name, pin code, connect type,
                // command type, command value. With fewer than seven lines, indexing throws after
                // the earlier fields have been assigned, and those new values stay. The method
                // returns 0 in every case.
                string[] rData = Encoding.UTF8.GetString(data).Split('\n');
                if (!rData[0].Equals("@FF"))
                    CurAppVersion = rData[0];
                if (!rData[1].Equals("@FF"))
                    CurUARTVersion = rData[1];
                if (!rData[2].Equals("@FF"))
                    CurDeviceName = rData[2];
                if (!rData[3].Equals("@FF"))
                    CurPinCode = rData[3];
                if (!rData[4].Equals("@FF"))
                    CurConnectType = rData[4];
                if (!rData[5].Equals("@FF"))
                    CurCommandType = rData[5];
                if (!rData[6].Equals("@FF"))
                    CurCommandValue = rData[6];
                return 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Analysis udp message from client
        /// </summary>
        public int AnalysisMessage_UDP(byte[] data)
        {
            try
            {
                rdata = string.Empty;
                string[] rstring = Encoding.UTF8.GetString(data).Split('\n');
                // The last split element is skipped: with a trailing newline it is the empty
                // string after it. Example: "5\nabc\n" splits to ["5","abc",""], sets rdata to "5
                // abc " and returns 5. If the first field is not numeric, 0 is returned and rdata
                // is already filled.
                for (int i = 0; i < rstring.Count() - 1; i++)
                {
                    rdata += rstring[i] + " ";
                }
                return int.Parse(rstring[0]);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public string CreatePinCode()
        {
            string pinCode = string.Empty;
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                byte[] buffer = new byte[1];
                // Bytes 250 to 255 are drawn again, so 0 to 249 map evenly onto the digits 0 to 9,
                // with 25 byte values each. The pin is six digits and may start with 0.
                for (int i = 0; i < 6; i++)
                {
                    do
                    {
                        rng.GetBytes(buffer);
                    } while (buffer[0] >= 250);
                    pinCode += (buffer[0] % 10).ToString();
                }
            }
            return pinCode;
        }

        public void SavePairedList()
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("PairedList");
            doc.AppendChild(root);
            // Builds a new document from the dictionary, so saving replaces the whole file.
            foreach (KeyValuePair<string, string> item in PairedList)
            {
                XmlElement client = doc.CreateElement("Client");
                client.SetAttribute("ID", item.Key);
                client.SetAttribute("PinCode", item.Value);
                root.AppendChild(client);
            }
            doc.Save(fileName);
        }

        /// <summary>
        /// Entries are added to the existing dictionary without clearing it. Dictionary.Add throws
        /// ArgumentException on an ID that repeats in the file or is already present from an
        /// earlier load. A file without a PairedList root leaves root null, and the loop then
        /// throws.
        /// </summary>
        public void LoadPairedList()
        {
            if (File.Exists(fileName))
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(fileName);
                XmlElement root = (XmlElement)doc.SelectSingleNode("PairedList");

                foreach (XmlElement item in root.ChildNodes)
                {
                    PairedList.Add(item.GetAttribute("ID"), item.GetAttribute("PinCode"));
                }
            }
        }

        /// <summary>
        /// Writes a document holding only an empty PairedList root to Setting.xml, replacing any
        /// existing file.
        /// </summary>
        private void CreateXmlFile(XmlDocument xml)
        {
            XmlElement root = xml.CreateElement("PairedList");
            xml.AppendChild(root);
            xml.Save("Setting.xml");
        }

        public bool CheckDevicePaired()
        {
            // On a match, CurPinCode is also replaced with the stored pin.
            if (PairedList.ContainsKey(CurDeviceName))
            {
                CurPinCode = PairedList[CurDeviceName];
                return true;
            }
            return false;
        }


        public string CurAppVersion = string.Empty;
        public string CurUARTVersion = string.Empty;
        public string CurDeviceName = string.Empty;
        public string CurPinCode = string.Empty;
        public string CurConnectType = string.Empty;
        public string CurCommandType = string.Empty;        
        public string CurCommandValue = string.Empty;

        /// <summary>
        /// Keyed by client ID, with the pin code as the value.
        /// </summary>
        public Dictionary<string, string> PairedList = new Dictionary<string, string>();

        /// <summary>
        /// Rebuilt from scratch on each AnalysisMessage_UDP call.
        /// </summary>
        public string rdata = string.Empty;
        
        /// <summary>
        /// A relative name, so the file resolves against the process's current working directory.
        /// </summary>
        private string fileName = "Setting.xml";

        public enum AppVersionType
        {
            None = 0,
            MPG27C_NoAspectRatio = 1,
            MPG27C_AspectRatio = 2,
            MPG27CQ = 3,
            MAG241C = 4,
            MAG271C = 5,
            MAG241CR = 6,
            MAG271CR = 7,
            MPG27CQ2 = 8,
            MAG271CQR = 9,
            MAG321CQR = 10,
            MAG321CUR = 11,
            MAG271R = 12,
            MAG322CQR = 13,
            PS341WU = 15,
            MAG271V = 16
        }

        public enum ConnectType
        {
            None = 0,
            ClientSearch = 1,
            ServerACKSearch = 2,
            ClientConnect = 3,
            ServerACKConnect = 4,
            ServerACKConnectPaired = 5,
            ServerAcceptConnect = 6,
            ClientRemote = 7,
            ServerRemoteACK = 8, 
            ClientCheckConnected = 9,
            ServerCheckConnected = 10,
            ClientAliveAck = 11,
            ServerAliveCheck = 12,           
            ClientAliveCheck = 13,
            ServerAckStatus = 14,
            ClientSendCheckCommand = 15,
            ServerNotAcceptConnect = 16,
            ServerAckProfileDone = 17,            
            ServerAckNoneProfile = 18,
            ServerDeviceChanged = 19,
            ServerDeviceChangeDone = 20,
            ServerNonDeviceActive = 21,
            ServerProfileChanged = 22,
            ServerWaitFreeSyncStatus = 23,
            ServerWaitFreeSyncStatusDone = 24,
            RemoteServerDeviceChangeDone = 25,
            ClientLEDModeChange = 26,
            ClientLEDDeviceChange = 27,
            ServerLEDModeChangeAck = 28,
            ServerLEDDeviceChangeDone = 29,
            ServerLEDDeviceLost = 30,
            ClientStartLEDRemote = 31,
            ServerAckLEDStatus = 32,
            ServerAckAlive = 33,
            ServerAckDCStatus = 34,
            ServerWaitPIPPBPModeChanged = 35
        }

        public string ColorBarIndex = string.Empty;
        public string LEDNumber = string.Empty;
        private DeviceCoordinator devCoordinator = DeviceCoordinator.GetInstance();
    }

    /// <summary>
    /// ChangeCMD and ClearCMD take the same lock, so the command set and its type are always
    /// changed together.
    /// </summary>
    class MonitorCoodrinatior
    {
        private object CMDlock = new object();
        private ChangeCmdType CurCmdsType;
        private CMDs CurCmds;

        public enum ChangeCmdType
        {
            None = 0,
            Value = 1,
            Profile = 2,
        }

        public void ChangeCMD(CMDs cmds, ChangeCmdType type)
        {
            lock (CMDlock)
            {
                CurCmds = cmds;
                CurCmdsType = type;
            }
        }

        public void ClearCMD()
        {
            lock (CMDlock)
            {
                CurCmds = null;
                CurCmdsType = ChangeCmdType.None;
            }
        }
    }
}
