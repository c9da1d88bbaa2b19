/// <summary>
/// Reads and writes single bits and multi-bit integer fields in a byte array, with bit p stored in
/// byte p/8 at bit p%8 (lowest bit first). SetInt and GetInt build on SetBit and GetBit and put a
/// field's most significant bit at its lowest position, so GetInt reads back what SetInt wrote.
/// </summary>
public static class BitArreyUtil
{
	private readonly static byte[] theBitTableP =
		{ 0x01, 0x02, 0x04, 0x08, 0x10, 0x20, 0x40, 0x80 };

	/// <summary>
	/// Each entry is the bitwise complement of the matching theBitTableP entry, so ANDing with it
	/// clears just that bit.
	/// </summary>
	private readonly static byte[] theBitTableN =
		{ 254, 253, 251, 247, 239, 223, 191, 127 };

	public static void SetBit(byte[] theByteArrey, int thePosition, bool theValue)
	{
		var Index = thePosition / 8;
		var BitPos = thePosition % 8;
		// Positions past the end of the array are ignored.
		if (Index < theByteArrey.Length)
		{
			if (theValue)
				theByteArrey[Index] |=
					theBitTableP[BitPos];
			else
				theByteArrey[Index] &=
					theBitTableN[BitPos];
		};
	}

	public static bool GetBit(byte[] theByteArrey, int thePosition)
	{
		bool theValue = false;
		var Index = thePosition / 8;
		var BitPos = thePosition % 8;
		// Positions past the end of the array read as false.
		if (Index < theByteArrey.Length)
		{
			theValue =
				((theByteArrey[Index] & theBitTableP[BitPos]) > 0);
		}
		return theValue;
	}

	public static void SetInt(byte[] theByteArrey, int thePosition, int theLength, int theValue)
	{
		// Example: position 3, length 4, value 5 writes bits 6, 5, 4 and 3 as 1, 0, 1, 0, and
		// value bits above the length are dropped.
		var BitPos = thePosition + theLength - 1;
		int BitValue = theValue;

		for (int index = 0; index < theLength; index++)
		{
			SetBit(theByteArrey, BitPos - index, ((BitValue % 2) > 0));
			BitValue = BitValue / 2;
		}

	}

	public static int GetInt(byte[] theByteArrey, int thePosition, int theLength)
	{
		int theValue = 0;

		for (int index = 0; index < theLength; index++)
		{
			// Each step shifts the value left and adds the next bit, so position 3, length 4 reads
			// 0101 back as 5.
			theValue *= 2;
			if (GetBit(theByteArrey, thePosition + index))
				theValue += 1;
		}

		return theValue;
	}

}
