/*
 * Orders strings in natural order. Each string is cut into runs of digits and runs of non-digits,
 * and the runs are compared pair by pair from the left: digit runs by integer value, other runs
 * with string.CompareTo. The first unequal pair decides, with the sign flipped for DESC. For
 * example, "file2" sorts before "file10" in ASC because 2 is less than 10.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace WelreVan.VCC.CustomProtocolChannel.Utility
{
    public enum Order { ASC, DESC };

    public class AlphanumComparator : IComparer<string>
    {
        private Order inOrder;
        private enum ChunkType { Alphanumeric, Numeric };

        public AlphanumComparator(Order whatOrder)
        {
            inOrder = whatOrder;
        }

        /// <summary>
        /// Returns true when ch is the same kind, digit or non-digit, as otherCh, the first
        /// character of the run being built.
        /// </summary>
        private bool InChunk(char ch, char otherCh)
        {
            ChunkType type = ChunkType.Alphanumeric;

            if (char.IsDigit(otherCh))
            {
                type = ChunkType.Numeric;
            }

            if ((type == ChunkType.Alphanumeric && char.IsDigit(ch))
                 || (type == ChunkType.Numeric && !char.IsDigit(ch)))
            {
                return false;
            }

            return true;
        }

        public int Compare(string x, string y)
        {
            string s1 = x;
            string s2 = y;

            // A null on either side compares as equal.
            if (s1 == null || s2 == null)
            {
                return 0;
            }

            int thisMarker = 0, thisNumericChunk = 0;
            int thatMarker = 0, thatNumericChunk = 0;

            while ((thisMarker < s1.Length) || (thatMarker < s2.Length))
            {
                // When one string runs out while the other still has characters, the shorter one
                // sorts first in both orders: "a" against "a1" gives -1.
                if (thisMarker >= s1.Length)
                {
                    return -1;
                }
                else if (thatMarker >= s2.Length)
                {
                    return 1;
                }
                char thisCh = s1[thisMarker];
                char thatCh = s2[thatMarker];

                StringBuilder thisChunk = new StringBuilder();
                StringBuilder thatChunk = new StringBuilder();

                // Each inner loop extends the run while the next character is the same kind as the
                // run's first character, leaving the marker on the first character of the next
                // run.
                while ((thisMarker < s1.Length) && (thisChunk.Length == 0 || InChunk(thisCh, thisChunk[0])))
                {
                    thisChunk.Append(thisCh);
                    thisMarker++;

                    if (thisMarker < s1.Length)
                    {
                        thisCh = s1[thisMarker];
                    }
                }

                while ((thatMarker < s2.Length) && (thatChunk.Length == 0 || InChunk(thatCh, thatChunk[0])))
                {
                    thatChunk.Append(thatCh);
                    thatMarker++;

                    if (thatMarker < s2.Length)
                    {
                        thatCh = s2[thatMarker];
                    }
                }

                // If both chunks contain numeric characters, sort them numerically
                int result = 0;
                // Digit runs must fit in an int, or Convert.ToInt32 throws OverflowException.
                // Equal values written differently, such as "007" and "7", count as equal and the
                // comparison moves on.
                if (char.IsDigit(thisChunk[0]) && char.IsDigit(thatChunk[0]))
                {
                    thisNumericChunk = Convert.ToInt32(thisChunk.ToString());
                    thatNumericChunk = Convert.ToInt32(thatChunk.ToString());

                    if (thisNumericChunk < thatNumericChunk)
                    {
                        if (inOrder == Order.ASC)
                        {
                            result = -1;
                        }
                        else if (inOrder == Order.DESC)
                        {
                            result = 1;
                        }
                    }

                    if (thisNumericChunk > thatNumericChunk)
                    {
                        if (inOrder == Order.ASC)
                        {
                            result = 1;
                        }
                        else if (inOrder == Order.DESC)
                        {
                            result = -1;
                        }
                    }
                }
                else
                {
                    // A digit run against a non-digit run also comes here and is compared as text.
                    result = thisChunk.ToString().CompareTo(thatChunk.ToString());

                    if (result == 1 && inOrder == Order.DESC)
                    {
                        result = -1;
                    }
                    else if (result == -1 && inOrder == Order.DESC)
                    {
                        result = 1;
                    }
                }

                if (result != 0)
                {
                    return result;
                }
            }
            return 0;
        }


    }
}
