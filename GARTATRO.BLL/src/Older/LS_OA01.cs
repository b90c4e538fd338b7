using GARTATRO.Model;

namespace GARTATRO.BLL
{
    /// <summary>
    /// 旧版名称：许可证替身，与 LSOA01 一样总是拒绝。
    /// </summary>
    public class LS_OA01
    {
        private readonly LSOA01 oa01 = new LSOA01();

        /// <summary>
        /// 许可证信息：没有公司与密钥。
        /// </summary>
        public ls_OA01info OA01yrfjkyrddeyg59()
        {
            LSOA01info info = oa01.OA01yrfjkyrddeyg59();
            return new ls_OA01info { company = info.Company, staffnum = info.StaffNum, strstaffnum = info.StaffNumA, Ver = info.Ver, enddate = info.EndDate };
        }

        public string[] componentsBL()
        {
            return oa01.ComponentsBL();
        }

        public string[] strFontsize()
        {
            return oa01.Fontsize();
        }

        /// <summary>
        /// 使用期限：没有许可证，读不到期限。
        /// </summary>
        public string date_dsgse329ewqdfssre05d()
        {
            return string.Empty;
        }
    }
}
