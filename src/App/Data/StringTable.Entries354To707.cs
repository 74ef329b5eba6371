/*
 * Serves StringTable entries 354 through 707, with one public static accessor per index and 354
 * accessors in all. Each accessor reads its own slot of StringCache and returns that value when it
 * is not null. Only a null slot leads to a call of DecodeString, which gets the same index
 * followed by two more integers. Across the file those two integers form one unbroken chain: every
 * call's second argument equals the previous call's second plus third argument. The chain starts
 * at 9229 for index 354 and ends at 16996 plus 7, or 17003, after index 707.
 */
#nullable disable
namespace App.Data;

#nullable enable
internal partial class StringTable
{
  /// <summary>
  /// Trace for index 354: StringCache[354] is read first, and any non-null value in it comes
  /// straight back without DecodeString running, an empty string included. Only a null slot turns
  /// the call into DecodeString(354, 9229, 24). 9229 plus 24 gives 9253, the second argument that
  /// index 355 uses, and this is the first link of the chain the rest of the file continues.
  /// </summary>
  public static string GetString354() => StringTable.StringCache[354] ?? StringTable.DecodeString(354, 9229, 24);

  /// <summary>
  /// The slot lookup always runs before the fallback, so what StringCache's indexer does with 355
  /// decides whether DecodeString is reached at all. That indexer has to accept every index from
  /// 354 to 707 named in this file. Here the chain moves on by 18, from 9253 to 9271 for index 356.
  /// </summary>
  public static string GetString355() => StringTable.StringCache[355] ?? StringTable.DecodeString(355, 9253, 18);

  /// <summary>
  /// Each accessor is an expression-bodied static member with no state of its own; only what
  /// StringCache holds carries over between calls. While slot 356 stays null, every call to this
  /// accessor repeats DecodeString with the same three arguments, 356, 9271 and 25, because nothing
  /// in the accessor itself writes to the slot.
  /// </summary>
  public static string GetString356() => StringTable.StringCache[356] ?? StringTable.DecodeString(356, 9271, 25);

  /// <summary>
  /// The third argument has no fixed width: in this file it runs from 1 up to 320. Index 357 passes
  /// 75, so index 358 begins at 9296 plus 75, which is 9371.
  /// </summary>
  public static string GetString357() => StringTable.StringCache[357] ?? StringTable.DecodeString(357, 9296, 75);

  public static string GetString358() => StringTable.StringCache[358] ?? StringTable.DecodeString(358, 9371, 18);

  /// <summary>
  /// A third argument of 2 moves the chain by just 2, from 9389 to 9391 for index 360. Short
  /// entries and long ones take the same path, because nothing in an accessor branches on the size
  /// of its arguments.
  /// </summary>
  public static string GetString359() => StringTable.StringCache[359] ?? StringTable.DecodeString(359, 9389, 2);

  public static string GetString360() => StringTable.StringCache[360] ?? StringTable.DecodeString(360, 9391, 88);

  /// <summary>
  /// Index 361 passes 99, so index 362 begins at 9479 plus 99, which is 9578. The larger value
  /// changes only how far the chain jumps, not how the accessor behaves.
  /// </summary>
  public static string GetString361() => StringTable.StringCache[361] ?? StringTable.DecodeString(361, 9479, 99);

  public static string GetString362() => StringTable.StringCache[362] ?? StringTable.DecodeString(362, 9578, 33);

  public static string GetString363() => StringTable.StringCache[363] ?? StringTable.DecodeString(363, 9611, 4);

  public static string GetString364() => StringTable.StringCache[364] ?? StringTable.DecodeString(364, 9615, 8);

  /// <summary>
  /// Index 365 passes 1, the smallest third argument in the file, and the chain still advances by
  /// exactly that amount: 9623 plus 1 is 9624 for index 366. Indexes 446, 447, 579, 636, 637, 671,
  /// 685, 686, 688, 690 and 697 pass 1 as well.
  /// </summary>
  public static string GetString365() => StringTable.StringCache[365] ?? StringTable.DecodeString(365, 9623, 1);

  public static string GetString366() => StringTable.StringCache[366] ?? StringTable.DecodeString(366, 9624, 18);

  /// <summary>
  /// The method name, the StringCache index and the first argument of DecodeString carry the same
  /// number, 367, as they do in every accessor here. When an entry is copied or edited, all three
  /// must change together, or the accessor would read one slot while passing a different index to
  /// DecodeString.
  /// </summary>
  public static string GetString367() => StringTable.StringCache[367] ?? StringTable.DecodeString(367, 9642, 5);

  public static string GetString368() => StringTable.StringCache[368] ?? StringTable.DecodeString(368, 9647, 19);

  public static string GetString369() => StringTable.StringCache[369] ?? StringTable.DecodeString(369, 9666, 30);

  /// <summary>
  /// Neighbours 369 and 370 both pass 30, yet their second arguments differ, 9666 and 9696. Each
  /// start is the previous start plus the previous third argument, not something derived from an
  /// entry's own third argument, so equal lengths never mean equal starts.
  /// </summary>
  public static string GetString370() => StringTable.StringCache[370] ?? StringTable.DecodeString(370, 9696, 30);

  public static string GetString371() => StringTable.StringCache[371] ?? StringTable.DecodeString(371, 9726, 11);

  public static string GetString372() => StringTable.StringCache[372] ?? StringTable.DecodeString(372, 9737, 11);

  public static string GetString373() => StringTable.StringCache[373] ?? StringTable.DecodeString(373, 9748, 8);

  public static string GetString374() => StringTable.StringCache[374] ?? StringTable.DecodeString(374, 9756, 11);

  /// <summary>
  /// Index 375 passes 21. Changing that 21 without moving every later second argument by the same
  /// amount would break the sums from 376 onward: 9767 plus the new value would no longer equal
  /// 9788, and every following link would be off by the same difference.
  /// </summary>
  public static string GetString375() => StringTable.StringCache[375] ?? StringTable.DecodeString(375, 9767, 21);

  public static string GetString376() => StringTable.StringCache[376] ?? StringTable.DecodeString(376, 9788, 22);

  public static string GetString377() => StringTable.StringCache[377] ?? StringTable.DecodeString(377, 9810, 22);

  public static string GetString378() => StringTable.StringCache[378] ?? StringTable.DecodeString(378, 9832, 36);

  public static string GetString379() => StringTable.StringCache[379] ?? StringTable.DecodeString(379, 9868, 17);

  public static string GetString380() => StringTable.StringCache[380] ?? StringTable.DecodeString(380, 9885, 34);

  public static string GetString381() => StringTable.StringCache[381] ?? StringTable.DecodeString(381, 9919, 5);

  public static string GetString382() => StringTable.StringCache[382] ?? StringTable.DecodeString(382, 9924, 6);

  public static string GetString383() => StringTable.StringCache[383] ?? StringTable.DecodeString(383, 9930, 23);

  public static string GetString384() => StringTable.StringCache[384] ?? StringTable.DecodeString(384, 9953, 10);

  public static string GetString385() => StringTable.StringCache[385] ?? StringTable.DecodeString(385, 9963, 17);

  public static string GetString386() => StringTable.StringCache[386] ?? StringTable.DecodeString(386, 9980, 49);

  /// <summary>
  /// The chain crosses 10000 between indexes 386 and 387: 9980 plus 49 gives 10029 here, and 10029
  /// plus 53 gives 10082 for index 388. The code has no special case at that boundary, since the
  /// values are ordinary integer literals.
  /// </summary>
  public static string GetString387() => StringTable.StringCache[387] ?? StringTable.DecodeString(387, 10029, 53);

  public static string GetString388() => StringTable.StringCache[388] ?? StringTable.DecodeString(388, 10082, 4);

  public static string GetString389() => StringTable.StringCache[389] ?? StringTable.DecodeString(389, 10086, 4);

  public static string GetString390() => StringTable.StringCache[390] ?? StringTable.DecodeString(390, 10090, 10);

  public static string GetString391() => StringTable.StringCache[391] ?? StringTable.DecodeString(391, 10100, 22);

  public static string GetString392() => StringTable.StringCache[392] ?? StringTable.DecodeString(392, 10122, 13);

  public static string GetString393() => StringTable.StringCache[393] ?? StringTable.DecodeString(393, 10135, 24);

  public static string GetString394() => StringTable.StringCache[394] ?? StringTable.DecodeString(394, 10159, 29);

  public static string GetString395() => StringTable.StringCache[395] ?? StringTable.DecodeString(395, 10188, 22);

  public static string GetString396() => StringTable.StringCache[396] ?? StringTable.DecodeString(396, 10210, 10);

  public static string GetString397() => StringTable.StringCache[397] ?? StringTable.DecodeString(397, 10220, 7);

  public static string GetString398() => StringTable.StringCache[398] ?? StringTable.DecodeString(398, 10227, 12);

  public static string GetString399() => StringTable.StringCache[399] ?? StringTable.DecodeString(399, 10239, 9);

  /// <summary>
  /// Index 400 passes 43, so index 401 starts at 10248 plus 43, which is 10291. Any accessor in the
  /// file can be checked the same way: add its second and third arguments and compare the sum with
  /// the next accessor's second argument.
  /// </summary>
  public static string GetString400() => StringTable.StringCache[400] ?? StringTable.DecodeString(400, 10248, 43);

  public static string GetString401() => StringTable.StringCache[401] ?? StringTable.DecodeString(401, 10291, 34);

  public static string GetString402() => StringTable.StringCache[402] ?? StringTable.DecodeString(402, 10325, 33);

  public static string GetString403() => StringTable.StringCache[403] ?? StringTable.DecodeString(403, 10358, 10);

  public static string GetString404() => StringTable.StringCache[404] ?? StringTable.DecodeString(404, 10368, 7);

  public static string GetString405() => StringTable.StringCache[405] ?? StringTable.DecodeString(405, 10375, 20);

  public static string GetString406() => StringTable.StringCache[406] ?? StringTable.DecodeString(406, 10395, 20);

  public static string GetString407() => StringTable.StringCache[407] ?? StringTable.DecodeString(407, 10415, 6);

  public static string GetString408() => StringTable.StringCache[408] ?? StringTable.DecodeString(408, 10421, 7);

  public static string GetString409() => StringTable.StringCache[409] ?? StringTable.DecodeString(409, 10428, 20);

  public static string GetString410() => StringTable.StringCache[410] ?? StringTable.DecodeString(410, 10448, 20);

  public static string GetString411() => StringTable.StringCache[411] ?? StringTable.DecodeString(411, 10468, 7);

  public static string GetString412() => StringTable.StringCache[412] ?? StringTable.DecodeString(412, 10475, 5);

  public static string GetString413() => StringTable.StringCache[413] ?? StringTable.DecodeString(413, 10480, 15);

  public static string GetString414() => StringTable.StringCache[414] ?? StringTable.DecodeString(414, 10495, 11);

  public static string GetString415() => StringTable.StringCache[415] ?? StringTable.DecodeString(415, 10506, 10);

  public static string GetString416() => StringTable.StringCache[416] ?? StringTable.DecodeString(416, 10516, 24);

  public static string GetString417() => StringTable.StringCache[417] ?? StringTable.DecodeString(417, 10540, 11);

  public static string GetString418() => StringTable.StringCache[418] ?? StringTable.DecodeString(418, 10551, 10);

  public static string GetString419() => StringTable.StringCache[419] ?? StringTable.DecodeString(419, 10561, 3);

  public static string GetString420() => StringTable.StringCache[420] ?? StringTable.DecodeString(420, 10564, 4);

  public static string GetString421() => StringTable.StringCache[421] ?? StringTable.DecodeString(421, 10568, 5);

  public static string GetString422() => StringTable.StringCache[422] ?? StringTable.DecodeString(422, 10573, 5);

  /// <summary>
  /// Indexes 423, 424 and 425 each pass 36, so their second arguments step evenly, 10578, 10614 and
  /// 10650, and index 426 begins at 10650 plus 36, which is 10686.
  /// </summary>
  public static string GetString423() => StringTable.StringCache[423] ?? StringTable.DecodeString(423, 10578, 36);

  public static string GetString424() => StringTable.StringCache[424] ?? StringTable.DecodeString(424, 10614, 36);

  public static string GetString425() => StringTable.StringCache[425] ?? StringTable.DecodeString(425, 10650, 36);

  public static string GetString426() => StringTable.StringCache[426] ?? StringTable.DecodeString(426, 10686, 8);

  public static string GetString427() => StringTable.StringCache[427] ?? StringTable.DecodeString(427, 10694, 6);

  public static string GetString428() => StringTable.StringCache[428] ?? StringTable.DecodeString(428, 10700, 11);

  public static string GetString429() => StringTable.StringCache[429] ?? StringTable.DecodeString(429, 10711, 8);

  public static string GetString430() => StringTable.StringCache[430] ?? StringTable.DecodeString(430, 10719, 12);

  public static string GetString431() => StringTable.StringCache[431] ?? StringTable.DecodeString(431, 10731, 12);

  public static string GetString432() => StringTable.StringCache[432] ?? StringTable.DecodeString(432, 10743, 5);

  public static string GetString433() => StringTable.StringCache[433] ?? StringTable.DecodeString(433, 10748, 19);

  public static string GetString434() => StringTable.StringCache[434] ?? StringTable.DecodeString(434, 10767, 18);

  public static string GetString435() => StringTable.StringCache[435] ?? StringTable.DecodeString(435, 10785, 4);

  public static string GetString436() => StringTable.StringCache[436] ?? StringTable.DecodeString(436, 10789, 7);

  public static string GetString437() => StringTable.StringCache[437] ?? StringTable.DecodeString(437, 10796, 30);

  public static string GetString438() => StringTable.StringCache[438] ?? StringTable.DecodeString(438, 10826, 24);

  public static string GetString439() => StringTable.StringCache[439] ?? StringTable.DecodeString(439, 10850, 5);

  public static string GetString440() => StringTable.StringCache[440] ?? StringTable.DecodeString(440, 10855, 2);

  public static string GetString441() => StringTable.StringCache[441] ?? StringTable.DecodeString(441, 10857, 21);

  public static string GetString442() => StringTable.StringCache[442] ?? StringTable.DecodeString(442, 10878, 13);

  public static string GetString443() => StringTable.StringCache[443] ?? StringTable.DecodeString(443, 10891, 4);

  /// <summary>
  /// Index 444 passes 159, one of the largest third arguments here, so index 445 starts at 10895
  /// plus 159, which is 11054. It still goes through the same cache lookup and fallback as the
  /// one-unit entries.
  /// </summary>
  public static string GetString444() => StringTable.StringCache[444] ?? StringTable.DecodeString(444, 10895, 159);

  public static string GetString445() => StringTable.StringCache[445] ?? StringTable.DecodeString(445, 11054, 19);

  /// <summary>
  /// Indexes 446 and 447 each pass 1 and advance the chain one step at a time, 11073 to 11074 to
  /// 11075. Index 448 therefore starts at 11075.
  /// </summary>
  public static string GetString446() => StringTable.StringCache[446] ?? StringTable.DecodeString(446, 11073, 1);

  public static string GetString447() => StringTable.StringCache[447] ?? StringTable.DecodeString(447, 11074, 1);

  public static string GetString448() => StringTable.StringCache[448] ?? StringTable.DecodeString(448, 11075, 13);

  public static string GetString449() => StringTable.StringCache[449] ?? StringTable.DecodeString(449, 11088, 2);

  public static string GetString450() => StringTable.StringCache[450] ?? StringTable.DecodeString(450, 11090, 12);

  public static string GetString451() => StringTable.StringCache[451] ?? StringTable.DecodeString(451, 11102, 19);

  public static string GetString452() => StringTable.StringCache[452] ?? StringTable.DecodeString(452, 11121, 8);

  public static string GetString453() => StringTable.StringCache[453] ?? StringTable.DecodeString(453, 11129, 7);

  public static string GetString454() => StringTable.StringCache[454] ?? StringTable.DecodeString(454, 11136, 6);

  public static string GetString455() => StringTable.StringCache[455] ?? StringTable.DecodeString(455, 11142, 8);

  public static string GetString456() => StringTable.StringCache[456] ?? StringTable.DecodeString(456, 11150, 6);

  public static string GetString457() => StringTable.StringCache[457] ?? StringTable.DecodeString(457, 11156, 17);

  public static string GetString458() => StringTable.StringCache[458] ?? StringTable.DecodeString(458, 11173, 8);

  public static string GetString459() => StringTable.StringCache[459] ?? StringTable.DecodeString(459, 11181, 8);

  public static string GetString460() => StringTable.StringCache[460] ?? StringTable.DecodeString(460, 11189, 8);

  public static string GetString461() => StringTable.StringCache[461] ?? StringTable.DecodeString(461, 11197, 14);

  public static string GetString462() => StringTable.StringCache[462] ?? StringTable.DecodeString(462, 11211, 10);

  /// <summary>
  /// Indexes 463 and 464 each pass 2, so their starts are 11221 and 11223 and index 465 begins at
  /// 11225. Equal neighbouring third arguments recur often in this file; they need no handling of
  /// their own.
  /// </summary>
  public static string GetString463() => StringTable.StringCache[463] ?? StringTable.DecodeString(463, 11221, 2);

  public static string GetString464() => StringTable.StringCache[464] ?? StringTable.DecodeString(464, 11223, 2);

  public static string GetString465() => StringTable.StringCache[465] ?? StringTable.DecodeString(465, 11225, 6);

  public static string GetString466() => StringTable.StringCache[466] ?? StringTable.DecodeString(466, 11231, 12);

  public static string GetString467() => StringTable.StringCache[467] ?? StringTable.DecodeString(467, 11243, 17);

  public static string GetString468() => StringTable.StringCache[468] ?? StringTable.DecodeString(468, 11260, 6);

  public static string GetString469() => StringTable.StringCache[469] ?? StringTable.DecodeString(469, 11266, 10);

  public static string GetString470() => StringTable.StringCache[470] ?? StringTable.DecodeString(470, 11276, 9);

  public static string GetString471() => StringTable.StringCache[471] ?? StringTable.DecodeString(471, 11285, 9);

  public static string GetString472() => StringTable.StringCache[472] ?? StringTable.DecodeString(472, 11294, 15);

  public static string GetString473() => StringTable.StringCache[473] ?? StringTable.DecodeString(473, 11309, 5);

  public static string GetString474() => StringTable.StringCache[474] ?? StringTable.DecodeString(474, 11314, 8);

  /// <summary>
  /// Indexes 475, 476 and 477 pass 6 each, giving starts 11322, 11328 and 11334, and index 478
  /// picks up at 11340.
  /// </summary>
  public static string GetString475() => StringTable.StringCache[475] ?? StringTable.DecodeString(475, 11322, 6);

  public static string GetString476() => StringTable.StringCache[476] ?? StringTable.DecodeString(476, 11328, 6);

  public static string GetString477() => StringTable.StringCache[477] ?? StringTable.DecodeString(477, 11334, 6);

  public static string GetString478() => StringTable.StringCache[478] ?? StringTable.DecodeString(478, 11340, 10);

  public static string GetString479() => StringTable.StringCache[479] ?? StringTable.DecodeString(479, 11350, 6);

  public static string GetString480() => StringTable.StringCache[480] ?? StringTable.DecodeString(480, 11356, 12);

  public static string GetString481() => StringTable.StringCache[481] ?? StringTable.DecodeString(481, 11368, 7);

  public static string GetString482() => StringTable.StringCache[482] ?? StringTable.DecodeString(482, 11375, 13);

  public static string GetString483() => StringTable.StringCache[483] ?? StringTable.DecodeString(483, 11388, 7);

  public static string GetString484() => StringTable.StringCache[484] ?? StringTable.DecodeString(484, 11395, 13);

  public static string GetString485() => StringTable.StringCache[485] ?? StringTable.DecodeString(485, 11408, 12);

  public static string GetString486() => StringTable.StringCache[486] ?? StringTable.DecodeString(486, 11420, 12);

  /// <summary>
  /// Indexes 487 and 488 pass 3 each: 11432 plus 3 is 11435 for 488, and 11435 plus 3 is 11438 for
  /// 489.
  /// </summary>
  public static string GetString487() => StringTable.StringCache[487] ?? StringTable.DecodeString(487, 11432, 3);

  public static string GetString488() => StringTable.StringCache[488] ?? StringTable.DecodeString(488, 11435, 3);

  public static string GetString489() => StringTable.StringCache[489] ?? StringTable.DecodeString(489, 11438, 5);

  public static string GetString490() => StringTable.StringCache[490] ?? StringTable.DecodeString(490, 11443, 6);

  public static string GetString491() => StringTable.StringCache[491] ?? StringTable.DecodeString(491, 11449, 3);

  public static string GetString492() => StringTable.StringCache[492] ?? StringTable.DecodeString(492, 11452, 7);

  public static string GetString493() => StringTable.StringCache[493] ?? StringTable.DecodeString(493, 11459, 9);

  public static string GetString494() => StringTable.StringCache[494] ?? StringTable.DecodeString(494, 11468, 15);

  public static string GetString495() => StringTable.StringCache[495] ?? StringTable.DecodeString(495, 11483, 6);

  public static string GetString496() => StringTable.StringCache[496] ?? StringTable.DecodeString(496, 11489, 6);

  public static string GetString497() => StringTable.StringCache[497] ?? StringTable.DecodeString(497, 11495, 10);

  public static string GetString498() => StringTable.StringCache[498] ?? StringTable.DecodeString(498, 11505, 4);

  public static string GetString499() => StringTable.StringCache[499] ?? StringTable.DecodeString(499, 11509, 4);

  /// <summary>
  /// Index 500 passes 43 and indexes 501 and 502 pass 47 each, so the starts run 11513, 11556 and
  /// 11603, and index 503 begins at 11650.
  /// </summary>
  public static string GetString500() => StringTable.StringCache[500] ?? StringTable.DecodeString(500, 11513, 43);

  public static string GetString501() => StringTable.StringCache[501] ?? StringTable.DecodeString(501, 11556, 47);

  public static string GetString502() => StringTable.StringCache[502] ?? StringTable.DecodeString(502, 11603, 47);

  /// <summary>
  /// Index 503 passes 219, the second largest third argument in the file after the 320 of index
  /// 572. The chain jumps from 11650 to 11869 for index 504.
  /// </summary>
  public static string GetString503() => StringTable.StringCache[503] ?? StringTable.DecodeString(503, 11650, 219);

  public static string GetString504() => StringTable.StringCache[504] ?? StringTable.DecodeString(504, 11869, 101);

  /// <summary>
  /// Index 505 passes 173, so index 506 starts at 11970 plus 173, which is 12143. Three large
  /// entries in a row, 503 to 505, cover 493 units of the chain between them.
  /// </summary>
  public static string GetString505() => StringTable.StringCache[505] ?? StringTable.DecodeString(505, 11970, 173);

  public static string GetString506() => StringTable.StringCache[506] ?? StringTable.DecodeString(506, 12143, 7);

  public static string GetString507() => StringTable.StringCache[507] ?? StringTable.DecodeString(507, 12150, 7);

  public static string GetString508() => StringTable.StringCache[508] ?? StringTable.DecodeString(508, 12157, 11);

  public static string GetString509() => StringTable.StringCache[509] ?? StringTable.DecodeString(509, 12168, 4);

  public static string GetString510() => StringTable.StringCache[510] ?? StringTable.DecodeString(510, 12172, 10);

  /// <summary>
  /// Index 511 passes 2, moving the chain from 12182 to 12184 for index 512.
  /// </summary>
  public static string GetString511() => StringTable.StringCache[511] ?? StringTable.DecodeString(511, 12182, 2);

  public static string GetString512() => StringTable.StringCache[512] ?? StringTable.DecodeString(512, 12184, 12);

  public static string GetString513() => StringTable.StringCache[513] ?? StringTable.DecodeString(513, 12196, 14);

  public static string GetString514() => StringTable.StringCache[514] ?? StringTable.DecodeString(514, 12210, 11);

  public static string GetString515() => StringTable.StringCache[515] ?? StringTable.DecodeString(515, 12221, 3);

  public static string GetString516() => StringTable.StringCache[516] ?? StringTable.DecodeString(516, 12224, 15);

  public static string GetString517() => StringTable.StringCache[517] ?? StringTable.DecodeString(517, 12239, 6);

  public static string GetString518() => StringTable.StringCache[518] ?? StringTable.DecodeString(518, 12245, 4);

  public static string GetString519() => StringTable.StringCache[519] ?? StringTable.DecodeString(519, 12249, 6);

  public static string GetString520() => StringTable.StringCache[520] ?? StringTable.DecodeString(520, 12255, 5);

  public static string GetString521() => StringTable.StringCache[521] ?? StringTable.DecodeString(521, 12260, 5);

  public static string GetString522() => StringTable.StringCache[522] ?? StringTable.DecodeString(522, 12265, 8);

  public static string GetString523() => StringTable.StringCache[523] ?? StringTable.DecodeString(523, 12273, 4);

  public static string GetString524() => StringTable.StringCache[524] ?? StringTable.DecodeString(524, 12277, 9);

  /// <summary>
  /// Index 525 passes 3, so index 526 begins at 12286 plus 3, which is 12289.
  /// </summary>
  public static string GetString525() => StringTable.StringCache[525] ?? StringTable.DecodeString(525, 12286, 3);

  public static string GetString526() => StringTable.StringCache[526] ?? StringTable.DecodeString(526, 12289, 9);

  public static string GetString527() => StringTable.StringCache[527] ?? StringTable.DecodeString(527, 12298, 8);

  public static string GetString528() => StringTable.StringCache[528] ?? StringTable.DecodeString(528, 12306, 13);

  public static string GetString529() => StringTable.StringCache[529] ?? StringTable.DecodeString(529, 12319, 7);

  public static string GetString530() => StringTable.StringCache[530] ?? StringTable.DecodeString(530, 12326, 10);

  public static string GetString531() => StringTable.StringCache[531] ?? StringTable.DecodeString(531, 12336, 5);

  public static string GetString532() => StringTable.StringCache[532] ?? StringTable.DecodeString(532, 12341, 9);

  public static string GetString533() => StringTable.StringCache[533] ?? StringTable.DecodeString(533, 12350, 5);

  public static string GetString534() => StringTable.StringCache[534] ?? StringTable.DecodeString(534, 12355, 7);

  public static string GetString535() => StringTable.StringCache[535] ?? StringTable.DecodeString(535, 12362, 5);

  /// <summary>
  /// Index 536 passes 24, the same third argument as index 354. With a different start, 12367
  /// against 9229, the two calls still differ, and the chain continues at 12391 for index 537.
  /// </summary>
  public static string GetString536() => StringTable.StringCache[536] ?? StringTable.DecodeString(536, 12367, 24);

  public static string GetString537() => StringTable.StringCache[537] ?? StringTable.DecodeString(537, 12391, 16);

  public static string GetString538() => StringTable.StringCache[538] ?? StringTable.DecodeString(538, 12407, 5);

  public static string GetString539() => StringTable.StringCache[539] ?? StringTable.DecodeString(539, 12412, 15);

  public static string GetString540() => StringTable.StringCache[540] ?? StringTable.DecodeString(540, 12427, 7);

  public static string GetString541() => StringTable.StringCache[541] ?? StringTable.DecodeString(541, 12434, 7);

  public static string GetString542() => StringTable.StringCache[542] ?? StringTable.DecodeString(542, 12441, 5);

  public static string GetString543() => StringTable.StringCache[543] ?? StringTable.DecodeString(543, 12446, 12);

  public static string GetString544() => StringTable.StringCache[544] ?? StringTable.DecodeString(544, 12458, 18);

  public static string GetString545() => StringTable.StringCache[545] ?? StringTable.DecodeString(545, 12476, 17);

  public static string GetString546() => StringTable.StringCache[546] ?? StringTable.DecodeString(546, 12493, 6);

  public static string GetString547() => StringTable.StringCache[547] ?? StringTable.DecodeString(547, 12499, 16);

  public static string GetString548() => StringTable.StringCache[548] ?? StringTable.DecodeString(548, 12515, 11);

  public static string GetString549() => StringTable.StringCache[549] ?? StringTable.DecodeString(549, 12526, 13);

  /// <summary>
  /// Indexes 549 and 550 both pass 13, from starts 12526 and 12539. Index 551 then begins at 12539
  /// plus 13, which is 12552.
  /// </summary>
  public static string GetString550() => StringTable.StringCache[550] ?? StringTable.DecodeString(550, 12539, 13);

  public static string GetString551() => StringTable.StringCache[551] ?? StringTable.DecodeString(551, 12552, 5);

  public static string GetString552() => StringTable.StringCache[552] ?? StringTable.DecodeString(552, 12557, 6);

  public static string GetString553() => StringTable.StringCache[553] ?? StringTable.DecodeString(553, 12563, 14);

  public static string GetString554() => StringTable.StringCache[554] ?? StringTable.DecodeString(554, 12577, 13);

  public static string GetString555() => StringTable.StringCache[555] ?? StringTable.DecodeString(555, 12590, 5);

  public static string GetString556() => StringTable.StringCache[556] ?? StringTable.DecodeString(556, 12595, 16);

  public static string GetString557() => StringTable.StringCache[557] ?? StringTable.DecodeString(557, 12611, 5);

  public static string GetString558() => StringTable.StringCache[558] ?? StringTable.DecodeString(558, 12616, 7);

  public static string GetString559() => StringTable.StringCache[559] ?? StringTable.DecodeString(559, 12623, 6);

  public static string GetString560() => StringTable.StringCache[560] ?? StringTable.DecodeString(560, 12629, 5);

  public static string GetString561() => StringTable.StringCache[561] ?? StringTable.DecodeString(561, 12634, 17);

  public static string GetString562() => StringTable.StringCache[562] ?? StringTable.DecodeString(562, 12651, 16);

  public static string GetString563() => StringTable.StringCache[563] ?? StringTable.DecodeString(563, 12667, 7);

  public static string GetString564() => StringTable.StringCache[564] ?? StringTable.DecodeString(564, 12674, 15);

  public static string GetString565() => StringTable.StringCache[565] ?? StringTable.DecodeString(565, 12689, 5);

  public static string GetString566() => StringTable.StringCache[566] ?? StringTable.DecodeString(566, 12694, 15);

  /// <summary>
  /// Index 567 passes 26, so index 568 starts at 12709 plus 26, which is 12735.
  /// </summary>
  public static string GetString567() => StringTable.StringCache[567] ?? StringTable.DecodeString(567, 12709, 26);

  public static string GetString568() => StringTable.StringCache[568] ?? StringTable.DecodeString(568, 12735, 7);

  public static string GetString569() => StringTable.StringCache[569] ?? StringTable.DecodeString(569, 12742, 5);

  /// <summary>
  /// Index 570 passes 163, taking the chain from 12747 to 12910 for index 571.
  /// </summary>
  public static string GetString570() => StringTable.StringCache[570] ?? StringTable.DecodeString(570, 12747, 163);

  public static string GetString571() => StringTable.StringCache[571] ?? StringTable.DecodeString(571, 12910, 13);

  /// <summary>
  /// Index 572 passes 320, the largest third argument in this file. It spans 12923 to 13243, and
  /// index 573 starts at 13243.
  /// </summary>
  public static string GetString572() => StringTable.StringCache[572] ?? StringTable.DecodeString(572, 12923, 320);

  public static string GetString573() => StringTable.StringCache[573] ?? StringTable.DecodeString(573, 13243, 25);

  public static string GetString574() => StringTable.StringCache[574] ?? StringTable.DecodeString(574, 13268, 40);

  public static string GetString575() => StringTable.StringCache[575] ?? StringTable.DecodeString(575, 13308, 12);

  public static string GetString576() => StringTable.StringCache[576] ?? StringTable.DecodeString(576, 13320, 7);

  public static string GetString577() => StringTable.StringCache[577] ?? StringTable.DecodeString(577, 13327, 2);

  public static string GetString578() => StringTable.StringCache[578] ?? StringTable.DecodeString(578, 13329, 6);

  /// <summary>
  /// Index 579 passes 1, so index 580 starts at 13335 plus 1, which is 13336.
  /// </summary>
  public static string GetString579() => StringTable.StringCache[579] ?? StringTable.DecodeString(579, 13335, 1);

  public static string GetString580() => StringTable.StringCache[580] ?? StringTable.DecodeString(580, 13336, 48);

  public static string GetString581() => StringTable.StringCache[581] ?? StringTable.DecodeString(581, 13384, 27);

  public static string GetString582() => StringTable.StringCache[582] ?? StringTable.DecodeString(582, 13411, 40);

  public static string GetString583() => StringTable.StringCache[583] ?? StringTable.DecodeString(583, 13451, 3);

  public static string GetString584() => StringTable.StringCache[584] ?? StringTable.DecodeString(584, 13454, 32);

  public static string GetString585() => StringTable.StringCache[585] ?? StringTable.DecodeString(585, 13486, 18);

  /// <summary>
  /// Index 586 passes 161, so index 587 begins at 13504 plus 161, which is 13665.
  /// </summary>
  public static string GetString586() => StringTable.StringCache[586] ?? StringTable.DecodeString(586, 13504, 161);

  public static string GetString587() => StringTable.StringCache[587] ?? StringTable.DecodeString(587, 13665, 3);

  public static string GetString588() => StringTable.StringCache[588] ?? StringTable.DecodeString(588, 13668, 27);

  /// <summary>
  /// Index 589 passes 83, moving the chain from 13695 to 13778 for index 590.
  /// </summary>
  public static string GetString589() => StringTable.StringCache[589] ?? StringTable.DecodeString(589, 13695, 83);

  public static string GetString590() => StringTable.StringCache[590] ?? StringTable.DecodeString(590, 13778, 20);

  public static string GetString591() => StringTable.StringCache[591] ?? StringTable.DecodeString(591, 13798, 3);

  public static string GetString592() => StringTable.StringCache[592] ?? StringTable.DecodeString(592, 13801, 23);

  public static string GetString593() => StringTable.StringCache[593] ?? StringTable.DecodeString(593, 13824, 73);

  public static string GetString594() => StringTable.StringCache[594] ?? StringTable.DecodeString(594, 13897, 21);

  /// <summary>
  /// Index 595 passes 128, so index 596 starts at 13918 plus 128, which is 14046.
  /// </summary>
  public static string GetString595() => StringTable.StringCache[595] ?? StringTable.DecodeString(595, 13918, 128);

  public static string GetString596() => StringTable.StringCache[596] ?? StringTable.DecodeString(596, 14046, 31);

  public static string GetString597() => StringTable.StringCache[597] ?? StringTable.DecodeString(597, 14077, 10);

  public static string GetString598() => StringTable.StringCache[598] ?? StringTable.DecodeString(598, 14087, 9);

  public static string GetString599() => StringTable.StringCache[599] ?? StringTable.DecodeString(599, 14096, 18);

  public static string GetString600() => StringTable.StringCache[600] ?? StringTable.DecodeString(600, 14114, 18);

  public static string GetString601() => StringTable.StringCache[601] ?? StringTable.DecodeString(601, 14132, 29);

  public static string GetString602() => StringTable.StringCache[602] ?? StringTable.DecodeString(602, 14161, 30);

  public static string GetString603() => StringTable.StringCache[603] ?? StringTable.DecodeString(603, 14191, 28);

  public static string GetString604() => StringTable.StringCache[604] ?? StringTable.DecodeString(604, 14219, 71);

  public static string GetString605() => StringTable.StringCache[605] ?? StringTable.DecodeString(605, 14290, 27);

  /// <summary>
  /// Index 606 passes 107, so index 607 begins at 14317 plus 107, which is 14424. Index 673 later
  /// passes the same 107 from a different start.
  /// </summary>
  public static string GetString606() => StringTable.StringCache[606] ?? StringTable.DecodeString(606, 14317, 107);

  public static string GetString607() => StringTable.StringCache[607] ?? StringTable.DecodeString(607, 14424, 8);

  public static string GetString608() => StringTable.StringCache[608] ?? StringTable.DecodeString(608, 14432, 11);

  public static string GetString609() => StringTable.StringCache[609] ?? StringTable.DecodeString(609, 14443, 4);

  public static string GetString610() => StringTable.StringCache[610] ?? StringTable.DecodeString(610, 14447, 7);

  public static string GetString611() => StringTable.StringCache[611] ?? StringTable.DecodeString(611, 14454, 7);

  public static string GetString612() => StringTable.StringCache[612] ?? StringTable.DecodeString(612, 14461, 47);

  public static string GetString613() => StringTable.StringCache[613] ?? StringTable.DecodeString(613, 14508, 13);

  public static string GetString614() => StringTable.StringCache[614] ?? StringTable.DecodeString(614, 14521, 17);

  public static string GetString615() => StringTable.StringCache[615] ?? StringTable.DecodeString(615, 14538, 19);

  public static string GetString616() => StringTable.StringCache[616] ?? StringTable.DecodeString(616, 14557, 23);

  public static string GetString617() => StringTable.StringCache[617] ?? StringTable.DecodeString(617, 14580, 21);

  public static string GetString618() => StringTable.StringCache[618] ?? StringTable.DecodeString(618, 14601, 15);

  public static string GetString619() => StringTable.StringCache[619] ?? StringTable.DecodeString(619, 14616, 16);

  public static string GetString620() => StringTable.StringCache[620] ?? StringTable.DecodeString(620, 14632, 8);

  public static string GetString621() => StringTable.StringCache[621] ?? StringTable.DecodeString(621, 14640, 6);

  public static string GetString622() => StringTable.StringCache[622] ?? StringTable.DecodeString(622, 14646, 11);

  public static string GetString623() => StringTable.StringCache[623] ?? StringTable.DecodeString(623, 14657, 11);

  public static string GetString624() => StringTable.StringCache[624] ?? StringTable.DecodeString(624, 14668, 16);

  public static string GetString625() => StringTable.StringCache[625] ?? StringTable.DecodeString(625, 14684, 10);

  public static string GetString626() => StringTable.StringCache[626] ?? StringTable.DecodeString(626, 14694, 11);

  /// <summary>
  /// Index 627 passes 2, taking the chain from 14705 to 14707 for index 628.
  /// </summary>
  public static string GetString627() => StringTable.StringCache[627] ?? StringTable.DecodeString(627, 14705, 2);

  public static string GetString628() => StringTable.StringCache[628] ?? StringTable.DecodeString(628, 14707, 9);

  public static string GetString629() => StringTable.StringCache[629] ?? StringTable.DecodeString(629, 14716, 7);

  public static string GetString630() => StringTable.StringCache[630] ?? StringTable.DecodeString(630, 14723, 16);

  public static string GetString631() => StringTable.StringCache[631] ?? StringTable.DecodeString(631, 14739, 31);

  public static string GetString632() => StringTable.StringCache[632] ?? StringTable.DecodeString(632, 14770, 11);

  public static string GetString633() => StringTable.StringCache[633] ?? StringTable.DecodeString(633, 14781, 46);

  public static string GetString634() => StringTable.StringCache[634] ?? StringTable.DecodeString(634, 14827, 19);

  public static string GetString635() => StringTable.StringCache[635] ?? StringTable.DecodeString(635, 14846, 11);

  /// <summary>
  /// Indexes 636 and 637 pass 1 each, so the starts run 14857 and 14858 and index 638 begins at
  /// 14859.
  /// </summary>
  public static string GetString636() => StringTable.StringCache[636] ?? StringTable.DecodeString(636, 14857, 1);

  public static string GetString637() => StringTable.StringCache[637] ?? StringTable.DecodeString(637, 14858, 1);

  /// <summary>
  /// Indexes 638 and 639 pass 64 and 60, so index 639 starts at 14859 plus 64, which is 14923, and
  /// index 640 at 14923 plus 60, which is 14983.
  /// </summary>
  public static string GetString638() => StringTable.StringCache[638] ?? StringTable.DecodeString(638, 14859, 64);

  public static string GetString639() => StringTable.StringCache[639] ?? StringTable.DecodeString(639, 14923, 60);

  public static string GetString640() => StringTable.StringCache[640] ?? StringTable.DecodeString(640, 14983, 43);

  public static string GetString641() => StringTable.StringCache[641] ?? StringTable.DecodeString(641, 15026, 45);

  public static string GetString642() => StringTable.StringCache[642] ?? StringTable.DecodeString(642, 15071, 73);

  public static string GetString643() => StringTable.StringCache[643] ?? StringTable.DecodeString(643, 15144, 5);

  public static string GetString644() => StringTable.StringCache[644] ?? StringTable.DecodeString(644, 15149, 15);

  /// <summary>
  /// Index 645 passes 153, so index 646 starts at 15164 plus 153, which is 15317.
  /// </summary>
  public static string GetString645() => StringTable.StringCache[645] ?? StringTable.DecodeString(645, 15164, 153);

  public static string GetString646() => StringTable.StringCache[646] ?? StringTable.DecodeString(646, 15317, 18);

  public static string GetString647() => StringTable.StringCache[647] ?? StringTable.DecodeString(647, 15335, 45);

  public static string GetString648() => StringTable.StringCache[648] ?? StringTable.DecodeString(648, 15380, 17);

  /// <summary>
  /// Index 649 passes 169, the third largest third argument here, moving the chain from 15397 to
  /// 15566 for index 650.
  /// </summary>
  public static string GetString649() => StringTable.StringCache[649] ?? StringTable.DecodeString(649, 15397, 169);

  /// <summary>
  /// Indexes 650 through 653 pass 8 each, so their starts step evenly, 15566, 15574, 15582 and
  /// 15590, and index 654 begins at 15598.
  /// </summary>
  public static string GetString650() => StringTable.StringCache[650] ?? StringTable.DecodeString(650, 15566, 8);

  public static string GetString651() => StringTable.StringCache[651] ?? StringTable.DecodeString(651, 15574, 8);

  public static string GetString652() => StringTable.StringCache[652] ?? StringTable.DecodeString(652, 15582, 8);

  public static string GetString653() => StringTable.StringCache[653] ?? StringTable.DecodeString(653, 15590, 8);

  public static string GetString654() => StringTable.StringCache[654] ?? StringTable.DecodeString(654, 15598, 6);

  public static string GetString655() => StringTable.StringCache[655] ?? StringTable.DecodeString(655, 15604, 13);

  public static string GetString656() => StringTable.StringCache[656] ?? StringTable.DecodeString(656, 15617, 10);

  public static string GetString657() => StringTable.StringCache[657] ?? StringTable.DecodeString(657, 15627, 29);

  public static string GetString658() => StringTable.StringCache[658] ?? StringTable.DecodeString(658, 15656, 14);

  public static string GetString659() => StringTable.StringCache[659] ?? StringTable.DecodeString(659, 15670, 10);

  public static string GetString660() => StringTable.StringCache[660] ?? StringTable.DecodeString(660, 15680, 16);

  public static string GetString661() => StringTable.StringCache[661] ?? StringTable.DecodeString(661, 15696, 7);

  public static string GetString662() => StringTable.StringCache[662] ?? StringTable.DecodeString(662, 15703, 16);

  public static string GetString663() => StringTable.StringCache[663] ?? StringTable.DecodeString(663, 15719, 13);

  public static string GetString664() => StringTable.StringCache[664] ?? StringTable.DecodeString(664, 15732, 11);

  public static string GetString665() => StringTable.StringCache[665] ?? StringTable.DecodeString(665, 15743, 32);

  public static string GetString666() => StringTable.StringCache[666] ?? StringTable.DecodeString(666, 15775, 67);

  public static string GetString667() => StringTable.StringCache[667] ?? StringTable.DecodeString(667, 15842, 5);

  public static string GetString668() => StringTable.StringCache[668] ?? StringTable.DecodeString(668, 15847, 13);

  public static string GetString669() => StringTable.StringCache[669] ?? StringTable.DecodeString(669, 15860, 39);

  public static string GetString670() => StringTable.StringCache[670] ?? StringTable.DecodeString(670, 15899, 4);

  /// <summary>
  /// Index 671 passes 1, so index 672 starts at 15903 plus 1, which is 15904.
  /// </summary>
  public static string GetString671() => StringTable.StringCache[671] ?? StringTable.DecodeString(671, 15903, 1);

  public static string GetString672() => StringTable.StringCache[672] ?? StringTable.DecodeString(672, 15904, 12);

  /// <summary>
  /// Index 673 passes 107, so index 674 begins at 15916 plus 107, which is 16023.
  /// </summary>
  public static string GetString673() => StringTable.StringCache[673] ?? StringTable.DecodeString(673, 15916, 107);

  public static string GetString674() => StringTable.StringCache[674] ?? StringTable.DecodeString(674, 16023, 43);

  public static string GetString675() => StringTable.StringCache[675] ?? StringTable.DecodeString(675, 16066, 25);

  public static string GetString676() => StringTable.StringCache[676] ?? StringTable.DecodeString(676, 16091, 25);

  public static string GetString677() => StringTable.StringCache[677] ?? StringTable.DecodeString(677, 16116, 21);

  public static string GetString678() => StringTable.StringCache[678] ?? StringTable.DecodeString(678, 16137, 36);

  public static string GetString679() => StringTable.StringCache[679] ?? StringTable.DecodeString(679, 16173, 42);

  public static string GetString680() => StringTable.StringCache[680] ?? StringTable.DecodeString(680, 16215, 27);

  /// <summary>
  /// Index 681 passes 182, moving the chain from 16242 to 16424 for index 682.
  /// </summary>
  public static string GetString681() => StringTable.StringCache[681] ?? StringTable.DecodeString(681, 16242, 182);

  public static string GetString682() => StringTable.StringCache[682] ?? StringTable.DecodeString(682, 16424, 27);

  public static string GetString683() => StringTable.StringCache[683] ?? StringTable.DecodeString(683, 16451, 33);

  /// <summary>
  /// Index 684 passes 101, so index 685 starts at 16484 plus 101, which is 16585.
  /// </summary>
  public static string GetString684() => StringTable.StringCache[684] ?? StringTable.DecodeString(684, 16484, 101);

  /// <summary>
  /// Indexes 685 and 686 pass 1 each, with starts 16585 and 16586. Index 687 then begins at 16587
  /// and passes 9, which leads to 16596 for index 688.
  /// </summary>
  public static string GetString685() => StringTable.StringCache[685] ?? StringTable.DecodeString(685, 16585, 1);

  public static string GetString686() => StringTable.StringCache[686] ?? StringTable.DecodeString(686, 16586, 1);

  public static string GetString687() => StringTable.StringCache[687] ?? StringTable.DecodeString(687, 16587, 9);

  /// <summary>
  /// Index 688 passes 1 and index 690 does too, with index 689's 4 between them: 16596, 16597,
  /// 16601 and then 16602 for index 691.
  /// </summary>
  public static string GetString688() => StringTable.StringCache[688] ?? StringTable.DecodeString(688, 16596, 1);

  public static string GetString689() => StringTable.StringCache[689] ?? StringTable.DecodeString(689, 16597, 4);

  public static string GetString690() => StringTable.StringCache[690] ?? StringTable.DecodeString(690, 16601, 1);

  public static string GetString691() => StringTable.StringCache[691] ?? StringTable.DecodeString(691, 16602, 18);

  public static string GetString692() => StringTable.StringCache[692] ?? StringTable.DecodeString(692, 16620, 26);

  public static string GetString693() => StringTable.StringCache[693] ?? StringTable.DecodeString(693, 16646, 26);

  public static string GetString694() => StringTable.StringCache[694] ?? StringTable.DecodeString(694, 16672, 27);

  public static string GetString695() => StringTable.StringCache[695] ?? StringTable.DecodeString(695, 16699, 15);

  public static string GetString696() => StringTable.StringCache[696] ?? StringTable.DecodeString(696, 16714, 17);

  public static string GetString697() => StringTable.StringCache[697] ?? StringTable.DecodeString(697, 16731, 1);

  public static string GetString698() => StringTable.StringCache[698] ?? StringTable.DecodeString(698, 16732, 6);

  public static string GetString699() => StringTable.StringCache[699] ?? StringTable.DecodeString(699, 16738, 5);

  /// <summary>
  /// Index 700 passes 124, so index 701 starts at 16743 plus 124, which is 16867.
  /// </summary>
  public static string GetString700() => StringTable.StringCache[700] ?? StringTable.DecodeString(700, 16743, 124);

  public static string GetString701() => StringTable.StringCache[701] ?? StringTable.DecodeString(701, 16867, 38);

  public static string GetString702() => StringTable.StringCache[702] ?? StringTable.DecodeString(702, 16905, 23);

  public static string GetString703() => StringTable.StringCache[703] ?? StringTable.DecodeString(703, 16928, 19);

  public static string GetString704() => StringTable.StringCache[704] ?? StringTable.DecodeString(704, 16947, 32);

  public static string GetString705() => StringTable.StringCache[705] ?? StringTable.DecodeString(705, 16979, 5);

  public static string GetString706() => StringTable.StringCache[706] ?? StringTable.DecodeString(706, 16984, 12);

  /// <summary>
  /// Index 707 is the last accessor in the file: 16996 plus 7 gives 17003, a value no call here
  /// uses. From 9229 to 17003, the 354 entries cover 7774 units of the chain with no gaps or
  /// overlaps.
  /// </summary>
  public static string GetString707() => StringTable.StringCache[707] ?? StringTable.DecodeString(707, 16996, 7);
}
