/*
 * Static helpers that count non-overlapping substring matches, encode text as UTF-16 little-endian
 * bytes, and collapse each run of CR/LF characters into one platform newline.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace tov_vista
{
     class Utils
    {
        public Utils()
        {
 
        }
 
        public static int CountStringOccurrences(string text, string pattern)
        {
            int count = 0;
            int i = 0;

            // Without this guard an empty pattern would match at the same index forever.
            if (pattern.Length == 0)
                return 0;

            while ((i = text.IndexOf(pattern, i)) != -1)
            {
                // Skipping past the match keeps counts non-overlapping: "aaaa" with "aa" gives 2.
                i += pattern.Length;
                count++;
            }

            return count;

        }

        public byte[] StringToByte(string text)
        {

            return Encoding.Unicode.GetBytes(text);

        }

         public static string format_crlf(string line)
        {
            int crlf_found = 0;
            string new_str="";

            if (line == null)
                return null;
            foreach (Char c in line)
            {
                if ((c == '\r') || (c == '\n'))
                {
                    // Only a run's first break emits a newline, so "a\r\n\nb" becomes a, one
                    // NewLine, b.
                    if (crlf_found == 0)
                    {
                        crlf_found = 1;
                        new_str =new_str + Environment.NewLine;
                    }
                }
                else
                {
                    crlf_found = 0;
                    new_str= new_str+c.ToString() ;
                }
            } // foreach

            return new_str;
        }

    }

}
