/// <summary>
/// Holds fixed groups of subtitle path strings, one array for each chase-scene situation: intros,
/// an approaching car, deaths, ammo hints, driver help, waiting and endings. The class has no
/// logic, and callers read the arrays directly. The arrays are public instance fields set by
/// initializers, so each instance builds its own arrays, and any caller can replace or edit them.
/// </summary>
public class ChaseSubtitles
{
    /// <summary>
    /// All paths sit under Subtitles/Lvl5n8 and are numbered upward in declaration order. No path
    /// appears in more than one group.
    /// </summary>
    public string[] Introductory_subtitles_firstscene = new string[] {
            "Subtitles/Lvl5n8/m001",
            "Subtitles/Lvl5n8/m002", 
            "Subtitles/Lvl5n8/m003"
    };

    public string[] Introductory_subtitles_twoscene = new string[] {
            "Subtitles/Lvl5n8/m004",
            "Subtitles/Lvl5n8/m005",
            "Subtitles/Lvl5n8/m006",
            "Subtitles/Lvl5n8/m007"
    };

    /// <summary>
    /// The second-scene variant of this event uses m008 to m013, and the first-scene variant below
    /// uses m014 to m019. Both hold six entries.
    /// </summary>
    public string[] car_is_coming_twoscene = new string[] {
            "Subtitles/Lvl5n8/m008",
            "Subtitles/Lvl5n8/m009",
            "Subtitles/Lvl5n8/m010",
            "Subtitles/Lvl5n8/m011",
            "Subtitles/Lvl5n8/m012",
            "Subtitles/Lvl5n8/m013"
        };

    public string[] car_is_coming_firstscene = new string[] {
            "Subtitles/Lvl5n8/m014",
            "Subtitles/Lvl5n8/m015",
            "Subtitles/Lvl5n8/m016",
            "Subtitles/Lvl5n8/m017",
            "Subtitles/Lvl5n8/m018",
            "Subtitles/Lvl5n8/m019"
    };

    public string[] car_is_down = new string[] {
            "Subtitles/Lvl5n8/m020",
            "Subtitles/Lvl5n8/m021",
            "Subtitles/Lvl5n8/m022",
            "Subtitles/Lvl5n8/m023"
    };

    public string[] player_dead = new string[] {
            "Subtitles/Lvl5n8/m024",
            "Subtitles/Lvl5n8/m025",
            "Subtitles/Lvl5n8/m026"
    };

    public string[] car_dead = new string[] {
            "Subtitles/Lvl5n8/m027",
            "Subtitles/Lvl5n8/m028"
    };

    public string[] help_5_bullet = new string[] {
            "Subtitles/Lvl5n8/m029",
            "Subtitles/Lvl5n8/m030",
            "Subtitles/Lvl5n8/m031"
    };

    public string[] help_0_bullet = new string[] {
            "Subtitles/Lvl5n8/m032",
            "Subtitles/Lvl5n8/m033"
    };

    /// <summary>
    /// A single-entry group that holds only m034.
    /// </summary>
    public string[] first_help = new string[] {
            "Subtitles/Lvl5n8/m034"
    };

    public string[] kill_talib_secondscene = new string[] {
        "Subtitles/Lvl5n8/m035",
        "Subtitles/Lvl5n8/m036",
        "Subtitles/Lvl5n8/m037"
    };

    public string[] kill_talib_firstscene = new string[] {
        "Subtitles/Lvl5n8/m038",
        "Subtitles/Lvl5n8/m039",
        "Subtitles/Lvl5n8/m040"
    };

    public string[] driver_help = new string[] {
            "Subtitles/Lvl5n8/m041",
            "Subtitles/Lvl5n8/m042",
            "Subtitles/Lvl5n8/m043"
    };

    public string[] end_subtitle_firstdcene = new string[] {
            "Subtitles/Lvl5n8/m045",
            "Subtitles/Lvl5n8/m046",
            "Subtitles/Lvl5n8/m047"
    };

    public string[] waiting = new string[] {
            "Subtitles/Lvl5n8/m048",
            "Subtitles/Lvl5n8/m049"
    };

    public string[] end_secondscene_part1 = new string[] {
            "Subtitles/Lvl5n8/m050",
            "Subtitles/Lvl5n8/m051"
    };

    public string[] end_secondscene_part2 = new string[] {
            "Subtitles/Lvl5n8/m052"
    };
}
