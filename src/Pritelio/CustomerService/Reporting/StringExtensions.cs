namespace Pritelio.CustomerService.Reporting
{
    static class StringExtensions
    {
        /// <summary>
        /// Breaks each line longer than width at its last space within the width, by turning that
        /// space into a line break, so the text keeps its length and offsets into it still hold.
        /// A word longer than width stays whole.
        /// </summary>
        public static string BreakUpLongLines( this string text, int width )
        {
            char[] characters = text.ToCharArray();
            int lineStart = 0;
            int lastSpace = -1;
            for ( int index = 0; index < characters.Length; index++ )
            {
                if ( characters[index] == '\n' )
                {
                    lineStart = index + 1;
                    continue;
                }

                if ( characters[index] == ' ' )
                {
                    lastSpace = index;
                }

                if ( index - lineStart >= width && lastSpace >= lineStart )
                {
                    characters[lastSpace] = '\n';
                    lineStart = lastSpace + 1;
                }
            }

            return new string( characters );
        }
    }
}
