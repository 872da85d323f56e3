/*
 * Produces the V2 LED packet in the same 78-byte layout of two fan sections, two nine-entry RGB
 * lists and a zero byte, rebuilt from the current fields on each GetLEDCommands call. It differs
 * in reporting seven LEDs and in the upper fan's first colour starting at 0xff in every channel;
 * with no access modifier the class is internal to its assembly.
 */
using System.Collections.Generic;

namespace MysticLightLibrary.Command
{
    class CommandProtocolVer2 : NuvotonCmdBase
    {
        private const int commandlen = 78;
        /// <summary>
        /// Occupies byte 0 only; the lower fan section opens with 0x01 at byte 12 instead of
        /// repeating it.
        /// </summary>
        private const byte Header = 0x71;
        //将 4个字节 全置为 00
        private const byte CORSAIR_Opt2 = 0x00;
        public byte CORSAIR_Opt1 = 0x00;

        /// <summary>
        /// Reports 7, but BuildCommandData still reads indexes 0 through 8 of both lists, so the
        /// lists must keep nine entries regardless.
        /// </summary>
        public override int LEDCount => 7;

        public override NuvotonVer GetVersion()
        {
            return NuvotonVer.V2;
        }

        /// <summary>
        /// Instances handed out by NuvotonCmdUtil.GetNuvCommand are the same object on each call,
        /// so field changes made by one caller appear in the next packet any caller builds.
        /// </summary>
        public override byte[] GetLEDCommands()
        {
            return BuildCommandData();
        }

        byte[] BuildCommandData()
        {
            // Per fan section: a lead byte, Color1 (3), Speed, Brightness, Color2 (3), Opt1, Opt2,
            // giving 12 bytes for the upper section with the header and 11 for the lower; 23 + 27
            // + 27 + 1 gives 78.
            return new byte[]
            {
                //上风扇
                Header,0x01,
                TOP_UP_Color1[0], TOP_UP_Color1[1], TOP_UP_Color1[2],
                Speed, Brightness,
                TOP_UP_Color2[0], TOP_UP_Color2[1], TOP_UP_Color2[2],
                CORSAIR_Opt1, CORSAIR_Opt2,
                //下风扇
                0x01,
                TOP_DOWN_Color1[0], TOP_DOWN_Color1[1], TOP_DOWN_Color1[2],
                Speed, Brightness,
                TOP_DOWN_Color2[0], TOP_DOWN_Color2[1], TOP_DOWN_Color2[2],
                CORSAIR_Opt1, CORSAIR_Opt2,
                //上LEDs
                TOP_UP_ColorList[0].R, TOP_UP_ColorList[0].G, TOP_UP_ColorList[0].B,
                TOP_UP_ColorList[1].R, TOP_UP_ColorList[1].G, TOP_UP_ColorList[1].B,
                TOP_UP_ColorList[2].R, TOP_UP_ColorList[2].G, TOP_UP_ColorList[2].B,
                TOP_UP_ColorList[3].R, TOP_UP_ColorList[3].G, TOP_UP_ColorList[3].B,
                TOP_UP_ColorList[4].R, TOP_UP_ColorList[4].G, TOP_UP_ColorList[4].B,
                TOP_UP_ColorList[5].R, TOP_UP_ColorList[5].G, TOP_UP_ColorList[5].B,
                TOP_UP_ColorList[6].R, TOP_UP_ColorList[6].G, TOP_UP_ColorList[6].B,
                TOP_UP_ColorList[7].R, TOP_UP_ColorList[7].G, TOP_UP_ColorList[7].B,
                TOP_UP_ColorList[8].R, TOP_UP_ColorList[8].G, TOP_UP_ColorList[8].B,
                //下LEDs
                TOP_DOWN_ColorList[0].R, TOP_DOWN_ColorList[0].G, TOP_DOWN_ColorList[0].B,
                TOP_DOWN_ColorList[1].R, TOP_DOWN_ColorList[1].G, TOP_DOWN_ColorList[1].B,
                TOP_DOWN_ColorList[2].R, TOP_DOWN_ColorList[2].G, TOP_DOWN_ColorList[2].B,
                TOP_DOWN_ColorList[3].R, TOP_DOWN_ColorList[3].G, TOP_DOWN_ColorList[3].B,
                TOP_DOWN_ColorList[4].R, TOP_DOWN_ColorList[4].G, TOP_DOWN_ColorList[4].B,
                TOP_DOWN_ColorList[5].R, TOP_DOWN_ColorList[5].G, TOP_DOWN_ColorList[5].B,
                TOP_DOWN_ColorList[6].R, TOP_DOWN_ColorList[6].G, TOP_DOWN_ColorList[6].B,
                TOP_DOWN_ColorList[7].R, TOP_DOWN_ColorList[7].G, TOP_DOWN_ColorList[7].B,
                TOP_DOWN_ColorList[8].R, TOP_DOWN_ColorList[8].G, TOP_DOWN_ColorList[8].B,
                //保留
                0x00
            };
        }


        #region Command Params.
        /// <summary>
        /// Sent at bytes 2-4; the other three triples start as zeros and, being private with no
        /// writer here, stay so.
        /// </summary>
        byte[] TOP_UP_Color1 = new byte[] { 0xff, 0xff, 0xff };
        byte[] TOP_UP_Color2 = new byte[3];
        byte[] TOP_DOWN_Color1 = new byte[3];
        byte[] TOP_DOWN_Color2 = new byte[3];
        public byte Speed = 0x01;
        public byte Brightness = 0x64;

        /// <summary>
        /// Upper entry i is written at bytes 23+3i to 25+3i; e.g. index 8 ends at byte 49, just
        /// before the lower list starts.
        /// </summary>
        public List<LEDColor> TOP_UP_ColorList = new List<LEDColor>
        {
            new LEDColor(){R = 0xff,G = 0x00,B = 0x00 },
            new LEDColor(){R = 0xff,G = 0x00,B = 0x00 },
            new LEDColor(){R = 0xff,G = 0x00,B = 0x00 },
            new LEDColor(){R = 0xff,G = 0x00,B = 0x00 },
            new LEDColor(){R = 0xff,G = 0x00,B = 0x00 },
            new LEDColor(){R = 0xff,G = 0x00,B = 0x00 },
            new LEDColor(){R = 0xff,G = 0x00,B = 0x00 },
            new LEDColor(){R = 0xff,G = 0x00,B = 0x00 },
            new LEDColor(){R = 0xff,G = 0x00,B = 0x00 }
        };
        public List<LEDColor> TOP_DOWN_ColorList = new List<LEDColor>
        {
            new LEDColor(){R = 0xff,G = 0x00,B = 0x00 },
            new LEDColor(){R = 0xff,G = 0x00,B = 0x00 },
            new LEDColor(){R = 0xff,G = 0x00,B = 0x00 },
            new LEDColor(){R = 0xff,G = 0x00,B = 0x00 },
            new LEDColor(){R = 0xff,G = 0x00,B = 0x00 },
            new LEDColor(){R = 0xff,G = 0x00,B = 0x00 },
            new LEDColor(){R = 0xff,G = 0x00,B = 0x00 },
            new LEDColor(){R = 0xff,G = 0x00,B = 0x00 },
            new LEDColor(){R = 0xff,G = 0x00,B = 0x00 }
        };

        /// <summary>
        /// Declared inside the class, so it is a different type from the other protocol classes'
        /// LEDColor; colours must be copied field by field between them.
        /// </summary>
        public struct LEDColor
        {
            public byte R { get; set; }
            public byte G { get; set; }
            public byte B { get; set; }
        }
        #endregion
    }
}
