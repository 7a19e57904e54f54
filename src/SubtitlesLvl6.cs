/*
 * Groups subtitle path strings into one array per level 6 dialog, in play order, the same way
 * SubtitlesLvl7 feeds the arrays that ManagerLvl7Scene1 passes to hv.ShowDialog.
 */
using UnityEngine;

public class SubtitlesLvl6
{
    public string[] subStart = new string[] { "Subtitles/Lvl6/s001", "Subtitles/Lvl6/s002", "Subtitles/Lvl6/s003" };
    public string[] subTailor1 = new string[] { "Subtitles/Lvl6/s004", "Subtitles/Lvl6/s005", "Subtitles/Lvl6/s006" };
    public string[] subTailor2 = new string[] { "Subtitles/Lvl6/s007" };
    public string[] subAdam1 = new string[] { "Subtitles/Lvl6/s008", "Subtitles/Lvl6/s009" };
    public string[] subAdam2 = new string[] { "Subtitles/Lvl6/s010", "Subtitles/Lvl6/s011" };
    /// <summary>
    /// Jagged array holding two alternative two-line dialogs, so a caller selects one inner array
    /// by index.
    /// </summary>
    public string[][] subClosedDoor = new string[][] { new string[] { "Subtitles/Lvl6/s012", "Subtitles/Lvl6/s013" }, new string[] { "Subtitles/Lvl6/s014", "Subtitles/Lvl6/s015" } };
    public string[] subMap = new string[] { "Subtitles/Lvl6/s016", "Subtitles/Lvl6/s017", "Subtitles/Lvl6/s018", "Subtitles/Lvl6/s020" };
    /// <summary>
    /// Reuses the first path of subStart.
    /// </summary>
    public string[] subHalfMap = new string[] { "Subtitles/Lvl6/s001" };
    public string[] subPuzzleStart = new string[] { "Subtitles/Lvl6/p001" };
    public string[] subPuzzle = new string[] { "Subtitles/Lvl6/p002", "Subtitles/Lvl6/p003", "Subtitles/Lvl6/p004"};
    public string[] subPuzzleFinish = new string[] { "Subtitles/Lvl6/p005", "Subtitles/Lvl6/p006" };
    public string[] subMorzeStart = new string[] { "Subtitles/Lvl6/m001", "Subtitles/Lvl6/m002" };
    public string[] subMorze = new string[] { "Subtitles/Lvl6/m003" };
    public string[] subMorzeFinish = new string[] { "Subtitles/Lvl6/m004", "Subtitles/Lvl6/m005" };
    public string[] subFinish = new string[] { "Subtitles/Lvl6/fin001", "Subtitles/Lvl6/fin002", "Subtitles/Lvl6/fin003" };
}
