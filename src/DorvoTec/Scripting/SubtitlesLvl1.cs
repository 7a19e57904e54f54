/*
 * Holds level 1's subtitle lines as arrays of resource paths, one field per dialog. Each scene
 * manager creates its own instance and passes a field to hv's dialog coroutines. These are
 * instance fields, so every new instance gets its own arrays.
 */
using UnityEngine;

namespace DorvoTec.Scripting
{
	public class SubtitlesLvl1
	{
		/// <summary>
		/// Scene 1, event 2, after the hero is moved next to the mother.
		/// </summary>
		public string[] scene1_bag = new string[3]
		{
			"Subtitles/Lvl1/mh001",
			"Subtitles/Lvl1/mh002",
			"Subtitles/Lvl1/mh003"
		};

		/// <summary>
		/// Scene 1 shows this first, in Start.
		/// </summary>
		public string[] scene1_first = new string[2]
		{
			"Subtitles/Lvl1/mh004",
			"Subtitles/Lvl1/mh005"
		};

		/// <summary>
		/// Scene 2 uses only the first entry, both as the subtitle and, after rewriting the path,
		/// as the voice clip name.
		/// </summary>
		public string[] bus_come = new string[1]
		{
			"Subtitles/Lvl1/mst001"
		};

		/// <summary>
		/// Scene 3 plays this field and the next two in order, on events 1, 2 and 3.
		/// </summary>
		public string[] scene3_1 = new string[1]
		{
			"Subtitles/Lvl1/road001"
		};

		public string[] scene3_2 = new string[6]
		{
			"Subtitles/Lvl1/road002",
			"Subtitles/Lvl1/road003",
			"Subtitles/Lvl1/road004",
			"Subtitles/Lvl1/road005",
			"Subtitles/Lvl1/road006",
			"Subtitles/Lvl1/road007"
		};

		public string[] scene3_3 = new string[4]
		{
			"Subtitles/Lvl1/road008",
			"Subtitles/Lvl1/road009",
			"Subtitles/Lvl1/road010",
			"Subtitles/Lvl1/road011"
		};

		/// <summary>
		/// Scene 4 shows this when event 0 arrives.
		/// </summary>
		public string[] scene4 = new string[2]
		{
			"Subtitles/Lvl1/bs001",
			"Subtitles/Lvl1/bs002"
		};

		/// <summary>
		/// Scene 5 plays these in order: think, then teacher, then think2.
		/// </summary>
		public string[] scene5_think = new string[3]
		{
			"Subtitles/Lvl1/sch001",
			"Subtitles/Lvl1/sch002",
			"Subtitles/Lvl1/sch003"
		};

		public string[] scene5_teacher = new string[3]
		{
			"Subtitles/Lvl1/sch004",
			"Subtitles/Lvl1/sch005",
			"Subtitles/Lvl1/sch006"
		};

		public string[] scene5_think2 = new string[3]
		{
			"Subtitles/Lvl1/sch007",
			"Subtitles/Lvl1/sch008",
			"Subtitles/Lvl1/sch009"
		};

		/// <summary>
		/// Scene 6 shows this at the start of the test.
		/// </summary>
		public string[] scene6_think = new string[3]
		{
			"Subtitles/Lvl1/test001",
			"Subtitles/Lvl1/test002",
			"Subtitles/Lvl1/test003"
		};

		/// <summary>
		/// Scene 6 draws one of these at random on some answers, when no scripted dialog is
		/// playing.
		/// </summary>
		public string[] scene6_random = new string[4]
		{
			"Subtitles/Lvl1/test004",
			"Subtitles/Lvl1/test005",
			"Subtitles/Lvl1/test006",
			"Subtitles/Lvl1/test007"
		};

		/// <summary>
		/// Scene 6 shows these after the fifth answer.
		/// </summary>
		public string[] scene6_half_test = new string[2]
		{
			"Subtitles/Lvl1/test008",
			"Subtitles/Lvl1/test009"
		};

		public string[] scene6_end_scene = new string[2]
		{
			"Subtitles/Lvl1/test010",
			"Subtitles/Lvl1/test011"
		};

		/// <summary>
		/// Scene 7 uses this for results 4 and 3.
		/// </summary>
		public string[] scene7_dialog_good = new string[4]
		{
			"Subtitles/Lvl1/est001",
			"Subtitles/Lvl1/est002",
			"Subtitles/Lvl1/est003",
			"Subtitles/Lvl1/est004"
		};

		/// <summary>
		/// Scene 7 uses this for a result of 5.
		/// </summary>
		public string[] scene7_dialog_excellent = new string[4]
		{
			"Subtitles/Lvl1/est005",
			"Subtitles/Lvl1/est006",
			"Subtitles/Lvl1/est007",
			"Subtitles/Lvl1/est008"
		};

		/// <summary>
		/// Scene 7 uses this for any other result.
		/// </summary>
		public string[] scene7_dialog = new string[3]
		{
			"Subtitles/Lvl1/est009",
			"Subtitles/Lvl1/est010",
			"Subtitles/Lvl1/est011"
		};

		/// <summary>
		/// Scene 7 draws random waiting lines from this.
		/// </summary>
		public string[] scene7_wait = new string[3]
		{
			"Subtitles/Lvl1/est012",
			"Subtitles/Lvl1/est013",
			"Subtitles/Lvl1/est014"
		};

		/// <summary>
		/// Scene 8 picks one of these three fields by the test result, and this one is for a 5.
		/// </summary>
		public string[] scene8_excellent = new string[3]
		{
			"Subtitles/Lvl1/fin001",
			"Subtitles/Lvl1/fin002",
			"Subtitles/Lvl1/fin003"
		};

		public string[] scene8_good = new string[3]
		{
			"Subtitles/Lvl1/fin004",
			"Subtitles/Lvl1/fin005",
			"Subtitles/Lvl1/fin006"
		};

		public string[] scene8_bad = new string[4]
		{
			"Subtitles/Lvl1/fin007",
			"Subtitles/Lvl1/fin008",
			"Subtitles/Lvl1/fin009",
			"Subtitles/Lvl1/fin010"
		};
	}
}
