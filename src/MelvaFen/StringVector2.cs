/*
 * Holds x and y as a pair of strings, both set by the constructor.
 */
using MelvaFen;

namespace MelvaFen
{
    public class StringVector2
    {
        public string x = string.Empty;
        public string y = string.Empty;

        public StringVector2(string x, string y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
