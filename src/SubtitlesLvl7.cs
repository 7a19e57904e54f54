/*
 * Subtitle path arrays for level 7 dialogs; ManagerLvl7Scene1 creates one instance in Start and
 * passes fields such as subStart, subFirstHos and subExit to hv.ShowDialog.
 */
using UnityEngine;

public class SubtitlesLvl7
{
    public string[] subStart = new string[] { "Subtitles/Lvl7/m001", "Subtitles/Lvl7/m002", "Subtitles/Lvl7/m004", "Subtitles/Lvl7/m005" };
    public string[] subExploison = new string[] { "Subtitles/Lvl7/m006", "Subtitles/Lvl7/m007", "Subtitles/Lvl7/m008" };
    public string[] subAfk = new string[] { "Subtitles/Lvl7/m009", "Subtitles/Lvl7/m010", "Subtitles/Lvl7/m011" };
    /// <summary>
    /// Shares its first two paths with subAfk and differs only in the last.
    /// </summary>
    public string[] subAfkExit = new string[] { "Subtitles/Lvl7/m009", "Subtitles/Lvl7/m010", "Subtitles/Lvl7/m012" };
    public string[] subAdamExit = new string[] { "Subtitles/Lvl7/m013" };
    public string[] subFirstHos = new string[] { "Subtitles/Lvl7/m014", "Subtitles/Lvl7/m015", "Subtitles/Lvl7/m016", "Subtitles/Lvl7/m017", "Subtitles/Lvl7/m018" };
    public string[] subSecondHos = new string[] { "Subtitles/Lvl7/m019", "Subtitles/Lvl7/m020", "Subtitles/Lvl7/m021" };
    public string[] subThirdHos = new string[] { "Subtitles/Lvl7/m022", "Subtitles/Lvl7/m023", "Subtitles/Lvl7/m024", "Subtitles/Lvl7/m025", "Subtitles/Lvl7/m026" };
    public string[] subProblem = new string[] { "Subtitles/Lvl7/m027", "Subtitles/Lvl7/m028", "Subtitles/Lvl7/m029", "Subtitles/Lvl7/m030" };
    public string[] subExit = new string[] { "Subtitles/Lvl7/m031" };
}
