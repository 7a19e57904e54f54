/// <summary>
/// Holds subtitle resource paths in plain string arrays, grouped by scene and moment. Each
/// level-three manager creates its own instance in Start and passes these arrays to hv.ShowDialog
/// or hv.ShowRandomDialog. The arrays are mutable instance fields, so a change made through one
/// manager's copy stays with that manager. The healing scene's failure counter indexes
/// scene2_fail_test. Its length of four sets how many failures get a line, and its last index, 3,
/// is the one that closes and reloads the scene. Adding or removing entries therefore changes which
/// failure ends the attempt.
/// </summary>
public class subtitlesLvl3 
{
    public string[] scene1_first = new string[]{
        "Subtitles/Lvl3/fr001",
        "Subtitles/Lvl3/fr002",
        "Subtitles/Lvl3/fr003",
        "Subtitles/Lvl3/fr004",
        "Subtitles/Lvl3/fr005",
        "Subtitles/Lvl3/fr006"
    };
    public string[] scene1_kyrator = new string[]{
        "Subtitles/Lvl3/fr007"
    };
    public string[] scene1_wait = new string[]{
        "Subtitles/Lvl3/fr008",
        "Subtitles/Lvl3/fr010"
    };
    public string[] scene2_first = new string[]{
        "Subtitles/Lvl3/sr001",
        "Subtitles/Lvl3/sr002",
        "Subtitles/Lvl3/sr003",
        "Subtitles/Lvl3/sr004"
    };
    public string[] scene2_first_again = new string[]{
        "Subtitles/Lvl3/sr005",
        "Subtitles/Lvl3/sr006"
    };
    public string[] scene2_before_treatment = new string[]{
        "Subtitles/Lvl3/sr007",
        "Subtitles/Lvl3/sr008",
        "Subtitles/Lvl3/sr009",
        "Subtitles/Lvl3/sr010"
    };
    public string[] scene2_fail_test = new string[]{
        "Subtitles/Lvl3/sr011",
        "Subtitles/Lvl3/sr012",
        "Subtitles/Lvl3/sr013",
        "Subtitles/Lvl3/sr014"
    };
    public string[] scene2_second_tratment = new string[]{
        "Subtitles/Lvl3/sr015",
        "Subtitles/Lvl3/sr016",
        "Subtitles/Lvl3/sr017",
        "Subtitles/Lvl3/sr018",
        "Subtitles/Lvl3/sr019",
        "Subtitles/Lvl3/sr020"
    };
    public string[] scene2_last_treatment = new string[]{
        "Subtitles/Lvl3/sr021",
        "Subtitles/Lvl3/sr022",
        "Subtitles/Lvl3/sr023",
        "Subtitles/Lvl3/sr024"
    };
    public string[] scene2_final_dialog = new string[]{
        "Subtitles/Lvl3/sr025",
        "Subtitles/Lvl3/sr026"
    };

    public string[] scene2_wait = new string[]{
        "Subtitles/Lvl3/sr027",
        "Subtitles/Lvl3/sr028",
        "Subtitles/Lvl3/sr029"
    };
    public string[] scene3_think = new string[]{
        "Subtitles/Lvl3/hq001",
        "Subtitles/Lvl3/hq002",
        "Subtitles/Lvl3/hq003",
        "Subtitles/Lvl3/hq004",
        "Subtitles/Lvl3/hq005",
        "Subtitles/Lvl3/hq006"
    };
    public string[] scene3_wait = new string[]{
        "Subtitles/Lvl3/afk002",
        "Subtitles/Lvl3/afk003"
    };
    public string[] scene4_think = new string[]{
        "Subtitles/Lvl3/brk001",
        "Subtitles/Lvl3/brk002"
    };
    public string[] scene4_end = new string[]{
        "Subtitles/Lvl3/fin001"
    };
}
