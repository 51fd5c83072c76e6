/*
 * Decides whether a plugin may run on this machine by reading a four-line licence text file and
 * checking it against codes derived from the machine. LicenceFile handles the file itself: Read
 * loads and format-checks the lines, and Write saves them. LicenceManager derives a six-character
 * machine ID from the Windows MachineGuid registry value and precomputes the valid activation
 * codes from that ID and a secret text. LoadLicence then checks the machine ID, MD5 checksum,
 * activation code and expiry to set Current_LicenceState. The activate, deactivate, demo and
 * reactivate methods write or copy a file into Licence_Path, and most of them then reload it, so
 * the state follows the file on disk.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Security.Cryptography;

using Microsoft.Win32;
using System.Windows.Forms;
using System.Globalization;

namespace QuariRen.Utility.RPLicenceManager
{
    /// <summary>
    /// Holds the four fields of a licence file: machine ID, activation code, checksum and expiry
    /// text, one per line in that order. The public getters return empty strings (or null for
    /// ExpiryDate) while Valid is false, so callers cannot read fields from a file that failed its
    /// checks.
    /// </summary>
    public class LicenceFile
    {
        private string Fpath { get; set; }
        private string F_machineid { get; set; }
        private string F_activationcode { get; set; }
        private string F_checksum { get; set; }
        private string F_expiry { get; set; }
        /// <summary>
        /// Set only by CheckContents; it stays null for an instance built with the four-argument
        /// constructor until a Read succeeds.
        /// </summary>
        private DateTime? F_parsedexpiry { get; set; }

        public bool Valid { get; set; }
        /// <summary>
        /// True once a file was found at the read path or has just been written. LoadLicence uses
        /// it to tell a missing file, which it quietly ignores, from a malformed one, which it
        /// reports and moves aside.
        /// </summary>
        public bool Exists {get; set;}
        public bool HasExpiry { get; set; }

        public static bool IsFileReadOnly(string FileName)
        {
            FileInfo fInfo = new FileInfo(FileName);
            return fInfo.IsReadOnly;
        }
        public LicenceFile()
        {
            Valid = false;
            Exists = false;
        }
        /// <summary>
        /// Builds a licence ready to write. It is marked Valid without any format check and has no
        /// parsed expiry, so ExpiryDate returns null until the file is read back.
        /// </summary>
        public LicenceFile(string machineid, string activationcode, string checksum, string expiry_string)
        {
            F_machineid = machineid;
            F_activationcode = activationcode;
            F_checksum = checksum;
            F_expiry = expiry_string;
            F_parsedexpiry = null;
            Valid = true;
            Exists = false;
        }
        public string MachineID
        {
            get
            {
                if (Valid)
                {
                    return F_machineid;
                }
                else { return string.Empty; }
            }
        }
        public string ActivationCode
        {
            get
            {
                if (Valid)
                {
                    return F_activationcode;
                }
                else { return string.Empty; }
            }
        }
        public string Checksum
        {
            get
            {
                if (Valid)
                {
                    return F_checksum;
                }
                else { return string.Empty; }
            }
        }
        public string ExpiryString
        {
            get
            {
                if (Valid)
                {
                    return F_expiry;
                }
                else { return string.Empty; }
            }
        }

        public DateTime? ExpiryDate
        {
            get
            {
                if (Valid)
                {
                    return F_parsedexpiry;
                }
                else { return null; }
            }
        }

        /// <summary>
        /// Writes the four fields as lines to thispath, creating the folder if needed and deleting
        /// any existing file first. It returns false without writing when the instance is not
        /// Valid, and turns any I/O exception into false; Exists ends true only after the writer
        /// has received all four lines.
        /// </summary>
        public bool Write(string thispath)
        {
            if (!Valid) { return false; }
            try
            {
                // create directory if it doesn't exist
                if (!Directory.Exists(Path.GetDirectoryName(thispath)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(thispath));
                    Exists = false;
                }

                // delete file if it does exist
                if (File.Exists(thispath))
                {
                    File.Delete(thispath);
                    Exists = false;
                }

                // write to file
                using (StreamWriter writer = new StreamWriter(Path.Combine(thispath)))
                {
                    writer.WriteLine(F_machineid);
                    writer.WriteLine(F_activationcode);
                    writer.WriteLine(F_checksum);
                    writer.WriteLine(F_expiry);
                    Exists = true;
                    return true;
                }
            }

            catch
            {
                return false;
            }

        }

        /// <summary>
        /// Resets the flags, then reads the first four lines of the file. A file with fewer than
        /// four lines leaves the later fields null, so CheckContents throws on Length and the catch
        /// marks the licence invalid. A missing file leaves both Valid and Exists false.
        /// </summary>
        public void Read(string path)
        {
            try
            {
                if (Valid)
                {
                    F_machineid = "";
                    F_checksum = "";
                    F_expiry = "";
                    F_parsedexpiry = null;
                }
                Valid = false;
                Exists = false;
                if (File.Exists(path))
                {
                    Exists = true;
                    //read contents
                    using (StreamReader sr = File.OpenText(path))
                    {
                        F_machineid = sr.ReadLine();
                        F_activationcode = sr.ReadLine();
                        F_checksum = sr.ReadLine();
                        F_expiry = sr.ReadLine();
                        // Valid is set here because the CheckContents call below is guarded by it;
                        // the final value is whatever CheckContents returns.
                        Valid = true;
                    }
                    if (Valid) { Valid = CheckContents(); }
                }
                else
                {
                    Exists = false;
                    Valid = false;
                }
            }
            catch
            {
                Valid = false;
            }
        }

        /// <summary>
        /// Accepts the contents only if the machine ID and activation code are exactly six
        /// characters, the checksum is non-empty and the expiry text parses as a date. On success
        /// it also stores the parsed date for ExpiryDate. It does not compare the checksum with the
        /// other fields; LicenceManager does that.
        /// </summary>
        public bool CheckContents()
        {
            if (F_machineid.Length != 6) { return false; }
            if (F_activationcode.Length != 6) { return false; }
            if (F_checksum.Length == 0) { return false; }
            var this_date = String2Date(F_expiry);
            if (!this_date.HasValue) { return false; }
            F_parsedexpiry = this_date;
            return true;
        }
        /// <summary>
        /// Formats with a fixed dd/MM/yyyy pattern and invariant culture, so the text written to a
        /// file and fed into checksums does not depend on the user's regional settings. A null date
        /// gives an empty string.
        /// </summary>
        public static string Date2String(DateTime? thisdate)
        {
            if (thisdate == null)
            {
                return string.Empty;
            }
            else
            {
                return thisdate.Value.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
            }
        }
        /// <summary>
        /// Parses dd/MM/yyyy first and falls back to d/MM/yyyy, so a day written without its
        /// leading zero is accepted; the month and year must still have two and four digits. Text
        /// matching neither pattern, including null, yields null rather than an exception.
        /// </summary>
        public static DateTime? String2Date(string thisstring)
        {
            try
            {
                // try as dd/MM/YYYY
                return DateTime.ParseExact(thisstring, "dd/MM/yyyy", CultureInfo.InvariantCulture);
            }
            catch
            {
                try
                {
                    // OK - try as d/MM/YYYY
                    return DateTime.ParseExact(thisstring, "d/MM/yyyy", CultureInfo.InvariantCulture);

                }
                catch
                { return null; }
            }
        }
    }

    /// <summary>
    /// Owns the licence state for one plugin. The constructor fixes the machine ID and the list of
    /// valid activation codes, and both must be set before LoadLicence runs, since every check
    /// there compares against them.
    /// </summary>
    public class LicenceManager
    {
        // Public Members
        public string Licence_Path { get; set; }
        /// <summary>
        /// Outcome of LoadLicence. Demo and DemoExpired come from the index-0 activation code,
        /// Deactivated from the index-4 code once its expiry has passed, and Activated or
        /// ActivatedExpired from any other code in the valid list; Invalid covers failed checks.
        /// </summary>
        public enum LicenceState
        {
            Invalid = 0,
            Demo = 1,
            DemoExpired = 2,
            Activated = 3,
            ActivatedExpired = 4,
            Deactivated = 5,
        }

        // Private Members
        private int max_ActivationCodes = 15;
        private string Plugin_Name;
        private LicenceFile Current_LicenceFile;
        /// <summary>
        /// Mixed into every activation-code hash. A different secret gives a completely different
        /// code list, so it must match the one used when the licence files were made.
        /// </summary>
        private string Secret_Text;
        private string Current_MachineID;
        /// <summary>
        /// Set only by LoadLicence, for an Activated licence within seven days of expiry, and
        /// cleared at the start of each load.
        /// </summary>
        private bool Current_ExpiresSoon;
        private int numDemoDays;
        /// <summary>
        /// Fifteen codes computed once in the constructor for Current_MachineID. Index 0 marks a
        /// demo, index 4 doubles as the deactivation code, and only indices 5 and up are accepted
        /// by ReactivateLicence.
        /// </summary>
        private string[] Current_ValidActivationCodes;

        /// <summary>
        /// Starts as Invalid. A missing licence file leaves it unchanged, so it stays Invalid after
        /// construction when no file exists.
        /// </summary>
        public LicenceState Current_LicenceState;

        // — CONSTRUCTORS —————————————————————————————————————————

        public LicenceManager(string licencepath, string plugin_name, string secrettext, int demo_days = 30, bool immediate_load = true, string override_MachineID = "")
        {
            // Instantiate
            Licence_Path = licencepath;
            Plugin_Name = plugin_name;
            Current_LicenceState = LicenceState.Invalid;
            // An empty override means the real machine ID is read from the registry, which throws
            // if the MachineGuid key or value is absent.
            if (override_MachineID == "")
            {
                Current_MachineID = GetMachineID();
            }
            else
            {
                Current_MachineID = override_MachineID;
            }

            Secret_Text = secrettext;
            Current_ExpiresSoon = false;
            numDemoDays = demo_days;
            // Computed before LoadLicence because the load compares the file's activation code
            // against this list.
            Current_ValidActivationCodes = GetValidActivationCodes(Current_MachineID, Secret_Text, max_ActivationCodes);
            // With immediate_load false, Current_LicenceState stays Invalid until something
            // triggers a load, such as a write with reload or an activation.
            if (immediate_load) { LoadLicence(); }

        }

        // — PRIVATE METHODS ——————————————————————————————————————————-
        private void DoProblemDeletingLicence()
        {
            MessageBox.Show("There was a problem deleting the licence file.");
            Current_LicenceState = LicenceState.Invalid;
        }

        private void DoProblemWritingLicence()
        {
            MessageBox.Show("There was a problem writing the licence file.");
            Current_LicenceState = LicenceState.Invalid;
        }

        /// <summary>
        /// Moves the current licence file aside before telling the user. The final assignment makes
        /// Invalid the result regardless of what the reload inside DeleteInvalidLicence left
        /// behind.
        /// </summary>
        private void DoInvalidLicence(string plugin_name = "plugin", string reason_msg = "")
        {
            if (!DeleteInvalidLicence()) { DoProblemDeletingLicence(); }

            MessageBox.Show(reason_msg + "  IMPORTANT: Your " + plugin_name
                + " licence file is INVALID. You will need a NEW licence file from DesignBuilder Australia to activate the plugin.", reason_msg);
            Current_LicenceState = LicenceState.Invalid;
        }

        /// <summary>
        /// Runs its checks in a fixed order and stops at the first failure: file format, then
        /// machine ID (the value 000000 matches any machine), then the checksum over machine ID +
        /// activation code + expiry text, then activation code and expiry. A missing file returns
        /// silently and keeps the previous state; a malformed file is moved aside and reported.
        /// </summary>
        private void LoadLicence()
        {
            Current_ExpiresSoon = false;
            var current_licencefile = new LicenceFile();
            current_licencefile.Read(Licence_Path);
            if (!current_licencefile.Valid)
            {
                if (current_licencefile.Exists) { DoInvalidLicence(Plugin_Name, "Incorrect licence file format."); }
                return;
            }

            // Store current licence file
            Current_LicenceFile = current_licencefile;

            // Check against machine ID and report machine-id mismatch
            if (Current_MachineID != current_licencefile.MachineID && current_licencefile.MachineID != "000000")
            {
                DoInvalidLicence(Plugin_Name, "MachineID does not match current machine.");
                return;
            }

            // Check stored checksum and report checksum mismatch
            if (GetLicenceChecksum(current_licencefile.MachineID, current_licencefile.ActivationCode, current_licencefile.ExpiryString)
                != current_licencefile.Checksum)
            {
                DoInvalidLicence(Plugin_Name, "Licence file checksum does not match contents.");
                return;
            }

            // Check activation code is valid and report invalid activation codes
            if (Current_ValidActivationCodes.Contains(current_licencefile.ActivationCode))
            {
                // logic for demos
                if (Current_ValidActivationCodes[0] == current_licencefile.ActivationCode)
                {
                    // demo
                    if (Expired(current_licencefile.ExpiryDate)) { Current_LicenceState = LicenceState.DemoExpired; return; }
                    // A demo file's state depends only on its expiry; this branch never sets
                    // Current_ExpiresSoon.
                    Current_LicenceState = LicenceState.Demo;
                    return;
                }

                // logic for de/re-activated
                if (Current_ValidActivationCodes[4] == current_licencefile.ActivationCode)
                {
                    // deactivated - logic just gets easier...
                    if (Expired(current_licencefile.ExpiryDate)) { Current_LicenceState = LicenceState.Deactivated; return; }
                }

                // logic for activated and reactivated - shouldn't be any difference, but usually licences aren't perfect...
                // activated
                if (Expired(current_licencefile.ExpiryDate)) { Current_LicenceState = LicenceState.ActivatedExpired; return; }
                // Reached by any valid code other than index 0, and by the index-4 code while its
                // expiry is still in the future, so an unexpired deactivation code reads as
                // Activated.
                Current_LicenceState = LicenceState.Activated;
                // check for expires soon
                if (CheckExpiresSoon(current_licencefile.ExpiryDate)) { Current_ExpiresSoon = true; }
                return; // activated
            }

            // check for first use (0000-000000-expired) and change to demo
            if ((current_licencefile.MachineID == "000000") & (current_licencefile.ActivationCode == "000000"))
            {
                // Generated codes never contain the digit 0 because Disambiguate maps it to 2. So
                // 000000 is never in the valid list, and this first-use case is only reached after
                // the Contains check fails. The file is replaced by a demo licence, and that
                // rewrite reloads and sets the state.
                Replace_FirstTime_with_Demo();
                return;
            }

            // invalid activation code
            DoInvalidLicence(Plugin_Name, "Activation code is not valid.");

        }

        /// <summary>
        /// A missing date counts as expired. Parsed expiry dates carry a midnight time, so a
        /// licence counts as expired from the first moment of its expiry day: at 09:00 on that day,
        /// midnight is earlier than now, and the method returns true.
        /// </summary>
        public bool Expired(DateTime? file_expiry)
        {
            DateTime current_date = DateTime.Now;
            if (file_expiry == null) { return true; }
            if (DateTime.Compare(file_expiry.Value, current_date) < 0) { return true; }
            return false;
        }

        /// <summary>
        /// True when the expiry falls before now plus soon_days (default 7). An already expired
        /// date also returns true, so callers check Expired first, as LoadLicence does.
        /// </summary>
        private bool CheckExpiresSoon(DateTime? file_expiry, int soon_days = 7)
        {
            DateTime current_date = DateTime.Now;
            if (file_expiry == null) { return false; }
            if (file_expiry.Value < current_date.AddDays(soon_days)) { return true; }
            return false;
        }

        // — PUBLIC METHODS ——————————————————————————————————————-

        public bool ExpiresSoon()
        {
            return Current_ExpiresSoon;
        }

        public string MachineID() {
            return Current_MachineID;
        }

        /// <summary>
        /// Index 4 of the code list. DeactivateLicence writes this same code, so it can be shown
        /// again later.
        /// </summary>
        public string GetDeactivationCode() {
            return Current_ValidActivationCodes[4];
        }

        /// <summary>
        /// The checksum is the full 32-character uppercase MD5 hex of the three strings joined with
        /// no separator. The expiry must therefore be passed exactly as stored in the file, not
        /// reformatted.
        /// </summary>
        public string GetLicenceChecksum(string machineid, string activationcode, string expirydate)
        {
            return ChecksumOf(machineid  + activationcode  + expirydate);
        }

        private static string Disambiguate(string astring)
        {
            return astring.ToUpper().Replace('I', 'J').Replace('O', 'W').Replace('1','5').Replace('0','2');

        }

        /// <summary>
        /// Reads the MachineGuid value from the 64-bit view of
        /// HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Cryptography, disambiguates it and keeps the last
        /// six characters. A missing key or value throws, and the exception propagates out of the
        /// LicenceManager constructor.
        /// </summary>
        private static string GetMachineID()
        {
            // Note 1: for 32-bit application it would need to be Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Cryptography", true); with nothing for view
            // Note 2: for 32-bit application on 64-bit windows use RegistryView.Registry64.  See https://stackoverflow.com/a/17826635/1448443
            using (RegistryKey testbox64 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
            {                // this line goes straight to the key we want... 
                string MachineGuidRegistryKey = "SOFTWARE\\Microsoft\\Cryptography";
                string MachineGuidValue = "MachineGuid";
                using (RegistryKey theKey = testbox64.OpenSubKey(MachineGuidRegistryKey))
                {
                    if (theKey == null)
                        throw new KeyNotFoundException(string.Format("Key Not Found: {0}", MachineGuidRegistryKey));

                    object value = theKey.GetValue(MachineGuidValue);
                    if (value == null)
                        throw new IndexOutOfRangeException(string.Format("Index Not Found: {0}", MachineGuidValue));

                    // The substring start below uses the length of s; Disambiguate keeps the
                    // length, so the result is the last six characters of the disambiguated text.
                    string s = value.ToString();
                    // return Last6 part ---------v
                    return Disambiguate(s).Substring(s.Length - 6);
                }
            }

        }

        /// <summary>
        /// Keeps the last six hex characters of the MD5 hash, or returns an empty string if the
        /// hash text is shorter than six characters.
        /// </summary>
        private static string HashOf(string text_to_hash)
        {
            string hash_result = CalculateMD5Hash(text_to_hash);
            if (hash_result.Length < 6)
            {
                return string.Empty;
            }
            else
            {
                // return Last6 part
                return hash_result.Substring(hash_result.Length - 6);
            }
        }

        /// <summary>
        /// Builds each code as Disambiguate of the last six characters of MD5(machine_id +
        /// secret_text + suffix). Index 0 uses the suffix DEMO and index 1 uses 1; each later index
        /// i uses 1 followed by i + 2 as two digits, so index 2 gives 104, index 4 gives 106 and
        /// index 14 gives 116. Changing any suffix changes the codes, so licence files made with
        /// the old list no longer match.
        /// </summary>
        public static string[] GetValidActivationCodes(string machine_id, string secret_text, int max_activationcodes)
        {
            string[] result = new string[max_activationcodes];
            result[0] = Disambiguate(HashOf(machine_id + secret_text + "DEMO"));
            for (int i = 1; i < max_activationcodes; i++)
            {
                if (i == 1)
                {
                    result[i] = Disambiguate(HashOf(machine_id + secret_text + "1"));
                }
                else
                {
                    result[i] = Disambiguate(HashOf(machine_id + secret_text + "1" + ((i + 2).ToString("00"))));
                }
            }
            return result;
        }

        /// <summary>
        /// Hashes the ASCII bytes of the input and renders each of the 16 hash bytes as two
        /// uppercase hex digits, giving 32 characters. Characters outside ASCII become question
        /// marks before hashing.
        /// </summary>
        private static string CalculateMD5Hash(string input)
        {
            // step 1, calculate MD5 hash from input
            MD5 md5 = System.Security.Cryptography.MD5.Create();
            byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
            byte[] hash = md5.ComputeHash(inputBytes);

            // step 2, convert byte array to hex string
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                sb.Append(hash[i].ToString("X2"));
            }
            return sb.ToString();
        }

        private static string ChecksumOf(string text_to_check)
        {
            return CalculateMD5Hash(text_to_check);
        }



        /// <summary>
        /// Creates a self-consistent licence for any machine ID. It picks the activation code from
        /// that machine's code list: index 1 when use_activation_code is -1, the literal 000000
        /// when it is -9, and otherwise that index, so any other value outside 0 to 14 throws
        /// IndexOutOfRangeException. The file is written without a reload, so Current_LicenceState
        /// is unchanged.
        /// </summary>
        public bool WriteChecksummedLicence(string this_machineid, DateTime this_expirydate, int use_activation_code = -1)
        {
            // create activation code to match and checksum to match

            string[] validactivationcodes = GetValidActivationCodes(this_machineid, Secret_Text, max_ActivationCodes);
            string this_activationcode;
            if (use_activation_code == -1)
            {
                // default for demo modes
                this_activationcode = validactivationcodes[1];
            }
            else
            {
                if (use_activation_code == -9)
                {
                    // first-time use
                    this_activationcode = "000000";
                }
                else
                {
                    this_activationcode = validactivationcodes[use_activation_code];
                }
            }


            // The checksum must use this same formatted string, since LoadLicence hashes the
            // expiry text exactly as read from the file.
            string this_expirydatestring = LicenceFile.Date2String(this_expirydate);
            string this_checksum = GetLicenceChecksum(this_machineid, this_activationcode, this_expirydatestring);

            return WriteLicence(this_machineid, this_activationcode, this_checksum, this_expirydatestring, false);
        }

        /// <summary>
        /// Writes the given fields as they are, with no check that they agree. It reloads only when
        /// the write succeeds and immediate_load is true; a failed write returns false and leaves
        /// the state as it was.
        /// </summary>
        public bool WriteLicence(string this_machineid, string this_activationcode, string this_checksum, string this_expirystring, bool immediate_load = true)
        {

            var current_licencefile = new LicenceFile(this_machineid, this_activationcode, this_checksum, this_expirystring);
            if (current_licencefile.Write(this.Licence_Path))
            {
                if (immediate_load) { LoadLicence(); }
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Moves the licence aside rather than discarding it. The backup name replaces .txt with
        /// .inv in the path, and any older backup is removed first so File.Copy does not fail on an
        /// existing target. Returns true when there is nothing to delete; exceptions from the file
        /// calls are not caught here.
        /// </summary>
        public bool DeleteInvalidLicence()
        {
            if (File.Exists(Licence_Path))
            {
                // check if invalid file exists, if it does, delete it
                string backup_invalid_licence = Licence_Path.Replace(".txt", ".inv");
                if (File.Exists(backup_invalid_licence))
                {
                    File.Delete(backup_invalid_licence);
                }
                // copy current file to invalid file and delete current file
                File.Copy(Licence_Path, backup_invalid_licence);
                File.Delete(Licence_Path);
                if (!File.Exists(Licence_Path))
                {
                    // The reload finds no file, so it returns without changing
                    // Current_LicenceState; callers set the state they need afterwards.
                    LoadLicence();
                    return true;
                }
                return false;
            }
            else { return true; }
        }

        /// <summary>
        /// Writes a demo licence that expires numDemoDays after today, using activation code index
        /// 0 and a checksum over the new fields. WriteLicence already reloads on success, and the
        /// licence is loaded once more here.
        /// </summary>
        public bool Replace_FirstTime_with_Demo(string this_machineid = "")
        {
            if (this_machineid == "") { this_machineid = Current_MachineID; }
            DateTime this_expiry = DateTime.Now;
            string this_expirystring = LicenceFile.Date2String(this_expiry.AddDays(numDemoDays));
            string this_validactivationcode = Current_ValidActivationCodes[0];
            var this_checksum = GetLicenceChecksum(this_machineid, this_validactivationcode, this_expirystring);
            if (WriteLicence(this_machineid, this_validactivationcode, this_checksum, this_expirystring))
            {
                LoadLicence(); return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Swaps in a new licence file but keeps the old one in a .bak copy. The copy to .bak is
        /// not guarded, so a missing current licence file throws before anything else happens.
        /// After loading, only codes at index 5 or above are kept; indices 0 to 4, and codes not in
        /// the list at all (IndexOf returns -1), trigger a message, and the backup is copied back
        /// and reloaded.
        /// </summary>
        public void ReactivateLicence(string new_licence_filepath)
        {
            // create backup file
            // delete old .bak - ignore errors
            try { File.Delete(Licence_Path + ".bak"); } catch { }
            File.Copy(Licence_Path, Licence_Path + ".bak");
            // check that licence file is present
            if (File.Exists(new_licence_filepath))
            {
                // overwrite licence file
                File.Copy(new_licence_filepath, Licence_Path, true);
                // load licence file and check its OK
                LoadLicence();

                // check for a major activation code - these ones are invalid for reactivation
                if (Current_ValidActivationCodes.ToList<string>().IndexOf(Current_LicenceFile.ActivationCode) < 5)
                {
                    // big problem - licence is no good, reinstate old licence
                    MessageBox.Show("You must use a reactivation licence file to reactivate a previously deactivated licence.");

                    File.Copy(Licence_Path + ".bak", Licence_Path, true);
                    // reload current licence file
                    LoadLicence();

                }

            }

            // delete backup file if possible
            try { File.Delete(Licence_Path + ".bak"); } catch { }

        }

        /// <summary>
        /// Overwrites the licence file with the given one and loads it, accepting any code
        /// LoadLicence accepts. It keeps no backup, so a new file that fails the checks is moved
        /// aside by LoadLicence and the previous licence is not restored.
        /// </summary>
        public void ActivateLicence(string new_licence_filepath)
        {
            // check that licence file is present
            if (File.Exists(new_licence_filepath))
            {
                // overwrite licence file
                File.Copy(new_licence_filepath, Licence_Path, true);
                // load licence file and check its OK
                LoadLicence();
            }


        }

        /// <summary>
        /// After the user confirms, writes a licence whose code is index 4 and whose expiry is
        /// today. Because a date-only expiry is at midnight, it already counts as expired, so the
        /// reload in WriteLicence yields Deactivated rather than Activated. Cancelling returns
        /// false without touching the file.
        /// </summary>
        public bool DeactivateLicence()
        {
            if (MessageBox.Show("This will DEACTIVATE the licence for all users on this machine - only proceed if you no longer want to use the plugin on this machine.",
                "Are you sure?", MessageBoxButtons.OKCancel)
                == DialogResult.OK)
            {
                DateTime this_expirydate = DateTime.Now;
                string this_machineid = Current_MachineID;
                string this_expirydatestring = LicenceFile.Date2String(this_expirydate);
                string this_activationcode = Current_ValidActivationCodes[4];

                string this_checksum = GetLicenceChecksum(this_machineid, this_activationcode, this_expirydatestring);

                if (WriteLicence(this_machineid, this_activationcode, this_checksum, this_expirydatestring, true))
                {
                    MessageBox.Show("Your deactivation code is: " + this_activationcode.ToString() + " - please send this code to Contoso Pty Ltd to confirm your deactivation.  You can view it later by selecting the About menu option.",
                        "Deactivation successful!");
                    LoadLicence();
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Builds the status line from Current_LicenceState. Every branch shows this computer's
        /// machine ID, while the expiry or deactivation-code text comes from the last file that
        /// passed the format check.
        /// </summary>
        public string LicenceText()
        {
            if (Current_LicenceState == LicenceState.Activated)
            {
                return "Licenced for machine ID: " + Current_MachineID + ".  The licence will expire on: " + Current_LicenceFile.ExpiryString;
            }
            else if (Current_LicenceState == LicenceState.ActivatedExpired)
            {
                return "Expired licence for machine ID: " + Current_MachineID + ".  The plugin licence expired on: " + Current_LicenceFile.ExpiryString;
            }
            else if (Current_LicenceState == LicenceState.Demo)
            {
                return "Demo licence for machine ID: " + Current_MachineID + ".  The demo period will expire on: " + Current_LicenceFile.ExpiryString;
            }
            else if (Current_LicenceState == LicenceState.DemoExpired)
            {
                return "Expired demo licence for machine ID: " + Current_MachineID + ".  The demo licence expired on: " + Current_LicenceFile.ExpiryString;
            }
            else if (Current_LicenceState == LicenceState.Deactivated)
            {
                return "Deactivated licence for machine ID: " + Current_MachineID + ".  Deactivation code: " + Current_LicenceFile.ActivationCode + " The licence was deactivated on: " + Current_LicenceFile.ExpiryString;
            }
            return "Invalid licence for machine ID: " + Current_MachineID;
        }
    }
}
