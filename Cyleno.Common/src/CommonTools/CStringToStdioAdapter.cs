/*
 * Do inserts a fixed delimiter line every 16 K characters of a string. Undo removes every
 * occurrence of that delimiter, so the original text comes back.
 */
using System;


namespace CommonTools
{
    public class CStringToStdioAdapter
    {
        public static string Do(string str)
        {
            const string DELIM = "{C3903B13-4B3A-45ee-AABC-DB06B6100186}\n";

            for (int N = 16 * 1024; N < str.Length; 
				str = str.Insert(N, DELIM), N += DELIM.Length, N += 16 * 1024 );
            return str;
        }
        public static string Undo(string str)
        {
            string DELIM = "{C3903B13-4B3A-45ee-AABC-DB06B6100186}\n";

            return str.Replace(DELIM, "");
        }
    }
}
