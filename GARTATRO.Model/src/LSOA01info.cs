using System;

namespace GARTATRO.Model
{
    /// <summary>
    /// 人员表LSOA01
    /// </summary>
    public class LSOA01info
    {
        /// <summary>
        /// 公司代码
        /// </summary>
        public string Company { get; set; }
       /// <summary>
       /// 员工代码
       /// </summary>
        public string StaffNum { get; set; }
        /// <summary>
        /// A角色工号，默认值为“current”
        /// </summary>
        public string StaffNumA { get; set; }
        /// <summary>
        /// 员工工作状态版本
        /// </summary>
        public string Ver { get; set; }
        /// <summary>
        /// 员工离职日期
        /// </summary>
        public string EndDate { get; set; }
        /// <summary>
        /// 1:开始写模式，0:开始修改模式
        /// </summary>
        public int Exception { get; set; }
    }
}
