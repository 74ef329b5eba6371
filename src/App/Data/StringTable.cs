/*
 * Serves a fixed set of 354 strings from one shared UTF-8 byte buffer, decoding each string only
 * the first time it is requested. Each numbered getter reads its own slot of StringCache. If that
 * slot is null, the getter calls DecodeString with the slot's index, a byte offset and a byte
 * count. DecodeString decodes that slice of StringBytes, stores the result in the slot and returns
 * it, so later calls skip decoding. The slices sit back to back: each offset equals the previous
 * entry's offset plus its count, starting at 0 and ending at byte 9229.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace App.Data
{
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    internal partial class StringTable
    {
        /// <summary>
        /// Holds the UTF-8 bytes of every entry, packed with no separators; entries are found only
        /// by byte offset and byte count. It must be at least 9229 bytes long, because the last
        /// slice starts at 9225 and spans 4 bytes. It must be assigned before the first getter
        /// call, since a null buffer makes Encoding.GetString throw ArgumentNullException. Swapping
        /// in a new buffer later does not change slots that are already filled, because cached
        /// strings are returned without reading the buffer again.
        /// </summary>
        internal static byte[] StringBytes;
        /// <summary>
        /// Has one slot per getter, indexed 0 to 353, so it needs at least 354 elements; a null
        /// slot means that entry has not been decoded yet. Whatever non-null string sits in a slot
        /// is returned as is by the matching getter, even if it did not come from StringBytes.
        /// Setting a slot back to null makes the next call decode it again. If this array is still
        /// null, every getter throws NullReferenceException at its first read.
        /// </summary>
        internal static string[] StringCache;
        /// <summary>
        /// Decodes count bytes starting at offset and writes the result into slot index before
        /// returning it, which is what lets the getters' null test skip this call next time. The
        /// slot and the slice are independent arguments: the slot written is whatever index says
        /// and is not derived from offset. If offset plus count runs past the buffer end, GetString
        /// throws ArgumentOutOfRangeException before the slot is written, so the slot stays null
        /// and the next call tries again.
        /// </summary>
        private static string DecodeString(int index, int offset, int count)
        {
            // Counts are in bytes, not characters. A slice containing multi-byte UTF-8 sequences
            // yields fewer characters than count, and Encoding.UTF8's default replacement fallback
            // turns any invalid or cut-off sequence into U+FFFD instead of throwing.
            var result = Encoding.UTF8.GetString(StringBytes, offset, count);
            // Storing before returning makes caching a side effect of the first call. Two threads
            // that both find the slot null each decode and store an equal string, and the later
            // write stays in the slot.
            StringCache[index] = result;
            // Returning the local rather than re-reading the slot gives the caller this decode's
            // string, even if another thread stores into the same slot in between.
            return result;
        }
        /// <summary>
        /// Entry 0 opens the buffer at offset 0 and spans 274 bytes, so entry 1 has to begin at
        /// 274. Each getter has the same shape: on a non-null slot it returns at once without
        /// touching StringBytes, and only a null slot reaches DecodeString.
        /// </summary>
        public static string GetString0() { return StringCache[0] ?? DecodeString(0, 0, 274); }
        /// <summary>
        /// 274 = 0 + 274. Every later offset is the previous offset plus the previous count, for
        /// example 274 + 59 = 333 for entry 2. Inserting or resizing an entry means shifting every
        /// later offset by the same number of bytes.
        /// </summary>
        public static string GetString1() { return StringCache[1] ?? DecodeString(1, 274, 59); }
        /// <summary>
        /// The index literal must match in both places, the slot read and the slot passed to
        /// DecodeString. If they differed, the getter would either decode on every call or return a
        /// string stored for another entry.
        /// </summary>
        public static string GetString2() { return StringCache[2] ?? DecodeString(2, 333, 31); }
        public static string GetString3() { return StringCache[3] ?? DecodeString(3, 364, 53); }
        public static string GetString4() { return StringCache[4] ?? DecodeString(4, 417, 50); }
        public static string GetString5() { return StringCache[5] ?? DecodeString(5, 467, 98); }
        public static string GetString6() { return StringCache[6] ?? DecodeString(6, 565, 36); }
        /// <summary>
        /// Entry 7 spans 155 bytes, from 601 up to but not including 756. 601 + 155 = 756 is where
        /// entry 8 starts.
        /// </summary>
        public static string GetString7() { return StringCache[7] ?? DecodeString(7, 601, 155); }
        public static string GetString8() { return StringCache[8] ?? DecodeString(8, 756, 22); }
        public static string GetString9() { return StringCache[9] ?? DecodeString(9, 778, 143); }
        public static string GetString10() { return StringCache[10] ?? DecodeString(10, 921, 28); }
        public static string GetString11() { return StringCache[11] ?? DecodeString(11, 949, 114); }
        public static string GetString12() { return StringCache[12] ?? DecodeString(12, 1063, 62); }
        /// <summary>
        /// Entry 13 is the longest slice in the table, 343 bytes from 1125 up to 1468; 1125 + 343 =
        /// 1468 is the start of entry 14.
        /// </summary>
        public static string GetString13() { return StringCache[13] ?? DecodeString(13, 1125, 343); }
        public static string GetString14() { return StringCache[14] ?? DecodeString(14, 1468, 54); }
        public static string GetString15() { return StringCache[15] ?? DecodeString(15, 1522, 46); }
        public static string GetString16() { return StringCache[16] ?? DecodeString(16, 1568, 44); }
        public static string GetString17() { return StringCache[17] ?? DecodeString(17, 1612, 76); }
        public static string GetString18() { return StringCache[18] ?? DecodeString(18, 1688, 61); }
        public static string GetString19() { return StringCache[19] ?? DecodeString(19, 1749, 32); }
        public static string GetString20() { return StringCache[20] ?? DecodeString(20, 1781, 59); }
        public static string GetString21() { return StringCache[21] ?? DecodeString(21, 1840, 112); }
        public static string GetString22() { return StringCache[22] ?? DecodeString(22, 1952, 124); }
        public static string GetString23() { return StringCache[23] ?? DecodeString(23, 2076, 43); }
        public static string GetString24() { return StringCache[24] ?? DecodeString(24, 2119, 64); }
        public static string GetString25() { return StringCache[25] ?? DecodeString(25, 2183, 59); }
        public static string GetString26() { return StringCache[26] ?? DecodeString(26, 2242, 28); }
        public static string GetString27() { return StringCache[27] ?? DecodeString(27, 2270, 59); }
        public static string GetString28() { return StringCache[28] ?? DecodeString(28, 2329, 128); }
        /// <summary>
        /// Entry 29 spans 220 bytes; 2457 + 220 = 2677 is where entry 30 begins.
        /// </summary>
        public static string GetString29() { return StringCache[29] ?? DecodeString(29, 2457, 220); }
        public static string GetString30() { return StringCache[30] ?? DecodeString(30, 2677, 54); }
        public static string GetString31() { return StringCache[31] ?? DecodeString(31, 2731, 57); }
        public static string GetString32() { return StringCache[32] ?? DecodeString(32, 2788, 46); }
        public static string GetString33() { return StringCache[33] ?? DecodeString(33, 2834, 30); }
        public static string GetString34() { return StringCache[34] ?? DecodeString(34, 2864, 81); }
        public static string GetString35() { return StringCache[35] ?? DecodeString(35, 2945, 89); }
        public static string GetString36() { return StringCache[36] ?? DecodeString(36, 3034, 30); }
        public static string GetString37() { return StringCache[37] ?? DecodeString(37, 3064, 43); }
        public static string GetString38() { return StringCache[38] ?? DecodeString(38, 3107, 44); }
        /// <summary>
        /// Entry 39 covers 149 bytes, from 3151 to 3300.
        /// </summary>
        public static string GetString39() { return StringCache[39] ?? DecodeString(39, 3151, 149); }
        public static string GetString40() { return StringCache[40] ?? DecodeString(40, 3300, 85); }
        public static string GetString41() { return StringCache[41] ?? DecodeString(41, 3385, 48); }
        public static string GetString42() { return StringCache[42] ?? DecodeString(42, 3433, 99); }
        public static string GetString43() { return StringCache[43] ?? DecodeString(43, 3532, 124); }
        public static string GetString44() { return StringCache[44] ?? DecodeString(44, 3656, 41); }
        public static string GetString45() { return StringCache[45] ?? DecodeString(45, 3697, 58); }
        public static string GetString46() { return StringCache[46] ?? DecodeString(46, 3755, 122); }
        public static string GetString47() { return StringCache[47] ?? DecodeString(47, 3877, 27); }
        public static string GetString48() { return StringCache[48] ?? DecodeString(48, 3904, 50); }
        /// <summary>
        /// Entry 49 spans exactly 100 bytes, from 3954 to 4054, and 4054 is where entry 50 begins.
        /// </summary>
        public static string GetString49() { return StringCache[49] ?? DecodeString(49, 3954, 100); }
        public static string GetString50() { return StringCache[50] ?? DecodeString(50, 4054, 26); }
        public static string GetString51() { return StringCache[51] ?? DecodeString(51, 4080, 57); }
        public static string GetString52() { return StringCache[52] ?? DecodeString(52, 4137, 42); }
        public static string GetString53() { return StringCache[53] ?? DecodeString(53, 4179, 35); }
        public static string GetString54() { return StringCache[54] ?? DecodeString(54, 4214, 39); }
        public static string GetString55() { return StringCache[55] ?? DecodeString(55, 4253, 74); }
        public static string GetString56() { return StringCache[56] ?? DecodeString(56, 4327, 39); }
        public static string GetString57() { return StringCache[57] ?? DecodeString(57, 4366, 41); }
        public static string GetString58() { return StringCache[58] ?? DecodeString(58, 4407, 39); }
        public static string GetString59() { return StringCache[59] ?? DecodeString(59, 4446, 25); }
        public static string GetString60() { return StringCache[60] ?? DecodeString(60, 4471, 43); }
        public static string GetString61() { return StringCache[61] ?? DecodeString(61, 4514, 28); }
        public static string GetString62() { return StringCache[62] ?? DecodeString(62, 4542, 26); }
        public static string GetString63() { return StringCache[63] ?? DecodeString(63, 4568, 27); }
        public static string GetString64() { return StringCache[64] ?? DecodeString(64, 4595, 38); }
        public static string GetString65() { return StringCache[65] ?? DecodeString(65, 4633, 40); }
        public static string GetString66() { return StringCache[66] ?? DecodeString(66, 4673, 52); }
        public static string GetString67() { return StringCache[67] ?? DecodeString(67, 4725, 37); }
        public static string GetString68() { return StringCache[68] ?? DecodeString(68, 4762, 55); }
        public static string GetString69() { return StringCache[69] ?? DecodeString(69, 4817, 28); }
        public static string GetString70() { return StringCache[70] ?? DecodeString(70, 4845, 71); }
        /// <summary>
        /// Entry 71 takes 10 bytes from 4916, so entry 72 begins at 4926. Short byte counts give
        /// short strings, but the character count can still be lower than the byte count.
        /// </summary>
        public static string GetString71() { return StringCache[71] ?? DecodeString(71, 4916, 10); }
        public static string GetString72() { return StringCache[72] ?? DecodeString(72, 4926, 19); }
        public static string GetString73() { return StringCache[73] ?? DecodeString(73, 4945, 6); }
        public static string GetString74() { return StringCache[74] ?? DecodeString(74, 4951, 5); }
        public static string GetString75() { return StringCache[75] ?? DecodeString(75, 4956, 8); }
        public static string GetString76() { return StringCache[76] ?? DecodeString(76, 4964, 8); }
        public static string GetString77() { return StringCache[77] ?? DecodeString(77, 4972, 19); }
        public static string GetString78() { return StringCache[78] ?? DecodeString(78, 4991, 15); }
        public static string GetString79() { return StringCache[79] ?? DecodeString(79, 5006, 4); }
        public static string GetString80() { return StringCache[80] ?? DecodeString(80, 5010, 16); }
        public static string GetString81() { return StringCache[81] ?? DecodeString(81, 5026, 12); }
        public static string GetString82() { return StringCache[82] ?? DecodeString(82, 5038, 9); }
        /// <summary>
        /// Entry 83 is a single byte at 5047. It decodes to one character only if that byte is a
        /// complete UTF-8 sequence in the ASCII range; otherwise the result is U+FFFD.
        /// </summary>
        public static string GetString83() { return StringCache[83] ?? DecodeString(83, 5047, 1); }
        public static string GetString84() { return StringCache[84] ?? DecodeString(84, 5048, 8); }
        public static string GetString85() { return StringCache[85] ?? DecodeString(85, 5056, 21); }
        public static string GetString86() { return StringCache[86] ?? DecodeString(86, 5077, 11); }
        public static string GetString87() { return StringCache[87] ?? DecodeString(87, 5088, 18); }
        public static string GetString88() { return StringCache[88] ?? DecodeString(88, 5106, 18); }
        public static string GetString89() { return StringCache[89] ?? DecodeString(89, 5124, 7); }
        public static string GetString90() { return StringCache[90] ?? DecodeString(90, 5131, 32); }
        /// <summary>
        /// Entry 91 spans 118 bytes, from 5163 to 5281.
        /// </summary>
        public static string GetString91() { return StringCache[91] ?? DecodeString(91, 5163, 118); }
        public static string GetString92() { return StringCache[92] ?? DecodeString(92, 5281, 16); }
        public static string GetString93() { return StringCache[93] ?? DecodeString(93, 5297, 11); }
        public static string GetString94() { return StringCache[94] ?? DecodeString(94, 5308, 12); }
        public static string GetString95() { return StringCache[95] ?? DecodeString(95, 5320, 21); }
        public static string GetString96() { return StringCache[96] ?? DecodeString(96, 5341, 24); }
        public static string GetString97() { return StringCache[97] ?? DecodeString(97, 5365, 41); }
        public static string GetString98() { return StringCache[98] ?? DecodeString(98, 5406, 5); }
        public static string GetString99() { return StringCache[99] ?? DecodeString(99, 5411, 3); }
        public static string GetString100() { return StringCache[100] ?? DecodeString(100, 5414, 5); }
        /// <summary>
        /// Entries 101 to 105 are each 7 bytes long, so their offsets rise in steps of 7: 5419,
        /// 5426, 5433, 5440 and 5447. Equal lengths say nothing about equal content.
        /// </summary>
        public static string GetString101() { return StringCache[101] ?? DecodeString(101, 5419, 7); }
        public static string GetString102() { return StringCache[102] ?? DecodeString(102, 5426, 7); }
        public static string GetString103() { return StringCache[103] ?? DecodeString(103, 5433, 7); }
        public static string GetString104() { return StringCache[104] ?? DecodeString(104, 5440, 7); }
        public static string GetString105() { return StringCache[105] ?? DecodeString(105, 5447, 7); }
        public static string GetString106() { return StringCache[106] ?? DecodeString(106, 5454, 8); }
        public static string GetString107() { return StringCache[107] ?? DecodeString(107, 5462, 8); }
        public static string GetString108() { return StringCache[108] ?? DecodeString(108, 5470, 8); }
        public static string GetString109() { return StringCache[109] ?? DecodeString(109, 5478, 8); }
        public static string GetString110() { return StringCache[110] ?? DecodeString(110, 5486, 8); }
        public static string GetString111() { return StringCache[111] ?? DecodeString(111, 5494, 8); }
        /// <summary>
        /// Entries 112 to 116 are each 10 bytes long, running from 5502 to 5552 in five equal
        /// steps.
        /// </summary>
        public static string GetString112() { return StringCache[112] ?? DecodeString(112, 5502, 10); }
        public static string GetString113() { return StringCache[113] ?? DecodeString(113, 5512, 10); }
        public static string GetString114() { return StringCache[114] ?? DecodeString(114, 5522, 10); }
        public static string GetString115() { return StringCache[115] ?? DecodeString(115, 5532, 10); }
        public static string GetString116() { return StringCache[116] ?? DecodeString(116, 5542, 10); }
        public static string GetString117() { return StringCache[117] ?? DecodeString(117, 5552, 6); }
        public static string GetString118() { return StringCache[118] ?? DecodeString(118, 5558, 6); }
        public static string GetString119() { return StringCache[119] ?? DecodeString(119, 5564, 6); }
        public static string GetString120() { return StringCache[120] ?? DecodeString(120, 5570, 6); }
        public static string GetString121() { return StringCache[121] ?? DecodeString(121, 5576, 12); }
        public static string GetString122() { return StringCache[122] ?? DecodeString(122, 5588, 9); }
        public static string GetString123() { return StringCache[123] ?? DecodeString(123, 5597, 9); }
        public static string GetString124() { return StringCache[124] ?? DecodeString(124, 5606, 9); }
        public static string GetString125() { return StringCache[125] ?? DecodeString(125, 5615, 9); }
        public static string GetString126() { return StringCache[126] ?? DecodeString(126, 5624, 9); }
        public static string GetString127() { return StringCache[127] ?? DecodeString(127, 5633, 9); }
        /// <summary>
        /// Entries 128, 129 and 130 each take 4 bytes, at 5642, 5646 and 5650, which ends at 5654
        /// for entry 131.
        /// </summary>
        public static string GetString128() { return StringCache[128] ?? DecodeString(128, 5642, 4); }
        public static string GetString129() { return StringCache[129] ?? DecodeString(129, 5646, 4); }
        public static string GetString130() { return StringCache[130] ?? DecodeString(130, 5650, 4); }
        public static string GetString131() { return StringCache[131] ?? DecodeString(131, 5654, 16); }
        public static string GetString132() { return StringCache[132] ?? DecodeString(132, 5670, 15); }
        public static string GetString133() { return StringCache[133] ?? DecodeString(133, 5685, 14); }
        public static string GetString134() { return StringCache[134] ?? DecodeString(134, 5699, 14); }
        public static string GetString135() { return StringCache[135] ?? DecodeString(135, 5713, 11); }
        public static string GetString136() { return StringCache[136] ?? DecodeString(136, 5724, 5); }
        public static string GetString137() { return StringCache[137] ?? DecodeString(137, 5729, 37); }
        public static string GetString138() { return StringCache[138] ?? DecodeString(138, 5766, 7); }
        public static string GetString139() { return StringCache[139] ?? DecodeString(139, 5773, 7); }
        public static string GetString140() { return StringCache[140] ?? DecodeString(140, 5780, 4); }
        /// <summary>
        /// Entry 141 spans 70 bytes; 5784 + 70 = 5854.
        /// </summary>
        public static string GetString141() { return StringCache[141] ?? DecodeString(141, 5784, 70); }
        public static string GetString142() { return StringCache[142] ?? DecodeString(142, 5854, 17); }
        public static string GetString143() { return StringCache[143] ?? DecodeString(143, 5871, 19); }
        public static string GetString144() { return StringCache[144] ?? DecodeString(144, 5890, 44); }
        public static string GetString145() { return StringCache[145] ?? DecodeString(145, 5934, 15); }
        public static string GetString146() { return StringCache[146] ?? DecodeString(146, 5949, 23); }
        public static string GetString147() { return StringCache[147] ?? DecodeString(147, 5972, 4); }
        public static string GetString148() { return StringCache[148] ?? DecodeString(148, 5976, 6); }
        public static string GetString149() { return StringCache[149] ?? DecodeString(149, 5982, 7); }
        public static string GetString150() { return StringCache[150] ?? DecodeString(150, 5989, 9); }
        public static string GetString151() { return StringCache[151] ?? DecodeString(151, 5998, 7); }
        public static string GetString152() { return StringCache[152] ?? DecodeString(152, 6005, 5); }
        /// <summary>
        /// Entry 153 spans zero bytes at 6010. GetString with a count of 0 returns a zero-length
        /// string, which is not null, so it is cached and the slot is never decoded again.
        /// </summary>
        public static string GetString153() { return StringCache[153] ?? DecodeString(153, 6010, 0); }
        /// <summary>
        /// Entry 154 starts at the same offset, 6010, as entry 153 because that entry takes no
        /// bytes; 6010 + 38 = 6048 starts entry 155.
        /// </summary>
        public static string GetString154() { return StringCache[154] ?? DecodeString(154, 6010, 38); }
        public static string GetString155() { return StringCache[155] ?? DecodeString(155, 6048, 10); }
        public static string GetString156() { return StringCache[156] ?? DecodeString(156, 6058, 34); }
        public static string GetString157() { return StringCache[157] ?? DecodeString(157, 6092, 5); }
        public static string GetString158() { return StringCache[158] ?? DecodeString(158, 6097, 4); }
        public static string GetString159() { return StringCache[159] ?? DecodeString(159, 6101, 4); }
        public static string GetString160() { return StringCache[160] ?? DecodeString(160, 6105, 22); }
        public static string GetString161() { return StringCache[161] ?? DecodeString(161, 6127, 30); }
        public static string GetString162() { return StringCache[162] ?? DecodeString(162, 6157, 3); }
        public static string GetString163() { return StringCache[163] ?? DecodeString(163, 6160, 52); }
        public static string GetString164() { return StringCache[164] ?? DecodeString(164, 6212, 9); }
        public static string GetString165() { return StringCache[165] ?? DecodeString(165, 6221, 6); }
        public static string GetString166() { return StringCache[166] ?? DecodeString(166, 6227, 5); }
        public static string GetString167() { return StringCache[167] ?? DecodeString(167, 6232, 4); }
        public static string GetString168() { return StringCache[168] ?? DecodeString(168, 6236, 5); }
        public static string GetString169() { return StringCache[169] ?? DecodeString(169, 6241, 5); }
        public static string GetString170() { return StringCache[170] ?? DecodeString(170, 6246, 6); }
        public static string GetString171() { return StringCache[171] ?? DecodeString(171, 6252, 4); }
        public static string GetString172() { return StringCache[172] ?? DecodeString(172, 6256, 9); }
        public static string GetString173() { return StringCache[173] ?? DecodeString(173, 6265, 6); }
        public static string GetString174() { return StringCache[174] ?? DecodeString(174, 6271, 6); }
        /// <summary>
        /// Entry 175 covers 77 bytes, from 6277 to 6354.
        /// </summary>
        public static string GetString175() { return StringCache[175] ?? DecodeString(175, 6277, 77); }
        public static string GetString176() { return StringCache[176] ?? DecodeString(176, 6354, 16); }
        public static string GetString177() { return StringCache[177] ?? DecodeString(177, 6370, 27); }
        public static string GetString178() { return StringCache[178] ?? DecodeString(178, 6397, 45); }
        public static string GetString179() { return StringCache[179] ?? DecodeString(179, 6442, 4); }
        public static string GetString180() { return StringCache[180] ?? DecodeString(180, 6446, 3); }
        public static string GetString181() { return StringCache[181] ?? DecodeString(181, 6449, 20); }
        public static string GetString182() { return StringCache[182] ?? DecodeString(182, 6469, 11); }
        public static string GetString183() { return StringCache[183] ?? DecodeString(183, 6480, 31); }
        public static string GetString184() { return StringCache[184] ?? DecodeString(184, 6511, 12); }
        public static string GetString185() { return StringCache[185] ?? DecodeString(185, 6523, 11); }
        /// <summary>
        /// Entry 186 spans 83 bytes; 6534 + 83 = 6617 is the start of entry 187.
        /// </summary>
        public static string GetString186() { return StringCache[186] ?? DecodeString(186, 6534, 83); }
        public static string GetString187() { return StringCache[187] ?? DecodeString(187, 6617, 3); }
        public static string GetString188() { return StringCache[188] ?? DecodeString(188, 6620, 6); }
        public static string GetString189() { return StringCache[189] ?? DecodeString(189, 6626, 4); }
        public static string GetString190() { return StringCache[190] ?? DecodeString(190, 6630, 7); }
        public static string GetString191() { return StringCache[191] ?? DecodeString(191, 6637, 6); }
        public static string GetString192() { return StringCache[192] ?? DecodeString(192, 6643, 16); }
        public static string GetString193() { return StringCache[193] ?? DecodeString(193, 6659, 3); }
        public static string GetString194() { return StringCache[194] ?? DecodeString(194, 6662, 10); }
        public static string GetString195() { return StringCache[195] ?? DecodeString(195, 6672, 8); }
        public static string GetString196() { return StringCache[196] ?? DecodeString(196, 6680, 3); }
        /// <summary>
        /// Entry 197 is two bytes at 6683. That can decode to one character from a two-byte
        /// sequence or to two single-byte characters.
        /// </summary>
        public static string GetString197() { return StringCache[197] ?? DecodeString(197, 6683, 2); }
        public static string GetString198() { return StringCache[198] ?? DecodeString(198, 6685, 6); }
        public static string GetString199() { return StringCache[199] ?? DecodeString(199, 6691, 3); }
        public static string GetString200() { return StringCache[200] ?? DecodeString(200, 6694, 17); }
        public static string GetString201() { return StringCache[201] ?? DecodeString(201, 6711, 30); }
        public static string GetString202() { return StringCache[202] ?? DecodeString(202, 6741, 17); }
        public static string GetString203() { return StringCache[203] ?? DecodeString(203, 6758, 4); }
        public static string GetString204() { return StringCache[204] ?? DecodeString(204, 6762, 5); }
        public static string GetString205() { return StringCache[205] ?? DecodeString(205, 6767, 9); }
        public static string GetString206() { return StringCache[206] ?? DecodeString(206, 6776, 5); }
        public static string GetString207() { return StringCache[207] ?? DecodeString(207, 6781, 6); }
        public static string GetString208() { return StringCache[208] ?? DecodeString(208, 6787, 22); }
        public static string GetString209() { return StringCache[209] ?? DecodeString(209, 6809, 21); }
        public static string GetString210() { return StringCache[210] ?? DecodeString(210, 6830, 5); }
        public static string GetString211() { return StringCache[211] ?? DecodeString(211, 6835, 17); }
        public static string GetString212() { return StringCache[212] ?? DecodeString(212, 6852, 23); }
        public static string GetString213() { return StringCache[213] ?? DecodeString(213, 6875, 15); }
        public static string GetString214() { return StringCache[214] ?? DecodeString(214, 6890, 17); }
        public static string GetString215() { return StringCache[215] ?? DecodeString(215, 6907, 19); }
        public static string GetString216() { return StringCache[216] ?? DecodeString(216, 6926, 15); }
        public static string GetString217() { return StringCache[217] ?? DecodeString(217, 6941, 4); }
        public static string GetString218() { return StringCache[218] ?? DecodeString(218, 6945, 8); }
        public static string GetString219() { return StringCache[219] ?? DecodeString(219, 6953, 6); }
        public static string GetString220() { return StringCache[220] ?? DecodeString(220, 6959, 8); }
        public static string GetString221() { return StringCache[221] ?? DecodeString(221, 6967, 32); }
        /// <summary>
        /// Entry 222 spans 35 bytes from 6999 and ends at 7034, where entry 223 begins.
        /// </summary>
        public static string GetString222() { return StringCache[222] ?? DecodeString(222, 6999, 35); }
        public static string GetString223() { return StringCache[223] ?? DecodeString(223, 7034, 10); }
        public static string GetString224() { return StringCache[224] ?? DecodeString(224, 7044, 4); }
        public static string GetString225() { return StringCache[225] ?? DecodeString(225, 7048, 5); }
        public static string GetString226() { return StringCache[226] ?? DecodeString(226, 7053, 13); }
        public static string GetString227() { return StringCache[227] ?? DecodeString(227, 7066, 6); }
        public static string GetString228() { return StringCache[228] ?? DecodeString(228, 7072, 9); }
        public static string GetString229() { return StringCache[229] ?? DecodeString(229, 7081, 16); }
        public static string GetString230() { return StringCache[230] ?? DecodeString(230, 7097, 27); }
        public static string GetString231() { return StringCache[231] ?? DecodeString(231, 7124, 12); }
        public static string GetString232() { return StringCache[232] ?? DecodeString(232, 7136, 12); }
        public static string GetString233() { return StringCache[233] ?? DecodeString(233, 7148, 8); }
        public static string GetString234() { return StringCache[234] ?? DecodeString(234, 7156, 6); }
        public static string GetString235() { return StringCache[235] ?? DecodeString(235, 7162, 8); }
        public static string GetString236() { return StringCache[236] ?? DecodeString(236, 7170, 15); }
        public static string GetString237() { return StringCache[237] ?? DecodeString(237, 7185, 11); }
        public static string GetString238() { return StringCache[238] ?? DecodeString(238, 7196, 10); }
        public static string GetString239() { return StringCache[239] ?? DecodeString(239, 7206, 5); }
        public static string GetString240() { return StringCache[240] ?? DecodeString(240, 7211, 12); }
        public static string GetString241() { return StringCache[241] ?? DecodeString(241, 7223, 13); }
        public static string GetString242() { return StringCache[242] ?? DecodeString(242, 7236, 16); }
        public static string GetString243() { return StringCache[243] ?? DecodeString(243, 7252, 14); }
        public static string GetString244() { return StringCache[244] ?? DecodeString(244, 7266, 20); }
        public static string GetString245() { return StringCache[245] ?? DecodeString(245, 7286, 14); }
        public static string GetString246() { return StringCache[246] ?? DecodeString(246, 7300, 10); }
        /// <summary>
        /// Entry 247 covers 83 bytes; 7310 + 83 = 7393.
        /// </summary>
        public static string GetString247() { return StringCache[247] ?? DecodeString(247, 7310, 83); }
        public static string GetString248() { return StringCache[248] ?? DecodeString(248, 7393, 7); }
        public static string GetString249() { return StringCache[249] ?? DecodeString(249, 7400, 18); }
        public static string GetString250() { return StringCache[250] ?? DecodeString(250, 7418, 11); }
        public static string GetString251() { return StringCache[251] ?? DecodeString(251, 7429, 18); }
        public static string GetString252() { return StringCache[252] ?? DecodeString(252, 7447, 10); }
        public static string GetString253() { return StringCache[253] ?? DecodeString(253, 7457, 12); }
        public static string GetString254() { return StringCache[254] ?? DecodeString(254, 7469, 9); }
        public static string GetString255() { return StringCache[255] ?? DecodeString(255, 7478, 12); }
        public static string GetString256() { return StringCache[256] ?? DecodeString(256, 7490, 19); }
        public static string GetString257() { return StringCache[257] ?? DecodeString(257, 7509, 22); }
        public static string GetString258() { return StringCache[258] ?? DecodeString(258, 7531, 15); }
        public static string GetString259() { return StringCache[259] ?? DecodeString(259, 7546, 5); }
        public static string GetString260() { return StringCache[260] ?? DecodeString(260, 7551, 6); }
        public static string GetString261() { return StringCache[261] ?? DecodeString(261, 7557, 13); }
        public static string GetString262() { return StringCache[262] ?? DecodeString(262, 7570, 10); }
        public static string GetString263() { return StringCache[263] ?? DecodeString(263, 7580, 27); }
        public static string GetString264() { return StringCache[264] ?? DecodeString(264, 7607, 19); }
        public static string GetString265() { return StringCache[265] ?? DecodeString(265, 7626, 18); }
        public static string GetString266() { return StringCache[266] ?? DecodeString(266, 7644, 17); }
        public static string GetString267() { return StringCache[267] ?? DecodeString(267, 7661, 21); }
        public static string GetString268() { return StringCache[268] ?? DecodeString(268, 7682, 20); }
        public static string GetString269() { return StringCache[269] ?? DecodeString(269, 7702, 31); }
        public static string GetString270() { return StringCache[270] ?? DecodeString(270, 7733, 15); }
        public static string GetString271() { return StringCache[271] ?? DecodeString(271, 7748, 12); }
        public static string GetString272() { return StringCache[272] ?? DecodeString(272, 7760, 18); }
        public static string GetString273() { return StringCache[273] ?? DecodeString(273, 7778, 28); }
        public static string GetString274() { return StringCache[274] ?? DecodeString(274, 7806, 15); }
        /// <summary>
        /// Entry 275 spans 151 bytes, from 7821 to 7972.
        /// </summary>
        public static string GetString275() { return StringCache[275] ?? DecodeString(275, 7821, 151); }
        public static string GetString276() { return StringCache[276] ?? DecodeString(276, 7972, 19); }
        public static string GetString277() { return StringCache[277] ?? DecodeString(277, 7991, 5); }
        public static string GetString278() { return StringCache[278] ?? DecodeString(278, 7996, 9); }
        public static string GetString279() { return StringCache[279] ?? DecodeString(279, 8005, 16); }
        public static string GetString280() { return StringCache[280] ?? DecodeString(280, 8021, 6); }
        public static string GetString281() { return StringCache[281] ?? DecodeString(281, 8027, 6); }
        public static string GetString282() { return StringCache[282] ?? DecodeString(282, 8033, 11); }
        public static string GetString283() { return StringCache[283] ?? DecodeString(283, 8044, 12); }
        public static string GetString284() { return StringCache[284] ?? DecodeString(284, 8056, 10); }
        public static string GetString285() { return StringCache[285] ?? DecodeString(285, 8066, 18); }
        public static string GetString286() { return StringCache[286] ?? DecodeString(286, 8084, 29); }
        public static string GetString287() { return StringCache[287] ?? DecodeString(287, 8113, 3); }
        public static string GetString288() { return StringCache[288] ?? DecodeString(288, 8116, 14); }
        public static string GetString289() { return StringCache[289] ?? DecodeString(289, 8130, 11); }
        public static string GetString290() { return StringCache[290] ?? DecodeString(290, 8141, 13); }
        public static string GetString291() { return StringCache[291] ?? DecodeString(291, 8154, 15); }
        public static string GetString292() { return StringCache[292] ?? DecodeString(292, 8169, 21); }
        /// <summary>
        /// Entries 293, 294 and 295 are each 19 bytes long, starting at 8190, 8209 and 8228, and
        /// together they end at 8247.
        /// </summary>
        public static string GetString293() { return StringCache[293] ?? DecodeString(293, 8190, 19); }
        public static string GetString294() { return StringCache[294] ?? DecodeString(294, 8209, 19); }
        public static string GetString295() { return StringCache[295] ?? DecodeString(295, 8228, 19); }
        public static string GetString296() { return StringCache[296] ?? DecodeString(296, 8247, 8); }
        public static string GetString297() { return StringCache[297] ?? DecodeString(297, 8255, 4); }
        public static string GetString298() { return StringCache[298] ?? DecodeString(298, 8259, 5); }
        public static string GetString299() { return StringCache[299] ?? DecodeString(299, 8264, 8); }
        public static string GetString300() { return StringCache[300] ?? DecodeString(300, 8272, 14); }
        public static string GetString301() { return StringCache[301] ?? DecodeString(301, 8286, 28); }
        public static string GetString302() { return StringCache[302] ?? DecodeString(302, 8314, 28); }
        public static string GetString303() { return StringCache[303] ?? DecodeString(303, 8342, 19); }
        public static string GetString304() { return StringCache[304] ?? DecodeString(304, 8361, 38); }
        public static string GetString305() { return StringCache[305] ?? DecodeString(305, 8399, 47); }
        public static string GetString306() { return StringCache[306] ?? DecodeString(306, 8446, 24); }
        public static string GetString307() { return StringCache[307] ?? DecodeString(307, 8470, 18); }
        public static string GetString308() { return StringCache[308] ?? DecodeString(308, 8488, 6); }
        public static string GetString309() { return StringCache[309] ?? DecodeString(309, 8494, 23); }
        public static string GetString310() { return StringCache[310] ?? DecodeString(310, 8517, 5); }
        public static string GetString311() { return StringCache[311] ?? DecodeString(311, 8522, 13); }
        public static string GetString312() { return StringCache[312] ?? DecodeString(312, 8535, 7); }
        public static string GetString313() { return StringCache[313] ?? DecodeString(313, 8542, 7); }
        public static string GetString314() { return StringCache[314] ?? DecodeString(314, 8549, 14); }
        public static string GetString315() { return StringCache[315] ?? DecodeString(315, 8563, 51); }
        public static string GetString316() { return StringCache[316] ?? DecodeString(316, 8614, 13); }
        public static string GetString317() { return StringCache[317] ?? DecodeString(317, 8627, 34); }
        public static string GetString318() { return StringCache[318] ?? DecodeString(318, 8661, 9); }
        /// <summary>
        /// Entry 319 spans 61 bytes; 8670 + 61 = 8731.
        /// </summary>
        public static string GetString319() { return StringCache[319] ?? DecodeString(319, 8670, 61); }
        public static string GetString320() { return StringCache[320] ?? DecodeString(320, 8731, 12); }
        public static string GetString321() { return StringCache[321] ?? DecodeString(321, 8743, 10); }
        public static string GetString322() { return StringCache[322] ?? DecodeString(322, 8753, 3); }
        public static string GetString323() { return StringCache[323] ?? DecodeString(323, 8756, 5); }
        public static string GetString324() { return StringCache[324] ?? DecodeString(324, 8761, 10); }
        public static string GetString325() { return StringCache[325] ?? DecodeString(325, 8771, 9); }
        public static string GetString326() { return StringCache[326] ?? DecodeString(326, 8780, 9); }
        public static string GetString327() { return StringCache[327] ?? DecodeString(327, 8789, 7); }
        /// <summary>
        /// Entry 328 is two bytes at 8796, so entry 329 starts at 8798.
        /// </summary>
        public static string GetString328() { return StringCache[328] ?? DecodeString(328, 8796, 2); }
        public static string GetString329() { return StringCache[329] ?? DecodeString(329, 8798, 11); }
        public static string GetString330() { return StringCache[330] ?? DecodeString(330, 8809, 11); }
        public static string GetString331() { return StringCache[331] ?? DecodeString(331, 8820, 15); }
        public static string GetString332() { return StringCache[332] ?? DecodeString(332, 8835, 8); }
        public static string GetString333() { return StringCache[333] ?? DecodeString(333, 8843, 12); }
        public static string GetString334() { return StringCache[334] ?? DecodeString(334, 8855, 18); }
        /// <summary>
        /// Entry 335 is a single byte at 8873. It follows the same one-byte rule as entry 83: a
        /// byte outside the ASCII range decodes to U+FFFD.
        /// </summary>
        public static string GetString335() { return StringCache[335] ?? DecodeString(335, 8873, 1); }
        public static string GetString336() { return StringCache[336] ?? DecodeString(336, 8874, 14); }
        public static string GetString337() { return StringCache[337] ?? DecodeString(337, 8888, 4); }
        public static string GetString338() { return StringCache[338] ?? DecodeString(338, 8892, 36); }
        public static string GetString339() { return StringCache[339] ?? DecodeString(339, 8928, 8); }
        public static string GetString340() { return StringCache[340] ?? DecodeString(340, 8936, 21); }
        /// <summary>
        /// Entry 341 covers 66 bytes, from 8957 to 9023.
        /// </summary>
        public static string GetString341() { return StringCache[341] ?? DecodeString(341, 8957, 66); }
        public static string GetString342() { return StringCache[342] ?? DecodeString(342, 9023, 36); }
        public static string GetString343() { return StringCache[343] ?? DecodeString(343, 9059, 37); }
        public static string GetString344() { return StringCache[344] ?? DecodeString(344, 9096, 16); }
        public static string GetString345() { return StringCache[345] ?? DecodeString(345, 9112, 19); }
        public static string GetString346() { return StringCache[346] ?? DecodeString(346, 9131, 15); }
        /// <summary>
        /// Entry 347 is two bytes at 9146; 9146 + 2 = 9148 begins entry 348.
        /// </summary>
        public static string GetString347() { return StringCache[347] ?? DecodeString(347, 9146, 2); }
        public static string GetString348() { return StringCache[348] ?? DecodeString(348, 9148, 19); }
        public static string GetString349() { return StringCache[349] ?? DecodeString(349, 9167, 4); }
        public static string GetString350() { return StringCache[350] ?? DecodeString(350, 9171, 19); }
        public static string GetString351() { return StringCache[351] ?? DecodeString(351, 9190, 15); }
        public static string GetString352() { return StringCache[352] ?? DecodeString(352, 9205, 20); }
        /// <summary>
        /// Entry 353 closes the table at 9225 + 4 = 9229. That sets the minimum StringBytes length
        /// at 9229 and the minimum StringCache length at 354 slots; any shorter array makes this
        /// getter throw at the slot read or the decode.
        /// </summary>
        public static string GetString353() { return StringCache[353] ?? DecodeString(353, 9225, 4); }
    }
}
