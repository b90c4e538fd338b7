using System;
using GARTATRO.Model;

namespace GARTATRO.DAL_SQL
{
    /// <summary>
    /// 旧版名称：人员登录记录，交给 LSStaffLogDAO。
    /// </summary>
    public class ls_stafflogDAO : LSStaffLogDAO
    {
        /// <summary>
        /// 某日（含）起到今日（不含）的全部登录记录
        /// </summary>
        public datasetinfo selectstafflog_datetime(string strDate)
        {
            return OlderInfo.Old(SelectStaffLogDate(strDate, DateTime.Now.ToString("yyyy-MM-dd")));
        }

        /// <summary>
        /// 某人员的登录记录，新的在前
        /// </summary>
        public datasetinfo selectstafflog_Login(string strStaffId)
        {
            return OlderInfo.Old(SelectStaffLog(strStaffId));
        }
    }
}
