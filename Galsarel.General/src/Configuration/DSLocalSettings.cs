/*
 * Defines a typed DataSet with two tables: LocalSetting, with one row per setting, and Config,
 * which holds only a Group column. Each table overrides GetRowType and NewRowFromBuilder, so every
 * row it creates, by NewRow or while data is loaded, is of its typed row class. The row properties
 * then read and write columns by name, and the string properties use as string, so a DBNull cell
 * comes back as null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Galsarel.General.Configuration
{
    /// <summary>
    /// Typed DataSet behind LocalSettings; LocalSettings.db holds its XML. A setting is keyed by its
    /// name. Null string columns read as null.
    /// </summary>
    public class DSLocalSettings : DataSet
    {
        public DSLocalSettings()
        {
            // WriteXml uses DataSetName as the XML root element and the table names as the row
            // elements, so renaming any of them changes the XML that is written.
            DataSetName = "DSLocalSettings";
            // Each assignment both sets the property and registers the table, so the property and
            // the table in Tables are the same object.
            Tables.Add(LocalSetting = new LocalSettingDataTable());
            Tables.Add(Config = new ConfigDataTable());
        }

        public LocalSettingDataTable LocalSetting { get; private set; }
        public ConfigDataTable Config { get; private set; }

        public class LocalSettingDataTable : DataTable, IEnumerable<LocalSettingRow>
        {
            public LocalSettingDataTable() : base("LocalSetting")
            {
                // Minimum, Maximum and the rest are kept as text; the constraint classes parse
                // them with TryParse, so a limit that is not a number is ignored there.
                foreach (var name in new[] { "Name", "Group", "Type", "Value", "Minimum", "Maximum", "DefaultValue", "Description", "ValidValues" })
                    Columns.Add(name, typeof(string));
                // Defaulting the flags to false gives each new row a value, so the bool casts in
                // IsLocked, IsLocalOnly and IsFromCEC do not meet DBNull on a fresh row.
                foreach (var name in new[] { "IsLocked", "IsLocalOnly", "IsFromCEC" })
                    Columns.Add(name, typeof(bool)).DefaultValue = false;
                // Making Name the key also makes it unique and non-null: adding a second row with
                // an existing name throws ConstraintException, and Rows.Find(name) looks a setting
                // up.
                PrimaryKey = new[] { Columns["Name"] };
            }

            /// <summary>
            /// The cast holds because NewRow goes through NewRowFromBuilder; the row stays detached
            /// until AddLocalSettingRow puts it in Rows.
            /// </summary>
            public LocalSettingRow NewLocalSettingRow() { return (LocalSettingRow)NewRow(); }
            public void AddLocalSettingRow(LocalSettingRow row) { Rows.Add(row); }
            protected override Type GetRowType() { return typeof(LocalSettingRow); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new LocalSettingRow(builder); }
            /// <summary>
            /// Lets foreach and LINQ see LocalSettingRow directly; Cast cannot fail because
            /// NewRowFromBuilder returns that row type.
            /// </summary>
            public IEnumerator<LocalSettingRow> GetEnumerator() { return Rows.Cast<LocalSettingRow>().GetEnumerator(); }
            IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        }

        public class LocalSettingRow : DataRow
        {
            internal LocalSettingRow(DataRowBuilder builder) : base(builder) { }

            public string Name { get { return this["Name"] as string; } set { this["Name"] = value; } }
            public string Group { get { return this["Group"] as string; } set { this["Group"] = value; } }
            public string Type { get { return this["Type"] as string; } set { this["Type"] = value; } }
            public string Value { get { return this["Value"] as string; } set { this["Value"] = value; } }
            public string Minimum { get { return this["Minimum"] as string; } set { this["Minimum"] = value; } }
            public string Maximum { get { return this["Maximum"] as string; } set { this["Maximum"] = value; } }
            public string DefaultValue { get { return this["DefaultValue"] as string; } set { this["DefaultValue"] = value; } }
            public string Description { get { return this["Description"] as string; } set { this["Description"] = value; } }
            public string ValidValues { get { return this["ValidValues"] as string; } set { this["ValidValues"] = value; } }
            public bool IsLocked { get { return (bool)this["IsLocked"]; } set { this["IsLocked"] = value; } }
            public bool IsLocalOnly { get { return (bool)this["IsLocalOnly"]; } set { this["IsLocalOnly"] = value; } }
            public bool IsFromCEC { get { return (bool)this["IsFromCEC"]; } set { this["IsFromCEC"] = value; } }

            /// <summary>
            /// Writing DBNull clears the cell, so the matching property then reads null.
            /// </summary>
            public void SetValueNull() { this["Value"] = DBNull.Value; }
            public void SetMinimumNull() { this["Minimum"] = DBNull.Value; }
            public void SetMaximumNull() { this["Maximum"] = DBNull.Value; }
            public void SetDefaultValueNull() { this["DefaultValue"] = DBNull.Value; }
            public void SetValidValuesNull() { this["ValidValues"] = DBNull.Value; }
        }

        public class ConfigDataTable : DataTable
        {
            /// <summary>
            /// There is no primary key here, so Config may hold several rows with the same Group.
            /// </summary>
            public ConfigDataTable() : base("Config") { Columns.Add("Group", typeof(string)); }
            protected override Type GetRowType() { return typeof(ConfigRow); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ConfigRow(builder); }
        }

        public class ConfigRow : DataRow
        {
            internal ConfigRow(DataRowBuilder builder) : base(builder) { }
            public string Group { get { return this["Group"] as string; } set { this["Group"] = value; } }
        }
    }
}
