/*
 * Holds the resource paths of the level-ten subtitle lines, one array per dialog.
 * ManagerLvl10Scene1 creates one instance in Start and passes these arrays to hv.ShowDialog from
 * its event cases and from the stages of CompletePointSearching.
 */
using UnityEngine;

public class SubtitlesLvl10 
{
    /// <summary>
    /// Shown by event 3, which the opening fade in the manager's Start names.
    /// </summary>
    public string[] subStart = new string[]
    {
        "Subtitles/Lvl10/m001"
    };

    /// <summary>
    /// Shown by event 4, which also shows the hint and enables the second radio trigger.
    /// </summary>
    public string[] subRadio1 = new string[]
    {
        "Subtitles/Lvl10/m002"
    };

    /// <summary>
    /// Shown at most once, by the first radio opening, because event 5 sets tutorShown.
    /// </summary>
    public string[] subRadioTutor = new string[]
    {
        "Subtitles/Lvl10/m004",
        "Subtitles/Lvl10/m005",
        "Subtitles/Lvl10/m006",
        "Subtitles/Lvl10/m007"
    };

    /// <summary>
    /// Shown by event 6; before the first point is found, the second radio trigger also returns.
    /// </summary>
    public string[] subRadioCheck = new string[]
    {
        "Subtitles/Lvl10/m008",
        "Subtitles/Lvl10/m009"
    };

    /// <summary>
    /// Chosen when curSignalTarget reaches 1; subRadioSecond and subRadioThird go with 2 and 3.
    /// </summary>
    public string[] subRadioFirst = new string[]
    {
        "Subtitles/Lvl10/m010",
        "Subtitles/Lvl10/m011",
        "Subtitles/Lvl10/m012"
    };

    public string[] subRadioSecond = new string[]
    {
        "Subtitles/Lvl10/m013",
        "Subtitles/Lvl10/m014",
        "Subtitles/Lvl10/m015"
    };

    /// <summary>
    /// Event 7 shows these with 1f and 0.9f instead of the 0f and 0.4f most cases pass.
    /// </summary>
    public string[] subCliff = new string[]
    {
        "Subtitles/Lvl10/m016",
        "Subtitles/Lvl10/m017",
        "Subtitles/Lvl10/m018",
        "Subtitles/Lvl10/m019",
        "Subtitles/Lvl10/m020",
        "Subtitles/Lvl10/m021",
        "Subtitles/Lvl10/m022",
        "Subtitles/Lvl10/m023",
        "Subtitles/Lvl10/m024",
        "Subtitles/Lvl10/m025",
        "Subtitles/Lvl10/m026"
    };

    public string[] subMates = new string[]
    {
        "Subtitles/Lvl10/m027",
        "Subtitles/Lvl10/m028",
        "Subtitles/Lvl10/m029",
        "Subtitles/Lvl10/m030",
        "Subtitles/Lvl10/m031",
        "Subtitles/Lvl10/m032",
        "Subtitles/Lvl10/m033",
        "Subtitles/Lvl10/m034",
        "Subtitles/Lvl10/m035",
        "Subtitles/Lvl10/m036"
    };

    public string[] subBattery = new string[]
    {
        "Subtitles/Lvl10/m037",
        "Subtitles/Lvl10/m038"
    };

    public string[] subCars = new string[]
    {
        "Subtitles/Lvl10/m039",
        "Subtitles/Lvl10/m040",
        "Subtitles/Lvl10/m041"
    };

    public string[] subRadioThird = new string[]
    {
        "Subtitles/Lvl10/m042",
        "Subtitles/Lvl10/m043",
        "Subtitles/Lvl10/m044"
    };

    /// <summary>
    /// Shown by event 15, after automatic movement is switched off.
    /// </summary>
    public string[] subEnemy = new string[]
    {
        "Subtitles/Lvl10/m045",
        "Subtitles/Lvl10/m046",
        "Subtitles/Lvl10/m047"
    };

    public string[] subEnding = new string[]
    {
        "Subtitles/Lvl10/m048",
        "Subtitles/Lvl10/m048",
        "Subtitles/Lvl10/m049"
    };
}
