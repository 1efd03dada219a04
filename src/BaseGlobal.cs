/*
 * Holds the program-wide state that the rest of the code shares: the main form, the UI and schema
 * managers, the license status and the folders where results are written. CreateInstance links the
 * two managers to each other. IsReg runs the license check once and keeps the outcome in the
 * shared Global.IsTrial flag. License dates come from decrypting the shared license code, and
 * every path is built from the application's startup folder.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ploverinfo.CommonLib.App;
using Ploverinfo.CommonLib.App.Cryptography;

namespace BaseLib
{
    /// <summary>
    /// 全局变量，整个程序使用到的都在这里定义
    /// </summary>
    public class BaseGlobal
    {
        /// <summary>
        /// 标记当前是否可以联网
        /// </summary>
        public bool? IsOffLine;
        /// <summary>
        /// 主窗体
        /// </summary>
        public Form mainForm;
        /// <summary>
        /// 界面管理者
        /// </summary>
        public BaseUIManager managerUI;
        /// <summary>
        /// 数据管理者
        /// </summary>

        public BaseSchemaManager managerSchema;

        /// <summary>
        /// IsReg sets this after its first check, and while it is true later IsReg calls reuse
        /// Global.IsTrial instead of running the RSA check again. Setting it back to false forces a
        /// fresh check.
        /// </summary>
        public bool LicIsChecked = false;
        public int TrialCount = 1;

        public String LicenseCode
        {
            get { return Ploverinfo.CommonLib.App.Global.LicenseCode; }
        }
        protected int baseNumber = 1001;
        /// <summary>
        /// 用于测试的标记
        /// </summary>
        public bool gTestFlag = false;
        /// <summary>
        /// 获取当前日期
        /// </summary>
        public DateTime gDateTime = DateTime.Now;
        /// <summary>
        /// 是否允许访问开始域，默认为真。版本功能并不建议使用。
        /// </summary>
        public bool OfficalSiteIsOK = true;
        /// <summary>
        /// 构造函数
        /// </summary>
        public BaseGlobal()
        {
            // Field initializers run before this body, so baseNumber is already 1001 here.
            // TrialCount becomes (1001 - 1) / 200 = 5 by integer division, replacing the initial
            // 1.
            TrialCount = (baseNumber - 1) / 200;
        }
        /// <summary>
        /// 创建界面管理者
        /// </summary>
        /// <param name="control"></param>
        public virtual void CreateInstance(Control control)
        {
            // The UI manager is created first because the schema manager takes it in its
            // constructor. Init then receives the schema manager, so each manager holds a
            // reference to the other.
            managerUI = new BaseUIManager();
            managerSchema = new BaseSchemaManager(managerUI);
            managerUI.Init(control, managerSchema);
        }
        public bool IsReg(string templateNumber)
        {
            if (!LicIsChecked)
            {
                // IsTrial is the negation of the registration check over the product code, machine
                // code and license code. It is written to the shared Global so that other code
                // reading it sees the same result.
                Ploverinfo.CommonLib.App.Global.IsTrial = !RSA.IsRegisterV2_1(Ploverinfo.CommonLib.App.Global.ProductCode, Ploverinfo.CommonLib.App.Global.MachineCode, LicenseCode);
                LicIsChecked = true;
            }
            return !Ploverinfo.CommonLib.App.Global.IsTrial;
        }

        public string OfficalSiteUrl
        {
            get
            {
                return string.Format("http://{0}", Ploverinfo.CommonLib.App.Global.OfficalDomain);
            }
        }

        public string WXHDDomain
        {
            get
            {
                return "wxapi.vendor.example";
            }
        }
        public DateTime GetExpireDate()
        {
            List<RSAData> list = RSA.DecryptV2(Ploverinfo.CommonLib.App.Global.LicenseCode);
            // Starts at DateTime.MinValue so that any decrypted entry replaces it; if the license
            // decrypts to an empty list, MinValue is returned.
            DateTime dtMax = DateTime.MinValue;
            foreach (RSAData entity in list)
            {
                if (entity.ExpireDate > dtMax)
                {
                    dtMax = entity.ExpireDate;
                }
            }
            return dtMax;
        }
        public DateTime GetBindCount()
        {
            List<RSAData> list = RSA.DecryptV2(Ploverinfo.CommonLib.App.Global.LicenseCode);
            DateTime dtMax = DateTime.MinValue;
            foreach (RSAData entity in list)
            {
                if (entity.ExpireDate > dtMax)
                {
                    dtMax = entity.ExpireDate;
                }
            }
            return dtMax;
        }

        //保存抽奖结果
        public string ResultFolder
        {
            get
            {
                // Ends with a backslash so a file name can be appended directly.
                return string.Format("{0}\\中奖结果\\", Application.StartupPath);
            }
        }
        /// <summary>
        /// 中奖结果，缓存文件
        /// </summary>
        public string ResultCacheFile
        {
            get
            {
                return string.Format("{0}\\result.cache", Application.StartupPath);
            }
        }
        /// <summary>
        /// 当前程序所在的路径
        /// </summary>
        public static string RootPath
        {
            get
            {
                return Application.StartupPath;
            }
        }

        public static string DebugInfo = "";//调试信息
    }
}
