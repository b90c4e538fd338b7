using System;
using System.Globalization;

namespace GARTATRO.Model
{
    /// <summary>
    /// 登录用户（人员或管理员），保存在 Session["mg"]
    /// </summary>
    [Serializable]
    public class Mg
    {
        public string MgId { get; set; }
        public string MgName { get; set; }
        public string MgRank { get; set; }
        public string MgdDep { get; set; }
        public string MgLogin { get; set; }

        /// <summary>
        /// 格式化与转换所用的区域性
        /// </summary>
        public CultureInfo Cu()
        {
            return CultureInfo.InvariantCulture;
        }
    }

    /// <summary>
    /// 旧版登录用户
    /// </summary>
    [Serializable]
    public class mg
    {
        public string mgid { get; set; }
        public string mgname { get; set; }
        public string mgrank { get; set; }
        public string mgdep { get; set; }
        public string mglogin { get; set; }
        public string mgind { get; set; }

        public CultureInfo cu()
        {
            return CultureInfo.InvariantCulture;
        }
    }

    /// <summary>
    /// 数据层所用的区域性
    /// </summary>
    public class CultureHelper
    {
        public CultureInfo Cu()
        {
            return CultureInfo.InvariantCulture;
        }

        public CultureInfo cu()
        {
            return Cu();
        }
    }

    public class CultureProvider : CultureHelper
    {
    }
}
