using GARTATRO.Model;

namespace GARTATRO.BLL
{
    /// <summary>
    /// 许可证替身（licence stand-in）：本程序不带许可证，也不生成许可证，此类总是拒绝。
    /// StaffNumA 从不等于程序中比对的密钥，没有公司，不列出任何授权模块。程序中的各项检查照原样执行。
    /// </summary>
    public class LSOA01
    {
        /// <summary>
        /// 许可证信息：没有公司，人数 "0"，没有密钥、版本与期限。
        /// </summary>
        public LSOA01info OA01yrfjkyrddeyg59()
        {
            return new LSOA01info
            {
                Company = string.Empty,
                StaffNum = "0",
                StaffNumA = string.Empty,
                Ver = string.Empty,
                EndDate = string.Empty,
                Exception = 0
            };
        }

        /// <summary>
        /// 授权的模块：没有许可证，不列出任何模块。
        /// </summary>
        public string[] ComponentsBL()
        {
            return new string[0];
        }

        /// <summary>
        /// 登录页标题的字号与字距（CSS 值）。
        /// </summary>
        public string[] Fontsize()
        {
            return new[] { "30px", "2px" };
        }
    }
}
