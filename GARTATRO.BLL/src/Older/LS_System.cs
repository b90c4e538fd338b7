using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace GARTATRO.BLL
{
    /// <summary>
    /// 旧版名称：系统设置、异常日志，交给 LSSystem；办公 IP 列表交给 ls_systemDAO。
    /// </summary>
    public class LS_System : LSSystem
    {
        private readonly ls_systemDAO systemDAO = new ls_systemDAO();

        public datasetinfo selectInformation()
        {
            return OlderInfo.Old(SelectInformation());
        }

        /// <summary>
        /// 修改系统设置；旧版的第二种登录样式 strDefaultStyle_l 新版没有，不保存。
        /// </summary>
        public transitinfo updateinformation(string strDepartment, string strTel, string strEmail, string strBeian, string strLogErrNum, string strStaffLogNum,
            string strManagerLogNum, string strDirectory, string strDefaultStyle_w, string strDefaultStyle_l, string strA1, string strA2, string strPasswordStrength)
        {
            return OlderInfo.Old(Up(strDepartment, strTel, strEmail, strBeian, strLogErrNum, strStaffLogNum, strManagerLogNum, strDirectory,
                strDefaultStyle_w, strA1, strA2, strPasswordStrength));
        }

        /// <summary>
        /// 修改 IC 客户端起止 IP（12 位数字形式）
        /// </summary>
        public transitinfo updateinformation(string strIcStar, string strIcEnd)
        {
            return OlderInfo.Old(UpIc(strIcStar, strIcEnd));
        }

        public transitinfo updateinformation_updatetime()
        {
            return OlderInfo.Old(UdateTime());
        }

        public datasetinfo selectexception()
        {
            return OlderInfo.Old(SelectException());
        }

        public transitinfo clearexception()
        {
            return OlderInfo.Old(DelException());
        }

        public datasetinfo selectiplist()
        {
            return systemDAO.selectiplist();
        }

        public transitinfo insIP(string strIpStar, string strIpEnd)
        {
            return systemDAO.insIP(strIpStar, strIpEnd);
        }

        public transitinfo delIPid(string strId)
        {
            return systemDAO.delIPid(strId);
        }
    }
}
