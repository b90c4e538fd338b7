using GARTATRO.Model;

namespace GARTATRO.BLL
{
    /// <summary>
    /// 旧版名称：人员，交给 LSStaff。
    /// </summary>
    public class LS_Staff : LSStaff
    {
        /// <summary>
        /// 姓名
        /// </summary>
        public string getstaffname(string strStaffId)
        {
            return GetStaffName(strStaffId);
        }

        /// <summary>
        /// 旧版解密人员信息；新版人员信息不加密，原样返回
        /// </summary>
        public datasetinfo ds_decry(datasetinfo dsinfo)
        {
            return dsinfo;
        }
    }
}
