/*
 * Turns a license between named fields and a keyed properties message, and recovers a signed
 * license string from a text key. DrasalixLicense reads each field from a single-letter key of a
 * PropertiesMessage, filling in defaults where a lookup yields null. GetMessage writes the fields
 * back under the same keys and leaves out values that the constructor would restore as defaults.
 * Decrypter removes the key's marker lines, Base64-decodes it, checks a two-byte version and
 * decrypts the rest with Rijndael. It then checks a DSA signature over a SHA1 hash of the payload
 * before returning that payload as a string.
 */
using System;
using System.Net;
using System.Security.Principal;

namespace Drasalix.License
{
	/// <summary>
	/// The Drasalix License
	/// </summary>
	public class DrasalixLicense
	{
		/// <summary>
		/// Appended after a semicolon to GenerateInfo by the parameterless constructor.
		/// </summary>
		static string LICENSE_GENERATOR_VERSION = "2005.1";

		internal string Name;           /* Property N */
		internal string NumberOfLicenses;  /* Property O */
		internal SerialNumber Serial;        /* Property S */
		internal string Version;        /* Property V */
		internal string LicenseFor;     /* Property L */
		internal DateTime ExpiryDate;
		internal string Edition;        /* Property E */
		internal string ActivationKey = "Drasalix";  /* Property A */
		internal string ActivationURL = "/rla/rla.php"; /* Property U */
		internal bool GenericLicense;
		internal SerialNumber GenericSerial;
		internal DateTime GenerateDate = DateTime.Now;  /* Property G */
		internal string GenerateInfo = "Default generation info";  /* Property I */
		internal string ActivationEmail = "activation@licensing.example"; /* Property M */
		internal bool Expires = true;

		/// <summary>
		/// A key stored as "R" is expanded to the full product name here, and GetMessage shrinks it
		/// back for generic licenses.
		/// </summary>
		internal DrasalixLicense(PropertiesMessage message)
		{
			Name = PropertiesMessage.BytesToUnicode(message["N"]);
			if (Name.Equals("R")) { Name = "Rapid Layout .NET 2005";}
			NumberOfLicenses = message["O"];
			if (NumberOfLicenses == null) { NumberOfLicenses = "Temporary license"; }
			Version = message["V"];
			Serial = new SerialNumber(message["S"]);
			LicenseFor = message["L"];
			if (LicenseFor == null) { LicenseFor = "Rapid Layout .NET";}
			string edate = message["X"];
			// Expires is true only when an "X" date is present, and otherwise ExpiryDate stays at
			// its default.
			this.Expires = edate != null;
			if (Expires) { ExpiryDate = PropertiesMessage.DecodeDate(edate); }
			Edition = message["E"];
			if (Edition == null) { Edition = "All"; }
			ActivationKey = message["A"];
			if (ActivationKey == null) { ActivationKey = "Drasalix"; }
			if (message["U"] != null) { ActivationURL = message["U"]; }
			if (ActivationURL.StartsWith("/")) { ActivationURL = "www.licensing.example" + ActivationURL; }
			if (message["M"] != null) { ActivationEmail = message["M"]; }
			// A message without "G" marks the license as generic and sets Expires to true even
			// when "X" was absent.
			if (message["G"] != null) { GenerateDate = PropertiesMessage.DecodeDate(message["G"]); }
			else 
			{ GenericLicense = true; Expires = true; }
			if (message["I"] != null) { GenerateInfo = message["I"]; }
		}

		/// <summary>
		/// Only GenerateInfo is set here, from the current Windows account, the host name and the
		/// generator version. The other fields keep their initializers.
		/// </summary>
		internal DrasalixLicense()
		{
			GenerateInfo = WindowsIdentity.GetCurrent().Name + "@" + Dns.GetHostName() + ";" + LICENSE_GENERATOR_VERSION;
		}

		internal string GetMessage()
		{
			PropertiesMessage message = new PropertiesMessage();

			// A generic license writes only N, V and S, matching the keys a message without "G" is
			// read back from.
			if (GenericLicense)
			{
				if (Name.Equals("Rapid Layout .NET 2005")) { message["N"] = PropertiesMessage.UnicodeToBytes("R"); }
				else { message["N"] = PropertiesMessage.UnicodeToBytes(Name); }
				message["V"] = Version;
				message["S"] = Serial.Number;
			}
			else
			{
				message["N"] = PropertiesMessage.UnicodeToBytes(Name);
				message["O"] = NumberOfLicenses;
				message["V"] = Version;
				message["S"] = Serial.Number;
				message["L"] = LicenseFor;
				if (Expires) { message["X"] = PropertiesMessage.EncodeDate(ExpiryDate); }
				// Edition, ActivationKey and ActivationEmail are written only when they differ
				// from the constructor's defaults. An Edition of "All" is left out, and reading it
				// back yields null, which turns into "All" again.
				if (!Edition.Equals("All")) { message["E"] = Edition; }
				if (!ActivationKey.Equals("Drasalix")) { message["A"] = ActivationKey; }
				if (!ActivationEmail.Equals("activation@licensing.example")) { message["M"] = ActivationEmail; }
				message["U"] = ActivationURL;
				message["G"] = PropertiesMessage.EncodeDate(GenerateDate);
				message["I"] = GenerateInfo;
			}

			return message.Encode();
		}

		internal double VersionNumber
		{
			// Double.Parse uses the current culture and throws if Version is null or not numeric.
			get { return Double.Parse(Version); }
		}

		public override string ToString()
		{
			return 
				"Name=" + LicensedTo + 
				"; Version=" + Version + "; Serial=" + Serial.Number + "; LicenseFor=" + LicenseFor + 
				"; Expiry=" + (Expires ? this.ExpiryDate.ToShortDateString() : "Does not expire") +
				"; Edition=" + Edition + "; ActivationKey=" + ActivationKey + "; ActivationURL=" + ActivationURL +
				"; GenerateDate=" + GenerateDate.ToShortDateString() + "; GenerateInfo=" + GenerateInfo;
		}

		public string LicensedTo 
		{
			get
			{
				// Express editions leave out the count. Name "X", Edition "Pro" and
				// NumberOfLicenses "5" give "X (5)".
				return Name + (Edition.StartsWith("Express") ? "" : " (" + NumberOfLicenses + ")" );
			}
		}
	}

	internal class Decrypter
	{
		static string BEGIN_KEY="--- begin Drasalix license key ---";
		static string END_KEY="--- end key ---";

		/// <summary>
		/// Only the public values G, P, Q and Y are imported, so this provider can verify
		/// signatures but not create them.
		/// </summary>
		private System.Security.Cryptography.DSACryptoServiceProvider GetPublicKey()
		{
			// placeholder values; the real public key parameters are supplied separately
			byte[] G = new byte[128];
			byte[] P = new byte[128];
			byte[] Q = new byte[20];
			byte[] Y = new byte[128];
			System.Security.Cryptography.DSACryptoServiceProvider k = new System.Security.Cryptography.DSACryptoServiceProvider();
			System.Security.Cryptography.DSAParameters p = new System.Security.Cryptography.DSAParameters();
			p.G = G;
			p.P = P;
			p.Q = Q;
			p.Y = Y;
			k.ImportParameters(p);
			return k;
		}

		/// <summary>
		/// A new instance is made on each call, and the same fixed key and IV serve both encode and
		/// decode.
		/// </summary>
		private System.Security.Cryptography.RijndaelManaged getCrypto()
		{
			System.Security.Cryptography.RijndaelManaged c = new System.Security.Cryptography.RijndaelManaged();
			// placeholder values; the real key and IV are supplied separately
			byte[] key = new byte[32];
			byte[] IV =  new byte[16];
			c.Key = key;
			c.IV = IV;
			return c;
		}

		internal byte[] decode(byte[] data)
		{
			System.IO.MemoryStream s1 = new System.IO.MemoryStream(data, false);
			s1.Position = 0;
			// The decrypted bytes are read in steps of at most 100 into a fixed 10000-byte buffer,
			// and p counts the total read.
			System.Security.Cryptography.CryptoStream s = new System.Security.Cryptography.CryptoStream(s1, getCrypto().CreateDecryptor(), System.Security.Cryptography.CryptoStreamMode.Read);
			byte[] data1 = new byte[10000];
			int p = 0;
			int r;
			while(true)
			{
				r = s.Read(data1, p, 100);
				if (r == 0)
					break;
				p += r;
			}
			byte[] answer = new byte[p];
			for (int n = 0; n < p; n++)
				answer[n] = data1[n];
			return answer;
		}

		internal byte[] encode(byte[] data)
		{
			System.IO.MemoryStream s1 = new System.IO.MemoryStream();
			System.Security.Cryptography.CryptoStream s = new System.Security.Cryptography.CryptoStream(s1, getCrypto().CreateEncryptor(), System.Security.Cryptography.CryptoStreamMode.Write);
			s.Write(data, 0, data.Length);
			// FlushFinalBlock writes the padded last block. GetBuffer can be longer than the data
			// written, so only Length bytes are copied.
			s.FlushFinalBlock();
			byte[] data1 = s1.GetBuffer();
			int l = (int)s1.Length;
			byte[] answer = new byte[l];
			for (int n = 0; n < l; n++)
				answer[n] = data1[n];
			s.Close();
			return answer;
		}

		internal string decrypt(string key)
		{
			try
			{
				// If the begin marker is missing, the text is read from its start. If the end
				// marker is missing, it is read to its end.
				int begin_key_ix = key.IndexOf(BEGIN_KEY);
				int end_key_ix = key.IndexOf(END_KEY);
				if (begin_key_ix < 0) { begin_key_ix = 0; }
				else { begin_key_ix += BEGIN_KEY.Length; }
				if (end_key_ix < 0) { end_key_ix = key.Length; }
				key = key.Substring(begin_key_ix, end_key_ix - begin_key_ix);
				key = key.Replace("\r", "");
				key = key.Replace("\n", "");
				key = key.Replace(" ", "");
				byte[] key1 = System.Convert.FromBase64CharArray(key.ToCharArray(),0, key.Length);
				// The first two bytes give the version, computed as key1[0] shifted left 16 plus
				// key1[1]. Only bytes 0x00 and 0x01 make 1.
				int version = (key1[0] << 16) + key1[1];
				if (version != 1) { throw new Exception("Unknown version");  }
				byte[] key2 = new byte[key1.Length - 2];
				for (int n = 0; n < key1.Length - 2; n++)
					key2[n] = key1[n + 2];
				byte[] key3 = decode(key2);
				string data = "";
				// The first decrypted byte is the signature length, 0 to 255. With 50 bytes and
				// key3[0] = 40, bytes 1 to 40 are the signature and bytes 41 to 49 are the
				// payload.
				int signatureLength = key3[0];
				byte[] signature = new byte[signatureLength];
				int n1;
				for (n1 = 0; n1 < signatureLength; n1 ++)
					signature[n1] = key3[n1+1];
				key2 = new byte[key3.Length -1 - signatureLength];
				for(n1 = signatureLength + 1 ; n1 < key3.Length; n1 ++)
				{
					key2[n1-signatureLength - 1] = key3[n1];
					// Each byte becomes one char, so the string has exactly one char per payload
					// byte.
					data += (char)key3[n1];
				}
				System.Security.Cryptography.SHA1Managed s = new System.Security.Cryptography.SHA1Managed();
				byte[] data0 = s.ComputeHash(key2);
				System.Security.Cryptography.DSASignatureDeformatter D = new System.Security.Cryptography.DSASignatureDeformatter(this.GetPublicKey());
				D.SetHashAlgorithm("SHA1");
				bool v = D.VerifySignature(data0, signature);
				if (!v) { throw new Exception("Invalid Signature"); }
				return data;
			} 
			catch (Exception e)
			{
				// Every failure, including format and index errors, is rethrown as a plain
				// Exception that keeps only the original message.
				throw new Exception(e.Message);
			}
		}
	}

}
