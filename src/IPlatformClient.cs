/// <summary>
/// Declares a two-value FlipMode enum and the IPlatformClient interface with four void members.
/// </summary>
public enum FlipMode
{
	RightToLeft,
	LeftToRight
}
public interface IPlatformClient
{
    void Achieve(string s);
    void LoadProfile();
    void SaveProfile(string text);
    void SaveItems();
}
