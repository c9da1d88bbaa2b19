/*
 * Treats a byte array as a flat bit sequence: position n lives in byte n / 8 at bit n % 8 of that
 * byte. SetBit and GetBit handle single bits. SetInt and GetInt build on them to store unsigned
 * fields of a given width, most significant bit first, so a value written with one reads back with
 * the other.
 */
using System;

public static class BitArrayUtil
{
    /// <summary>
    /// Single-bit masks indexed by bit position within a byte; theBitTableP is ORed in to set a
    /// bit, and theBitTableN, its complement, is ANDed in to clear it.
    /// </summary>
    private static readonly byte[] theBitTableP = new byte[8] { 0b_0000_0001, 0b_0000_0010, 0b_0000_0100, 0b_0000_1000, 0b_0001_0000, 0b_0010_0000, 0b_0100_0000, 0b_1000_0000 };
    private static readonly byte[] theBitTableN = new byte[8] { 0b_1111_1110, 0b_1111_1101, 0b_1111_1011, 0b_1111_0111, 0b_1110_1111, 0b_1101_1111, 0b_1011_1111, 0b_0111_1111 };

    //============================================================
    // SetBit（ビット単位の配列に値を設定する）
    //============================================================
    public static void SetBit(byte[] theByteArrey, int thePosition, bool theValue) {

        int thePos = thePosition / 8;
        int theBitPos = thePosition % 8;

        // Only the upper bound is checked; a position past the last byte throws rather than
        // growing the array.
        if (thePos < theByteArrey.Length) {

            if (theValue) {
                theByteArrey[thePos] = (byte)(theByteArrey[thePos] | theBitTableP[theBitPos]);
            }
            else { 
                theByteArrey[thePos] = (byte)(theByteArrey[thePos] & theBitTableN[theBitPos]);
            }
        }
        else {

            throw new IndexOutOfRangeException("Set position out of range.");
        }
    }

    //============================================================
    // GetBit（ビット単位の配列から値を取得する）
    //============================================================
    public static bool GetBit(byte[] theByteArrey, int thePosition) {

        bool theValue = false;
        int thePos = thePosition / 8;
        int theBitPos = thePosition % 8;

        if (thePos < theByteArrey.Length) {

            theValue = 0 < (theByteArrey[thePos] & theBitTableP[theBitPos]);
        }
        else {

            throw new IndexOutOfRangeException("Get position out of range.");
        }

        return theValue;
    }

    //============================================================
    // SetInt（ビット単位の配列に整数を設定する）
    //============================================================
    public static void SetInt(byte[] theByteArrey, int thePosition, int theLength, int theValue) {
    
        // Writes from the last bit of the field backwards, taking the value's lowest bit each
        // time. SetInt(a, 0, 4, 5) sets bits 3, 2, 1, 0 to 1, 0, 1, 0, so the field reads 0101;
        // value bits beyond theLength are dropped.
        int theBitPos = thePosition + theLength -1;
        int theTemp = theValue;
    
        for (int i = 0; i < theLength; i ++) {

            SetBit(theByteArrey, theBitPos - i, (0 < (theTemp % 2)));
            theTemp /= 2;
        }
    }
    
    //============================================================
    // GetInt（ビット単位の配列から整数を取得する）
    //============================================================
    public static int GetInt(byte[] theByteArrey, int thePosition, int theLength) {
    
        int theValue = 0;
    
        for (int i = 0; i < theLength; i ++) {
    
            // Shift left, then add the next bit: reading 0101 gives 0, 1, 2, 5.
            theValue *= 2;
    
            if (GetBit(theByteArrey, thePosition + i)) { theValue ++; }
        }
    
        return theValue;
    }
}
