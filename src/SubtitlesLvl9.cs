/*
 * Holds this level's subtitle keys as string arrays, one per dialogue, and each instance gets its
 * own arrays. ManagerLvl9Scene2 creates one and passes sub_prologue and sub_fight1 to
 * hv.ShowDialog.
 */
using DorvoTec;
using UnityEngine;

public class SubtitlesLvl9
{
    public string[] subTaylorDeath =
    {
        "Subtitles/Lvl9/m001",
        "Subtitles/Lvl9/m002"
    };
    public string[] subRadioDeath =
    {
        "Subtitles/Lvl9/m003",
        "Subtitles/Lvl9/m004",
        "Subtitles/Lvl9/m005",
        "Subtitles/Lvl9/m006",
        "Subtitles/Lvl9/m007",
        "Subtitles/Lvl9/m008"
    };

    public string[] sub1 =
    {
        "Subtitles/Lvl9/m009",
        "Subtitles/Lvl9/m010",
        "Subtitles/Lvl9/m011"
    };
    public string[] sub2 =
    {
        "Subtitles/Lvl9/m012",
        "Subtitles/Lvl9/m013",
        "Subtitles/Lvl9/m014"
    };
    public string[] sub3 =
    {
        "Subtitles/Lvl9/m015",
        "Subtitles/Lvl9/m016"
    };

    public string[] sub_fight1 =
    {
        "Subtitles/Lvl9/f001",
        "Subtitles/Lvl9/f002",
        "Subtitles/Lvl9/f003"
    };

    public string[] sub_prologue =
    {
        "WtoGo"
    };
}
