/*
 * Orders strings so that runs of digits compare by numeric value and other runs compare
 * case-insensitively; an Order value flips the sign for descending sorts. Compare walks both
 * strings in step and cuts each one into its next chunk of all-digit or all-non-digit characters.
 * It returns at the first pair of chunks that differ. If no pair differs before one string runs
 * out, the length difference decides.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace WelreVan.VCC.CustomProtocolChannel.Utility
{
    public enum Order {
        ASC = 0,
        DESC = 1
    }
    
    public class AlphanumComparator: IComparer<string>
    {
        /// <summary>
        /// ASC keeps the natural sign of each result; any other value negates it.
        /// </summary>
        private Order sortOrder;

        public AlphanumComparator(Order sortOrder)
        {
            this.sortOrder = sortOrder;
        }

        public int Compare(string x, string y)
        {
            // On strings, == compares values, so equal strings return 0 at once.
            if (x == y)
                return 0;

            string s1 = x as string;
            if (s1 == null)
            {
                return 0;
            }
            string s2 = y as string;
            if (s2 == null)
            {
                return 0;
            }

            int len1 = s1.Length;
            int len2 = s2.Length;
            int marker1 = 0;
            int marker2 = 0;

            // Walk through two the strings with two markers.
            while (marker1 < len1 && marker2 < len2)
            {
                char ch1 = s1[marker1];
                char ch2 = s2[marker2];

                // Some buffers we can build up characters in for each chunk.
                char[] space1 = new char[len1];
                int loc1 = 0;
                char[] space2 = new char[len2];
                int loc2 = 0;

                // Walk through all following characters that are digits or
                // characters in BOTH strings starting at the appropriate marker.
                // Collect char arrays.
                do
                {
                    // A chunk ends at the first character whose digit-ness differs from the
                    // chunk's first character, or at the end of the string. The two strings are
                    // chunked independently, so paired chunks can differ in length.
                    space1[loc1++] = ch1;
                    marker1++;

                    if (marker1 < len1)
                    {
                        ch1 = s1[marker1];
                    }
                    else
                    {
                        break;
                    }
                } while (char.IsDigit(ch1) == char.IsDigit(space1[0]));

                do
                {
                    space2[loc2++] = ch2;
                    marker2++;

                    if (marker2 < len2)
                    {
                        ch2 = s2[marker2];
                    }
                    else
                    {
                        break;
                    }
                } while (char.IsDigit(ch2) == char.IsDigit(space2[0]));

                // If we have collected numbers, compare them numerically.
                // Otherwise, if we have strings, compare them alphabetically.
                string str1 = new string(space1);
                string str2 = new string(space2);

                int result;

                // Chunks are compared as numbers only when both start with a digit; a digit chunk
                // against a letter chunk falls back to text comparison. For example, 9 against 10
                // parses to 9 and 10 and gives -1, so 9 sorts first, while a plain string
                // comparison would put 10 first.
                if (char.IsDigit(space1[0]) && char.IsDigit(space2[0]))
                {
                    int thisNumericChunk = int.Parse(str1);
                    int thatNumericChunk = int.Parse(str2);
                    result = thisNumericChunk.CompareTo(thatNumericChunk);
                }
                else
                {
                    result = string.Compare(str1, str2, true);
                }

                if (result != 0)
                {
                    if (sortOrder == Order.ASC)
                    {
                        return result;
                    }
                    else
                    {
                        return -1*result;   
                    }
                }
            }
            // Every compared chunk matched, so in ascending order the shorter string comes first.
            // For example, 7 against 07: both parse to 7, and the result is 1 - 2 = -1.
            if (sortOrder == Order.ASC)
            {
                return len1 - len2;
            }
            else
            {
                return -1*(len1 - len2);
            }
        }
    }
}
