/*
 * Keeps a fixed catalog of app bundle versions as static TrackedBundleVersionInfo entries, each
 * pairing a version string with a running integer. One shared Instance holds a history that lists
 * all of the entries. Static fields initialize top to bottom, so every entry exists before
 * Instance is built, and its constructor appends them in declaration order, ending with current.
 * Current reads that shared instance's current field, which starts at 1.00.022. The Android bundle
 * version code is a separate fixed number.
 */
using System.Collections;

public class TrackedBundleVersion
{
	/// <summary>
	/// Static readonly, so it is set once when the class initializes and can't be reassigned.
	/// </summary>
	public static readonly string bundleIdentifier = "insurgent.conquer.battler.card.tribes.king";

	/// <summary>
	/// Each entry pairs a version string with an integer that counts up by one in declaration
	/// order, starting here at 0. The integer follows this list, not the digits of the string.
	/// </summary>
	public static readonly TrackedBundleVersionInfo Version_1_01_000 = new TrackedBundleVersionInfo("1.01.000", 0);

	public static readonly TrackedBundleVersionInfo Version_1_01_001 = new TrackedBundleVersionInfo("1.01.001", 1);

	public static readonly TrackedBundleVersionInfo Version_1_01_002 = new TrackedBundleVersionInfo("1.01.002", 2);

	public static readonly TrackedBundleVersionInfo Version_1_01_003 = new TrackedBundleVersionInfo("1.01.003", 3);

	public static readonly TrackedBundleVersionInfo Version_1_01_004 = new TrackedBundleVersionInfo("1.01.004", 4);

	/// <summary>
	/// 1.01.006 takes 5 right after 1.01.004 at 4. There is no 1.01.005 entry, so the index keeps
	/// counting and doesn't match the patch number.
	/// </summary>
	public static readonly TrackedBundleVersionInfo Version_1_01_006 = new TrackedBundleVersionInfo("1.01.006", 5);

	public static readonly TrackedBundleVersionInfo Version_1_02_000 = new TrackedBundleVersionInfo("1.02.000", 6);

	public static readonly TrackedBundleVersionInfo Version_1_02_001 = new TrackedBundleVersionInfo("1.02.001", 7);

	public static readonly TrackedBundleVersionInfo Version_1_02_002 = new TrackedBundleVersionInfo("1.02.002", 8);

	/// <summary>
	/// There is no 1.03.000 entry; 1.03.001 follows 1.02.002 directly, at 9.
	/// </summary>
	public static readonly TrackedBundleVersionInfo Version_1_03_001 = new TrackedBundleVersionInfo("1.03.001", 9);

	public static readonly TrackedBundleVersionInfo Version_1_03_002 = new TrackedBundleVersionInfo("1.03.002", 10);

	public static readonly TrackedBundleVersionInfo Version_1_04_001 = new TrackedBundleVersionInfo("1.04.001", 11);

	/// <summary>
	/// 1.04.000 is declared after 1.04.001, so it gets the larger index, 12 against 11. Ordering by
	/// index and ordering by string disagree for this pair.
	/// </summary>
	public static readonly TrackedBundleVersionInfo Version_1_04_000 = new TrackedBundleVersionInfo("1.04.000", 12);

	public static readonly TrackedBundleVersionInfo Version_1_05_000 = new TrackedBundleVersionInfo("1.05.000", 13);

	public static readonly TrackedBundleVersionInfo Version_1_05_001 = new TrackedBundleVersionInfo("1.05.001", 14);

	public static readonly TrackedBundleVersionInfo Version_1_05_002 = new TrackedBundleVersionInfo("1.05.002", 15);

	public static readonly TrackedBundleVersionInfo Version_1_05_003 = new TrackedBundleVersionInfo("1.05.003", 16);

	/// <summary>
	/// 1.05.005 gets 17 after 1.05.003 at 16, with no 1.05.004 between them.
	/// </summary>
	public static readonly TrackedBundleVersionInfo Version_1_05_005 = new TrackedBundleVersionInfo("1.05.005", 17);

	public static readonly TrackedBundleVersionInfo Version_1_05_006 = new TrackedBundleVersionInfo("1.05.006", 18);

	public static readonly TrackedBundleVersionInfo Version_1_05_007 = new TrackedBundleVersionInfo("1.05.007", 19);

	public static readonly TrackedBundleVersionInfo Version_1_05_008 = new TrackedBundleVersionInfo("1.05.008", 20);

	public static readonly TrackedBundleVersionInfo Version_1_05_009 = new TrackedBundleVersionInfo("1.05.009", 21);

	public static readonly TrackedBundleVersionInfo Version_1_05_010 = new TrackedBundleVersionInfo("1.05.010", 22);

	/// <summary>
	/// 1.05.012 takes 23 after 1.05.010 at 22, with no 1.05.011 entry.
	/// </summary>
	public static readonly TrackedBundleVersionInfo Version_1_05_012 = new TrackedBundleVersionInfo("1.05.012", 23);

	public static readonly TrackedBundleVersionInfo Version_1_05_013 = new TrackedBundleVersionInfo("1.05.013", 24);

	public static readonly TrackedBundleVersionInfo Version_1_05_014 = new TrackedBundleVersionInfo("1.05.014", 25);

	public static readonly TrackedBundleVersionInfo Version_1_05_015 = new TrackedBundleVersionInfo("1.05.015", 26);

	public static readonly TrackedBundleVersionInfo Version_1_05_016 = new TrackedBundleVersionInfo("1.05.016", 27);

	public static readonly TrackedBundleVersionInfo Version_1_05_017 = new TrackedBundleVersionInfo("1.05.017", 28);

	public static readonly TrackedBundleVersionInfo Version_1_05_018 = new TrackedBundleVersionInfo("1.05.018", 29);

	public static readonly TrackedBundleVersionInfo Version_1_05_019 = new TrackedBundleVersionInfo("1.05.019", 30);

	public static readonly TrackedBundleVersionInfo Version_1_05_020 = new TrackedBundleVersionInfo("1.05.020", 31);

	/// <summary>
	/// The run 1.05.030, 1.05.025, 1.05.021 gets 32, 33 and 34. Within this minor version the index
	/// rises while the patch number falls.
	/// </summary>
	public static readonly TrackedBundleVersionInfo Version_1_05_030 = new TrackedBundleVersionInfo("1.05.030", 32);

	public static readonly TrackedBundleVersionInfo Version_1_05_025 = new TrackedBundleVersionInfo("1.05.025", 33);

	public static readonly TrackedBundleVersionInfo Version_1_05_021 = new TrackedBundleVersionInfo("1.05.021", 34);

	/// <summary>
	/// The next minor version continues the same count at 35, so the index never restarts per minor
	/// version.
	/// </summary>
	public static readonly TrackedBundleVersionInfo Version_1_06_022 = new TrackedBundleVersionInfo("1.06.022", 35);

	public static readonly TrackedBundleVersionInfo Version_1_06_023 = new TrackedBundleVersionInfo("1.06.023", 36);

	public static readonly TrackedBundleVersionInfo Version_1_06_025 = new TrackedBundleVersionInfo("1.06.025", 37);

	public static readonly TrackedBundleVersionInfo Version_1_06_028 = new TrackedBundleVersionInfo("1.06.028", 38);

	public static readonly TrackedBundleVersionInfo Version_1_06_029 = new TrackedBundleVersionInfo("1.06.029", 39);

	public static readonly TrackedBundleVersionInfo Version_1_06_030 = new TrackedBundleVersionInfo("1.06.030", 40);

	public static readonly TrackedBundleVersionInfo Version_1_06_031 = new TrackedBundleVersionInfo("1.06.031", 41);

	public static readonly TrackedBundleVersionInfo Version_1_06_032 = new TrackedBundleVersionInfo("1.06.032", 42);

	public static readonly TrackedBundleVersionInfo Version_1_06_033 = new TrackedBundleVersionInfo("1.06.033", 43);

	public static readonly TrackedBundleVersionInfo Version_1_06_034 = new TrackedBundleVersionInfo("1.06.034", 44);

	public static readonly TrackedBundleVersionInfo Version_1_06_035 = new TrackedBundleVersionInfo("1.06.035", 45);

	public static readonly TrackedBundleVersionInfo Version_1_06_036 = new TrackedBundleVersionInfo("1.06.036", 46);

	/// <summary>
	/// 1.06.039 gets 47 after 1.06.036 at 46, a gap in patch numbers that the index doesn't show.
	/// </summary>
	public static readonly TrackedBundleVersionInfo Version_1_06_039 = new TrackedBundleVersionInfo("1.06.039", 47);

	public static readonly TrackedBundleVersionInfo Version_1_06_040 = new TrackedBundleVersionInfo("1.06.040", 48);

	public static readonly TrackedBundleVersionInfo Version_1_06_041 = new TrackedBundleVersionInfo("1.06.041", 49);

	public static readonly TrackedBundleVersionInfo Version_1_06_042 = new TrackedBundleVersionInfo("1.06.042", 50);

	public static readonly TrackedBundleVersionInfo Version_1_06_045 = new TrackedBundleVersionInfo("1.06.045", 51);

	public static readonly TrackedBundleVersionInfo Version_1_06_046 = new TrackedBundleVersionInfo("1.06.046", 52);

	public static readonly TrackedBundleVersionInfo Version_1_06_048 = new TrackedBundleVersionInfo("1.06.048", 53);

	public static readonly TrackedBundleVersionInfo Version_1_06_049 = new TrackedBundleVersionInfo("1.06.049", 54);

	public static readonly TrackedBundleVersionInfo Version_1_06_050 = new TrackedBundleVersionInfo("1.06.050", 55);

	public static readonly TrackedBundleVersionInfo Version_1_06_051 = new TrackedBundleVersionInfo("1.06.051", 56);

	public static readonly TrackedBundleVersionInfo Version_1_06_052 = new TrackedBundleVersionInfo("1.06.052", 57);

	public static readonly TrackedBundleVersionInfo Version_1_06_053 = new TrackedBundleVersionInfo("1.06.053", 58);

	public static readonly TrackedBundleVersionInfo Version_1_06_054 = new TrackedBundleVersionInfo("1.06.054", 59);

	public static readonly TrackedBundleVersionInfo Version_1_06_055 = new TrackedBundleVersionInfo("1.06.055", 60);

	public static readonly TrackedBundleVersionInfo Version_1_06_056 = new TrackedBundleVersionInfo("1.06.056", 61);

	public static readonly TrackedBundleVersionInfo Version_1_06_057 = new TrackedBundleVersionInfo("1.06.057", 62);

	public static readonly TrackedBundleVersionInfo Version_1_06_058 = new TrackedBundleVersionInfo("1.06.058", 63);

	public static readonly TrackedBundleVersionInfo Version_1_06_059 = new TrackedBundleVersionInfo("1.06.059", 64);

	public static readonly TrackedBundleVersionInfo Version_1_06_060 = new TrackedBundleVersionInfo("1.06.060", 65);

	public static readonly TrackedBundleVersionInfo Version_1_06_061 = new TrackedBundleVersionInfo("1.06.061", 66);

	public static readonly TrackedBundleVersionInfo Version_1_06_062 = new TrackedBundleVersionInfo("1.06.062", 67);

	public static readonly TrackedBundleVersionInfo Version_1_06_063 = new TrackedBundleVersionInfo("1.06.063", 68);

	public static readonly TrackedBundleVersionInfo Version_1_06_064 = new TrackedBundleVersionInfo("1.06.064", 69);

	public static readonly TrackedBundleVersionInfo Version_1_06_065 = new TrackedBundleVersionInfo("1.06.065", 70);

	public static readonly TrackedBundleVersionInfo Version_1_06_066 = new TrackedBundleVersionInfo("1.06.066", 71);

	/// <summary>
	/// 1.07.002 takes 72, directly after 1.06.066 at 71.
	/// </summary>
	public static readonly TrackedBundleVersionInfo Version_1_07_002 = new TrackedBundleVersionInfo("1.07.002", 72);

	public static readonly TrackedBundleVersionInfo Version_1_07_003 = new TrackedBundleVersionInfo("1.07.003", 73);

	public static readonly TrackedBundleVersionInfo Version_1_07_004 = new TrackedBundleVersionInfo("1.07.004", 74);

	public static readonly TrackedBundleVersionInfo Version_1_07_006 = new TrackedBundleVersionInfo("1.07.006", 75);

	public static readonly TrackedBundleVersionInfo Version_1_07_007 = new TrackedBundleVersionInfo("1.07.007", 76);

	public static readonly TrackedBundleVersionInfo Version_1_07_008 = new TrackedBundleVersionInfo("1.07.008", 77);

	public static readonly TrackedBundleVersionInfo Version_1_07_009 = new TrackedBundleVersionInfo("1.07.009", 78);

	public static readonly TrackedBundleVersionInfo Version_1_07_010 = new TrackedBundleVersionInfo("1.07.010", 79);

	public static readonly TrackedBundleVersionInfo Version_1_07_011 = new TrackedBundleVersionInfo("1.07.011", 80);

	public static readonly TrackedBundleVersionInfo Version_1_07_012 = new TrackedBundleVersionInfo("1.07.012", 81);

	public static readonly TrackedBundleVersionInfo Version_1_07_013 = new TrackedBundleVersionInfo("1.07.013", 82);

	public static readonly TrackedBundleVersionInfo Version_1_07_014 = new TrackedBundleVersionInfo("1.07.014", 83);

	public static readonly TrackedBundleVersionInfo Version_1_07_015 = new TrackedBundleVersionInfo("1.07.015", 84);

	public static readonly TrackedBundleVersionInfo Version_1_07_016 = new TrackedBundleVersionInfo("1.07.016", 85);

	/// <summary>
	/// This string has a two-digit patch, "1.07.01", unlike its neighbours, and its field name ends
	/// the same way. It sits at 86, between 1.07.016 at 85 and 1.07.017 at 87.
	/// </summary>
	public static readonly TrackedBundleVersionInfo Version_1_07_01 = new TrackedBundleVersionInfo("1.07.01", 86);

	public static readonly TrackedBundleVersionInfo Version_1_07_017 = new TrackedBundleVersionInfo("1.07.017", 87);

	public static readonly TrackedBundleVersionInfo Version_1_07_018 = new TrackedBundleVersionInfo("1.07.018", 88);

	public static readonly TrackedBundleVersionInfo Version_1_07_019 = new TrackedBundleVersionInfo("1.07.019", 89);

	public static readonly TrackedBundleVersionInfo Version_1_07_020 = new TrackedBundleVersionInfo("1.07.020", 90);

	public static readonly TrackedBundleVersionInfo Version_1_07_021 = new TrackedBundleVersionInfo("1.07.021", 91);

	public static readonly TrackedBundleVersionInfo Version_1_07_022 = new TrackedBundleVersionInfo("1.07.022", 92);

	public static readonly TrackedBundleVersionInfo Version_1_07_023 = new TrackedBundleVersionInfo("1.07.023", 93);

	public static readonly TrackedBundleVersionInfo Version_1_07_024 = new TrackedBundleVersionInfo("1.07.024", 94);

	public static readonly TrackedBundleVersionInfo Version_1_07_025 = new TrackedBundleVersionInfo("1.07.025", 95);

	public static readonly TrackedBundleVersionInfo Version_1_07_026 = new TrackedBundleVersionInfo("1.07.026", 96);

	public static readonly TrackedBundleVersionInfo Version_1_07_027 = new TrackedBundleVersionInfo("1.07.027", 97);

	public static readonly TrackedBundleVersionInfo Version_1_07_028 = new TrackedBundleVersionInfo("1.07.028", 98);

	public static readonly TrackedBundleVersionInfo Version_1_07_029 = new TrackedBundleVersionInfo("1.07.029", 99);

	/// <summary>
	/// 1.08.001 to 1.08.003 take 100 to 102.
	/// </summary>
	public static readonly TrackedBundleVersionInfo Version_1_08_001 = new TrackedBundleVersionInfo("1.08.001", 100);

	public static readonly TrackedBundleVersionInfo Version_1_08_002 = new TrackedBundleVersionInfo("1.08.002", 101);

	public static readonly TrackedBundleVersionInfo Version_1_08_003 = new TrackedBundleVersionInfo("1.08.003", 102);

	/// <summary>
	/// The 1.00 entries come after the 1.08 ones. So 1.00.000 gets 103, above 1.08.003 at 102, even
	/// though its string is smaller.
	/// </summary>
	public static readonly TrackedBundleVersionInfo Version_1_00_000 = new TrackedBundleVersionInfo("1.00.000", 103);

	public static readonly TrackedBundleVersionInfo Version_1_00_004 = new TrackedBundleVersionInfo("1.00.004", 104);

	public static readonly TrackedBundleVersionInfo Version_1_00_005 = new TrackedBundleVersionInfo("1.00.005", 105);

	public static readonly TrackedBundleVersionInfo Version_1_00_006 = new TrackedBundleVersionInfo("1.00.006", 106);

	public static readonly TrackedBundleVersionInfo Version_1_00_007 = new TrackedBundleVersionInfo("1.00.007", 107);

	public static readonly TrackedBundleVersionInfo Version_1_00_008 = new TrackedBundleVersionInfo("1.00.008", 108);

	public static readonly TrackedBundleVersionInfo Version_1_00_009 = new TrackedBundleVersionInfo("1.00.009", 109);

	public static readonly TrackedBundleVersionInfo Version_1_00_010 = new TrackedBundleVersionInfo("1.00.010", 110);

	public static readonly TrackedBundleVersionInfo Version_1_00_011 = new TrackedBundleVersionInfo("1.00.011", 111);

	public static readonly TrackedBundleVersionInfo Version_1_00_012 = new TrackedBundleVersionInfo("1.00.012", 112);

	/// <summary>
	/// 1.00.001 is declared after 1.00.012 and gets 113. 1.00.002 and 1.00.003 follow at 115 and
	/// 116, after 1.00.017 at 114.
	/// </summary>
	public static readonly TrackedBundleVersionInfo Version_1_00_001 = new TrackedBundleVersionInfo("1.00.001", 113);

	public static readonly TrackedBundleVersionInfo Version_1_00_017 = new TrackedBundleVersionInfo("1.00.017", 114);

	public static readonly TrackedBundleVersionInfo Version_1_00_002 = new TrackedBundleVersionInfo("1.00.002", 115);

	public static readonly TrackedBundleVersionInfo Version_1_00_003 = new TrackedBundleVersionInfo("1.00.003", 116);

	/// <summary>
	/// 1.00.019 and 1.00.020 take 117 and 118; there is no 1.00.018 entry.
	/// </summary>
	public static readonly TrackedBundleVersionInfo Version_1_00_019 = new TrackedBundleVersionInfo("1.00.019", 117);

	public static readonly TrackedBundleVersionInfo Version_1_00_020 = new TrackedBundleVersionInfo("1.00.020", 118);

	/// <summary>
	/// This is the last entry, with the highest index, 119. The constructor doesn't add it by name;
	/// it arrives through current, which starts as this entry.
	/// </summary>
	public static readonly TrackedBundleVersionInfo Version_1_00_022 = new TrackedBundleVersionInfo("1.00.022", 119);

	/// <summary>
	/// Static readonly fields initialize in text order, so every version entry above already exists
	/// when this runs the constructor. Declared above them, the constructor would read null fields
	/// and add nulls to history.
	/// </summary>
	public static readonly TrackedBundleVersion Instance = new TrackedBundleVersion();

	/// <summary>
	/// An untyped list, so items come back as object and must be cast to TrackedBundleVersionInfo.
	/// After construction it holds 120 entries, and each entry's list position equals its own
	/// integer, from 0 to 119.
	/// </summary>
	public ArrayList history = new ArrayList();

	/// <summary>
	/// Instance field initializers run before the constructor body, so current is already 1.00.022
	/// when the last Add reads it. It is a public writable field, and setting it later changes
	/// Current but not the history list.
	/// </summary>
	public TrackedBundleVersionInfo current = Version_1_00_022;

	/// <summary>
	/// Reads Instance.current on every access, so it reflects any later assignment to that field.
	/// </summary>
	public static TrackedBundleVersionInfo Current => Instance.current;

	/// <summary>
	/// Returns a fixed literal that isn't derived from current or history, so changing current
	/// leaves it as it is.
	/// </summary>
	public static int CurrentAndroidBundleVersionCode => 108022;

	/// <summary>
	/// Appends the entries one per line in declaration order, leaving out only 1.00.022, which
	/// arrives last through current. A new version needs its field declared before Instance and a
	/// line added here, or it won't appear in history.
	/// </summary>
	public TrackedBundleVersion()
	{
		// This is the first item, at list position 0 with integer 0. List position and the integer
		// agree for every entry that follows.
		history.Add(Version_1_01_000);
		history.Add(Version_1_01_001);
		history.Add(Version_1_01_002);
		history.Add(Version_1_01_003);
		history.Add(Version_1_01_004);
		history.Add(Version_1_01_006);
		history.Add(Version_1_02_000);
		history.Add(Version_1_02_001);
		history.Add(Version_1_02_002);
		history.Add(Version_1_03_001);
		history.Add(Version_1_03_002);
		history.Add(Version_1_04_001);
		history.Add(Version_1_04_000);
		history.Add(Version_1_05_000);
		history.Add(Version_1_05_001);
		history.Add(Version_1_05_002);
		history.Add(Version_1_05_003);
		history.Add(Version_1_05_005);
		history.Add(Version_1_05_006);
		history.Add(Version_1_05_007);
		history.Add(Version_1_05_008);
		history.Add(Version_1_05_009);
		history.Add(Version_1_05_010);
		history.Add(Version_1_05_012);
		history.Add(Version_1_05_013);
		history.Add(Version_1_05_014);
		history.Add(Version_1_05_015);
		history.Add(Version_1_05_016);
		history.Add(Version_1_05_017);
		history.Add(Version_1_05_018);
		history.Add(Version_1_05_019);
		history.Add(Version_1_05_020);
		history.Add(Version_1_05_030);
		history.Add(Version_1_05_025);
		// 1.05.021 goes in after 1.05.030 and 1.05.025, matching its declaration, at list position
		// 34.
		history.Add(Version_1_05_021);
		history.Add(Version_1_06_022);
		history.Add(Version_1_06_023);
		history.Add(Version_1_06_025);
		history.Add(Version_1_06_028);
		history.Add(Version_1_06_029);
		history.Add(Version_1_06_030);
		history.Add(Version_1_06_031);
		history.Add(Version_1_06_032);
		history.Add(Version_1_06_033);
		history.Add(Version_1_06_034);
		history.Add(Version_1_06_035);
		history.Add(Version_1_06_036);
		history.Add(Version_1_06_039);
		history.Add(Version_1_06_040);
		history.Add(Version_1_06_041);
		history.Add(Version_1_06_042);
		history.Add(Version_1_06_045);
		history.Add(Version_1_06_046);
		history.Add(Version_1_06_048);
		history.Add(Version_1_06_049);
		history.Add(Version_1_06_050);
		history.Add(Version_1_06_051);
		history.Add(Version_1_06_052);
		history.Add(Version_1_06_053);
		history.Add(Version_1_06_054);
		history.Add(Version_1_06_055);
		history.Add(Version_1_06_056);
		history.Add(Version_1_06_057);
		history.Add(Version_1_06_058);
		history.Add(Version_1_06_059);
		history.Add(Version_1_06_060);
		history.Add(Version_1_06_061);
		history.Add(Version_1_06_062);
		history.Add(Version_1_06_063);
		history.Add(Version_1_06_064);
		history.Add(Version_1_06_065);
		history.Add(Version_1_06_066);
		history.Add(Version_1_07_002);
		history.Add(Version_1_07_003);
		history.Add(Version_1_07_004);
		history.Add(Version_1_07_006);
		history.Add(Version_1_07_007);
		history.Add(Version_1_07_008);
		history.Add(Version_1_07_009);
		history.Add(Version_1_07_010);
		history.Add(Version_1_07_011);
		history.Add(Version_1_07_012);
		history.Add(Version_1_07_013);
		history.Add(Version_1_07_014);
		history.Add(Version_1_07_015);
		history.Add(Version_1_07_016);
		// The two-digit "1.07.01" entry goes in between 1.07.016 and 1.07.017, at position 86.
		history.Add(Version_1_07_01);
		history.Add(Version_1_07_017);
		history.Add(Version_1_07_018);
		history.Add(Version_1_07_019);
		history.Add(Version_1_07_020);
		history.Add(Version_1_07_021);
		history.Add(Version_1_07_022);
		history.Add(Version_1_07_023);
		history.Add(Version_1_07_024);
		history.Add(Version_1_07_025);
		history.Add(Version_1_07_026);
		history.Add(Version_1_07_027);
		history.Add(Version_1_07_028);
		history.Add(Version_1_07_029);
		history.Add(Version_1_08_001);
		history.Add(Version_1_08_002);
		history.Add(Version_1_08_003);
		// The 1.00 entries follow 1.08.003 here too, from position 103 onward.
		history.Add(Version_1_00_000);
		history.Add(Version_1_00_004);
		history.Add(Version_1_00_005);
		history.Add(Version_1_00_006);
		history.Add(Version_1_00_007);
		history.Add(Version_1_00_008);
		history.Add(Version_1_00_009);
		history.Add(Version_1_00_010);
		history.Add(Version_1_00_011);
		history.Add(Version_1_00_012);
		history.Add(Version_1_00_001);
		history.Add(Version_1_00_017);
		history.Add(Version_1_00_002);
		history.Add(Version_1_00_003);
		history.Add(Version_1_00_019);
		history.Add(Version_1_00_020);
		// Adds whatever current holds at this point, which is 1.00.022 from the field initializer,
		// at position 119.
		history.Add(current);
	}
}
