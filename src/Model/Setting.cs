/*
 * Row object for the settings table; the static TableName names that table in every query.
 */
namespace BaseLib.Model
{
    public class Setting
    {
        public int Id;
        public string GroupCode;
        public string Key;
        public string Value;
        public string Remark;
        public static string TableName = "setting";
    }
}
