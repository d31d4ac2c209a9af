/*
 * Keeps a user's licenses in a file in per-user, per-assembly isolated storage. PropertiesMessage
 * is a key=value text record. LicenseStore's constructor reads the file as a sequence of encoded
 * blocks, each with a length prefix. The first block holds store information, including the
 * activate-by date recorded for each serial number. Each later block is one license item, kept
 * only when its user and host match the current machine. AddLicense validates a new license and
 * appends it, Save rewrites the whole file, and ActivateLicense runs online or alternative
 * activation and then saves. Licenses are addressed by index into one list, so removing one shifts
 * the indices after it.
 */
using System;
using System.Collections;
using System.Text;
using System.Security.Principal;
using System.Net;
using System.Windows.Forms;
using System.IO.IsolatedStorage;
using System.IO;

namespace Drasalix.License
{

    internal class PropertiesMessage
    {

        /// <summary>
        /// Emits one "key=value\n" line per entry whose value is not null, e.g. {Version:"1"} gives
        /// "Version=1\n". Hashtable enumeration order is not fixed, so line order can vary between
        /// calls.
        /// </summary>
        internal string Encode()
        {
            string jopMessage = "";
            foreach (string key in properties.Keys)
            {
                if (this[key] != null)
                {
                    jopMessage += key + "=" + this[key] + '\n';
                }
            }
            return jopMessage;
        }

        public PropertiesMessage()
        {
        }

        /// <summary>
        /// Splits on '\n' and cuts each line at its first '=', so "a=b=c" gives key "a" and value
        /// "b=c". Lines without '=' are skipped, including the empty piece after a trailing
        /// newline. A repeated key keeps its last value.
        /// </summary>
        public PropertiesMessage(String message)
        {
            char[] split = { '\n' };
            String[] values = message.Split(split);
            foreach (String value in values)
            {
                int i = value.IndexOf("=");
                if (i >= 0)
                {
                    String index = value.Substring(0, i);
                    String val = value.Substring(i + 1);
                    this[index] = val;
                }
            }
        }

        private Hashtable properties = new Hashtable();

        /// <summary>
        /// A missing key reads as null. Storing null keeps the key, but Encode then leaves it out.
        /// </summary>
        public String this[String index]
        {
            get
            {
                return (String)(properties[index]);
            }

            set
            {
                properties[index] = value;
            }
        }

        /// <summary>
        /// Widens each UTF-16 little-endian byte to one char, so the result is twice as long as the
        /// input. For example, "A" becomes bytes 0x41,0x00 and then the two chars 'A','\0'.
        /// </summary>
        public static String UnicodeToBytes(String value)
        {
            byte[] bytes = System.Text.Encoding.Unicode.GetBytes(value);
            String bytenames = "";
            for (int i = 0; i < bytes.Length; i++)
            {
                bytenames += (char)(bytes[i]);
            }
            return bytenames;
        }

        /// <summary>
        /// Inverse of UnicodeToBytes: each char is truncated to its low byte before the bytes are
        /// decoded as UTF-16.
        /// </summary>
        public static String BytesToUnicode(String value)
        {
            byte[] bytes = new byte[value.Length];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = (byte)(value[i]);
            }
            return new String(System.Text.Encoding.Unicode.GetChars(bytes));
        }

        /// <summary>
        /// Builds year, month and day digits with month and day zero-padded; month 3 and day 5 give
        /// "03" and "05". The year is not padded, so DecodeDate's fixed positions only fit
        /// four-digit years.
        /// </summary>
        internal static String EncodeDate(System.DateTime dateTime)
        {
            return "" + dateTime.Year + string.Format("{0:d2}", dateTime.Month) + string.Format("{0:d2}", dateTime.Day);
        }

        /// <summary>
        /// Reads digits at fixed positions 0-3, 4-5 and 6-7. A null or short string, a non-number
        /// or an out-of-range month or day falls back to a fixed early date instead of throwing.
        /// </summary>
        internal static System.DateTime DecodeDate(String date)
        {
            try
            {
                return new DateTime(int.Parse(date.Substring(0, 4)), int.Parse(date.Substring(4, 2)), int.Parse(date.Substring(6, 2)));
            }
            catch (Exception)
            {
                return new DateTime(1970, 1, 1);
            }
        }
        /// <summary>
        /// Returns the live key collection of the table, so the table must not be changed while a
        /// caller enumerates it.
        /// </summary>
        internal ICollection Keys
        {
            get { return properties.Keys; }
        }
    }

    internal class LicenseStore
    {

        internal String Edition
        {
            get
            {
                return edition;
            }
        }

        /// <summary>
        /// A null edition becomes "Unknown". The version is the minimum that ValidateLicenseMain
        /// accepts. The two default information entries are replaced entirely if the file yields a
        /// first block.
        /// </summary>
        internal LicenseStore(String edition, double version)
        {
            this.version = version;
            this.edition = (edition == null) ? "Unknown" : edition;
            store = IsolatedStorageFile.GetStore(
                IsolatedStorageScope.User | IsolatedStorageScope.Assembly, null, null
                );
            information["Drasalix License Store"] = "True";
            information["Version"] = "1";

            IsolatedStorageFileStream fs = null;
            try
            {
                fs = new IsolatedStorageFileStream(
                    LICENSE_FILE, FileMode.Open, store
                    );
                int messageNo = 0;
                // Each block is a two-byte big-endian length followed by that many encoded bytes;
                // for example, 0x01 0x2C announces 300 bytes. Any exception, such as a missing
                // file on first use or a malformed block, ends loading silently, and the items
                // read so far are kept.
                while (fs.Position < fs.Length)
                {
                    int length = (fs.ReadByte() << 8);
                    length += fs.ReadByte();
                    byte[] bytes = new byte[length];
                    int rc = fs.Read(bytes, 0, length);
                    // Repeats the read until the buffer is full or Read returns 0, because one
                    // Read may return fewer bytes than requested.
                    for (int done = rc; rc > 0 && done != length; )
                    {
                        rc = fs.Read(bytes, done, length - done);
                        done += rc;
                    }
                    // Decoded blocks are treated as ASCII text.
                    bytes = decrypter.decode(bytes);
                    if (messageNo == 0)
                    {
                        information =
                            new PropertiesMessage(
                                System.Text.Encoding.ASCII.GetString(bytes)
                                );
                    }
                    else
                    {
                        LicenseStoreItem item = new
                            LicenseStoreItem(
                                new PropertiesMessage(
                                    System.Text.Encoding.ASCII.GetString(bytes)
                                    )
                                );
                        if (item.Username.Equals(WindowsIdentity.GetCurrent().Name) &&
                            item.Hostname.Equals(System.Net.Dns.GetHostName()))
                        {
                            // only recognize licenses associated with this user
                            DrasalixLicense license = item.GetLicense(decrypter);
                            // Items whose license does not decode are dropped here, so every
                            // loaded item yields a non-null license.
                            if (license != null)
                            {
                                licenses.Add(item);
                            }
                        }
                    }
                    messageNo++;
                }
                fs.Close();
            }
            catch (Exception)
            {
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                }
            }
        }

        /**
         * Add a license
         */
        internal int AddLicense(String licenseData)
        {
            LicenseStoreItem item = new LicenseStoreItem(licenseData);
            DrasalixLicense license = item.GetLicense(decrypter);
            if (license == null)
            {
                throw new Exception("Invalid license file");
            }
            int licenseIndex = 0;
            // GetLicenseList is parallel to the licenses list, so licenseIndex is also the
            // position that RemoveLicense expects.
            foreach (DrasalixLicense oldLicense in GetLicenseList())
            {
                if (license.Serial.Number.Equals(oldLicense.Serial.Number))
                {
                    if(oldLicense.GenericLicense && !license.GenericLicense)
                    {
                        // easy to update a generic license with a switched one
                        RemoveLicense(licenseIndex);
                        break;
                    }
                    throw new Exception("This license is already installed");
                }
                licenseIndex += 1;
            }
            String errors = ValidateLicense(license);
            if (errors.Length > 0)
            {
                throw new Exception(errors);
            }

            foreach (String key in information.Keys)
            {
                if (key.StartsWith(SERIAL_PREFIX))
                {
                    String serial = key.Substring(SERIAL_PREFIX.Length);
                    DateTime dateTime = PropertiesMessage.DecodeDate(information[key]);
                    // A recorded date is reused only if it lies after a fixed cutoff, which
                    // screens out DecodeDate's fallback value.
                    if (serial.Equals(license.Serial.Number) &&
                        dateTime.CompareTo(new DateTime(2000, 01, 01)) > 0)
                    {
                        item.ActivateByDateTime = dateTime;
                    }
                }
            }
            // The date is kept in the information block, not in the item, so it survives removing
            // and reinstalling a license with the same serial.
            information[SERIAL_PREFIX + license.Serial.Number] =
                PropertiesMessage.EncodeDate(item.ActivateByDateTime);
            licenses.Add(item);
            return licenses.Count - 1;
        }

        /// <summary>
        /// Decodes every item on each call, and the result has the same indexes as the licenses
        /// list.
        /// </summary>
        internal ArrayList GetLicenseList()
        {
            ArrayList lList = new ArrayList();
            foreach (LicenseStoreItem item in licenses)
            {
                lList.Add(item.GetLicense(decrypter));
            }
            return lList;
        }

        /// <summary>
        /// Returns the internal list itself, so changes a caller makes alter the store.
        /// </summary>
        internal ArrayList GetLicenseStoreItemList()
        {
            return licenses;
        }

        /// <summary>
        /// FileMode.Create truncates the file, so the information block and every item are
        /// rewritten with the same framing the constructor reads. The prefix keeps only the low 16
        /// bits of the length, so each encoded block must be under 65536 bytes.
        /// </summary>
        internal void Save()
        {
            IsolatedStorageFileStream fs = new IsolatedStorageFileStream(LICENSE_FILE, FileMode.Create, store);
            byte[] information = System.Text.Encoding.ASCII.GetBytes(this.information.Encode());
            information = decrypter.encode(information);
            fs.WriteByte((byte)((information.Length >> 8) & 0xff));
            fs.WriteByte((byte)((information.Length) & 0xff));
            fs.Write(information, 0, information.Length);
            foreach (LicenseStoreItem item in licenses)
            {
                byte[] bytes = System.Text.Encoding.ASCII.GetBytes(item.GetMessage().Encode());
                bytes = decrypter.encode(bytes);
                fs.WriteByte((byte)((bytes.Length >> 8) & 0xff));
                fs.WriteByte((byte)((bytes.Length) & 0xff));
                fs.Write(bytes, 0, bytes.Length);
            }
            fs.Close();
        }

        /// <summary>
        /// An index outside the list throws ArgumentOutOfRangeException, and the result may be
        /// null.
        /// </summary>
        internal DrasalixLicense GetLicense(int i)
        {
            return ((LicenseStoreItem)(licenses[i])).GetLicense(decrypter);
        }


        internal int NumberOfLicenses()
        {
            return licenses.Count;
        }

        /// <summary>
        /// Collects the expiry, product and version errors as sentences; an empty string means the
        /// license passed.
        /// </summary>
        private String ValidateLicenseMain(DrasalixLicense license)
        {
            String errors = "";
            if (license.Expires)
            {
                if (DateTime.Now.CompareTo(license.ExpiryDate) > 0)
                {
                    errors = errors + "License has expired; expiry date " + license.ExpiryDate.ToLongDateString() + ". ";
                }
            }
            if (
                license.LicenseFor.Equals("Rapid Layout.Net") ||
                license.LicenseFor.Equals("Rapid Layout .Net")
                )
            {
                errors = errors + "License for a different product " + license.LicenseFor + ". ";
            }
            if (license.VersionNumber < version)
            {
                errors = errors + "License for older version of the product; version " + license.Version + ". ";
            }
            return errors;
        }

        /// <summary>
        /// Adds the edition check: the license passes if its edition is "All" or appears, ignoring
        /// case, inside this store's edition. For example, "Professional" matches "Professional
        /// Edition", but nothing except "All" matches "Unknown".
        /// </summary>
        internal String ValidateLicense(DrasalixLicense license)
        {
            String errors = ValidateLicenseMain(license);
            if (!(license.Edition.Equals("All") ||
                edition.ToLower().Contains(license.Edition.ToLower())
               ))
            {
                errors = errors + "License is only valid for " + license.Edition +
                    " edition of Visual Studio. This edition:" + edition + ". ";
            }
            return errors;
        }

        /// <summary>
        /// True when the license passes every check except edition, so it would be valid under
        /// another edition.
        /// </summary>
        internal bool IsValidForAnotherEdition(DrasalixLicense license)
        {
            string errors = ValidateLicenseMain(license); 
            return (errors.Length == 0);
        }

        internal bool HasValidLicense(int index)
        {
            DrasalixLicense license = GetLicense(index);
            if (license == null)
            {
                return false;
            }
            return ValidateLicense(license).Length == 0;
        }

        internal String GetLicenseErrors(int index)
        {

            DrasalixLicense license = GetLicense(index);
            if (license == null)
            {
                return "Invalid license file";
            }
            return ValidateLicense(license);
        }

        internal void RemoveLicense(int index)
        {
            licenses.RemoveAt(index);
        }

        /// <summary>
        /// True only when the activate-by moment is strictly earlier than now.
        /// </summary>
        internal bool HasActivateDatePast(int index)
        {
            LicenseStoreItem item = (LicenseStoreItem)licenses[index];
            if (item.ActivateByDateTime.CompareTo(System.DateTime.Now) < 0)
            {
                return true;
            }
            return false;
        }

        internal bool HasLicenseExpired(int index)
        {
            DrasalixLicense license = GetLicense(index);
            if (license.Expires)
            {
                if (DateTime.Now.CompareTo(license.ExpiryDate) > 0)
                {
                    return true;
                }
            }
            return false;
        }

        internal bool ActivateLicense(Form owner, int index)
        {
            return ActivateLicense(owner, index, false);
        }

        internal bool IsActiveLicense(int index)
        {
            if (!HasValidLicense(index))
            {
                return false;
            }
            LicenseStoreItem item = (LicenseStoreItem)licenses[index];
            return item.Activated;
        }

        /// <summary>
        /// Fails at once for an invalid license and succeeds at once if the item is already
        /// activated. Otherwise it asks the user to choose a route. Cancelling the dialog, failing
        /// either route, or any exception returns false after a message box.
        /// </summary>
        internal bool ActivateLicense(Form owner, int index, bool save)
        {
            if (!HasValidLicense(index))
            {
                return false;
            }
            LicenseStoreItem item = (LicenseStoreItem)licenses[index];
            DrasalixLicense license = item.GetLicense(decrypter);
            if (item.Activated)
            {
                return true;
            }
            try
            {
                ActivationMessage message = new ActivationMessage();
                message.ShowDialog(owner);
                if (message.ViaInternet)
                {
                    ActivationKey key = new ActivationKey(
                        license,
                        message.EmailAddress
                    );
                    // The activation request is a GET query. A '+' in the request key is escaped
                    // as %2B so the server does not read it as a space.
                    WebRequest request = WebRequest.Create(
                        "http://" + license.ActivationURL +
                        "?activate=" + key.GetRequestMessage().Replace("+", "%2B") +
                        "&serial=" + license.Serial.Number
                        );
                    WebResponse response = request.GetResponse();
                    StreamReader reader = new StreamReader(response.GetResponseStream());
                    while (!reader.EndOfStream)
                    {
                        String line = reader.ReadLine();
                        // Activation succeeds if any response line contains both the license's
                        // activation key and the word "Activate".
                        if (line.Contains(license.ActivationKey) &&
                            line.Contains("Activate"))
                        {
                            item.Activated = true;
                        }
                    }
                    reader.Close();
                    if (!item.Activated)
                    {
                        MessageBox.Show(
                            owner,
                            "Failed to activate license. Please ensure that you are currently connected to the internet.\nIf you continue to have problems you can try an alternative activation method or contact your sales representative",
                            "License Error",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error
                        );
                        return false;
                    }
                }
                else if (message.ViaEmail)
                {
                    AlternativeActivation alternative = new AlternativeActivation(item, license);
                    alternative.ShowDialog();
                    if(alternative.KeyValidated)
                    {
                        item.Activated = true;
                    }
                    if (!item.Activated)
                    {
                        MessageBox.Show(
                            owner,
                            "Your license was not activate",
                            "License activation",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information
                        );
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                MessageBox.Show(
                    owner,
                    "Failed to activate license due to a network problem",
                    "License Error",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return false;
            }
            // Runs only after a successful activation and persists the Activated flag. It sits
            // outside the try, so an exception from Save reaches the caller.
            Save();
            return true;
        }

        /// <summary>
        /// Name of the license file inside the isolated store.
        /// </summary>
        private static String LICENSE_FILE = "cil.idnilaj";
        /// <summary>
        /// Prefix of information keys that map a serial number to its recorded activate-by date, in
        /// the EncodeDate format.
        /// </summary>
        private static String SERIAL_PREFIX = "serial:";
        private String edition;
        private IsolatedStorageFile store;
        /// <summary>
        /// Default minimum version, which the constructor overwrites.
        /// </summary>
        private double version = 9999.0;

        /// <summary>
        /// Encodes and decodes file blocks, and is passed to items to decode their licenses.
        /// </summary>
        private Decrypter decrypter = new Decrypter();
        /// <summary>
        /// LicenseStoreItem entries; their positions are the indexes used by the public methods.
        /// </summary>
        private ArrayList licenses = new ArrayList();
        /// <summary>
        /// Written as the first block of the file, ahead of the license items.
        /// </summary>
        private PropertiesMessage information = new PropertiesMessage();

    }
}
