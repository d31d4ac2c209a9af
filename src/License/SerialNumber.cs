/*
 * Builds and checks serial numbers of the form PREFIX-NNNNN-CC. NNNNN is five hex digits, and CC
 * is a checksum: the low byte of the string hash of the SHA-1 digest of the uppercased prefix and
 * digits. IsValidSerial recomputes that checksum to check a serial. SerialKey appends a longer key
 * derived the same way from the whole serial.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Drasalix.License
{
	/// <summary>
	/// Summary description for SerialNumber.
	/// Creates a serial number from the prefix and number
	/// and creates a serial number including a checksum
	/// Verifies serial numbers with and without checksums
	/// </summary>
	internal class SerialNumber
	{
		string serialNumber;
		internal SerialNumber(string prefix,int number) {
			serialNumber=CreateSerial(prefix,number);
		}
		internal SerialNumber(string serialNumber) {
			this.serialNumber=serialNumber;
		}
		internal bool IsValid(string numberOfLicenses) {
			// Serials with these prefixes pass only when the license count text starts with the
			// matching word.
			if(!numberOfLicenses.StartsWith("Demo") && serialNumber.StartsWith("0DE"))return false;
			if(!numberOfLicenses.StartsWith("Single") && serialNumber.StartsWith("0CS"))return false;
			return IsValidSerial(serialNumber);
		}
		internal static string CreateSerial(string prefix,int number) {
			// Numbers above 0xFFFFF or below zero give more than five digits, which IsValidSerial
			// rejects; prefix 0ab with 255 gives 0AB-000FF- plus the checksum.
			string s=String.Format("{0:x5}",number);
			string s2=prefix+s;
			s2=s2.ToUpper();
			SHA1Managed sha1=new SHA1Managed();
			byte[] h=sha1.ComputeHash(Encoding.ASCII.GetBytes(s2));
			string s3=String.Format("{0:x2}",(new string(Encoding.ASCII.GetChars(h)).GetHashCode())&0x0ff);
			s=prefix+"-"+s+"-"+s3;
			return s.ToUpper();
		}
		internal string SerialKey() {
			SHA1Managed sha1=new SHA1Managed();
			byte[] h=sha1.ComputeHash(Encoding.ASCII.GetBytes(Number));
			// Masking with a long keeps the hash unsigned, so a hash of -1 becomes FFFFFFFF.
			string key=String.Format("{0:x8}",(new string(Encoding.ASCII.GetChars(h)).GetHashCode())&0x0ffffffffL);
			key=key.ToUpper();
			return this.Number+"-"+key;
		}
		internal static bool IsValidSerial(string number) {
			number=number.ToUpper();
			int d=number.IndexOf("-");
			if(d<=0)return false;
			string prefix=number.Substring(0,d);
			string remainder=number.Substring(d+1);
			d=remainder.IndexOf("-");
			if(d<=0)return false;
			string checkSum=remainder.Substring(d+1);
			number=remainder.Substring(0,d);
			// The prefix is non-empty here, since a leading dash already returned false above.
			if(prefix[0]!='0')return false; //prefix must start with zero
			if(number.Length!=5)return false;
			string s=prefix+number;
			SHA1Managed sha1=new SHA1Managed();
			byte[] h=sha1.ComputeHash(Encoding.ASCII.GetBytes(s));
			string s2=String.Format("{0:x2}",(new string(Encoding.ASCII.GetChars(h)).GetHashCode())&0x0ff);
			s2=s2.ToUpper();
			if(!s2.Equals(checkSum))return false;
			return true;
		}
		/// <summary>
		/// Gets serial number with computed checksum appended
		/// </summary>
		public string Number {
			get {
				return serialNumber;
			}
		}
	}
}
