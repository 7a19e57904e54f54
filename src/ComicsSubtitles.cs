/// <summary>
/// Holds the subtitle key lists for every comic, one array per panel. ComicsController.Speak picks
/// an array by the next scene's name and the panel index, then passes its keys in order to
/// ShowDialog. comics10_end is used only by LoadLevel after the final comic. Array lengths set how
/// many lines each panel shows.
/// </summary>
public class ComicsSubtitles
{
	/// <summary>
	/// Speak uses this for "Comics2_1" at panel 0; five lines.
	/// </summary>
	public string[] comics1_photo1 = {
		"Subtitles/Comics1/c1_p1",
		"Subtitles/Comics1/c1_p2",
		"Subtitles/Comics1/c1_p3",
		"Subtitles/Comics1/c1_p4",
		"Subtitles/Comics1/c1_p5"
	};

	/// <summary>
	/// "Comics2_1", panel 1.
	/// </summary>
	public string[] comics1_photo2 = {
		"Subtitles/Comics1/c2_p1",
		"Subtitles/Comics1/c2_p2",
		"Subtitles/Comics1/c2_p3",
		"Subtitles/Comics1/c2_p4",
		"Subtitles/Comics1/c2_p5"
	};

	/// <summary>
	/// "Comics2_1", panel 2.
	/// </summary>
	public string[] comics1_photo3 = {
		"Subtitles/Comics1/c3_p1",
		"Subtitles/Comics1/c3_p2",
		"Subtitles/Comics1/c3_p3",
		"Subtitles/Comics1/c3_p4",
		"Subtitles/Comics1/c3_p5"
	};

	/// <summary>
	/// Speak uses this for "1HomeLate" at panel 0; six lines.
	/// </summary>
	public string[] comics2_photo1 = {
		"Subtitles/Comics2/c1_p1",
		"Subtitles/Comics2/c1_p2",
		"Subtitles/Comics2/c1_p3",
		"Subtitles/Comics2/c1_p4",
		"Subtitles/Comics2/c1_p5",
		"Subtitles/Comics2/c1_p6"
	};

	/// <summary>
	/// "1HomeLate", panel 1.
	/// </summary>
	public string[] comics2_photo2 = {
		"Subtitles/Comics2/c2_p1",
		"Subtitles/Comics2/c2_p2",
		"Subtitles/Comics2/c2_p3",
		"Subtitles/Comics2/c2_p4",
		"Subtitles/Comics2/c2_p5"
	};

	/// <summary>
	/// "1HomeLate", panel 2; ten lines, the longest list here.
	/// </summary>
	public string[] comics2_photo3 = {
		"Subtitles/Comics2/c3_p1",
		"Subtitles/Comics2/c3_p2",
		"Subtitles/Comics2/c3_p3",
		"Subtitles/Comics2/c3_p4",
		"Subtitles/Comics2/c3_p5",
		"Subtitles/Comics2/c3_p6",
		"Subtitles/Comics2/c3_p7",
		"Subtitles/Comics2/c3_p8",
		"Subtitles/Comics2/c3_p9",
		"Subtitles/Comics2/c3_p10"
	};

	/// <summary>
	/// "1HomeLate", panel 3.
	/// </summary>
	public string[] comics2_photo4 = {
		"Subtitles/Comics2/c4_p1",
		"Subtitles/Comics2/c4_p2",
		"Subtitles/Comics2/c4_p3",
		"Subtitles/Comics2/c4_p4",
		"Subtitles/Comics2/c4_p5",
		"Subtitles/Comics2/c4_p6"
	};

	/// <summary>
	/// Speak uses this for "1ClassHQ" at panel 0; seven lines.
	/// </summary>
	public string[] comics3_photo1 = {
		"Subtitles/Comics3/c1_p1",
		"Subtitles/Comics3/c1_p2",
		"Subtitles/Comics3/c1_p3",
		"Subtitles/Comics3/c1_p4",
		"Subtitles/Comics3/c1_p5",
		"Subtitles/Comics3/c1_p6",
		"Subtitles/Comics3/c1_p7"
	};

	/// <summary>
	/// "1ClassHQ", panel 1.
	/// </summary>
	public string[] comics3_photo2 = {
		"Subtitles/Comics3/c2_p1",
		"Subtitles/Comics3/c2_p2",
		"Subtitles/Comics3/c2_p3",
		"Subtitles/Comics3/c2_p4",
		"Subtitles/Comics3/c2_p5",
		"Subtitles/Comics3/c2_p6"
	};

	/// <summary>
	/// "1ClassHQ", panel 2.
	/// </summary>
	public string[] comics3_photo3 = {
		"Subtitles/Comics3/c3_p1",
		"Subtitles/Comics3/c3_p2",
		"Subtitles/Comics3/c3_p3",
		"Subtitles/Comics3/c3_p4",
		"Subtitles/Comics3/c3_p5",
		"Subtitles/Comics3/c3_p6",
		"Subtitles/Comics3/c3_p7"
	};

	/// <summary>
	/// Speak uses this for "City" at panel 0.
	/// </summary>
	public string[] comics4_photo1 = {
		"Subtitles/Comics4/c1_p1",
		"Subtitles/Comics4/c1_p2",
		"Subtitles/Comics4/c1_p3",
		"Subtitles/Comics4/c1_p4",
		"Subtitles/Comics4/c1_p5"
	};

	/// <summary>
	/// "City", panel 1; four lines.
	/// </summary>
	public string[] comics4_photo2 = {
		"Subtitles/Comics4/c2_p1",
		"Subtitles/Comics4/c2_p2",
		"Subtitles/Comics4/c2_p3",
		"Subtitles/Comics4/c2_p4"
	};

	/// <summary>
	/// "City", panel 2.
	/// </summary>
	public string[] comics4_photo3 = {
		"Subtitles/Comics4/c3_p1",
		"Subtitles/Comics4/c3_p2",
		"Subtitles/Comics4/c3_p3",
		"Subtitles/Comics4/c3_p4",
		"Subtitles/Comics4/c3_p5",
		"Subtitles/Comics4/c3_p6"
	};

	/// <summary>
	/// Speak uses this for "chase" at panel 0; seven lines.
	/// </summary>
	public string[] comics5_photo1 = {
		"Subtitles/Comics5/c1_p1",
		"Subtitles/Comics5/c1_p2",
		"Subtitles/Comics5/c1_p3",
		"Subtitles/Comics5/c1_p4",
		"Subtitles/Comics5/c1_p5",
		"Subtitles/Comics5/c1_p6",
		"Subtitles/Comics5/c1_p7"
	};

	/// <summary>
	/// "chase", panel 1.
	/// </summary>
	public string[] comics5_photo2 = {
		"Subtitles/Comics5/c2_p1",
		"Subtitles/Comics5/c2_p2",
		"Subtitles/Comics5/c2_p3",
		"Subtitles/Comics5/c2_p4",
		"Subtitles/Comics5/c2_p5",
		"Subtitles/Comics5/c2_p6",
		"Subtitles/Comics5/c2_p7"
	};

	/// <summary>
	/// "chase", panel 2.
	/// </summary>
	public string[] comics5_photo3 = {
		"Subtitles/Comics5/c3_p1",
		"Subtitles/Comics5/c3_p2",
		"Subtitles/Comics5/c3_p3",
		"Subtitles/Comics5/c3_p4",
		"Subtitles/Comics5/c3_p5"
	};

	/// <summary>
	/// Speak uses this for "Village" at panel 0; four lines.
	/// </summary>
	public string[] comics6_photo1 = {
		"Subtitles/Comics6/c1_p1",
		"Subtitles/Comics6/c1_p2",
		"Subtitles/Comics6/c1_p3",
		"Subtitles/Comics6/c1_p4"
	};

	/// <summary>
	/// "Village", panel 1.
	/// </summary>
	public string[] comics6_photo2 = {
		"Subtitles/Comics6/c2_p1",
		"Subtitles/Comics6/c2_p2",
		"Subtitles/Comics6/c2_p3",
		"Subtitles/Comics6/c2_p4",
		"Subtitles/Comics6/c2_p5",
		"Subtitles/Comics6/c2_p6",
		"Subtitles/Comics6/c2_p7"
	};

	/// <summary>
	/// "Village", panel 2.
	/// </summary>
	public string[] comics6_photo3 = {
		"Subtitles/Comics6/c3_p1",
		"Subtitles/Comics6/c3_p2",
		"Subtitles/Comics6/c3_p3",
		"Subtitles/Comics6/c3_p4",
		"Subtitles/Comics6/c3_p5"
	};

	/// <summary>
	/// Speak uses this for "LabNew" at panel 0; eight lines.
	/// </summary>
	public string[] comics7_photo1 = {
		"Subtitles/Comics7/c1_p1",
		"Subtitles/Comics7/c1_p2",
		"Subtitles/Comics7/c1_p3",
		"Subtitles/Comics7/c1_p4",
		"Subtitles/Comics7/c1_p5",
		"Subtitles/Comics7/c1_p6",
		"Subtitles/Comics7/c1_p7",
		"Subtitles/Comics7/c1_p8"
	};

	/// <summary>
	/// "LabNew", panel 1.
	/// </summary>
	public string[] comics7_photo2 = {
		"Subtitles/Comics7/c2_p1",
		"Subtitles/Comics7/c2_p2",
		"Subtitles/Comics7/c2_p3",
		"Subtitles/Comics7/c2_p4"
	};

	/// <summary>
	/// "LabNew", panel 2.
	/// </summary>
	public string[] comics7_photo3 = {
		"Subtitles/Comics7/c3_p1",
		"Subtitles/Comics7/c3_p2",
		"Subtitles/Comics7/c3_p3",
		"Subtitles/Comics7/c3_p4",
		"Subtitles/Comics7/c3_p5",
		"Subtitles/Comics7/c3_p6",
		"Subtitles/Comics7/c3_p7"
	};

	/// <summary>
	/// Speak uses this for "chasetwo" at panel 0.
	/// </summary>
	public string[] comics8_photo1 = {
		"Subtitles/Comics8/c1_p1",
		"Subtitles/Comics8/c1_p2",
		"Subtitles/Comics8/c1_p3",
		"Subtitles/Comics8/c1_p4",
		"Subtitles/Comics8/c1_p5",
		"Subtitles/Comics8/c1_p6"
	};

	/// <summary>
	/// "chasetwo", panel 1.
	/// </summary>
	public string[] comics8_photo2 = {
		"Subtitles/Comics8/c2_p1",
		"Subtitles/Comics8/c2_p2",
		"Subtitles/Comics8/c2_p3",
		"Subtitles/Comics8/c2_p4",
		"Subtitles/Comics8/c2_p5"
	};

	/// <summary>
	/// "chasetwo", panel 2; two lines only.
	/// </summary>
	public string[] comics8_photo3 = {
		"Subtitles/Comics8/c3_p1",
		"Subtitles/Comics8/c3_p2"
	};

	/// <summary>
	/// Speak uses this for "1Mountains" at panel 0; that comic has five panels.
	/// </summary>
	public string[] comics9_photo1 = {
		"Subtitles/Comics9/c1_p1",
		"Subtitles/Comics9/c1_p2",
		"Subtitles/Comics9/c1_p3",
		"Subtitles/Comics9/c1_p4",
		"Subtitles/Comics9/c1_p5"
	};

	/// <summary>
	/// "1Mountains", panel 1; three lines.
	/// </summary>
	public string[] comics9_photo2 = {
		"Subtitles/Comics9/c2_p1",
		"Subtitles/Comics9/c2_p2",
		"Subtitles/Comics9/c2_p3"
	};

	/// <summary>
	/// "1Mountains", panel 2.
	/// </summary>
	public string[] comics9_photo3 = {
		"Subtitles/Comics9/c3_p1",
		"Subtitles/Comics9/c3_p2",
		"Subtitles/Comics9/c3_p3",
		"Subtitles/Comics9/c3_p4",
		"Subtitles/Comics9/c3_p5"
	};

	/// <summary>
	/// "1Mountains", panel 3.
	/// </summary>
	public string[] comics9_photo4 = {
		"Subtitles/Comics9/c4_p1",
		"Subtitles/Comics9/c4_p2",
		"Subtitles/Comics9/c4_p3",
		"Subtitles/Comics9/c4_p4",
		"Subtitles/Comics9/c4_p5",
		"Subtitles/Comics9/c4_p6"
	};

	/// <summary>
	/// "1Mountains", panel 4.
	/// </summary>
	public string[] comics9_photo5 = {
		"Subtitles/Comics9/c5_p1",
		"Subtitles/Comics9/c5_p2",
		"Subtitles/Comics9/c5_p3",
		"Subtitles/Comics9/c5_p4"
	};

	/// <summary>
	/// Speak uses this for "MainMenu" at panel 0, together with music track 1.
	/// </summary>
	public string[] comics10_photo1 = {
		"Subtitles/Comics10/c1_p1",
		"Subtitles/Comics10/c1_p2",
		"Subtitles/Comics10/c1_p3",
		"Subtitles/Comics10/c1_p4",
		"Subtitles/Comics10/c1_p5",
		"Subtitles/Comics10/c1_p6",
		"Subtitles/Comics10/c1_p7"
	};

	/// <summary>
	/// "MainMenu", panel 1, with track 2.
	/// </summary>
	public string[] comics10_photo2 = {
		"Subtitles/Comics10/c2_p1",
		"Subtitles/Comics10/c2_p2",
		"Subtitles/Comics10/c2_p3",
		"Subtitles/Comics10/c2_p4"
	};

	/// <summary>
	/// "MainMenu", panel 2, with track 3 at volume 0.6.
	/// </summary>
	public string[] comics10_photo3 = {
		"Subtitles/Comics10/c3_p1",
		"Subtitles/Comics10/c3_p2",
		"Subtitles/Comics10/c3_p3",
		"Subtitles/Comics10/c3_p4",
		"Subtitles/Comics10/c3_p5",
		"Subtitles/Comics10/c3_p6",
		"Subtitles/Comics10/c3_p7"
	};

	/// <summary>
	/// "MainMenu", panel 3, back to track 2.
	/// </summary>
	public string[] comics10_photo4 = {
		"Subtitles/Comics10/c4_p1",
		"Subtitles/Comics10/c4_p2",
		"Subtitles/Comics10/c4_p3",
		"Subtitles/Comics10/c4_p4",
		"Subtitles/Comics10/c4_p5"
	};

	/// <summary>
	/// "MainMenu", panel 4, volume restored to 1.
	/// </summary>
	public string[] comics10_photo5 = {
		"Subtitles/Comics10/c5_p1",
		"Subtitles/Comics10/c5_p2",
		"Subtitles/Comics10/c5_p3",
		"Subtitles/Comics10/c5_p4",
		"Subtitles/Comics10/c5_p5"
	};

	/// <summary>
	/// "MainMenu", panel 5, with track 0; eight lines.
	/// </summary>
	public string[] comics10_photo6 = {
		"Subtitles/Comics10/c6_p1",
		"Subtitles/Comics10/c6_p2",
		"Subtitles/Comics10/c6_p3",
		"Subtitles/Comics10/c6_p4",
		"Subtitles/Comics10/c6_p5",
		"Subtitles/Comics10/c6_p6",
		"Subtitles/Comics10/c6_p7",
		"Subtitles/Comics10/c6_p8"
	};

	/// <summary>
	/// Shown by LoadLevel after the final panel, with 2 and 1.5 passed to ShowDialog instead of
	/// Speak's 1 and 0.1.
	/// </summary>
	public string[] comics10_end = {
		"Subtitles/Lvl10/m048",
		"Subtitles/Lvl10/m049"
	};
}
