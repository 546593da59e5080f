/*
 * Converts a license key between two forms. In memory it is five 25-bit parts, each made of five
 * 5-bit groups. As text it is 29 characters: five groups of five characters, separated by dashes.
 * To produce a string, CalculateLicenseKeyString writes a checksum into part3, moves the 125 bits
 * around using a position table, and maps each 5-bit group to one of 32 characters.
 * FromLicenseKeyString reverses this: it maps the characters back to 5-bit groups, then moves the
 * bits back. The bit helpers number bits from 0 at the least significant end, and the 5-bit groups
 * are numbered 1 to 5.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace Galsarel.Util.Licensing 
{
	/// <summary>
	/// Instances only hold the five parts; all the logic is static and takes or returns InternalKey
	/// objects.
	/// </summary>
	internal class InternalKey
	{
		/// <summary>
		/// Position table used by both scrambleKey and unscrambleKey. Entry i names the bit,
		/// counted 0 to 124 across the five parts, that source bit i moves to. Both methods must
		/// read the same table, or a key string will decode to different bits than were encoded.
		/// </summary>
		public static readonly int[] encryptArray = new int[] {
			15,  1, 38, 22, 40, 95,  9, 35, 64, 10,
			118, 80, 24, 108,  0, 18, 36, 45, 106, 75,
			29, 12, 82, 94, 121, 72, 114, 27,  7, 23,
			14, 52, 65, 119, 79, 17, 69, 53, 73, 78,
			 56,  8, 41, 46, 101, 16, 50, 49, 32, 21,
			 70, 42, 103, 63, 102, 111, 120, 11, 77, 123,
			113, 57, 112,  4, 20, 97, 31, 91, 39, 96,
			 58, 105, 60, 76, 92, 37, 100, 87, 85, 13,
			 47, 98, 44, 62, 19,  3, 30, 43, 109, 59,
			116,  5, 117, 61, 54, 93, 34, 104, 88, 110,
			 81, 83,  6, 90, 89, 26, 33, 71, 55, 86,
			 68, 28, 122, 25, 124, 107,  2, 99, 67, 48,
			115, 74, 66, 84, 51 
		};

		public const int CGO_LCS_KEYBUFFERLENGTH = 30;  // not used

		public const int CGO_LCS_PART1_SIZE = 25;		// key sizes makes this the max. key size
		public const int CGO_LCS_PART2_SIZE = 25;
		public const int CGO_LCS_PART3_SIZE = 25;
		public const int CGO_LCS_PART4_SIZE = 25;
		public const int CGO_LCS_PART5_SIZE = 25;
		/// <summary>
		/// Both scramble loops run over this many bits, one per table entry; it equals five parts
		/// of 25 bits.
		/// </summary>
		public const int CGO_LCS_KEYSIZE    = 125;		// total key size = sum of key part sizes

		/// <summary>
		/// Each part keeps its bits in positions 0 to 24: group 1 is bits 0 to 4, up to group 5 in
		/// bits 20 to 24. The helpers here only write those positions.
		/// </summary>
		private uint m_part1;	// uint to ensure large enough for the CGO_LCS_KEYSIZE
		private uint m_part2;
		private uint m_part3;
		private uint m_part4;
		private uint m_part5;

		#region Accessors

		/// <summary>
		/// The setters take any uint, but only bits 0 to 24 are ever read when a key is scrambled
		/// or turned into characters.
		/// </summary>
		public uint part1
		{
			get { return m_part1; }
			set { m_part1 = value; }
		}

		public uint part2
		{
			get { return m_part2; }
			set { m_part2 = value; }
		}

		public uint part3
		{
			get { return m_part3; }
			set { m_part3 = value; }
		}

		public uint part4
		{
			get { return m_part4; }
			set { m_part4 = value; }
		}

		public uint part5
		{
			get { return m_part5; }
			set { m_part5 = value; }
		}

		/// <summary>
		/// The version is group 1 of part1 (bits 0 to 4), so it ranges from 0 to 31. A part1 of 0
		/// throws instead of returning 0. There is no setter.
		/// </summary>
		public uint KeyVersion
		{
			get 
			{ 
				if( part1 == 0 )
				{
					throw new LicenseException( "Attempt to get KeyVersion from uninitialized key (part1)." );
				}
				else
				{
					// retrieve the key version from the key
					uint keyVersion = (uint)get5Bits( part1, 1 );
					                       
					// return the key version
					return keyVersion;
				}
			}
		}
#endregion 

		public InternalKey()
		{
		}

		#region Public Methods

		/// <summary>
		/// Given the license key, create and return a constructed key.
		/// </summary>
		/// <param name="licenseKeyString">the license key string</param>
		/// <returns></returns>
		public static InternalKey FromLicenseKeyString( string licenseKeyString )
		{
			// do a quick character count on the key
			if ( licenseKeyString.Length != 29 )
			{
				// throw in invalid key format exception
				throw new LicenseException( "Invalid License Key Format" );  // invalid;  wrong number of chars	
			}	

			// otherwise character count is ok...

			// convert the key string to an array of characters
			char[] it = licenseKeyString.ToCharArray();

			// instantiate a KeyData to return
			InternalKey k = new InternalKey();
			
			// decode our key
			// convert each char we get to it's numeric value
			k.part1 = set5Bits( k.part1, 1, getEncodedValue( it[0] ) );
			k.part1 = set5Bits( k.part1, 2, getEncodedValue( it[1] ) );
			k.part1 = set5Bits( k.part1, 3, getEncodedValue( it[2] ) );
			k.part1 = set5Bits( k.part1, 4, getEncodedValue( it[3] ) );
			k.part1 = set5Bits( k.part1, 5, getEncodedValue( it[4] ) );

			// Each run of five characters fills one part, with the nth character going to group n.
			// The characters at indexes 5, 11, 17 and 23 are never read, so any character is
			// accepted in those separator slots. getEncodedValue throws LicenseException on a
			// character outside its alphabet.
			k.part2 = set5Bits( k.part2, 1, getEncodedValue( it[6] ) );
			k.part2 = set5Bits( k.part2, 2, getEncodedValue( it[7] ) );
			k.part2 = set5Bits( k.part2, 3, getEncodedValue( it[8] ) );
			k.part2 = set5Bits( k.part2, 4, getEncodedValue( it[9] ) );
			k.part2 = set5Bits( k.part2, 5, getEncodedValue( it[10] ) );

			k.part3 = set5Bits( k.part3, 1, getEncodedValue( it[12] ) );
			k.part3 = set5Bits( k.part3, 2, getEncodedValue( it[13] ) );
			k.part3 = set5Bits( k.part3, 3, getEncodedValue( it[14] ) );
			k.part3 = set5Bits( k.part3, 4, getEncodedValue( it[15] ) );
			k.part3 = set5Bits( k.part3, 5, getEncodedValue( it[16] ) );

			k.part4 = set5Bits( k.part4, 1, getEncodedValue( it[18] ) );
			k.part4 = set5Bits( k.part4, 2, getEncodedValue( it[19] ) );
			k.part4 = set5Bits( k.part4, 3, getEncodedValue( it[20] ) );
			k.part4 = set5Bits( k.part4, 4, getEncodedValue( it[21] ) );
			k.part4 = set5Bits( k.part4, 5, getEncodedValue( it[22] ) );

			k.part5 = set5Bits( k.part5, 1, getEncodedValue( it[24] ) );
			k.part5 = set5Bits( k.part5, 2, getEncodedValue( it[25] ) );
			k.part5 = set5Bits( k.part5, 3, getEncodedValue( it[26] ) );
			k.part5 = set5Bits( k.part5, 4, getEncodedValue( it[27] ) );
			k.part5 = set5Bits( k.part5, 5, getEncodedValue( it[28] ) );

			// The string carries scrambled bits, so they are moved back before returning. The
			// checksum in part3 groups 4 and 5 is not compared here; CalculateChecksum can
			// recompute it on the result for that.
			InternalKey ik = unscrambleKey( k );

			return ik;
		}

		public static string CalculateLicenseKeyString( InternalKey iKey )
		{

			InsertChecksum( ref iKey );
					
			// scramble key before converstion to numeric
			InternalKey k = scrambleKey( iKey );
			
			// convert key numeric to chars
			// construct serial number string
			StringBuilder sb = new StringBuilder();

			// Every part becomes five characters, group 1 first. getEncodedChar can't throw here,
			// because get5Bits always yields 0 to 31.
			sb.AppendFormat( "{0}", getEncodedChar( get5Bits( k.part1, 1 ) ) );
			sb.AppendFormat( "{0}", getEncodedChar( get5Bits( k.part1, 2 ) ) );
			sb.AppendFormat( "{0}", getEncodedChar( get5Bits( k.part1, 3 ) ) );
			sb.AppendFormat( "{0}", getEncodedChar( get5Bits( k.part1, 4 ) ) );
			sb.AppendFormat( "{0}", getEncodedChar( get5Bits( k.part1, 5 ) ) );
			sb.Append( "-" );
			sb.AppendFormat( "{0}", getEncodedChar( get5Bits( k.part2, 1 ) ) );
			sb.AppendFormat( "{0}", getEncodedChar( get5Bits( k.part2, 2 ) ) );
			sb.AppendFormat( "{0}", getEncodedChar( get5Bits( k.part2, 3 ) ) );
			sb.AppendFormat( "{0}", getEncodedChar( get5Bits( k.part2, 4 ) ) );
			sb.AppendFormat( "{0}", getEncodedChar( get5Bits( k.part2, 5 ) ) );
			sb.Append( "-" );
			sb.AppendFormat( "{0}", getEncodedChar( get5Bits( k.part3, 1 ) ) );
			sb.AppendFormat( "{0}", getEncodedChar( get5Bits( k.part3, 2 ) ) );
			sb.AppendFormat( "{0}", getEncodedChar( get5Bits( k.part3, 3 ) ) );
			sb.AppendFormat( "{0}", getEncodedChar( get5Bits( k.part3, 4 ) ) );
			sb.AppendFormat( "{0}", getEncodedChar( get5Bits( k.part3, 5 ) ) );
			sb.Append( "-" );
			sb.AppendFormat( "{0}", getEncodedChar( get5Bits( k.part4, 1 ) ) );
			sb.AppendFormat( "{0}", getEncodedChar( get5Bits( k.part4, 2 ) ) );
			sb.AppendFormat( "{0}", getEncodedChar( get5Bits( k.part4, 3 ) ) );
			sb.AppendFormat( "{0}", getEncodedChar( get5Bits( k.part4, 4 ) ) );
			sb.AppendFormat( "{0}", getEncodedChar( get5Bits( k.part4, 5 ) ) );
			sb.Append( "-" );
			sb.AppendFormat( "{0}", getEncodedChar( get5Bits( k.part5, 1 ) ) );
			sb.AppendFormat( "{0}", getEncodedChar( get5Bits( k.part5, 2 ) ) );
			sb.AppendFormat( "{0}", getEncodedChar( get5Bits( k.part5, 3 ) ) );
			sb.AppendFormat( "{0}", getEncodedChar( get5Bits( k.part5, 4 ) ) );
			sb.AppendFormat( "{0}", getEncodedChar( get5Bits( k.part5, 5 ) ) );


			string licenseKey = sb.ToString();

			return licenseKey;
		}
		
		/// <summary>
		/// Builds a 10-bit value by XOR. Checksum group 1 folds together twelve 5-bit groups taken
		/// from all five parts, and checksum group 2 folds a second selection. Neither selection
		/// reads part3 groups 4 or 5, where InsertChecksum stores the result. So recomputing the
		/// checksum on a finished or decoded key gives the same value it had before insertion.
		/// </summary>
		public static uint CalculateChecksum( InternalKey iKey )
		{
			uint checkSum = 0;

			// Each line below reads the running group, XORs in one more key group and writes it
			// back. For example, key groups with values 3, 5 and 6 fold to 3 ^ 5 ^ 6 = 0.
			checkSum = set5Bits( checkSum, 1, get5Bits( iKey.part1, 2 ) );
			checkSum = set5Bits( checkSum, 1, get5Bits( checkSum, 1 ) ^ get5Bits( iKey.part1, 3 ) );
			checkSum = set5Bits( checkSum, 1, get5Bits( checkSum, 1 ) ^ get5Bits( iKey.part1, 5 ) );
			checkSum = set5Bits( checkSum, 1, get5Bits( checkSum, 1 ) ^ get5Bits( iKey.part2, 2 ) );
			checkSum = set5Bits( checkSum, 1, get5Bits( checkSum, 1 ) ^ get5Bits( iKey.part2, 4 ) );
			checkSum = set5Bits( checkSum, 1, get5Bits( checkSum, 1 ) ^ get5Bits( iKey.part2, 5 ) );
			checkSum = set5Bits( checkSum, 1, get5Bits( checkSum, 1 ) ^ get5Bits( iKey.part3, 3 ) );
			checkSum = set5Bits( checkSum, 1, get5Bits( checkSum, 1 ) ^ get5Bits( iKey.part4, 2 ) );
			checkSum = set5Bits( checkSum, 1, get5Bits( checkSum, 1 ) ^ get5Bits( iKey.part4, 5 ) );
			checkSum = set5Bits( checkSum, 1, get5Bits( checkSum, 1 ) ^ get5Bits( iKey.part5, 3 ) );
			checkSum = set5Bits( checkSum, 1, get5Bits( checkSum, 1 ) ^ get5Bits( iKey.part5, 4 ) );
			checkSum = set5Bits( checkSum, 1, get5Bits( checkSum, 1 ) ^ get5Bits( iKey.part5, 5 ) );

			// Group 2 starts fresh from part1 group 1 and is folded the same way. Group 1, built
			// above, stays as it is because set5Bits keeps all other bits.
			checkSum = set5Bits( checkSum, 2, get5Bits( iKey.part1, 1 ) );
			checkSum = set5Bits( checkSum, 2, get5Bits( checkSum, 2 ) ^ get5Bits( iKey.part1, 4 ) );
			checkSum = set5Bits( checkSum, 2, get5Bits( checkSum, 2 ) ^ get5Bits( iKey.part2, 1 ) );
			checkSum = set5Bits( checkSum, 2, get5Bits( checkSum, 2 ) ^ get5Bits( iKey.part2, 3 ) );
			checkSum = set5Bits( checkSum, 2, get5Bits( checkSum, 2 ) ^ get5Bits( iKey.part3, 1 ) );
			checkSum = set5Bits( checkSum, 2, get5Bits( checkSum, 2 ) ^ get5Bits( iKey.part3, 2 ) );
			checkSum = set5Bits( checkSum, 2, get5Bits( checkSum, 2 ) ^ get5Bits( iKey.part4, 1 ) );
			checkSum = set5Bits( checkSum, 2, get5Bits( checkSum, 2 ) ^ get5Bits( iKey.part4, 3 ) );
			checkSum = set5Bits( checkSum, 2, get5Bits( checkSum, 2 ) ^ get5Bits( iKey.part4, 4 ) );
			checkSum = set5Bits( checkSum, 2, get5Bits( checkSum, 2 ) ^ get5Bits( iKey.part4, 1 ) );
			checkSum = set5Bits( checkSum, 2, get5Bits( checkSum, 2 ) ^ get5Bits( iKey.part5, 1 ) );

			return checkSum;
		}

		/// <summary>
		/// Overwrites fields of the instance passed in, so every reference to that object sees the
		/// inserted checksum.
		/// </summary>
		public static void InsertChecksum( ref InternalKey iKey )
		{
			// calculate our serial number checksum
			uint checkSum = CalculateChecksum( iKey ); 

			// insert our checksum	
			iKey.part3 = set5Bits( iKey.part3, 4, get5Bits( checkSum, 1 ) );
			// Together with the line above: checksum group 1 replaces part3 group 4 (bits 15 to
			// 19), and group 2 replaces part3 group 5 (bits 20 to 24).
			iKey.part3 = set5Bits( iKey.part3, 5, get5Bits( checkSum, 2 ) );
		}

		/// <summary>
		/// Returns 32 bits from the system cryptographic random generator. The zero converted to
		/// bytes only serves to size the array at four bytes before GetBytes fills it.
		/// </summary>
		public static uint getRandomBits()
		{
            RNGCryptoServiceProvider rngCsp = new RNGCryptoServiceProvider();

            // get 4 bytes to hold our 32 bit initial random number
            uint random = 0;
            byte[] bytes = BitConverter.GetBytes(random);
            
            // get 4 random bytes
            rngCsp.GetBytes(bytes);
            random = BitConverter.ToUInt32( bytes, 0 );
            return random;
		}

		/// <summary>
		/// Day count for the current local time, measured from the same base date as the overload
		/// below.
		/// </summary>
		public static uint getTime()
		{
			return getTime( DateTime.Now );
		}

		/// <summary>
		/// Days between dateTime and a fixed base date. Convert.ToUInt32 rounds TotalDays to the
		/// nearest integer, so 10.4 gives 10 and 10.6 gives 11, and exact halves go to the even
		/// number. A time more than half a day before the base date gives a negative value and
		/// throws OverflowException.
		/// </summary>
		public static uint getTime(DateTime dateTime)
		{
			TimeSpan ts;
			
			// get today
			ts = new TimeSpan();
			ts = dateTime - new DateTime( 2003, 1, 1 );

			// take this value and store into the code
			return Convert.ToUInt32( ts.TotalDays );
		}
		#endregion

		#region Bit Manipulation

		/// <summary>
		/// Returns the n bits of x whose highest bit is position p, shifted down to the bottom. For
		/// example, getBits(0x43, 9, 5) takes bits 5 to 9 of binary 1000011 and returns 2.
		/// </summary>
		public static uint getBits( uint x, int p, int n )
		{
			return (uint)( x >> (p+1-n) & ~(~(uint)0 << n) );
		}

		public static uint get1Bit( uint x, int p )
		{
			return getBits(x, p, 1);
		}

		/// <summary>
		/// Group p covers bits 5p-5 to 5p-1, with p expected to be 1 to 5 here. For x = 0x43, group
		/// 1 is 3 and group 2 is 2.
		/// </summary>
		public static uint get5Bits( uint x, int p )
		{
			// each of the 5 bit numbers we're manipulating start at bit
			// locations 4,9,14,etc
			// we only have to multiply p by 5 and subtract 1 to get our
			// proper start position to our 5 bit numeric number

			return (uint)getBits(x, (p*5)-1, 5);
		}

		/// <summary>
		/// Returns x with the n bits ending at position p replaced by the low n bits of y. Bits
		/// above p and below p+1-n are kept, and any higher bits of y are dropped. For example,
		/// setBits(0, 9, 5, 7) gives 7 &lt;&lt; 5 = 224. In this class p is at most 24, so every
		/// shift count stays below 32.
		/// </summary>
		public static uint setBits( uint x, int p, int n, uint y )
		{
			uint temp;

			temp = ( x & (~(uint)0 << (p + 1)) ) |
				( x & ~(~(uint)0 << (p + 1 - n)) ) |
				( y & ~(~(uint)0 << n) ) << p+1-n;
			return temp;
		}

		public static uint set1Bit( uint x, int p, uint y )
		{
			return setBits(x, p, 1, y);
		}

		/// <summary>
		/// Writes y into group p. Values over 31 lose their high bits, so set5Bits(0, 2, 33) stores
		/// 1 in group 2.
		/// </summary>
		public static uint set5Bits( uint x, int p, uint y )
		{
			// each of the 5 bit numbers we're manipulating start at bit 
			// locations 4,9,14,etc
			// we only have to multiply p by 5 and subtract 1 to get our
			// proper start position to our 5 bit numeric number

			uint k = (uint)setBits(x, (p*5)-1, 5, y);

			return k;
		}
		
		#endregion

		#region Encoding/Decoding

		public static uint getEncodedValue( char character )
		{
			uint value = 32;
			char c = character;

			// decode character
			switch (c)
			{
				case '0':
				case 'O':
				case 'o': value = 0 ; break;
				case '1':
				case 'I':
				case 'L':
				case 'i':
				case 'l': value = 1 ; break;
				case '2': value = 2 ; break;
				case '3': value = 3 ; break;
				case '4': value = 4 ; break;
				case '5': value = 5 ; break;
				case '6': value = 6 ; break;
				case '7': value = 7 ; break;
				case '8': value = 8 ; break;
				case '9': value = 9 ; break;
				case 'A':
				case 'a': value =10 ; break;
				case 'B':
				case 'b': value =11 ; break;
				case 'C':
				case 'c': value =12 ; break;
				case 'D':
				case 'd': value =13 ; break;
				case 'E':
				case 'e': value =14 ; break;
				case 'F':
				case 'f': value =15 ; break;
				case 'G':
				case 'g': value =16 ; break;
				case 'H':
				case 'h': value =17 ; break;
				case 'J':
				case 'j': value =18 ; break;
				case 'K':
				case 'k': value =19 ; break;
				case 'M':
				case 'm': value =20 ; break;
				case 'N':
				case 'n': value =21 ; break;
				case 'P':
				case 'p': value =22 ; break;
				case 'Q':
				case 'q': value =23 ; break;
				case 'R':
				case 'r': value =24 ; break;
				case 'S':
				case 's': value =25 ; break;
				case 'T':
				case 't': value =26 ; break;
				case 'V':
				case 'v': value =27 ; break;
				case 'W':
				case 'w': value =28 ; break;
				case 'X':
				case 'x': value =29 ; break;
				case 'Y':
				case 'y': value =30 ; break;
				case 'Z':
				case 'z': value =31 ; break;
				default:
					throw new LicenseException( "Error: with encoding  (invalid character)." );
			}
			return value;
		}

		/// <summary>
		/// Reverse of getEncodedValue, always giving the upper-case form. Values above 31 throw
		/// before the switch, and the switch covers 0 to 31, so the initial space is never
		/// returned.
		/// </summary>
		public static char getEncodedChar( uint value )
		{
			char character = ' ';

			if( value > 31 )
			{
				throw new LicenseException( "Error: with encoding  (invalid value)." );
			}

			// decode character
			switch( value )
			{
				case 0: character = '0' ; break;
				case 1: character = '1' ; break;
				case 2: character = '2' ; break;
				case 3: character = '3' ; break;
				case 4: character = '4' ; break;
				case 5: character = '5' ; break;
				case 6: character = '6' ; break;
				case 7: character = '7' ; break;
				case 8: character = '8' ; break;
				case 9: character = '9' ; break;
				case 10: character = 'A' ; break;
				case 11: character = 'B' ; break;
				case 12: character = 'C' ; break;
				case 13: character = 'D' ; break;
				case 14: character = 'E' ; break;
				case 15: character = 'F' ; break;
				case 16: character = 'G' ; break;
				case 17: character = 'H' ; break;
				case 18: character = 'J' ; break;
				case 19: character = 'K' ; break;
				case 20: character = 'M' ; break;
				case 21: character = 'N' ; break;
				case 22: character = 'P' ; break;
				case 23: character = 'Q' ; break;
				case 24: character = 'R' ; break;
				case 25: character = 'S' ; break;
				case 26: character = 'T' ; break;
				case 27: character = 'V' ; break;
				case 28: character = 'W' ; break;
				case 29: character = 'X' ; break;
				case 30: character = 'Y' ; break;
				case 31: character = 'Z' ; break;
			}
			return character;
		}

		#endregion

		#region Scrambling

		/// <summary>
		/// Moves every bit of iKey to the place the table names. Source bit i lies in part i / 25
		/// at offset i % 25, and table entry k gives destination part k / 25 at offset k % 25. For
		/// example, an entry of 60 at i = 30 moves bit 5 of part2 to bit 10 of part3. The new key
		/// starts with all fields at 0.
		/// </summary>
		private static InternalKey scrambleKey( InternalKey iKey )
		{
			// scramble bits for increased security

			// declare our scraambled key
			InternalKey scKey = new InternalKey();

			// for each bit in our key...
			for( int i=0; i<CGO_LCS_KEYSIZE; i++ )
			{
				// key = key value that we want to convert
				// i   = offset in string of key
				// encryptArray[ i ] = bit in string that has this key
    
				int k = encryptArray[ i ];
    
				// The outer branch picks the source part by i and the inner one the destination
				// part by k. The same pattern repeats for all five source parts.
				if( i < 25 )
				{
					if( k < 25 )
					{
						scKey.part1 = set1Bit( scKey.part1, k, get1Bit( iKey.part1, i ) );
					}
					else if( k < 50 )
					{
						scKey.part2 = set1Bit( scKey.part2, k - 25, get1Bit( iKey.part1, i ) );
					}
					else if( k < 75 )
					{
						scKey.part3 = set1Bit( scKey.part3, k - 50, get1Bit( iKey.part1, i ) );
					}
					else if( k < 100 )
					{
						scKey.part4 = set1Bit( scKey.part4, k - 75, get1Bit( iKey.part1, i ) );
					}
					else if( k < 125 )
					{
						scKey.part5 = set1Bit( scKey.part5, k - 100, get1Bit( iKey.part1, i ) );
					}
				}
				else if( i < 50 )
				{
					if( k < 25 )
					{
						scKey.part1 = set1Bit( scKey.part1, k, get1Bit( iKey.part2, i - 25 ) );
					}
					else if( k < 50 )
					{
						scKey.part2 = set1Bit( scKey.part2, k - 25, get1Bit( iKey.part2, i - 25 ) );
					}
					else if( k < 75 )
					{
						scKey.part3 = set1Bit( scKey.part3, k - 50, get1Bit( iKey.part2, i - 25 ) );
					}
					else if( k < 100 )
					{
						scKey.part4 = set1Bit( scKey.part4, k - 75, get1Bit( iKey.part2, i - 25 ) );
					}
					else if( k < 125 )
					{
						scKey.part5 = set1Bit( scKey.part5, k - 100, get1Bit( iKey.part2, i - 25 ) );
					}
				}
				else if ( i < 75 )
				{
					if( k < 25 )
					{
						scKey.part1 = set1Bit( scKey.part1, k,  get1Bit( iKey.part3, i - 50 ) );
					}
					else if( k < 50 )
					{
						scKey.part2 = set1Bit( scKey.part2, k - 25, get1Bit( iKey.part3, i - 50 ) );
					}
					else if( k < 75 )
					{
						scKey.part3 = set1Bit( scKey.part3, k - 50, get1Bit( iKey.part3, i - 50 ) );
					}
					else if( k < 100 )
					{
						scKey.part4 = set1Bit( scKey.part4, k - 75, get1Bit( iKey.part3, i - 50 ) );
					}
					else if( k < 125 )
					{
						scKey.part5 = set1Bit( scKey.part5, k - 100, get1Bit( iKey.part3, i - 50 ) );
					}
				}
				else if( i < 100 )
				{
					if( k < 25 )
					{
						scKey.part1 = set1Bit( scKey.part1, k, get1Bit( iKey.part4, i - 75 ) );
					}
					else if( k < 50 )
					{
						scKey.part2 = set1Bit( scKey.part2, k - 25, get1Bit( iKey.part4, i - 75 ) );
					}
					else if( k < 75 )
					{
						scKey.part3 = set1Bit( scKey.part3, k - 50, get1Bit( iKey.part4, i - 75 ) );
					}
					else if( k < 100 )
					{
						scKey.part4 = set1Bit( scKey.part4, k - 75, get1Bit( iKey.part4, i - 75 ) );
					}
					else if( k < 125 )
					{
						scKey.part5 = set1Bit( scKey.part5, k - 100, get1Bit( iKey.part4, i - 75 ) );
					}
				}
				else if( i < 125 )
				{
					if( k < 25 )
					{
						scKey.part1 = set1Bit( scKey.part1, k, get1Bit( iKey.part5, i - 100 ) );
					}
					else if( k < 50 )
					{
						scKey.part2 = set1Bit( scKey.part2, k - 25, get1Bit( iKey.part5, i - 100 ) );
					}
					else if( k < 75 )
					{
						scKey.part3 = set1Bit( scKey.part3, k - 50, get1Bit( iKey.part5, i - 100 ) );
					}
					else if( k < 100 )
					{
						scKey.part4 = set1Bit( scKey.part4, k - 75, get1Bit( iKey.part5, i - 100 ) );
					}
					else if( k < 125 )
					{
						scKey.part5 = set1Bit( scKey.part5, k - 100, get1Bit( iKey.part5, i - 100 ) );
					}
				}
			}
			
			return scKey;
		}

		/// <summary>
		/// Undoes scrambleKey's move for each table entry: it reads bit k of the scrambled key and
		/// writes it to bit i of a new key, so bits return to their unscrambled positions.
		/// </summary>
		private static InternalKey unscrambleKey( InternalKey eKey )
		{
			// unscramble key in order to get a useable key

			// declare our unscraambled key
			InternalKey key = new InternalKey();

			// for each bit in our predefined encrytion array...
			for( int i=0; i<CGO_LCS_KEYSIZE; i++ )
			{
				// k = encryptArray[ i ]
				int k = encryptArray[ i ];
    
				// Here the outer branch picks the destination part by i and the inner one the
				// source part by k, mirroring scrambleKey.
				if ( i < 25 )
				{
					if( k < 25 )
					{
						key.part1 = set1Bit( key.part1, i, get1Bit( eKey.part1, k ) );
					}
					else if( k < 50 )
					{
						key.part1 = set1Bit( key.part1, i, get1Bit( eKey.part2, k - 25 ) );
					}
					else if( k < 75 )
					{
						key.part1 = set1Bit( key.part1, i, get1Bit(eKey.part3, k - 50 ) );
					}
					else if( k < 100 )
					{
						key.part1 = set1Bit( key.part1, i, get1Bit(eKey.part4, k - 75 ) );
					}
					else if( k < 125 )
					{
						key.part1 = set1Bit( key.part1, i, get1Bit( eKey.part5, k - 100 ) );
					}
				}
				else if( i < 50 )
				{
					if( k < 25 )
					{
						key.part2 = set1Bit( key.part2, i - 25, get1Bit( eKey.part1,k ) );
					}
					else if( k < 50 )
					{
						key.part2 = set1Bit( key.part2, i - 25, get1Bit( eKey.part2, k - 25 ) );
					}
					else if( k < 75 )
					{
						key.part2 = set1Bit( key.part2, i - 25, get1Bit( eKey.part3, k - 50 ) );
					}
					else if( k < 100 )
					{
						key.part2 = set1Bit( key.part2, i - 25, get1Bit( eKey.part4, k - 75 ) );
					}
					else if( k < 125 )
					{
						key.part2 = set1Bit( key.part2, i - 25, get1Bit( eKey.part5, k - 100 ) );
					}
				}
				else if( i < 75 )
				{
					if( k < 25 )
					{
						key.part3 = set1Bit( key.part3, i - 50, get1Bit( eKey.part1, k ) );
					}
					else if( k < 50 )
					{
						key.part3 = set1Bit( key.part3, i - 50, get1Bit( eKey.part2, k - 25 ) );
					}
					else if( k < 75 )
					{
						key.part3 = set1Bit( key.part3, i - 50, get1Bit( eKey.part3, k - 50 ) );
					}
					else if( k < 100 )
					{
						key.part3 = set1Bit( key.part3, i - 50, get1Bit( eKey.part4, k - 75 ) );
					}
					else if( k < 125 )
					{
						key.part3 = set1Bit( key.part3, i - 50, get1Bit( eKey.part5, k - 100 ) );
					}
				}
				else if( i < 100 )
				{
					if( k < 25 )
					{
						key.part4 = set1Bit( key.part4, i - 75, get1Bit( eKey.part1, k ) );
					}
					else if( k < 50 )
					{
						key.part4 = set1Bit( key.part4, i - 75, get1Bit( eKey.part2, k - 25 ) );
					}
					else if( k < 75 )
					{
						key.part4 = set1Bit( key.part4, i - 75, get1Bit( eKey.part3, k - 50 ) );
					}
					else if( k < 100 )
					{
						key.part4 = set1Bit( key.part4, i - 75, get1Bit( eKey.part4, k - 75 ) );
					}
					else if( k < 125 )
					{
						key.part4 = set1Bit( key.part4, i - 75, get1Bit(eKey.part5, k - 100 ) );
					}
				}
				else if( i < 125 )
				{
					if( k < 25 )
					{
						key.part5 = set1Bit( key.part5, i - 100, get1Bit( eKey.part1, k ) );
					}
					else if( k < 50 )
					{
						key.part5 = set1Bit( key.part5, i - 100, get1Bit( eKey.part2, k - 25 ) );
					}
					else if( k < 75 )
					{
						key.part5 = set1Bit( key.part5, i - 100, get1Bit( eKey.part3, k - 50 ) );
					}
					else if( k < 100 )
					{
						key.part5 = set1Bit( key.part5, i - 100, get1Bit( eKey.part4, k - 75 ) );
					}
					else if( k < 125 )
					{
						key.part5 = set1Bit( key.part5, i - 100, get1Bit( eKey.part5, k - 100 ) );
					}
				}
			}
			return key;
		}
	
    #endregion	
	}
}
