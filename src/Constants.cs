/// <summary>
/// Holds shared string tags and integer layer values as compile-time constants, so every caller
/// compares against one definition instead of repeating literals.
/// </summary>
public static class Constants 
{
	public const string TAG_HERO = "Hero";
	public const string TAG_PLAYER = "Player";
	public const string TAG_WALL_R = "WallR";
	public const string TAG_WALL_L = "WallL";
	public const string TAG_DIALOG = "DialogAOW";
	public const string TAG_ANIMATE_RELATED_OBJECT = "Animation";

	public const int LAYER_STAIRS_L = 8;
	public const int LAYER_STAIRS_R = 13;
	public const int LAYER_STAIRS_UP_R = 15;

	public const int LAYER_INTERIOR = 17;
	public const int LAYER_WALLS = 262144;
}
