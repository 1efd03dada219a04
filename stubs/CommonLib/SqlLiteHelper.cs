// 替代厂商公共库 (Ploverinfo.CommonLib) 的 SQLite 访问部分：只含 BaseLib 调用到的成员。
// Replaces the maker's common library, which no registry serves; the database work is done by Microsoft.Data.Sqlite.
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Data.Sqlite;
using Ploverinfo.CommonLib.App;

namespace Ploverinfo.CommonLib.Util
{
    /// <summary>
    /// 程序目录下的 SQLite 数据库 data.db；文件不存在时用程序目录下的 setting.sql 建表
    /// </summary>
    public class SqlLiteHelper
    {
        public static readonly SqlLiteHelper Instance = new SqlLiteHelper();

        private readonly string connectionString;

        private SqlLiteHelper()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            string dbFile = Path.Combine(folder, "data.db");
            bool isNew = !File.Exists(dbFile);
            connectionString = new SqliteConnectionStringBuilder() { DataSource = dbFile }.ToString();
            if (isNew)
            {
                executeNonQuery(File.ReadAllText(Path.Combine(folder, "setting.sql")));
            }
        }

        /// <summary>
        /// 执行成功返回 true，出错时记录日志并返回 false
        /// </summary>
        public bool executeNonQuery(string sql)
        {
            try
            {
                using (var conn = new SqliteConnection(connectionString))
                using (var cmd = conn.CreateCommand())
                {
                    conn.Open();
                    cmd.CommandText = sql;
                    cmd.ExecuteNonQuery();
                }
                return true;
            }
            catch (SqliteException e)
            {
                Log.OutputException(e);
                return false;
            }
        }

        /// <summary>
        /// 每行按列名取值，NULL 列为 null
        /// </summary>
        public List<Dictionary<string, object>> query(string sql)
        {
            var rows = new List<Dictionary<string, object>>();
            using (var conn = new SqliteConnection(connectionString))
            using (var cmd = conn.CreateCommand())
            {
                conn.Open();
                cmd.CommandText = sql;
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var row = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            row[reader.GetName(i)] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                        }
                        rows.Add(row);
                    }
                }
            }
            return rows;
        }
    }
}
