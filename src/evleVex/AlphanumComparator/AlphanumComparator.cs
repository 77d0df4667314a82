/*
 * Orders strings the way people read numbered names, so "item2" sorts before "item10". Each string
 * is cut into alternating runs of digits and non-digits, and the runs are compared pairwise from
 * the left. Digit runs are compared by numeric value and all other runs by ordinary string
 * comparison. The first unequal pair decides the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Text;

namespace evleVex.AlphanumComparator
{
    //From https://stackoverflow.com/questions/4373259/comparing-numbers-in-strings-c-sharp-strnatcmp

    //Many http://www.codeproject.com/Articles/22783/C-NET-Implementation-of-the-StrNatCmp-Function use cases and contributions of this comparison
    //are only valid for comparing Filenames for PC explorer. 
    public class AlphanumComparator : IComparer<object>
    {
        private enum ChunkType { Alphanumeric, Numeric };

        /// <summary>
        /// Returns true when ch is the same kind of character as otherCh, the first character of
        /// the run: both digits or both non-digits. Letters, spaces and punctuation all count as
        /// one non-digit kind.
        /// </summary>
        private bool InChunk(char ch, char otherCh)
        {
            ChunkType type = ChunkType.Alphanumeric;

            if (char.IsDigit(otherCh))
                type = ChunkType.Numeric;

            if ((type == ChunkType.Alphanumeric && char.IsDigit(ch))
                || (type == ChunkType.Numeric && !char.IsDigit(ch)))
            {
                return false;
            }

            return true;
        }

        public int Compare(object x, object y)
        {
            String s1 = x as string;
            String s2 = y as string; 
            // A null or non-string value on either side is reported as equal instead of throwing.
            if (s1 == null || s2 == null)
            {
                return 0;
            }

            int thisMarker = 0;
            int thatMarker = 0;
            BigInteger thisNumericChunk = 0, thatNumericChunk = 0;

            while ((thisMarker < s1.Length) || (thatMarker < s2.Length))
            {
                // If all earlier runs matched, the string that runs out first sorts first, so
                // "file" precedes "file1".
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

                // The empty-chunk test always lets the first character in. Later characters join
                // only while InChunk holds, which leaves the marker on the first character of the
                // next run.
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

                int result = 0;
                // If both chunks contain numeric characters, sort them numerically
                if (Char.IsDigit(thisChunk[0]) && Char.IsDigit(thatChunk[0]))
                {
                    // BigInteger keeps long digit runs from overflowing. Runs with the same value
                    // but different leading zeros, such as "a007" and "a7", compare equal here.
                    thisNumericChunk = BigInteger.Parse(thisChunk.ToString());
                    thatNumericChunk = BigInteger.Parse(thatChunk.ToString());

                    if (thisNumericChunk < thatNumericChunk)
                    {
                        result = -1;
                    }

                    if (thisNumericChunk > thatNumericChunk)
                    {
                        result = 1;
                    }
                }
                else
                {
                    // This branch runs when at least one run is non-numeric, so a digit run
                    // against a letter run falls back to culture-aware string ordering.
                    result = thisChunk.ToString().CompareTo(thatChunk.ToString());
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
