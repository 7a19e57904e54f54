/*
 * Verify returns the given condition unchanged, letting callers branch on it.
 */
namespace JaldeTro
{ 
	public class Debug
	{
		public static bool Verify(bool condition, string message)
		{
			return condition;
		}

		public static bool Verify(bool condition)
		{
			return condition;
		}
	}
}
