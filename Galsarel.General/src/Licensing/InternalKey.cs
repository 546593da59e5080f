/*
 * Turns a 29-character license key string into five 25-bit fields and reorders their bits. Each
 * run of five characters is mapped by getEncodedValue to 5-bit values and packed into one part;
 * the characters between runs are not read. unscrambleKey then builds a new key, taking each of
 * the 125 destination bits from the source bit that encryptArray names. The bit helpers address a
 * field by its highest bit p, counted from 0 at the least significant end. KeyVersion and
 * CalculateChecksum read 5-bit groups from the resulting parts.
 */
using System;
using System.Security.Cryptography;

namespace Galsarel.General.Licensing
{
	internal class InternalKey
	{
		/// <summary>
		/// FromLicenseKeyString requires one character fewer, 29: 25 encoded characters plus 4
		/// unread ones.
		/// </summary>
		public const int CGO_LCS_KEYBUFFERLENGTH = 30;  // includes room for NUL terminator
		/// <summary>
		/// Each part holds 25 bits, five 5-bit groups, in the low bits of a uint.
		/// </summary>
		public const int CGO_LCS_PART1_SIZE = 25;
		public const int CGO_LCS_PART2_SIZE = 25;
		public const int CGO_LCS_PART3_SIZE = 25;
		public const int CGO_LCS_PART4_SIZE = 25;
		public const int CGO_LCS_PART5_SIZE = 25;
		/// <summary>
		/// 125 bits in all, the range unscrambleKey walks.
		/// </summary>
		public const int CGO_LCS_KEYSIZE = CGO_LCS_PART1_SIZE + CGO_LCS_PART2_SIZE + CGO_LCS_PART3_SIZE + CGO_LCS_PART4_SIZE + CGO_LCS_PART5_SIZE;
		
		/// <summary>
		/// Entry i is the source bit index for destination bit i. Fewer than 125 entries makes
		/// unscrambleKey throw; a value of 125 or more matches no branch and leaves that bit 0.
		/// </summary>
		public static readonly int[] encryptArray = {
			  0,   1,   2,   3,   4,   5,   6,   7,   8,   9,
			 10,  11,  12,  13,  14,  15,  16,  17,  18,  19,
			 20,  21,  22,  23,  24,  25,  26,  27,  28,  29,
			 30,  31,  32,  33,  34,  35,  36,  37,  38,  39,
			 40,  41,  42,  43,  44,  45,  46,  47,  48,  49,
			 50,  51,  52,  53,  54,  55,  56,  57,  58,  59,
			 60,  61,  62,  63,  64,  65,  66,  67,  68,  69,
			 70,  71,  72,  73,  74,  75,  76,  77,  78,  79,
			 80,  81,  82,  83,  84,  85,  86,  87,  88,  89,
			 90,  91,  92,  93,  94,  95,  96,  97,  98,  99,
			100, 101, 102, 103, 104, 105, 106, 107, 108, 109,
			110, 111, 112, 113, 114, 115, 116, 117, 118, 119,
			120, 121, 122, 123, 124
		};
		
		/// <summary>
		/// Raw 25-bit fields; 0 is the state of a freshly constructed key.
		/// </summary>
		private uint m_part1;
		private uint m_part2;
		private uint m_part3;
		private uint m_part4;
		private uint m_part5;

		
		public uint part1
		{
			get { return m_part1; }
			set { m_part1 = value; }
		}
		
		public uint  part2
		{
			get { return m_part2; }
			set { m_part2 = value; }
		}
		
		public uint  part3
		{
			get { return m_part3; }
			set { m_part3 = value; }
		}
		
		public uint  part4
		{
			get { return m_part4; }
			set { m_part4 = value; }
		}
		
		public uint  part5
		{
			get { return m_part5; }
			set { m_part5 = value; }
		}
		
		/// <summary>
		/// Group 1 of part1 is bits 0–4. A part1 of 0 throws, so a key whose part1 decodes to all
		/// zero bits counts as uninitialized.
		/// </summary>
		public uint KeyVersion
		{
			get {
				if (this.part1 == 0)
				{
					throw new LicenseException("Attempt to get KeyVersion from uninitialized key (part1).");
				}
				return get5Bits(this.part1, 1);
			}
		}

		public InternalKey()
		{
		}

		/// <summary>
		/// A null string throws NullReferenceException and a wrong length throws LicenseException.
		/// Characters at indices 5, 11, 17 and 23 are never read, so any character is accepted
		/// there. Index 0 fills group 1, the lowest bits: "2" there sets part1's bits 0–4 to 2. An
		/// unknown character elsewhere throws from getEncodedValue.
		/// </summary>
		public static InternalKey FromLicenseKeyString(string licenseKeyString)
		{
			if (licenseKeyString.Length != CGO_LCS_KEYBUFFERLENGTH-1) {
				throw new LicenseException("Invalid License Key Format");
			}

			char[] arrKey = licenseKeyString.ToCharArray();
			InternalKey encryptedKey = new InternalKey();

			encryptedKey.part1 = set5Bits (encryptedKey.part1, 1, getEncodedValue (arrKey [0]));
			encryptedKey.part1 = set5Bits (encryptedKey.part1, 2, getEncodedValue (arrKey [1]));
			encryptedKey.part1 = set5Bits (encryptedKey.part1, 3, getEncodedValue (arrKey [2]));
			encryptedKey.part1 = set5Bits (encryptedKey.part1, 4, getEncodedValue (arrKey [3]));
			encryptedKey.part1 = set5Bits (encryptedKey.part1, 5, getEncodedValue (arrKey [4]));

			encryptedKey.part2 = set5Bits (encryptedKey.part2, 1, getEncodedValue (arrKey [6]));
			encryptedKey.part2 = set5Bits (encryptedKey.part2, 2, getEncodedValue (arrKey [7]));
			encryptedKey.part2 = set5Bits (encryptedKey.part2, 3, getEncodedValue (arrKey [8]));
			encryptedKey.part2 = set5Bits (encryptedKey.part2, 4, getEncodedValue (arrKey [9]));
			encryptedKey.part2 = set5Bits (encryptedKey.part2, 5, getEncodedValue (arrKey [10]));

			encryptedKey.part3 = set5Bits (encryptedKey.part3, 1, getEncodedValue (arrKey [12]));
			encryptedKey.part3 = set5Bits (encryptedKey.part3, 2, getEncodedValue (arrKey [13]));
			encryptedKey.part3 = set5Bits (encryptedKey.part3, 3, getEncodedValue (arrKey [14]));
			encryptedKey.part3 = set5Bits (encryptedKey.part3, 4, getEncodedValue (arrKey [15]));
			encryptedKey.part3 = set5Bits (encryptedKey.part3, 5, getEncodedValue (arrKey [16]));

			encryptedKey.part4 = set5Bits (encryptedKey.part4, 1, getEncodedValue (arrKey [18]));
			encryptedKey.part4 = set5Bits (encryptedKey.part4, 2, getEncodedValue (arrKey [19]));
			encryptedKey.part4 = set5Bits (encryptedKey.part4, 3, getEncodedValue (arrKey [20]));
			encryptedKey.part4 = set5Bits (encryptedKey.part4, 4, getEncodedValue (arrKey [21]));
			encryptedKey.part4 = set5Bits (encryptedKey.part4, 5, getEncodedValue (arrKey [22]));

			encryptedKey.part5 = set5Bits (encryptedKey.part5, 1, getEncodedValue (arrKey [24]));
			encryptedKey.part5 = set5Bits (encryptedKey.part5, 2, getEncodedValue (arrKey [25]));
			encryptedKey.part5 = set5Bits (encryptedKey.part5, 3, getEncodedValue (arrKey [26]));
			encryptedKey.part5 = set5Bits (encryptedKey.part5, 4, getEncodedValue (arrKey [27]));
			encryptedKey.part5 = set5Bits (encryptedKey.part5, 5, getEncodedValue (arrKey [28]));
			
			// The caller receives the reordered key, not the directly decoded one.
			return unscrambleKey(encryptedKey);
		}

		#region SET/GET BIT utils
		/// <summary>
		/// Fills four bytes from the cryptographic random generator and reads them as one uint.
		/// </summary>
		public static uint getRandomBits()
		{
			var rand = new RNGCryptoServiceProvider();
			byte[] arr = BitConverter.GetBytes(0u);
			rand.GetBytes(arr);
			return BitConverter.ToUInt32(arr, 0);
		}

		// Returns number of days between 1/1/2003 and this date.
		public static uint getTime()
		{
			return getTime(DateTime.Now);
		}
		/// <summary>
		/// Convert.ToUInt32 rounds TotalDays to the nearest whole day, with ties going to the even
		/// number. Noon on 2003-01-02 gives 1.5, which becomes 2. Any date before 2003-01-01 gives
		/// a negative span and throws OverflowException.
		/// </summary>
		public static uint getTime(DateTime dateTime)
		{
			TimeSpan span = new TimeSpan(0);
			span = dateTime - new DateTime(2003, 1, 1);
			return Convert.ToUInt32(span.TotalDays);
		}

		/// <summary>
		/// Returns the n-bit field whose highest bit is p, shifted down to bit 0; getBits(x, 9, 5)
		/// returns bits 5–9.
		/// </summary>
		public static uint getBits(uint x, int p, int n)
		{
			uint ret = ( x >> (p + 1 - n) ) & ~(((uint)0xffffffff) << n);
			return ret;
		}
		public static uint get1Bit(uint x, int p)
		{
			return getBits(x, p, 1);
		}
		/// <summary>
		/// Group p, counted from 1, occupies bits 5p−5 to 5p−1: p=1 is bits 0–4 and p=5 is bits
		/// 20–24.
		/// </summary>
		public static uint get5Bits(uint x, int p)
		{
			return getBits(x, (p*5)-1, 5);
		}
		/// <summary>
		/// Clears the n-bit field ending at bit p, then ORs in the low n bits of y moved into
		/// place. setBits(0, 9, 5, 3) gives 3&lt;&lt;5 = 96; bits of y above n are dropped, so y=33
		/// with n=5 stores 1.
		/// </summary>
		public static uint setBits(uint x, int p, int n, uint y)
		{
			return (uint) (x & ((((uint)0xffffffff) << p + 1) | 
				~(((uint)0xffffffff)<< (p+1-n))) | 
				(y & ~(((uint)0xffffffff) << n)) << (p + 1 - n));
		}
		public static uint set1Bit(uint x, int p, uint y)
		{
			return setBits(x, p, 1, y);
		}
		public static uint set5Bits(uint x, int p, uint y)
		{
			return setBits(x, (p*5)-1, 5, y);
		}
		#endregion
		
		#region Encoding
		public static uint getEncodedValue(char character)
		{
			uint value = 32;
			switch (character)
			{
				case '0':
				case 'O':
				case 'o':
					value = 0;
					break;
				case '1':
				case 'I':
				case 'L':
				case 'i':
				case 'l':
					value = 1;
					break;
				case '2':
					value = 2;
					break;
				case '3':
					value = 3;
					break;
				case '4':
					value = 4;
					break;
				case '5':
					value = 5;
					break;
				case '6':
					value = 6;
					break;
				case '7':
					value = 7;
					break;
				case '8':
					value = 8;
					break;
				case '9':
					value = 9;
					break;
				case 'A':
				case 'a':
					value = 10;
					break;
				case 'B':
				case 'b':
					value = 11;
					break;
				case 'C':
				case 'c':
					value = 12;
					break;
				case 'D':
				case 'd':
					value = 13;
					break;
				case 'E':
				case 'e':
					value = 14;
					break;
				case 'F':
				case 'f':
					value = 15;
					break;
				case 'G':
				case 'g':
					value = 16;
					break;
				case 'H':
				case 'h':
					value = 17;
					break;
				case 'J':
				case 'j':
					value = 18;
					break;
				case 'K':
				case 'k':
					value = 19;
					break;
				case 'M':
				case 'm':
					value = 20;
					break;
				case 'N':
				case 'n':
					value = 21;
					break;
				case 'P':
				case 'p':
					value = 22;
					break;
				case 'Q':
				case 'q':
					value = 23;
					break;
				case 'R':
				case 'r':
					value = 24;
					break;
				case 'S':
				case 's':
					value = 25;
					break;
				case 'T':
				case 't':
					value = 26;
					break;
				case 'V':
				case 'v':
					value = 27;
					break;
				case 'W':
				case 'w':
					value = 28;
					break;
				case 'X':
				case 'x':
					value = 29;
					break;
				case 'Y':
				case 'y':
					value = 30;
					break;
				case 'Z':
				case 'z':
					value = 31;
					break;
				default:
					throw new LicenseException("Error: with encoding  (invalid character).");
			}
			return value;
		}
		#endregion
		
		/// <summary>
		/// For each destination bit i, the if-chains split i into part (i/25) and bit (i%25) and
		/// split encryptArray[i] the same way for the source. For example, i=30 writes part2 bit 5,
		/// and a source index of 57 would read part3 bit 7. dKey starts at zero, so a bit with no
		/// matching source stays 0.
		/// </summary>
		private static InternalKey unscrambleKey(InternalKey eKey)
		{
			InternalKey dKey = new InternalKey();
			for (int i = 0; i < CGO_LCS_KEYSIZE; ++i)
			{
				int index = encryptArray[i];
				if (i < CGO_LCS_PART1_SIZE)
				{
					if (index < CGO_LCS_PART1_SIZE)
					{
						dKey.part1 = set1Bit(dKey.part1, i, get1Bit(eKey.part1, index));
					}
					else if (index < CGO_LCS_PART2_SIZE*2)
					{
						dKey.part1 = set1Bit(dKey.part1, i, get1Bit(eKey.part2, index - CGO_LCS_PART2_SIZE));
					}
					else if (index < CGO_LCS_PART3_SIZE*3)
					{
						dKey.part1 = set1Bit(dKey.part1, i, get1Bit(eKey.part3, index - CGO_LCS_PART3_SIZE*2));
					}
					else if (index < CGO_LCS_PART4_SIZE*4)
					{
						dKey.part1 = set1Bit(dKey.part1, i, get1Bit(eKey.part4, index - CGO_LCS_PART4_SIZE*3));
					}
					else if (index < CGO_LCS_PART5_SIZE*5)
					{
						dKey.part1 = set1Bit(dKey.part1, i, get1Bit(eKey.part5, index - CGO_LCS_PART5_SIZE*4));
					}
				}
				else if (i < CGO_LCS_PART2_SIZE*2)
				{
					if (index < CGO_LCS_PART1_SIZE)
					{
						dKey.part2 = set1Bit(dKey.part2, i - CGO_LCS_PART2_SIZE, get1Bit(eKey.part1, index));
					}
					else if (index < CGO_LCS_PART2_SIZE*2)
					{
						dKey.part2 = set1Bit(dKey.part2, i - CGO_LCS_PART2_SIZE, get1Bit(eKey.part2, index - CGO_LCS_PART2_SIZE));
					}
					else if (index < CGO_LCS_PART3_SIZE*3)
					{
						dKey.part2 = set1Bit(dKey.part2, i - CGO_LCS_PART2_SIZE, get1Bit(eKey.part3, index - CGO_LCS_PART3_SIZE*2));
					}
					else if (index < CGO_LCS_PART4_SIZE*4)
					{
						dKey.part2 = set1Bit(dKey.part2, i - CGO_LCS_PART2_SIZE, get1Bit(eKey.part4, index - CGO_LCS_PART4_SIZE*3));
					}
					else if (index < CGO_LCS_PART5_SIZE*5)
					{
						dKey.part2 = set1Bit(dKey.part2, i - CGO_LCS_PART2_SIZE, get1Bit(eKey.part5, index - CGO_LCS_PART5_SIZE*4));
					}
				}
				else if (i < CGO_LCS_PART3_SIZE*3)
				{
					if (index < CGO_LCS_PART1_SIZE)
					{
						dKey.part3 = set1Bit(dKey.part3, i - CGO_LCS_PART3_SIZE*2, get1Bit(eKey.part1, index));
					}
					else if (index < CGO_LCS_PART2_SIZE*2)
					{
						dKey.part3 = set1Bit(dKey.part3, i - CGO_LCS_PART3_SIZE*2, get1Bit(eKey.part2, index - CGO_LCS_PART2_SIZE));
					}
					else if (index < CGO_LCS_PART3_SIZE*3)
					{
						dKey.part3 = set1Bit(dKey.part3, i - CGO_LCS_PART3_SIZE*2, get1Bit(eKey.part3, index - CGO_LCS_PART3_SIZE*2));
					}
					else if (index < CGO_LCS_PART4_SIZE*4)
					{
						dKey.part3 = set1Bit(dKey.part3, i - CGO_LCS_PART3_SIZE*2, get1Bit(eKey.part4, index - CGO_LCS_PART4_SIZE*3));
					}
					else if (index < CGO_LCS_PART5_SIZE*5)
					{
						dKey.part3 = set1Bit(dKey.part3, i - CGO_LCS_PART3_SIZE*2, get1Bit(eKey.part5, index - CGO_LCS_PART5_SIZE*4));
					}
				}
				else if (i < CGO_LCS_PART4_SIZE*4)
				{
					if (index < CGO_LCS_PART1_SIZE)
					{
						dKey.part4 = set1Bit(dKey.part4, i - CGO_LCS_PART4_SIZE*3, get1Bit(eKey.part1, index));
					}
					else if (index < CGO_LCS_PART2_SIZE*2)
					{
						dKey.part4 = set1Bit(dKey.part4, i - CGO_LCS_PART4_SIZE*3, get1Bit(eKey.part2, index - CGO_LCS_PART2_SIZE));
					}
					else if (index < CGO_LCS_PART3_SIZE*3)
					{
						dKey.part4 = set1Bit(dKey.part4, i - CGO_LCS_PART4_SIZE*3, get1Bit(eKey.part3, index - CGO_LCS_PART3_SIZE*2));
					}
					else if (index < CGO_LCS_PART4_SIZE*4)
					{
						dKey.part4 = set1Bit(dKey.part4, i - CGO_LCS_PART4_SIZE*3, get1Bit(eKey.part4, index - CGO_LCS_PART4_SIZE*3));
					}
					else if (index < CGO_LCS_PART5_SIZE*5)
					{
						dKey.part4 = set1Bit(dKey.part4, i - CGO_LCS_PART4_SIZE*3, get1Bit(eKey.part5, index - CGO_LCS_PART5_SIZE*4));
					}
				}
				else if (i < CGO_LCS_KEYSIZE)
				{
					if (index < CGO_LCS_PART1_SIZE)
					{
						dKey.part5 = set1Bit(dKey.part5, i - CGO_LCS_PART5_SIZE*4, get1Bit(eKey.part1, index));
					}
					else if (index < CGO_LCS_PART2_SIZE*2)
					{
						dKey.part5 = set1Bit(dKey.part5, i - CGO_LCS_PART5_SIZE*4, get1Bit(eKey.part2, index - CGO_LCS_PART2_SIZE));
					}
					else if (index < CGO_LCS_PART3_SIZE*3)
					{
						dKey.part5 = set1Bit(dKey.part5, i - CGO_LCS_PART5_SIZE*4, get1Bit(eKey.part3, index - CGO_LCS_PART3_SIZE*2));
					}
					else if (index < CGO_LCS_PART4_SIZE*4)
					{
						dKey.part5 = set1Bit(dKey.part5, i - CGO_LCS_PART5_SIZE*4, get1Bit(eKey.part4, index - CGO_LCS_PART4_SIZE*3));
					}
					else if (index < CGO_LCS_PART5_SIZE*5)
					{
						dKey.part5 = set1Bit(dKey.part5, i - CGO_LCS_PART5_SIZE*4, get1Bit(eKey.part5, index - CGO_LCS_PART5_SIZE*4));
					}
				}
			}
			
			return dKey;
		}
		
        /// <summary>
        /// Bits 0–4 of the result are the XOR of the twelve groups listed first, and bits 5–9 come
        /// from the second list; higher bits stay 0, so the result is below 1024.
        /// </summary>
        public static uint CalculateChecksum(InternalKey iKey)
        {
            uint value = 0;

			// The first step of each group copies a value in; each later step XORs another group
			// into it.
			value = set5Bits(value, 1, get5Bits(iKey.part1, 2));
			value = set5Bits(value, 1, get5Bits(value, 1) ^ get5Bits(iKey.part1, 3));
			value = set5Bits(value, 1, get5Bits(value, 1) ^ get5Bits(iKey.part1, 5));
			value = set5Bits(value, 1, get5Bits(value, 1) ^ get5Bits(iKey.part2, 2));
			value = set5Bits(value, 1, get5Bits(value, 1) ^ get5Bits(iKey.part2, 4));
			value = set5Bits(value, 1, get5Bits(value, 1) ^ get5Bits(iKey.part2, 5));
			value = set5Bits(value, 1, get5Bits(value, 1) ^ get5Bits(iKey.part3, 3));
			value = set5Bits(value, 1, get5Bits(value, 1) ^ get5Bits(iKey.part4, 2));
			value = set5Bits(value, 1, get5Bits(value, 1) ^ get5Bits(iKey.part4, 5));
			value = set5Bits(value, 1, get5Bits(value, 1) ^ get5Bits(iKey.part5, 3));
			value = set5Bits(value, 1, get5Bits(value, 1) ^ get5Bits(iKey.part5, 4));
			value = set5Bits(value, 1, get5Bits(value, 1) ^ get5Bits(iKey.part5, 5));
			
			// set5Bits replaces group 2 without touching the finished group 1.
			value = set5Bits(value, 2, get5Bits(iKey.part1, 1));
			value = set5Bits(value, 2, get5Bits(value, 2) ^ get5Bits(iKey.part1, 4));
			value = set5Bits(value, 2, get5Bits(value, 2) ^ get5Bits(iKey.part2, 1));
			value = set5Bits(value, 2, get5Bits(value, 2) ^ get5Bits(iKey.part2, 3));
			value = set5Bits(value, 2, get5Bits(value, 2) ^ get5Bits(iKey.part3, 1));
			value = set5Bits(value, 2, get5Bits(value, 2) ^ get5Bits(iKey.part3, 2));
			value = set5Bits(value, 2, get5Bits(value, 2) ^ get5Bits(iKey.part4, 1));
			value = set5Bits(value, 2, get5Bits(value, 2) ^ get5Bits(iKey.part4, 3));
			value = set5Bits(value, 2, get5Bits(value, 2) ^ get5Bits(iKey.part4, 4));
			value = set5Bits(value, 2, get5Bits(value, 2) ^ get5Bits(iKey.part4, 1));
			value = set5Bits(value, 2, get5Bits(value, 2) ^ get5Bits(iKey.part5, 1));
            
			return (value);
		}

	}
}
