/*
 * Tests BLL.Setting, which stores rows of key, value and group and reads them back as strings or
 * integers. Writes go through set_setting, reads go through several getters over the same rows,
 * and clear_group deletes rows by group.
 */
using System;
using Xunit;

namespace BaseLib.Tests
{
    /// <summary>
    /// The database file lives beside the test assembly and outlives a run, so every key is new.
    /// </summary>
    public class SettingTests
    {
        static string NewKey(string name)
        {
            // Appends the first 8 hex digits of a new GUID, since the "N" format has no hyphens;
            // for example "Screen.3f9a0c1b".
            return name + "." + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        [Fact]
        public void SetSettingIsReadBack()
        {
            string key = NewKey("Screen");
            Assert.True(BLL.Setting.set_setting(key, "1920", "Display"));

            Assert.Equal("1920", BLL.Setting.get_value(key));
            Assert.Equal(1920, BLL.Setting.get_int_value(key));
            Model.Setting row = BLL.Setting.get_setting(key);
            Assert.Equal(new[] { key, "1920", "Display" }, new[] { row.Key, row.Value, row.GroupCode });
            Assert.Contains(BLL.Setting.get_setting(), r => r.Key == key);

            // Writing an existing key without a group updates the same row: the value changes
            // while the group and Id stay.
            Assert.True(BLL.Setting.set_setting(key, "1080"));
            Assert.Equal("1080", BLL.Setting.get_value(key));
            Assert.Equal("Display", BLL.Setting.get_setting(key).GroupCode);
            Assert.Equal(row.Id, BLL.Setting.get_setting(key).Id);
        }

        [Fact]
        public void ValuesKeepQuotesAndDefaultsFillEmptyOnes()
        {
            string key = NewKey("Name");
            // Single quotes in a value are stored and read back unchanged.
            Assert.True(BLL.Setting.set_setting(key, "it's 'ok'"));
            Assert.Equal("it's 'ok'", BLL.Setting.get_setting_value(key));

            string empty = NewKey("Empty");
            // A key with no row gives the default. A row whose value is not a number gives 0
            // rather than the default.
            Assert.Equal(7, BLL.Setting.get_int_value(empty, 7));
            BLL.Setting.set_setting(empty, "abc");
            Assert.Equal(0, BLL.Setting.get_int_value(empty, 7));

            string column = NewKey("Col");
            // DBKey is kept as an ordinary setting under "DB.NumberKey.ColName".
            BLL.Setting.DBKey = column;
            Assert.Equal(column, BLL.Setting.DBKey);
            Assert.Equal(column, BLL.Setting.get_setting_value("DB.NumberKey.ColName"));
        }

        [Fact]
        public void ClearGroupRemovesOnlyItsRows()
        {
            string group = NewKey("G");
            string inGroup = NewKey("A");
            string outside = NewKey("B");
            BLL.Setting.set_setting(inGroup, "1", group);
            BLL.Setting.set_setting(outside, "2", "Other");

            Assert.True(BLL.Setting.clear_group(group));
            // Once the group is cleared, get_setting returns null for its keys and
            // get_setting_value returns an empty string. Rows in other groups remain.
            Assert.Null(BLL.Setting.get_setting(inGroup));
            Assert.Equal("", BLL.Setting.get_setting_value(inGroup));
            Assert.NotNull(BLL.Setting.get_setting(outside));
        }
    }
}
