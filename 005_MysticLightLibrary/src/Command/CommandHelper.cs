/*
 * Defines numeric layouts for lighting commands. Two ModeB enums give each setting and each
 * per-LED red, green and blue channel its own number. Three LEDNumberByte enums number the LEDs
 * from 1 and, through CommandAttribute, tie each number to its three channel members. Together the
 * two ModeB enums cover 1 to 166 with no gaps and no value shared between them. The ModeA
 * LEDNumberByte enums point at TOP_UP and TOP_DOWN rather than the ModeB enums, and count only
 * nine LEDs.
 */
namespace MysticLightLibrary.Command {
    /// <summary>
    /// Header settings take 1 to 11 and the 24 LED colours take 23 to 94, three consecutive values
    /// each. The values 12 to 22 belong to ModeB_TOP_DOWN, so the two enums interleave.
    /// </summary>
    public enum ModeB_TOP_UP {
        /// <summary>
        /// No member has value 0, so default(ModeB_TOP_UP) or an unset field of this type matches
        /// no member, and Enum.IsDefined returns false for it.
        /// </summary>
        LightingMode = 1,
        Color1_R = 2,
        Color1_G = 3,
        Color1_B = 4,
        Speed = 5,
        Brightness = 6,
        Color2_R = 7,
        Color2_G = 8,
        Color2_B = 9,
        /// <summary>
        /// CORSAIR_Opt1 and CORSAIR_Opt2 close the header block at 11, and the next value, 12,
        /// starts the ModeB_TOP_DOWN header.
        /// </summary>
        CORSAIR_Opt1 = 10,
        CORSAIR_Opt2 = 11,
        /// <summary>
        /// Colour channels follow R = 23 + 3 × (letter index, with A as 0), G = R + 1 and B = R +
        /// 2. For ColorK, index 10, this gives 53, 54 and 55.
        /// </summary>
        ColorA_R = 23,
        ColorA_G = 24,
        ColorA_B = 25,
        ColorB_R = 26,
        ColorB_G = 27,
        ColorB_B = 28,
        ColorC_R = 29,
        ColorC_G = 30,
        ColorC_B = 31,
        ColorD_R = 32,
        ColorD_G = 33,
        ColorD_B = 34,
        ColorE_R = 35,
        ColorE_G = 36,
        ColorE_B = 37,
        ColorF_R = 38,
        ColorF_G = 39,
        ColorF_B = 40,
        ColorG_R = 41,
        ColorG_G = 42,
        ColorG_B = 43,
        ColorH_R = 44,
        ColorH_G = 45,
        ColorH_B = 46,
        ColorI_R = 47,
        ColorI_G = 48,
        ColorI_B = 49,
        ColorJ_R = 50,
        ColorJ_G = 51,
        ColorJ_B = 52,
        ColorK_R = 53,
        ColorK_G = 54,
        ColorK_B = 55,
        ColorL_R = 56,
        ColorL_G = 57,
        ColorL_B = 58,
        ColorM_R = 59,
        ColorM_G = 60,
        ColorM_B = 61,
        ColorN_R = 62,
        ColorN_G = 63,
        ColorN_B = 64,
        ColorO_R = 65,
        ColorO_G = 66,
        ColorO_B = 67,
        ColorP_R = 68,
        ColorP_G = 69,
        ColorP_B = 70,
        ColorQ_R = 71,
        ColorQ_G = 72,
        ColorQ_B = 73,
        ColorR_R = 74,
        ColorR_G = 75,
        ColorR_B = 76,
        ColorS_R = 77,
        ColorS_G = 78,
        ColorS_B = 79,
        ColorT_R = 80,
        ColorT_G = 81,
        ColorT_B = 82,
        ColorU_R = 83,
        ColorU_G = 84,
        ColorU_B = 85,
        ColorV_R = 86,
        ColorV_G = 87,
        ColorV_B = 88,
        ColorW_R = 89,
        ColorW_G = 90,
        ColorW_B = 91,
        /// <summary>
        /// ColorX is the 24th and last colour and ends at 94. The ModeB_TOP_DOWN colours continue
        /// from 95.
        /// </summary>
        ColorX_R = 92,
        ColorX_G = 93,
        ColorX_B = 94,
    }

    /// <summary>
    /// Mirrors ModeB_TOP_UP member for member. Each header value is the TOP_UP value plus 11, and
    /// each colour value is the TOP_UP value plus 72; for example, Speed 5 becomes 16 and ColorA_R
    /// 23 becomes 95.
    /// </summary>
    public enum ModeB_TOP_DOWN {
        LightingMode = 12,
        Color1_R = 13,
        Color1_G = 14,
        Color1_B = 15,
        Speed = 16,
        Brightness = 17,
        Color2_R = 18,
        Color2_G = 19,
        Color2_B = 20,
        CORSAIR_Opt1 = 21,
        CORSAIR_Opt2 = 22,
        /// <summary>
        /// Colour channels here follow R = 95 + 3 × (letter index), so ColorK_G, at index 10, is 95
        /// + 30 + 1 = 126.
        /// </summary>
        ColorA_R = 95,
        ColorA_G = 96,
        ColorA_B = 97,
        ColorB_R = 98,
        ColorB_G = 99,
        ColorB_B = 100,
        ColorC_R = 101,
        ColorC_G = 102,
        ColorC_B = 103,
        ColorD_R = 104,
        ColorD_G = 105,
        ColorD_B = 106,
        ColorE_R = 107,
        ColorE_G = 108,
        ColorE_B = 109,
        ColorF_R = 110,
        ColorF_G = 111,
        ColorF_B = 112,
        ColorG_R = 113,
        ColorG_G = 114,
        ColorG_B = 115,
        ColorH_R = 116,
        ColorH_G = 117,
        ColorH_B = 118,
        ColorI_R = 119,
        ColorI_G = 120,
        ColorI_B = 121,
        ColorJ_R = 122,
        ColorJ_G = 123,
        ColorJ_B = 124,
        ColorK_R = 125,
        ColorK_G = 126,
        ColorK_B = 127,
        ColorL_R = 128,
        ColorL_G = 129,
        ColorL_B = 130,
        ColorM_R = 131,
        ColorM_G = 132,
        ColorM_B = 133,
        ColorN_R = 134,
        ColorN_G = 135,
        ColorN_B = 136,
        ColorO_R = 137,
        ColorO_G = 138,
        ColorO_B = 139,
        ColorP_R = 140,
        ColorP_G = 141,
        ColorP_B = 142,
        ColorQ_R = 143,
        ColorQ_G = 144,
        ColorQ_B = 145,
        ColorR_R = 146,
        ColorR_G = 147,
        ColorR_B = 148,
        ColorS_R = 149,
        ColorS_G = 150,
        ColorS_B = 151,
        ColorT_R = 152,
        ColorT_G = 153,
        ColorT_B = 154,
        ColorU_R = 155,
        ColorU_G = 156,
        ColorU_B = 157,
        ColorV_R = 158,
        ColorV_G = 159,
        ColorV_B = 160,
        ColorW_R = 161,
        ColorW_G = 162,
        ColorW_B = 163,
        /// <summary>
        /// ColorX_B at 166 is the highest value in either ModeB enum.
        /// </summary>
        ColorX_R = 164,
        ColorX_G = 165,
        ColorX_B = 166,
    }

    /// <summary>
    /// Numbers the 24 ModeB_TOP_DOWN colour slots 1 to 24 in letter order. The attribute on each
    /// member lists that slot's red, green and blue members of ModeB_TOP_DOWN, always in R, G, B
    /// order.
    /// </summary>
    public enum ModeB_TOP_DOWN_LEDNumberByte {
        /// <summary>
        /// A member value n and its red channel are related by 95 + 3 × (n − 1), so ColorA = 1 maps
        /// to 95 and ColorX = 24 maps to 164.
        /// </summary>
        [CommandAttribute(ModeB_TOP_DOWN.ColorA_R, ModeB_TOP_DOWN.ColorA_G, ModeB_TOP_DOWN.ColorA_B)]
        ColorA = 1,
        [CommandAttribute(ModeB_TOP_DOWN.ColorB_R, ModeB_TOP_DOWN.ColorB_G, ModeB_TOP_DOWN.ColorB_B)]
        ColorB = 2,
        [CommandAttribute(ModeB_TOP_DOWN.ColorC_R, ModeB_TOP_DOWN.ColorC_G, ModeB_TOP_DOWN.ColorC_B)]
        ColorC = 3,
        [CommandAttribute(ModeB_TOP_DOWN.ColorD_R, ModeB_TOP_DOWN.ColorD_G, ModeB_TOP_DOWN.ColorD_B)]
        ColorD = 4,
        [CommandAttribute(ModeB_TOP_DOWN.ColorE_R, ModeB_TOP_DOWN.ColorE_G, ModeB_TOP_DOWN.ColorE_B)]
        ColorE = 5,
        [CommandAttribute(ModeB_TOP_DOWN.ColorF_R, ModeB_TOP_DOWN.ColorF_G, ModeB_TOP_DOWN.ColorF_B)]
        ColorF = 6,
        [CommandAttribute(ModeB_TOP_DOWN.ColorG_R, ModeB_TOP_DOWN.ColorG_G, ModeB_TOP_DOWN.ColorG_B)]
        ColorG = 7,
        [CommandAttribute(ModeB_TOP_DOWN.ColorH_R, ModeB_TOP_DOWN.ColorH_G, ModeB_TOP_DOWN.ColorH_B)]
        ColorH = 8,
        [CommandAttribute(ModeB_TOP_DOWN.ColorI_R, ModeB_TOP_DOWN.ColorI_G, ModeB_TOP_DOWN.ColorI_B)]
        ColorI = 9,
        [CommandAttribute(ModeB_TOP_DOWN.ColorJ_R, ModeB_TOP_DOWN.ColorJ_G, ModeB_TOP_DOWN.ColorJ_B)]
        ColorJ = 10,
        [CommandAttribute(ModeB_TOP_DOWN.ColorK_R, ModeB_TOP_DOWN.ColorK_G, ModeB_TOP_DOWN.ColorK_B)]
        ColorK = 11,
        [CommandAttribute(ModeB_TOP_DOWN.ColorL_R, ModeB_TOP_DOWN.ColorL_G, ModeB_TOP_DOWN.ColorL_B)]
        ColorL = 12,
        [CommandAttribute(ModeB_TOP_DOWN.ColorM_R, ModeB_TOP_DOWN.ColorM_G, ModeB_TOP_DOWN.ColorM_B)]
        ColorM = 13,
        [CommandAttribute(ModeB_TOP_DOWN.ColorN_R, ModeB_TOP_DOWN.ColorN_G, ModeB_TOP_DOWN.ColorN_B)]
        ColorN = 14,
        [CommandAttribute(ModeB_TOP_DOWN.ColorO_R, ModeB_TOP_DOWN.ColorO_G, ModeB_TOP_DOWN.ColorO_B)]
        ColorO = 15,
        [CommandAttribute(ModeB_TOP_DOWN.ColorP_R, ModeB_TOP_DOWN.ColorP_G, ModeB_TOP_DOWN.ColorP_B)]
        ColorP = 16,
        [CommandAttribute(ModeB_TOP_DOWN.ColorQ_R, ModeB_TOP_DOWN.ColorQ_G, ModeB_TOP_DOWN.ColorQ_B)]
        ColorQ = 17,
        [CommandAttribute(ModeB_TOP_DOWN.ColorR_R, ModeB_TOP_DOWN.ColorR_G, ModeB_TOP_DOWN.ColorR_B)]
        ColorR = 18,
        [CommandAttribute(ModeB_TOP_DOWN.ColorS_R, ModeB_TOP_DOWN.ColorS_G, ModeB_TOP_DOWN.ColorS_B)]
        ColorS = 19,
        [CommandAttribute(ModeB_TOP_DOWN.ColorT_R, ModeB_TOP_DOWN.ColorT_G, ModeB_TOP_DOWN.ColorT_B)]
        ColorT = 20,
        [CommandAttribute(ModeB_TOP_DOWN.ColorU_R, ModeB_TOP_DOWN.ColorU_G, ModeB_TOP_DOWN.ColorU_B)]
        ColorU = 21,
        [CommandAttribute(ModeB_TOP_DOWN.ColorV_R, ModeB_TOP_DOWN.ColorV_G, ModeB_TOP_DOWN.ColorV_B)]
        ColorV = 22,
        [CommandAttribute(ModeB_TOP_DOWN.ColorW_R, ModeB_TOP_DOWN.ColorW_G, ModeB_TOP_DOWN.ColorW_B)]
        ColorW = 23,
        /// <summary>
        /// ColorX = 24 is the highest LED number here, and its channels are the last three
        /// ModeB_TOP_DOWN values, 164 to 166.
        /// </summary>
        [CommandAttribute(ModeB_TOP_DOWN.ColorX_R, ModeB_TOP_DOWN.ColorX_G, ModeB_TOP_DOWN.ColorX_B)]
        ColorX = 24
    }

    /// <summary>
    /// Numbers nine LEDs from 1 to 9 in letter order. Unlike the ModeB enum above, each attribute
    /// names TOP_UP members rather than ModeB_TOP_UP members.
    /// </summary>
    public enum ModeA_TOP_UP_LEDNumberByte {
        /// <summary>
        /// Like every attribute in this file, it passes the red, green and blue members in that
        /// order, so a reader of the attribute can rely on positional R, G, B.
        /// </summary>
        [CommandAttribute(TOP_UP.ColorA_R, TOP_UP.ColorA_G, TOP_UP.ColorA_B)]
        ColorA = 1,
        [CommandAttribute(TOP_UP.ColorB_R, TOP_UP.ColorB_G, TOP_UP.ColorB_B)]
        ColorB = 2,
        [CommandAttribute(TOP_UP.ColorC_R, TOP_UP.ColorC_G, TOP_UP.ColorC_B)]
        ColorC = 3,
        [CommandAttribute(TOP_UP.ColorD_R, TOP_UP.ColorD_G, TOP_UP.ColorD_B)]
        ColorD = 4,
        [CommandAttribute(TOP_UP.ColorE_R, TOP_UP.ColorE_G, TOP_UP.ColorE_B)]
        ColorE = 5,
        [CommandAttribute(TOP_UP.ColorF_R, TOP_UP.ColorF_G, TOP_UP.ColorF_B)]
        ColorF = 6,
        [CommandAttribute(TOP_UP.ColorG_R, TOP_UP.ColorG_G, TOP_UP.ColorG_B)]
        ColorG = 7,
        [CommandAttribute(TOP_UP.ColorH_R, TOP_UP.ColorH_G, TOP_UP.ColorH_B)]
        ColorH = 8,
        [CommandAttribute(TOP_UP.ColorI_R, TOP_UP.ColorI_G, TOP_UP.ColorI_B)]
        ColorI = 9
    }

    /// <summary>
    /// Uses the same member names and numbers, 1 to 9, as ModeA_TOP_UP_LEDNumberByte, so a value
    /// cast between the two enums lands on the same letter. Only the attribute targets differ,
    /// naming TOP_DOWN members.
    /// </summary>
    public enum ModeA_TOP_DOWN_LEDNumberByte {
        /// <summary>
        /// As with the TOP_UP counterpart, 0 is not a member, so the first LED is 1 and a
        /// default-valued variable of this enum names no LED.
        /// </summary>
        [CommandAttribute(TOP_DOWN.ColorA_R, TOP_DOWN.ColorA_G, TOP_DOWN.ColorA_B)]
        ColorA = 1,
        [CommandAttribute(TOP_DOWN.ColorB_R, TOP_DOWN.ColorB_G, TOP_DOWN.ColorB_B)]
        ColorB = 2,
        [CommandAttribute(TOP_DOWN.ColorC_R, TOP_DOWN.ColorC_G, TOP_DOWN.ColorC_B)]
        ColorC = 3,
        [CommandAttribute(TOP_DOWN.ColorD_R, TOP_DOWN.ColorD_G, TOP_DOWN.ColorD_B)]
        ColorD = 4,
        [CommandAttribute(TOP_DOWN.ColorE_R, TOP_DOWN.ColorE_G, TOP_DOWN.ColorE_B)]
        ColorE = 5,
        [CommandAttribute(TOP_DOWN.ColorF_R, TOP_DOWN.ColorF_G, TOP_DOWN.ColorF_B)]
        ColorF = 6,
        [CommandAttribute(TOP_DOWN.ColorG_R, TOP_DOWN.ColorG_G, TOP_DOWN.ColorG_B)]
        ColorG = 7,
        [CommandAttribute(TOP_DOWN.ColorH_R, TOP_DOWN.ColorH_G, TOP_DOWN.ColorH_B)]
        ColorH = 8,
        [CommandAttribute(TOP_DOWN.ColorI_R, TOP_DOWN.ColorI_G, TOP_DOWN.ColorI_B)]
        ColorI = 9
    }
}
