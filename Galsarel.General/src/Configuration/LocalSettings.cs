/*
 * Keeps the application's local settings in one shared typed DataSet, reached through the static
 * Instance, and stores it as a single XML entry inside a zip file under the working folder.
 * Callers add rows with AddSetting, change them with UpdateSetting or AddOrUpdate, and read them
 * through the indexer or the static Value helpers, which parse the stored text into the wanted
 * type and fall back to the row's default and then to the caller's fallback. Names beginning with
 * "Encrypted_" hold Triple DES ciphertext bound to the setting name and the system identifier: it
 * is encrypted on update and decrypted on read. Adds, updates and removals are broadcast through
 * ViewMessenger and raised as events, and the constructor hooks SettingChanged to SaveSettings, so
 * a changed value rewrites the file. Row lookups and inserts take rowLocker, and file writes take
 * the public fileLocker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.IO.Compression;
using Galsarel.General.Utilities;
using Galsarel.General.Messenger;
using Galsarel.Activation;
using System.Data.Odbc;
using Galsarel.General;
using System.Security.Cryptography;


namespace Galsarel.General.Configuration
{
    /// <summary>
    /// Process-wide settings store; its only instance is the static _singleton, since the
    /// constructor is private.
    /// </summary>
    public class LocalSettings
    {
        public static LocalSettings Instance
        {
            get
            {
                return _singleton;
            }
        }

        /// <summary>
        /// All rows live here; LoadSettings merges stored rows into it and SaveSettings writes it
        /// out whole.
        /// </summary>
        private DSLocalSettings _settings = new DSLocalSettings();
        /// <summary>
        /// One Random shared by every caller of RandomizedIntegerSetting, so that rapid calls do
        /// not each start a new generator.
        /// </summary>
        private System.Random _randomClass = new System.Random();

        public event EventHandler<DSLocalSettings.LocalSettingRow> SettingAdded;
        public event EventHandler<DSLocalSettings.LocalSettingRow> SettingChanged;
        /// <summary>
        /// Raised once per removed row by Remove, and once with a null row by Clear, so handlers
        /// must accept a null row.
        /// </summary>
        public event EventHandler<DSLocalSettings.LocalSettingRow> SettingRemoved;

        static string cDefaultFilename = "LocalSettings.db";
        /// <summary>
        /// Public so that other code writing the same file can serialize with SaveSettings.
        /// </summary>
        public static readonly object fileLocker = new object();
        /// <summary>
        /// Guards reads and inserts on the settings table; file writes use fileLocker instead.
        /// </summary>
        static readonly object rowLocker = new object();

        private static LocalSettings _singleton = new LocalSettings();
        private static string _initialKey = "<ENCRYPTION_KEY_PLACEHOLDER>"; 
        private LocalSettings()
        {
            // Persists the file after each value change; SettingAdded and SettingRemoved have no
            // such handler here, so adds and removals are written only by a later save.
            SettingChanged += LocalSettings_SettingChanged;
        }

        void LocalSettings_SettingChanged(object sender, DSLocalSettings.LocalSettingRow e)
        {
            SaveSettings();
        }

        public DSLocalSettings Settings
        {
            get
            {
                return _settings;
            }
        }

        /// <summary>
        /// Returns the Config rows whose Group column equals grpName; a quote inside the name is
        /// doubled so it stays inside the filter literal, and null is treated as an empty name.
        /// </summary>
        public DSLocalSettings.ConfigRow[] Group(string grpName)
        {
            return (DSLocalSettings.ConfigRow[])_settings.Config.Select(string.Format("Group = '{0}'", (grpName ?? string.Empty).Replace("'", "''")));
        }

        /// <summary>
        /// Returns the first row with the given name, and throws ArgumentOutOfRangeException when
        /// there is none, so callers that may miss should call Exists first.
        /// </summary>
        public DSLocalSettings.LocalSettingRow this[string name]
        {
            get
            {
                DSLocalSettings.LocalSettingRow[] rows = FindMatches(name);

                if (rows.Length == 0)
                    throw new ArgumentOutOfRangeException("Setting not found.");

                return rows[0];
            }
        }

        /// <summary>
        /// Builds the per-setting encryption id, or an empty string when the name is not an
        /// encrypted one. "Encrypted_" is 10 characters, so "Encrypted_Password" gives "Password@@"
        /// followed by the system identifier, while the bare name "Encrypted_" gives an empty id
        /// and is treated as plain text.
        /// </summary>
        private static String GetEncId(String name)
        {
            String id = string.Empty;

            if (name.StartsWith("Encrypted_") && name.Length > 10)
                id = name.Substring(10) + "@@" + EnvironmentInfo.SystemIdentifier;

            return id;
        }

        /// <summary>
        /// Returns the raw text of a setting, decrypted when its name marks it as encrypted.
        /// missing must be null or a string, because it is cast to String when the setting is
        /// absent.
        /// </summary>
        public static String Value(String name, object missing = null)
        {
            if (!Instance.Exists(name))
                return (String)missing;

            String value = Instance[name].Value;

            // check for an encrypted setting and decrypt it
            string id = GetEncId(name);
            if (!string.IsNullOrEmpty(id))
                value = DecryptTripleDES(Instance[name].Value, id);

            return value;
        }

        public bool SynchronizationAtStartup
        {
            // Yields true when the setting is absent or neither its value nor its default parses
            // as a bool.
            get { return Value<bool>("SynchronizationAtStartup", true); }
        }

        public bool ServerAlertsEnabled
        {
            get { return Value<bool>("ServerAlertsEnabled", true); }
        }

        public System.Random RandomClass
        {
            get
            {
                return _randomClass;
            }
        }

        /// <summary>
        /// Returns a random integer within +/- a percentage radius of an integer setting.
        /// 
        /// If the setting is 100 and the radius is 5%, the result is
        /// at least 95 and less than 105.
        /// </summary>
        /// <param name="name">name of the setting to get the value for</param>
        /// <param name="missing">an integer to use if there is no setting</param>
        /// <param name="percentageRadius">a percentage for the radius</param>
        /// <returns></returns>
        public static int RandomizedIntegerSetting(string name, int missing, int percentageRadius)
        {
            System.Random rand = Instance.RandomClass;
            dynamic value = Value<int>(name, missing);
            // The product is truncated toward zero, so a negative setting or radius makes percent
            // negative and the low bound above the high one, which makes Random.Next throw
            // ArgumentOutOfRangeException.
            int percent = (int)(percentageRadius * (double)value / 100.0);
            value = rand.Next(value - percent, value + percent);
            return value;
        }

        /// <summary>
        /// Parses a setting as T, trying the stored value first, then the row's DefaultValue, then
        /// returning missing. Strings go through Value so encrypted settings are decrypted; int,
        /// double, bool, DateTime and Guid use their TryParse; any other T is tried as an enum
        /// name. The result is dynamic, so missing comes back as given and is not converted to T.
        /// </summary>
        public static dynamic Value<T>(string name, Object missing = null)
        {
            if (!Instance.Exists(name))
                return missing;

            if (typeof(T) == typeof(string))
                return Value(name, missing);

            if (typeof(T) == typeof(int))
            {
                int result = 0;

                // When the stored value is "abc" and the default is "10", the first TryParse fails
                // and the second sets result to 10.
                if (!Int32.TryParse(Instance[name].Value, out result) &&
                    !Int32.TryParse(Instance[name].DefaultValue, out result))
                {
                    return missing;
                }

                return result;
            }

            if (typeof(T) == typeof(double))
            {
                double result = 0.0;

                if (!Double.TryParse(Instance[name].Value, out result) &&
                    !Double.TryParse(Instance[name].DefaultValue, out result))
                {
                    return missing;
                }

                return result;
            }

            if (typeof(T) == typeof(bool))
            {
                bool result = false;

                if (!Boolean.TryParse(Instance[name].Value, out result) &&
                    !Boolean.TryParse(Instance[name].DefaultValue, out result))
                {
                    return missing;
                }

                return result;
            }

            if (typeof(T) == typeof(DateTime))
            {
                DateTime result;

                if (!DateTime.TryParse(Instance[name].Value, out result) &&
                    !DateTime.TryParse(Instance[name].DefaultValue, out result))
                {
                    return missing;
                }

                return result;
            }

            if (typeof(T) == typeof(Guid))
            {
                Guid result;

                if (!Guid.TryParse(Instance[name].Value, out result) &&
                    !Guid.TryParse(Instance[name].DefaultValue, out result))
                {
                    return missing;
                }

                return result;
            }

            try
            {
                return Enum.Parse(typeof(T), Instance[name].Value);
            }
            catch
            {
                // T is not an enum type, or the value is no name of it
                try { return Enum.Parse(typeof(T), Instance[name].DefaultValue); } catch { }
            }

            // last-ditch to return _something_
            return missing;
        }


        /// <summary>
        /// Reads the zip file and merges its rows into the in-memory settings, then runs the type
        /// checks on every row. A missing file leaves the settings untouched; a bad archive, or one
        /// without the LocalSettings.xml entry, ends in the catch and is only logged.
        /// </summary>
        public void LoadSettings(string filename = null)
        {
            filename = GetTargetFilename(filename);

            if (!File.Exists(filename))
                return;

            try
            {
                using (ZipArchive storage = ZipFile.OpenRead(filename))
                {
                    var stream = storage.GetEntry("LocalSettings.xml").Open();
                    var stored = new DSLocalSettings();
                    stored.ReadXml(stream);
                    stream.Close();
                    // A stored setting replaces the one of the same name.
                    lock (rowLocker)
                        _settings.Merge(stored);
                    // Runs after the merge so that rows read from the file pass the same checks as
                    // rows added in code.
                    ValidateSettings();
                }
            }
            catch (Exception ex)
            {
                LocalLogger.Instance.Error(ex, "LocalSettings.db format is incorrect.");
            }
        }

        /// <summary>
        /// Writes every row to the file as the LocalSettings.xml entry of a new zip archive,
        /// holding fileLocker so two saves cannot write the same file at once. Any failure is
        /// logged and not rethrown.
        /// </summary>
        public void SaveSettings(string filename = null)
        {
            filename = GetTargetFilename(filename);

            lock (fileLocker)
            {
                try
                {
                    // The settings are written beside the old file, which is replaced only once
                    // the new one is whole, so a failed write keeps the settings saved before.
                    string newFilename = filename + ".new";
                    // Removes a leftover temporary file from an earlier failed save so
                    // ZipFile.Open in Create mode starts from nothing; File.Delete does nothing
                    // when the file does not exist.
                    File.Delete(newFilename);
                    // The archive must be disposed before the move, because its contents are
                    // written out when it closes.
                    using (ZipArchive storage = ZipFile.Open(newFilename, ZipArchiveMode.Create))
                    {
                        var stream = storage.CreateEntry("LocalSettings.xml").Open();
                        _settings.WriteXml(stream);
                    }

                    if (File.Exists(filename))
                        File.Delete(filename);
                    File.Move(newFilename, filename);
                }
                catch (Exception ex)
                {
                    LocalLogger.Instance.Error(ex, "LocalSettings.db could not be written.");
                }
            }
        }

        /// <summary>
        /// Checks every row in the table, including those just merged from the file.
        /// </summary>
        private void ValidateSettings()
        {
            foreach (var setting in _settings.LocalSetting)
            {
                ValidateSetting(setting);
            }
        }

        /// <summary>
        /// Picks a constraint by the type name stored in the row; a type with no case here is not
        /// checked.
        /// </summary>
        private void ValidateSetting(DSLocalSettings.LocalSettingRow setting)
        {
            switch (setting.Type)
            {
                case "System.Boolean":
                    new LocalSettingBoolConstraint().Check(setting);
                    break;

                case "System.Int32":
                    new LocalSettingIntConstraint().Check(setting);
                    break;

                case "System.Int64":
                    new LocalSettingLongConstraint().Check(setting);
                    break;

                case "System.Double":
                    new LocalSettingIntConstraint().Check(setting);
                    break;

                case "System.String":
                    new LocalSettingIntConstraint().Check(setting);
                    break;
            }
        }

        private string GetTargetFilename(string filename)
        {
            // A null or empty name selects LocalSettings.db.
            if (string.IsNullOrEmpty(filename))
                filename = cDefaultFilename;

            // support relative filenames or the WorkingFolder will be applied
            filename = Path.Combine(AppSettings.WorkingFolder, filename);

            return filename;
        }

        /// <summary>
        /// Returns every row whose Name equals the given name, using a DataTable filter. A quote is
        /// doubled, so "O'Brien" becomes Name='O''Brien'; null is searched as an empty name.
        /// </summary>
        private DSLocalSettings.LocalSettingRow[] FindMatches(string name)
        {
            string filter = string.Format("Name='{0}'", (name ?? string.Empty).Replace("'", "''"));
            lock (rowLocker)
                return (DSLocalSettings.LocalSettingRow[])_settings.LocalSetting.Select(filter);
        }

        /// <summary>
        /// Empties every table of the DataSet and raises SettingRemoved once with a null row; no
        /// ViewMessenger message is sent.
        /// </summary>
        public void Clear()
        {
            _settings.Clear();

            if (SettingRemoved != null)
                SettingRemoved(this, null);
        }

        public bool Exists(string name)
        {
            return (FindMatches(name).Length > 0);
        }


        /// <summary>
        /// Add a Setting to the collection
        /// </summary>
        /// <param name="name"></param>
        /// <param name="group"></param>
        /// <param name="value"></param>
        /// <param name="description"></param>
        public void AddSetting(string name, string group, object value, string description = null, bool isFromCec = false)
        {
            // Uses the value as its own default as well.
            AddSetting(name, group, false, false, value, null, null, null, value, description, isFromCec);
        }

        /// <summary>
        /// Add a Setting to the collection
        /// </summary>
        /// <param name="name"></param>
        /// <param name="group"></param>
        /// <param name="value"></param>
        /// <param name="defaultValue"></param>
        /// <param name="description"></param>
        public void AddSetting(string name, string group, object value, object defaultValue, string description = null, bool isFromCec = false)
        {
            AddSetting(name, group, false, false, value, null, null, null, defaultValue, description, isFromCec);
        }

        /// <summary>
        /// Add a Setting to the collection
        /// </summary>
        /// <param name="name"></param>
        /// <param name="group"></param>
        /// <param name="value"></param>
        /// <param name="minimum"></param>
        /// <param name="maximum"></param>
        /// <param name="defaultValue"></param>
        /// <param name="description"></param>
        public void AddSetting(string name, string group, object value, object minimum, object maximum, object defaultValue, string description = null, bool isFromCec = false)
        {
            AddSetting(name, group, false, false, value, minimum, maximum, null, defaultValue, description, isFromCec);
        }

        /// <summary>
        /// Add a Setting to the collection
        /// </summary>
        /// <param name="name"></param>
        /// <param name="group"></param>
        /// <param name="isLocked"></param>
        /// <param name="value"></param>
        /// <param name="defaultValue"></param>
        /// <param name="description"></param>
        public void AddSetting(string name, string group, bool isLocked, object value, object defaultValue, string description = null, bool isFromCec = false)
        {
            AddSetting(name, group, isLocked, false, value, null, null, null, defaultValue, description, isFromCec);
        }

        /// <summary>
        /// Add a Setting to the collection
        /// </summary>
        /// <param name="name"></param>
        /// <param name="group"></param>
        /// <param name="isLocked"></param>
        /// <param name="isLocal"></param>
        /// <param name="value"></param>
        /// <param name="minimum"></param>
        /// <param name="maximum"></param>
        /// <param name="validValues"></param>
        /// <param name="defaultValue"></param>
        /// <param name="description"></param>
        public void AddSetting(string name, string group, bool isLocked, bool isLocal, object value, object minimum, object maximum, List<object> validValues, object defaultValue, string description = null, bool isFromCec = false)
        {
            // An existing name is left unchanged and no event is raised; AddOrUpdate is the way to
            // change it.
            if (Exists(name))
                return;

            DSLocalSettings.LocalSettingRow row = null;

            lock (rowLocker)
            {
                row = _settings.LocalSetting.NewLocalSettingRow();
                row.Name = name;
                row.Group = group;
                row.IsLocked = isLocked;
                row.IsLocalOnly = isLocal;
                // The type name comes from the runtime type, so 5 is stored as "System.Int32" and
                // a null value as "System.String"; ValidateSetting selects its check by this text.
                row.Type = (value != null) ? value.GetType().ToString() : "System.String";
                row.IsFromCEC = (isFromCec) ? true : false;

                if (value == null)
                    row.SetValueNull();
                else
                    row.Value = string.Format("{0}", value);

                if (minimum == null)
                    row.SetMinimumNull();
                else
                    row.Minimum = string.Format("{0}", minimum);

                if (maximum == null)
                    row.SetMaximumNull();
                else
                    row.Maximum = string.Format("{0}", maximum);

                if (defaultValue == null)
                    row.SetDefaultValueNull();
                else
                    row.DefaultValue = string.Format("{0}", defaultValue);

                if (description == null)
                    row.Description = string.Empty;
                else
                    row.Description = description;
            }

            // Joins the allowed values with semicolons and trims spaces and semicolons from both
            // ends, so 1, 2, 3 becomes "1;2;3".
            if (validValues != null && validValues.Count > 0)
            {
                string svalues = "";
                foreach (var v in validValues)
                    svalues += string.Format("{0};", v);

                row.ValidValues = svalues.Trim(new char[] { ' ', ';' });
            }
            else
            {
                row.SetValidValuesNull();
            }

            // Checks the row before it joins the table, so a check that throws keeps the row out
            // of the settings and suppresses the notifications below.
            ValidateSetting(row);
            lock (rowLocker)
                _settings.LocalSetting.AddLocalSettingRow(row);

            // The message carries the original object as NewValue, not its stored text.
            ViewMessenger.Broadcast(ViewMessage.SettingChanged, new SettingsChangedMessage()
            {
                Setting = name,
                Group = group,
                OldValue = null,
                NewValue = value
            });

            if (SettingAdded != null)
                SettingAdded(this, row);
        }

        /// <summary>
        /// Update the value for the named setting
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public void UpdateSetting(string name, object value, bool isFromCec = false, bool isEditableLocalSetting = false)
        {
            DSLocalSettings.LocalSettingRow setting;
            var settings = FindMatches(name);
            bool found = (settings.Length > 0);
            String EncryptedValue = String.Empty;

            if (found)
            {
                String oldValue = "";
                String newValue = "";
                String group = "";
                lock (rowLocker)
                {
                    if (value is String)
                    {
                        string id = GetEncId(name);

                        // When encryption fails it returns an empty string, so the value below is
                        // stored as given.
                        if (!string.IsNullOrEmpty(id))
                            EncryptedValue = EncryptTripleDES(value as String, id);
                    }

                    setting = settings[0];
                    oldValue = setting.Value;

                    // For these settings, a row last set with the flag on that is now updated with
                    // the flag off gets its DefaultValue instead of the given value.
                    if (isEditableLocalSetting || name.Equals("MaxItemsPerFolder") || name.Equals("VerboseLogging"))
                    {
                        if (setting.IsFromCEC && setting.IsFromCEC != isFromCec)
                        {
                            value = setting.DefaultValue;
                        }
                    }

                    group = setting.Group;
                    // The comparison of old and new values below is on this stored text, so
                    // setting 5 over "5" raises no SettingChanged.
                    newValue = string.Format("{0}", (String.IsNullOrEmpty(EncryptedValue) ? value : EncryptedValue));
                    setting.Value = newValue;
                    setting.IsFromCEC = isFromCec;
                    ValidateSetting(setting);
                }
                
                // The message is sent even when the value did not change; only the event below
                // depends on a change.
                ViewMessenger.Broadcast(ViewMessage.SettingChanged, new SettingsChangedMessage()
                {
                    Setting = name,
                    Group = group,
                    OldValue = oldValue,
                    NewValue = newValue
                });

                // Raising this event also saves the file, through the handler hooked in the
                // constructor.
                if (SettingChanged != null && oldValue != newValue)
                    SettingChanged(this, setting);
            }
        }

        /// <summary>
        /// Add OR update a setting
        /// </summary>
        /// <param name="name"></param>
        /// <param name="group"></param>
        /// <param name="isLocked"></param>
        /// <param name="value"></param>
        /// <param name="defaultValue"></param>
        /// <param name="description"></param>
        public void AddOrUpdate(string name, string group, bool isLocked, object value, object defaultValue, string description = null, bool isFromCec = false)
        {
            // An existing setting gets only its value and flag changed; group, lock, default and
            // description keep their earlier values.
            if (Exists(name))
                UpdateSetting(name, value, isFromCec);
            else
                AddSetting(name, group, isLocked, value, defaultValue, description, isFromCec);
        }

        /// <summary>
        /// Remove one or more settings with the specified name.
        /// </summary>
        /// <param name="name"></param>
        public void Remove(string name)
        {
            // Deletes every row with the name, sending one message and raising one SettingRemoved
            // per row.
            var rows = FindMatches(name);

            foreach (var row in rows)
            {
                // Group and value are read before Delete, because ADO.NET does not allow reading
                // the fields of a row once it is marked deleted.
                string group = row.Group, oldValue = row.Value;
                row.Delete();

                ViewMessenger.Broadcast(ViewMessage.SettingChanged, new SettingsChangedMessage()
                {
                    Setting = name,
                    Group = group,
                    OldValue = oldValue,
                    NewValue = null
                });

                if (SettingRemoved != null)
                    SettingRemoved(this, row);
            }
        }

        private static string EncryptTripleDES(string toEncrypt, string id)
        {
            try
            {
                byte[] keyArray;
                byte[] toEncryptArray = UTF8Encoding.UTF8.GetBytes(id.ToLowerInvariant() + "|" + toEncrypt);

                MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
                keyArray = hashmd5.ComputeHash(UTF8Encoding.UTF8.GetBytes(_initialKey));
                hashmd5.Clear();

                TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
                tdes.Key = keyArray;
                tdes.Mode = CipherMode.ECB;
                tdes.Padding = PaddingMode.PKCS7;

                byte[] resultArray = tdes.CreateEncryptor().TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
                tdes.Clear();
                return Convert.ToBase64String(resultArray, 0, resultArray.Length);
            }
            catch (System.Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// This method is to Decrypt the encrypted data
        /// </summary>
        /// <param name="toDecrypt"></param>
        /// <param name="id"></param>
        /// <returns>Decrypted Text</returns>
        private static string DecryptTripleDES(string toDecrypt, string id)
        {
            try
            {
                byte[] keyArray;
                byte[] toDecryptArray = Convert.FromBase64String(toDecrypt);
                MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
                keyArray = hashmd5.ComputeHash(UTF8Encoding.UTF8.GetBytes(_initialKey));
                hashmd5.Clear();

                TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
                tdes.Key = keyArray;
                tdes.Mode = CipherMode.ECB;
                tdes.Padding = PaddingMode.PKCS7;

                byte[] resultArray = tdes.CreateDecryptor().TransformFinalBlock(toDecryptArray, 0, toDecryptArray.Length);
                tdes.Clear();
                string result = UTF8Encoding.UTF8.GetString(resultArray);

                // The prefix ties the ciphertext to one setting name and system: a value copied to
                // another name or machine still decrypts, but its prefix does not match and an
                // empty string is returned. The check also requires text after the "|", so an
                // empty secret reads back as an empty string.
                if (result.StartsWith(id.ToLowerInvariant() + "|") && result.Length > (id.Length + 1))
                    return result.Substring(id.Length + 1);

                return "";
            }
            catch (System.Exception)
            {
                return "";
            }
        }
    }
}
