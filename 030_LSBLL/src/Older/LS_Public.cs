using System.Data;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace GARTATRO.BLL
{
    /// <summary>
    /// 旧版名称：公共方法，交给 LSPublic / ls_publicclass。
    /// </summary>
    public class LS_Public : LSPublic
    {
        /// <summary>
        /// IP 是否在范围表（ipstar、ipend）中："T" 或 "F"
        /// </summary>
        public string IPIsTF(string strIp, DataTable dtIpList)
        {
            return IPInList(strIp, dtIpList) ? "T" : "F";
        }

        /// <summary>
        /// 分页查询（条件由调用方拼好），见 ls_publicclass.selectData_Page
        /// </summary>
        public datasetinfo selectData_Page(int nPage, int nRows, string strConditions, string strTableName, string strOrder, string strFields)
        {
            return new ls_publicclass().selectData_Page(nPage, nRows, strConditions, strTableName, strOrder, strFields);
        }
    }
}
