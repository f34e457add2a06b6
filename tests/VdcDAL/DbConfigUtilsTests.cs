using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.Generic;
using VdcUtils;
using Xunit;

namespace Tests.VdcDAL
{
    public class DbConfigUtilsTests
    {
        [Fact]
        public void OptionIsReadFromTheOptionsTable()
        {
            VdcOption option = DbFacade.Instance.GetVdcOptionByName(ConfigValues.VdsRefreshRate.ToString(), "general");
            // The options table is shared, so the old value is kept and put back in finally.
            string saved = option.option_value;
            option.option_value = "7";
            DbFacade.Instance.UpdateVdcOption(option);
            try
            {
                // The option is stored as the string "7" and must read back typed as an int.
                Assert.Equal(7, new DBConfigUtils().GetValue<int>(ConfigValues.VdsRefreshRate, "general"));
            }
            finally
            {
                option.option_value = saved;
                DbFacade.Instance.UpdateVdcOption(option);
            }
        }
    }
}
