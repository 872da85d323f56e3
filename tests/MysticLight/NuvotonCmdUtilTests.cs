/*
 * These tests check how `NuvotonCmdUtil` maps version numbers and names to packet builders, and
 * the 78-byte LED packet a builder produces. `DefaultPacket` builds the bytes that every builder
 * should give before any of its fields are set. A separate test makes the builder table's first
 * use happen in a fresh `AppDomain`, after the lighting window's assembly has been loaded there.
 * The last test sets fields on its own `CommandProtocolVer3` and traces where each one lands in
 * the packet.
 */
using System;
using System.Linq;
using System.Reflection;
using MysticLightLibrary;
using MysticLightLibrary.Command;
using Xunit;

namespace Tests.MysticLight
{
    public class NuvotonCmdUtilTests
    {

        // The default packet: header 0x71, two fan blocks (speed 1, brightness 0x64), nine red LEDs per strip, reserved 0.
        static byte[] DefaultPacket(byte firstFanColour)
        {
            // These 23 bytes are the header followed by two 11-byte fan blocks: speed sits at
            // offsets 5 and 16, brightness at 6 and 17, and only the first block's colour bytes (2
            // to 4) depend on the parameter.
            var fans = new byte[] { 0x71, 0x01, firstFanColour, firstFanColour, firstFanColour, 0x01, 0x64, 0, 0, 0, 0, 0,
                                    0x01, 0, 0, 0, 0x01, 0x64, 0, 0, 0, 0, 0 };
            // This adds 18 red LEDs of 3 bytes each, 54 bytes from offset 23; with the final
            // reserved byte the total is 23 + 54 + 1 = 78.
            var leds = Enumerable.Repeat(new byte[] { 0xff, 0, 0 }, 18).SelectMany(c => c);
            return fans.Concat(leds).Concat(new byte[] { 0 }).ToArray();
        }

        [Fact]
        public void EachVersionGivesItsBuilderAnd78BytePacket()
        {
            // Version 2 reports 7 LEDs and a first fan colour of 0xff, while the others report 9
            // and 0; all four still give the same 78-byte layout.
            foreach (var (version, ledCount, firstFanColour) in new[] { (1, 9, 0x00), (2, 7, 0xff), (3, 9, 0x00), (4, 9, 0x00) })
            {
                NuvotonCmdBase builder = NuvotonCmdUtil.GetNuvCommand(version);

                Assert.Equal((NuvotonVer)version, builder.GetVersion());
                Assert.Equal(ledCount, builder.LEDCount);
                Assert.Equal(DefaultPacket((byte)firstFanColour), builder.GetLEDCommands());
            }
        }

        // The table is built at first use from every loaded assembly; the lighting window's cannot list all its types
        // under Mono (they need WPF). So the first use is made in a fresh domain, after that assembly is loaded.
        [Fact]
        public void TableIsBuiltWhenALoadedAssemblyCannotListAllItsTypes()
        {
            // The new domain reuses the current setup so it finds the same assemblies, and it is
            // unloaded even when the callback throws.
            AppDomain domain = AppDomain.CreateDomain("MysticLight", null, AppDomain.CurrentDomain.SetupInformation);
            try { domain.DoCallBack(FirstUseAfterWindowAssembly); }
            finally { AppDomain.Unload(domain); }
        }

        static void FirstUseAfterWindowAssembly()
        {
            // Loading this assembly first means the table's first build has to get past it; the
            // exception fails the test back through `DoCallBack`.
            Assembly.Load("CreatorMysticLight");
            if (NuvotonCmdUtil.GetNuvCommand(3)?.GetVersion() != NuvotonVer.V3)
                throw new Exception("no builder for V3");
        }

        [Fact]
        public void UnknownVersionGivesNullAndVersionIsTakenAsAByte()
        {
            // Versions 0, `Default` and 255 give no builder.
            Assert.Null(NuvotonCmdUtil.GetNuvCommand(0));
            Assert.Null(NuvotonCmdUtil.GetNuvCommand((int)NuvotonVer.Default));
            Assert.Null(NuvotonCmdUtil.GetNuvCommand(255));
            // 259 is 256 + 3, so once it is taken as a byte it picks version 3, and `Assert.Same`
            // shows that both calls return one shared instance.
            Assert.Same(NuvotonCmdUtil.GetNuvCommand(3), NuvotonCmdUtil.GetNuvCommand(259));
        }

        [Fact]
        public void GetTypeParsesCaseSensitiveNamesAndNumbers()
        {
            // Names must match in case ("v3" gives `None`), numeric strings map by value, and
            // unknown names or null give `None`.
            Assert.Equal(NuvotonVer.V3, NuvotonCmdUtil.GetType("V3"));
            Assert.Equal(NuvotonVer.other_version, NuvotonCmdUtil.GetType("other_version"));
            Assert.Equal(NuvotonVer.V2, NuvotonCmdUtil.GetType("2"));
            Assert.Equal(NuvotonVer.None, NuvotonCmdUtil.GetType("v3"));
            Assert.Equal(NuvotonVer.None, NuvotonCmdUtil.GetType("V9"));
            Assert.Equal(NuvotonVer.None, NuvotonCmdUtil.GetType(null));
        }

        [Fact]
        public void PacketPlacesFieldsAtTheirOffsetsInANewArrayEachCall()
        {
            // This builder is created directly, so changing its fields leaves the shared instance
            // from the table untouched.
            var builder = new CommandProtocolVer3();
            byte[] before = builder.GetLEDCommands();
            builder.Speed = 5;
            builder.Brightness = 7;
            builder.CORSAIR_Opt1 = 9;
            builder.TOP_UP_ColorList[8] = new CommandProtocolVer3.LEDColor { R = 1, G = 2, B = 3 };
            builder.TOP_DOWN_ColorList[0] = new CommandProtocolVer3.LEDColor { R = 4, G = 5, B = 6 };

            byte[] packet = builder.GetLEDCommands();

            // Each value is written into both fan blocks, 11 bytes apart: speed at 5 and 16,
            // brightness at 6 and 17, `CORSAIR_Opt1` at 10 and 21.
            Assert.Equal(new byte[] { 5, 7, 9, 5, 7, 9 }, new[] { packet[5], packet[6], packet[10], packet[16], packet[17], packet[21] });
            // `TOP_UP` index 8 starts at 23 + 8 × 3 = 47, and `TOP_DOWN` index 0 follows at 50,
            // right after the ninth `TOP_UP` LED.
            Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 6 }, packet.Skip(47).Take(6));
            // The first packet is unchanged after the later changes, so `GetLEDCommands` returns a
            // new array on each call.
            Assert.Equal(DefaultPacket(0), before);
        }
    }
}
