/*
 * Holds the path-like keys for the level's subtitle lines, one public array per dialogue beat.
 * ManagerLvl4scene1 creates an instance in Start and passes an array to hv.ShowDialog from the
 * matching EventAdd case. Changing an array's entries changes what that beat shows.
 */
using UnityEngine;

public class SubtitlesLvl4
{
    /// <summary>
    /// Shown by case 1, which Start raises only when CoreManager.cityControlPoint is false.
    /// </summary>
    public string[] scene1_first =
    {
        "Subtitles/Lvl4/m001"
    };

    /// <summary>
    /// Case 2 shows this once per scene load; the showDialog2 flag drops later calls.
    /// </summary>
    public string[] scene1_2 =
    {
        "Subtitles/Lvl4/m002",
        "Subtitles/Lvl4/m003",
        "Subtitles/Lvl4/m004",
        "Subtitles/Lvl4/m005",
        "Subtitles/Lvl4/m006",
        "Subtitles/Lvl4/m007"
    };

    /// <summary>
    /// Case 4, shown when Taylor starts following and the hero's auto movement is switched off.
    /// </summary>
    public string[] scene1_3 =
    {
        "Subtitles/Lvl4/m008",
        "Subtitles/Lvl4/m009",
        "Subtitles/Lvl4/m010",
        "Subtitles/Lvl4/m011",
        "Subtitles/Lvl4/m012",
        "Subtitles/Lvl4/m013",
        "Subtitles/Lvl4/m014"
    };

    public string[] scene1_first_door =
    {
        "Subtitles/Lvl4/m015",
        "Subtitles/Lvl4/m016",
    };

    public string[] scene1_room1_Hill0 =
    {
        "Subtitles/Lvl4/m017",
        "Subtitles/Lvl4/m018",
        "Subtitles/Lvl4/m019",
    };

    public string[] scene1_room1_hiil1 =
    {
        "Subtitles/Lvl4/m020",
    };

    public string[] scene1_room1_hill2 =
    {
        "Subtitles/Lvl4/m021",
        "Subtitles/Lvl4/m022",
    };

    /// <summary>
    /// Case 12, raised when the first wounded soldier is marked Healed; it also enables the first
    /// door's exit dialog.
    /// </summary>
    public string[] scene1_room1_hill3 =
    {
        "Subtitles/Lvl4/m023",
        "Subtitles/Lvl4/m024",
        "Subtitles/Lvl4/m025",
    };

    public string[] scene1_room1_exit =
    {
        "Subtitles/Lvl4/m026",
        "Subtitles/Lvl4/m027",
        "Subtitles/Lvl4/m028",
        "Subtitles/Lvl4/m029",
    };

    public string[] scene1_think_after_room1 =
    {
        "Subtitles/Lvl4/m030",
    };

    public string[] scene1_room2_after_room =
    {
        "Subtitles/Lvl4/m031",
        "Subtitles/Lvl4/m032",
    };

    public string[] scene1_room2_hill0 =
    {
        "Subtitles/Lvl4/m033",
    };

    public string[] scene1_room2_hill1 =
    {
        "Subtitles/Lvl4/m034",
    };

    public string[] scene1_room2_hill2 =
    {
        "Subtitles/Lvl4/m035",
    };

    public string[] scene1_room2_hill3 =
    {
        "Subtitles/Lvl4/m036",
        "Subtitles/Lvl4/m037",
        "Subtitles/Lvl4/m038",
    };

    public string[] scene1_room2_exit =
    {
        "Subtitles/Lvl4/m039",
        "Subtitles/Lvl4/m040",
        "Subtitles/Lvl4/m041",
        "Subtitles/Lvl4/m042",
    };

    public string[] scene1_room3_before =
    {

        "Subtitles/Lvl4/m043",
    };

    public string[] scene1_room3_hill0 =
    {
        "Subtitles/Lvl4/m044",
        "Subtitles/Lvl4/m045",
    };

    public string[] scene1_room3_hill1 =
    {
        "Subtitles/Lvl4/m046",
        "Subtitles/Lvl4/m047",
    };

    public string[] scene1_room3_hill2 =
    {
        "Subtitles/Lvl4/m048",
        "Subtitles/Lvl4/m049",
    };

    /// <summary>
    /// Case 28; the same case grants the saviour achievement if event 49 has not marked a soldier
    /// killed.
    /// </summary>
    public string[] scene1_room3_hill3 =
    {
        "Subtitles/Lvl4/m050",
        "Subtitles/Lvl4/m051",
    };

    public string[] scene1_room3_exit =
    {
        "Subtitles/Lvl4/m052",
        "Subtitles/Lvl4/m053",
        "Subtitles/Lvl4/m054",
        "Subtitles/Lvl4/m055",
    };

    public string[] scene1_adam_trouble =
    {
        "Subtitles/Lvl4/m056",
        "Subtitles/Lvl4/m057",
    };

    /// <summary>
    /// Used by both case 34 and case 100, so the normal route and the control-point restart share
    /// these lines.
    /// </summary>
    public string[] scene1_joe_hear_something =
    {
        "Subtitles/Lvl4/m058",
        "Subtitles/Lvl4/m059",
        "Subtitles/Lvl4/m060",
    };

    public string[] scene1_wrong_room =
    {
        "Subtitles/Lvl4/m061",
   };

    public string[] scene1_noise_again =
    {
        "Subtitles/Lvl4/m062",
    };

    public string[] scene1_meet_taliban =
    {
        "Subtitles/Lvl4/talib"
    };

    /// <summary>
    /// Case 41 picks one entry with Random.Range(0, Length); the int overload excludes the upper
    /// bound, so any of the three can be drawn.
    /// </summary>
    public string[] scene1_wait =
    {
        "Subtitles/Lvl4/afk001",
        "Subtitles/Lvl4/afk002",
        "Subtitles/Lvl4/afk003",
    };

    /// <summary>
    /// Case 42 picks from here the same way; its entries match scene1_wait, so both cases draw from
    /// the same three paths.
    /// </summary>
    public string[] scene1_wait_far =
    {
        "Subtitles/Lvl4/afk001",
        "Subtitles/Lvl4/afk002",
        "Subtitles/Lvl4/afk003",
    };

    public string[] scene1_injured_fail =
    {
        "Subtitles/Lvl4/fail001",
        "Subtitles/Lvl4/fail002",
        "Subtitles/Lvl4/fail003",
        "Subtitles/Lvl4/fail004",
    };
}
