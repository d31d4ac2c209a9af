/*
 * Stores, decodes and activates licenses. LicenseStoreItem keeps one license string with its user,
 * host, activation flag and activate-by date, saves them to and loads them from a
 * PropertiesMessage, and decrypts the license once, keeping the result. DrasalixLicenseRow
 * presents a decoded license as display strings and asks the store whether it is valid.
 * ActivationKey builds a request from a license and the current user and host, then encodes it
 * with Decrypter and Base64. The same class decodes a returned key, and Validate checks it against
 * this machine, the serial and its expiry.
 */
using System;
using System.Net;
using Microsoft.Win32;
using System.Text;
using System.Security.Principal;
using System.Windows.Forms;
using System.Resources;
using System.Runtime.CompilerServices;

namespace Drasalix.License
{
	public class LicenseStoreItem
	{
		DrasalixLicense license = null;
		/// <summary>
		/// Raw stored text, decrypted only in GetLicense.
		/// </summary>
		internal string LicenseData;
		internal string Username;
		internal string Hostname;
		internal bool Activated;
		DateTime activateByDateTime;
		/// <summary>
		/// The setter recomputes expiry, which takes effect only once the license has been decoded.
		/// </summary>
		internal DateTime ActivateByDateTime
		{	get
			{	return activateByDateTime;
			}
			set
			{	activateByDateTime = value;
				UpdateExpiry();
			}
		}

		void UpdateExpiry()
		{	if (license==null) return;
			// For the listed serials or a generic license, expiry is the activate-by date plus 30
			// days, e.g. a date on the 1st gives the 31st.
			if (license.Serial.Number.Equals("0DE-0022C-43") || license.Serial.Number.Equals("0DE-0022D-20") || license.Serial.Number.Equals("0DE-0022B-0C") || license.GenericLicense)
				license.ExpiryDate = ActivateByDateTime.AddDays(30);
		}

		internal LicenseStoreItem(PropertiesMessage message)
		{   string version = message["Version"];
			Username = PropertiesMessage.BytesToUnicode(message["User"]);
			Hostname = PropertiesMessage.BytesToUnicode(message["Host"]);
			Activated = message["Activated"].Equals("True");
			ActivateByDateTime = PropertiesMessage.DecodeDate(message["ActivateByDateTime"]);
			LicenseData = message["LicenseData"].Replace("~CarriageReturn~","\r").Replace("~Newline~","\n");                                // 13 = '\r', and 10='\n', cnhange back so encrption can work
		}

		internal LicenseStoreItem(string licenseData)
		{
			Hostname = Dns.GetHostName();
			Username = WindowsIdentity.GetCurrent().Name;
			LicenseData = licenseData;
			// A new item must be activated within five days; UpdateExpiry does nothing here
			// because no license is decoded yet.
			ActivateByDateTime = DateTime.Now.AddDays(5);
		}

		internal DrasalixLicense GetLicense(Decrypter decrypter)
		{	if (license == null)
				try
				{	if (LicenseData.Length == 21 && LicenseData.StartsWith("0CS-"))
					{	SerialNumber sn = new SerialNumber(LicenseData.Substring(0,12));
						if (sn.IsValid("Single") && LicenseData.Equals(sn.SerialKey()))
						{	string data = "--- Rapid Layout .NET 2005 : 0DE-0022C-43\n" + "--- begin Drasalix license key ---\n" +"<TEMPORARY_LICENSE_KEY>" + "--- end key ---";
							license = new DrasalixLicense(new PropertiesMessage(decrypter.decrypt(data)));
							license.GenericLicense = true;
							license.Expires = true;
							// This placeholder expiry is overwritten by UpdateExpiry below,
							// because GenericLicense is already true.
							license.ExpiryDate = new DateTime();
							license.Name = "Component Source temporary license";
							license.NumberOfLicenses = "Single User License";
							license.Serial = sn;
						}
					}
					else
					{	license = new DrasalixLicense(new PropertiesMessage(decrypter.decrypt(LicenseData)));
					}
					UpdateExpiry();
				}
				catch (Exception)
				{
				}
			// Any failure leaves license null and returns null, so the next call tries to decode
			// again.
			return license;
		}

		internal PropertiesMessage GetMessage()
		{   PropertiesMessage message = new PropertiesMessage();
			message["Version"] = "1";
			message["User"] = PropertiesMessage.UnicodeToBytes(Username);
			message["Host"] = PropertiesMessage.UnicodeToBytes(Hostname);
			// Line breaks are escaped so the text fits in one message field; the message
			// constructor reverses this.
			message["LicenseData"] = LicenseData.Replace("\r","~CarriageReturn~").Replace("\n","~Newline~");
			message["Activated"] = Activated?"True":"False";
			message["ActivateByDateTime"] = PropertiesMessage.EncodeDate(ActivateByDateTime);
			return message;
		}
	}

	internal class DrasalixLicenseRow
	{
		LicenseStore store;
		DrasalixLicense license;
		LicenseStoreItem item;

		internal DrasalixLicenseRow(LicenseStore store, LicenseStoreItem item, DrasalixLicense license)
		{
			this.store = store;
			this.license = license;
			this.item = item;
		}
		public string SerialInformation
		{
			get
			{
				return license.Serial.Number;
			}
		}
		public string LicenseInformation
		{
			get
			{
				return license.LicenseFor;
			}
		}
		public string VersionInformation
		{
			get
			{
				if (license.Edition.Equals("All"))
				{	return license.Version;
				}
				return license.Version + " on " + license.Edition + " editions";
			}
		}
		public string ExpiryInformation
		{
			get
			{
				if (!license.Expires) return "None";
				return license.ExpiryDate.ToLongDateString();
			}
		}
		public string LicensedTo
		{
			get
			{
				return license.LicensedTo;
			}
		}
		public string Edition
		{
			get
			{
				return license.Edition;
			}
		}
		public string Valid
		{
			get
			{	string error;
				error = store.ValidateLicense(license);
				// ValidateLicense signals success with an empty string.
				if (error.Length == 0)
				{	if (item.Activated) return "Valid, Activated";
					return "Valid, Inactive";
				}
				if (store.IsValidForAnotherEdition(license))
				{	return "Valid for another Edition";
				}
				return error;
			}
		}
	}

	internal class ActivationKey
	{	Decrypter decrypter = new Decrypter();
		PropertiesMessage message = new PropertiesMessage();

		internal string LicenseFor
		{
			get
			{	return message["f"];
			}
		}

		/// <summary>
		/// The request records licensee, current user name as bytes, host, serial, license scope,
		/// request date and email.
		/// </summary>
		internal ActivationKey(DrasalixLicense license, string emailAddress)
		{
			message["t"] = license.LicensedTo;
			message["n"] = PropertiesMessage.UnicodeToBytes(WindowsIdentity.GetCurrent().Name);
			message["h"] = Dns.GetHostName();
			message["s"] = license.Serial.Number;
			message["f"] = license.LicenseFor;
			message["d"] = PropertiesMessage.EncodeDate(DateTime.Now);
			message["e"] = emailAddress;
		}

		public override string ToString()
		{	string email = message["e"];
			if (email == null) email = "";
			if (email.Length > 0) email = ";\nEmail=" + email;
			return "Name=" + message["t"] + "; Serial=" + message["s"] + "; LicenseFor=" + message["f"] + ";\nUserName=" + PropertiesMessage.BytesToUnicode(message["n"]) + "; Host=" + message["h"] + "; RequestDate=" + PropertiesMessage.DecodeDate(message["d"]).ToShortDateString() + email;
		}

		internal string GetActivationKey(DateTime expiration, bool doesNotExpire)
		{	message["t"] = null;
			message["f"] = null;
			DateTime todaysDate = PropertiesMessage.DecodeDate(message["d"]);
			DateTime thirtyDaysLater = todaysDate.AddMonths(1);
			if (thirtyDaysLater.CompareTo(DateTime.Now) < 0) throw new Exception("Activation request expired");
			message["d"] = null;
			// The "e" field is reused to hold the expiry, either an encoded date or "None",
			// replacing the email.
			if (doesNotExpire) message["e"] = "None";
			else message["e"] = PropertiesMessage.EncodeDate(expiration);
			message["a"] = "Drasalix";
			return GetRequestMessage();
		}

		internal void Validate(DrasalixLicense license)
		{	string username = PropertiesMessage.BytesToUnicode(message["n"]);
			string hostname = message["h"];
			string serial = message["s"];
			if (!username.Equals(WindowsIdentity.GetCurrent().Name) || !hostname.Equals(Dns.GetHostName()) || !serial.Equals(license.Serial.Number))
				throw new Exception("Invalid Activation Key");
			string expiryDate = message["e"];
			if (expiryDate.Equals("None")) return;
			DateTime expires = PropertiesMessage.DecodeDate(expiryDate);
			if (expires.CompareTo(DateTime.Now) < 0) throw new Exception("Activation Key Expired");
			if (!message["a"].Contains(license.ActivationKey)) throw new Exception("Activation Key Missing");
		}

		internal ActivationKey(string encryptedKey)
		{	byte[] rawKey = decrypter.decode(Convert.FromBase64String(encryptedKey.Trim()));
			message = new PropertiesMessage(Encoding.ASCII.GetString(rawKey));
		}
		
		internal string GetRequestMessage()
		{	string activateMessage = message.Encode();
			byte[] encryptedMessage = decrypter.encode(Encoding.ASCII.GetBytes(activateMessage));
			activateMessage = Convert.ToBase64String(encryptedMessage);
			return activateMessage;
		}
	}
}
