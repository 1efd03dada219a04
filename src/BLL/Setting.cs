/*
 * Reads and writes key/value settings kept in a SQLite table, with a process-wide in-memory cache
 * in front of the reads. get_value fills htCache the first time each key is read, using
 * get_setting_value. set_setting writes the row through update_setting and, if that succeeds,
 * update_value refreshes the cache and writes the row a second time. clear_group deletes one
 * group's rows and empties the whole cache. Every statement is built by string formatting, with
 * single quotes doubled by escape_sql.
 */
using System;
using System.Collections.Generic;
using Ploverinfo.CommonLib.Util;
using BaseLib.Model;
using System.Collections;

namespace BaseLib.BLL
{
    public class Setting
    {
        /// <summary>
        /// Maps each setting key to its value string; a key with no row at first read is stored as
        /// "". set_setting updates entries here, and only clear_group empties it.
        /// </summary>
        static Hashtable htCache = new Hashtable();

        public static string get_value(string key)
        {
            // A key not yet cached is read from the database once, and the result is cached even
            // when empty, so later calls for an absent key return "" without a query.
            if (!htCache.Contains(key))
            {
                string v = get_setting_value(key);
                htCache.Add(key, v);
            }
            return htCache[key].ToString();
        }
        
        /// <summary>
        /// Updates the cache first and then the row. It loads the existing row by key so that the
        /// row's Id makes update_setting issue an UPDATE. With no row, a fresh model (Id 0) is
        /// INSERTed, and its null GroupCode and Remark are formatted as empty strings.
        /// </summary>
        private static void update_value(string key, string v)
        {
            if (!htCache.Contains(key))
            {
                htCache.Add(key, v);
            }
            else
            {
                htCache[key] = v;
            }

            var model = get_setting(key);
            if (model == null)
            {
                model = new Model.Setting();
            }
            model.Key = key;
            model.Value = v;
            update_setting(model);
        }

        /// <summary>
        /// dv is returned only when the stored value is null or empty. A non-numeric value makes
        /// TryParse fail and yields 0, not dv: "12" gives 12, "" with dv 5 gives 5, and "abc" with
        /// dv 5 gives 0.
        /// </summary>
        public static int get_int_value(string key,int dv = 0)
        {
            string v = get_value(key);
            if (string.IsNullOrEmpty(v))
            {
                return dv;
            }

            int ret = 0;
            int.TryParse(v,out ret);
            return ret;
        }

        /// <summary>
        /// Stored under the setting key "DB.NumberKey.ColName". The setter goes through
        /// update_value, so a new row gets no group code.
        /// </summary>
        public static string DBKey
        {
            get
            {
                return get_value("DB.NumberKey.ColName");
            }
            set
            {
                update_value("DB.NumberKey.ColName", value);
            }
        }

        /// <summary>
        /// Doubles single quotes, so O'Neil becomes O''Neil inside the quoted literals. null is
        /// returned unchanged and string.Format renders it as an empty string.
        /// </summary>
        private static string escape_sql(string v)
        {
            return v == null ? null : v.Replace("'", "''");
        }

        #region Setting
        //        CREATE TABLE [setting] ( 
        //[Id] INTEGER PRIMARY KEY AUTOINCREMENT  NOT NULL  ,
        //[GroupCode] NVARCHAR(32)  NULL,
        //[Key] NVARCHAR(32)  NULL,
        //[Value] NVARCHAR(64)  NULL,
        //[Remark] NVARCHAR(64)  NULL
        //);
        public static bool update_setting(BaseLib.Model.Setting model)
        {
            // An Id above 0 marks a row loaded from the table. Models built in code keep Id 0 and
            // are inserted.
            if (model.Id > 0)
            {
                // The placeholders are out of order: {1} is the Id in the where clause, and {2} to
                // {5} are the column values.
                var sql = string.Format("update {0} set Value='{2}', GroupCode='{3}', Key='{4}', Remark='{5}' where Id={1}",
                    BaseLib.Model.Setting.TableName,
                    model.Id, escape_sql(model.Value), escape_sql(model.GroupCode), escape_sql(model.Key), escape_sql(model.Remark));
                return SqlLiteHelper.Instance.executeNonQuery(sql);
            }
            else
            {
                var sql = string.Format("insert into {0} (GroupCode, Key, Value, Remark) values ('{1}', '{2}', '{3}', '{4}')",
                    BaseLib.Model.Setting.TableName,
                    escape_sql(model.GroupCode), escape_sql(model.Key), escape_sql(model.Value), escape_sql(model.Remark));
                return SqlLiteHelper.Instance.executeNonQuery(sql);
            }
        }

        /// <summary>
        /// htCache is cleared too, so get_value reads the remaining rows again and deleted ones as "".
        /// </summary>
        public static bool clear_group(string group)
        {
            htCache.Clear();
            var sql = string.Format("delete from {0} where GroupCode = '{1}'", BaseLib.Model.Setting.TableName, escape_sql(group));
            return SqlLiteHelper.Instance.executeNonQuery(sql);
        }

        /// <summary>
        /// If a row exists, only its Value changes and the group argument is ignored. Otherwise a
        /// new row is inserted with the given group and an empty Remark.
        /// </summary>
        public static bool set_setting(string key, string v, string group = "")
        {
            var model = get_setting(key);
            if (model != null)
            {
                model.Value = v;
            }
            else
            {
                model = new BaseLib.Model.Setting();
                model.Key = key;
                model.Value = v;
                model.GroupCode = group;
                model.Remark = "";
            }
            bool ret = update_setting(model);

            if (ret)
            {
                // Runs only after a successful write. update_value reads the row back by key and
                // writes it again, so each successful call issues a second statement.
                update_value(key, v);
            }
            return ret;
        }

        /// <summary>
        /// Loads every row. It calls ToString on each column directly, while the single-key
        /// overload checks each column for null first.
        /// </summary>
        public static List<BaseLib.Model.Setting> get_setting()
        {
            var sql = string.Format("select * from {0}", BaseLib.Model.Setting.TableName);
            var ret = SqlLiteHelper.Instance.query(sql);
            List<BaseLib.Model.Setting> lstSetting = new List<BaseLib.Model.Setting>();
            foreach (var data in ret)
            {
                BaseLib.Model.Setting model = new BaseLib.Model.Setting();
                model.Id = int.Parse(data["Id"].ToString());
                model.GroupCode = data["GroupCode"].ToString();
                model.Key = data["Key"].ToString();
                model.Value = data["Value"].ToString();
                model.Remark = data["Remark"].ToString();
                lstSetting.Add(model);
            }
            return lstSetting;
        }

        public static BaseLib.Model.Setting get_setting(string key)
        {
            // Only the first matching row is turned into a model; further rows with the same key
            // are ignored. A null column leaves the matching field null.
            var sql = string.Format("select * from {0} where key = '{1}'", BaseLib.Model.Setting.TableName, escape_sql(key));
            var ret = SqlLiteHelper.Instance.query(sql);
            List<BaseLib.Model.Setting> lstSetting = new List<BaseLib.Model.Setting>();
            foreach (var data in ret)
            {
                BaseLib.Model.Setting model = new BaseLib.Model.Setting();
                model.Id = int.Parse(data["Id"].ToString());
                if (data["GroupCode"] != null)
                    model.GroupCode = data["GroupCode"].ToString();
                if (data["Key"] != null)
                    model.Key = data["Key"].ToString();
                if (data["Value"] != null)
                    model.Value = data["Value"].ToString();
                if (data["Remark"] != null)
                    model.Remark = data["Remark"].ToString();
                return model;
            }
            return null;
        }

        /// <summary>
        /// Returns the Value of the first row with this key, or "" when none matches; get_value
        /// caches either result.
        /// </summary>
        public static string get_setting_value(string key)
        {
            var sql = string.Format("select * from {0} where Key = '{1}'", BaseLib.Model.Setting.TableName, escape_sql(key));
            var ret = SqlLiteHelper.Instance.query(sql);
            foreach (var data in ret)
            {
                return data["Value"].ToString();
            }
            return "";
        }
        #endregion Setting
    }
}
