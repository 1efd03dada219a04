/*
 * For a null, an empty and a formatted licence code, a new BaseGlobal refuses registration, sets
 * Global.IsTrial and reports DateTime.MinValue as the expiry date. The assembly attribute runs
 * test classes one at a time.
 */
using System;
using Ploverinfo.CommonLib.App;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BaseLib.Tests
{
    public class LicenceTests
    {
        [Fact]
        public void LicenceCheckRefusesAnyCode()
        {
            foreach (string code in new[] { null, "", "ABCD-1234-EFGH-5678" })
            {
                Global.LicenseCode = code;
                Global.IsTrial = false;
                BaseGlobal global = new BaseGlobal();

                Assert.False(global.IsReg("1001"));
                Assert.True(Global.IsTrial);
                Assert.Equal(DateTime.MinValue, global.GetExpireDate());
            }
        }
    }
}
