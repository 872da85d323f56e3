/*
 * Drives FWDeviceUnit through the supported and unsupported model paths, file opening, a full
 * update and failing updates. Each test instance gets its own temp folder holding four random
 * 256-byte EDID files, and ISP_SCALER_DIR points at a scaler subfolder where written output is
 * checked. The constructor attaches event handlers that record each step and count failure and
 * retry events. Dispose releases the unit and deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using FWUpdaterDll;
using FWUpdaterDll.Interface;
using MonitorControlLibrary;
using Xunit;

namespace Tests.FWUpdater
{
    // Drives FWDeviceUnit as 003's FWUpdater does, over the native stand-ins; the simulated scaler writes into a temp folder.
    public class FWDeviceUnitTests : IDisposable
    {
        const MonitorDevice.SupportModels Model = MonitorDevice.SupportModels.MAG274UF_A;
        /// <summary>
        /// The folder is unique per instance, and xUnit creates a new instance for each test, so
        /// tests share no files.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "fwupdater-" + Guid.NewGuid().ToString("N"));
        readonly FWDeviceUnit unit = new FWDeviceUnit();
        readonly List<UpdatingStatus> steps = new List<UpdatingStatus>();
        /// <summary>
        /// Counters for OnUpdateFWFailed and OnReUpdateFW; the failure test expects failed to rise
        /// by one per failing UpdateFW while reUpdate stays 0.
        /// </summary>
        int failed, reUpdate;

        /// <summary>
        /// Output files such as firmware.bin and EDID_HDMI1.bin are expected under this folder.
        /// </summary>
        string Scaler(string file) { return Path.Combine(dir, "scaler", file); }
        string EDIDFolder { get { return Path.Combine(dir, "edid"); } }

        public FWDeviceUnitTests()
        {
            Directory.CreateDirectory(EDIDFolder);
            Environment.SetEnvironmentVariable("ISP_SCALER_DIR", Path.Combine(dir, "scaler"));
            // The fixed seed gives the same EDID bytes on every run.
            var random = new Random(5);
            // HDMI1 has a .dat extension; the update test checks that its bytes still reach
            // EDID_HDMI1.bin.
            foreach (string name in new[] { "HDMI0.bin", "HDMI1.dat", "DP.bin", "TYPEC.bin" })
            {
                var edid = new byte[256];
                random.NextBytes(edid);
                File.WriteAllBytes(Path.Combine(EDIDFolder, name), edid);
            }
            // Handlers are attached before any call, so every step is recorded in order.
            unit.OnUpdatingStatus += s => steps.Add(s);
            unit.OnUpdateFWFailed += () => failed++;
            unit.OnReUpdateFW += () => reUpdate++;
        }

        public void Dispose()
        {
            // The unit is released before the recursive delete removes the EDID files and the
            // scaler output.
            unit.Release();
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// The size doubles as the seed, so a given size always yields the same bytes; each call
        /// overwrites fw.bin.
        /// </summary>
        string Firmware(int size)
        {
            var data = new byte[size];
            new Random(size).NextBytes(data);
            string path = Path.Combine(dir, "fw.bin");
            File.WriteAllBytes(path, data);
            return path;
        }

        [Fact]
        public void SupportedModelIsFoundWithItsFunctions()
        {
            Assert.True(unit.IsSupport(Model));
            Assert.True(unit.IsSupport(MonitorDevice.SupportModels.MAG274UFX));
            Assert.Equal(DeviceUpdateFunction.SupportFirmwareUpdateAndBackup, unit.CheckFunction(Model));
        }

        [Fact]
        public void OpensFirmwareAndEDIDFiles()
        {
            Assert.True(unit.Initialize(Model));
            Assert.True(unit.OpenFWFile(Firmware(4096)));
            Assert.True(unit.FirmwareFileSelected());
            Assert.True(unit.OpenEDIDFile(EDIDFolder));
            Assert.True(unit.EDIDFilesSelected());
        }

        [Fact]
        public void UpdateRunsEachStepAndWritesFirmwareAndEDID()
        {
            // 100000 bytes, far below the 16 MiB plus one that the failure test uses.
            string fw = Firmware(100000);
            Assert.True(unit.Initialize(Model));
            Assert.True(unit.OpenFWFile(fw));
            Assert.True(unit.OpenEDIDFile(EDIDFolder));

            // The second argument 0 lets the update pass; the failure test passes 1 and the run
            // stops at EnableISP.
            Assert.True(unit.UpdateFW(IntPtr.Zero, 0, UpdateType.UpdateFWAndEDIDWithBackupColor, Model));

            // Exact order: ISP on, EEPROM write protect, erase, program, ISP off, EDID, Done.
            Assert.Equal(new[] { UpdatingStatus.EnableISP, UpdatingStatus.EEPROM_WP, UpdatingStatus.ScalerErase, UpdatingStatus.ScalerProgram,
                UpdatingStatus.DisableISP, UpdatingStatus.EDIDUpdate, UpdatingStatus.Done }, steps.ToArray());
            // Whole contents are compared, so a truncated or padded copy fails.
            Assert.Equal(File.ReadAllBytes(fw), File.ReadAllBytes(Scaler("firmware.bin")));
            Assert.Equal(File.ReadAllBytes(Path.Combine(EDIDFolder, "HDMI1.dat")), File.ReadAllBytes(Scaler("EDID_HDMI1.bin")));
            Assert.Equal(File.ReadAllBytes(Path.Combine(EDIDFolder, "TYPEC.bin")), File.ReadAllBytes(Scaler("EDID_TYPEC.bin")));
            Assert.True(unit.GetFWSize() > 0);
            Assert.Equal(0, failed + reUpdate);
        }

        [Fact]
        public void UnsupportedModelIsRefused()
        {
            var model = MonitorDevice.SupportModels.PS341WU;
            Assert.False(unit.IsSupport(model));
            Assert.Equal(DeviceUpdateFunction.None, unit.CheckFunction(model));
            // After this failed Initialize, even a valid 4096-byte file is refused.
            Assert.False(unit.Initialize(model));
            Assert.False(unit.OpenFWFile(Firmware(4096)));
            Assert.False(unit.UpdateFW(IntPtr.Zero, 0, UpdateType.UpdateEDID, model));
        }

        [Fact]
        public void MissingEDIDFileFailsBeforeAnyPortIsOpened()
        {
            // With DP.bin removed only three of the four port files exist, so nothing counts as
            // selected.
            File.Delete(Path.Combine(EDIDFolder, "DP.bin"));
            Assert.True(unit.Initialize(Model));
            Assert.False(unit.OpenEDIDFile(EDIDFolder));
            Assert.False(unit.EDIDFilesSelected());
        }

        [Fact]
        public void EDIDFileThatFailsToOpenLeavesNoPortToWrite()
        {
            // The empty TYPEC file is found, but fails to open after the other three ports have opened.
            File.WriteAllBytes(Path.Combine(EDIDFolder, "TYPEC.bin"), new byte[0]);
            // The scaler folder exists up front, so the final check tests the write and not a
            // missing folder.
            Directory.CreateDirectory(Path.Combine(dir, "scaler"));
            Assert.True(unit.Initialize(Model));
            Assert.False(unit.OpenEDIDFile(EDIDFolder));
            Assert.False(unit.EDIDFilesSelected());

            // The result is not asserted; only the absence of HDMI0's output matters, although
            // HDMI0 had opened before TYPEC failed.
            unit.UpdateFW(IntPtr.Zero, 0, UpdateType.UpdateEDID, Model);
            Assert.False(File.Exists(Scaler("EDID_HDMI0.bin")));
        }

        [Fact]
        public void FailingStepRaisesItsFailureEvent()
        {
            Assert.True(unit.Initialize(Model));
            // Opening accepts 16 MiB plus one byte; the size only fails during programming.
            Assert.True(unit.OpenFWFile(Firmware(16 * 1024 * 1024 + 1)));

            // Past the erase, a firmware larger than the flash leaves the scaler blank: no retry.
            Assert.False(unit.UpdateFW(IntPtr.Zero, 0, UpdateType.UpdateFWWithBackupEDIDAndColor, Model));
            // The last recorded step is ScalerProgram, so the run failed after passing the erase.
            Assert.Equal(UpdatingStatus.ScalerProgram, steps[steps.Count - 1]);
            Assert.Equal(1, failed);
            Assert.Equal(0, reUpdate);

            // Before the erase, a scaler that does not answer ISP is a failure too.
            Assert.False(unit.UpdateFW(IntPtr.Zero, 1, UpdateType.UpdateFWWithBackupEDIDAndColor, Model));
            Assert.Equal(UpdatingStatus.EnableISP, steps[steps.Count - 1]);
            // failed accumulates across both calls, reaching 2 here.
            Assert.Equal(2, failed);
            Assert.Equal(0, reUpdate);
        }
    }
}
