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

        /// <summary>
        /// 数据加密密钥（由 web.config 的 crystring 得出）
        /// </summary>
        public byte[] Decryppasbyte()
        {
            return new LSConfigStringDAO().Decryppassting();
        }

        /// <summary>
        /// 是否为允许上传的文件类型
        /// </summary>
        public bool Filename(string strFileName)
        {
            return InFileList(strFileName);
        }

        public void delfile(string strPath)
        {
            DelFile(strPath);
        }

        public System.Drawing.Imaging.ImageFormat getImageFormat(string strExt)
        {
            return GetImageFormat(strExt);
        }

        /// <summary>
        /// 程序版本（Ver）
        /// </summary>
        public ls_OA01info lsOA01_Ver()
        {
            LSOA01info info = LSOA01Ver();
            return new ls_OA01info { company = info.Company, staffnum = info.StaffNum, strstaffnum = info.StaffNumA, Ver = info.Ver };
        }

        /// <summary>
        /// 表是否存在：存在时 rowsnum 为 1
        /// </summary>
        public transitinfo selectTable(string strTableName)
        {
            return new ls_publicclass().selectTable(strTableName);
        }

        /// <summary>
        /// 表中某字段等于某值的行数
        /// </summary>
        public int rowscount(string strTableName, string strField, string strValue)
        {
            return Rows(strTableName, strField, strValue);
        }
    }
}
