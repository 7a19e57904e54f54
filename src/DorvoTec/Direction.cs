/*
 * Lists four directions; with no explicit values they number 0 to 3 in the order given.
 */
namespace DorvoTec
{
	public enum Direction
	{
		Right,
		Left,
		Up,
		Down
	}
}
