using System.Data;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace GARTATRO.BLL
{
    /// <summary>
    /// 旧版名称：Excel 导入导出，交给 LSXls。
    /// </summary>
    public class LS_xls : LSXls
    {
        /// <summary>
        /// 读取上传的 Excel 文件，结果在 ds.Tables["all"]
        /// </summary>
        public datasetinfo uploadfile_xls(string strPath)
        {
            return OlderInfo.Old(UploadFileXls(strPath));
        }

        public transitinfo Write_excel(DataSet ds, string strPath)
        {
            return OlderInfo.Old(WriteExcel(ds, strPath));
        }

        /// <summary>
        /// 读取上传的 Excel 文件（strType 为扩展名，读取时由文件本身判断）
        /// </summary>
        public datasetinfo uploadfile_xls(string strPath, string strType)
        {
            return OlderInfo.Old(UploadFileXls(strPath));
        }

        public transitinfo Write_xls(DataSet ds, string strPath)
        {
            return OlderInfo.Old(WriteExcel(ds, strPath));
        }

        /// <summary>
        /// 其他信息导入样表（见 LSXls.WriteExample）
        /// </summary>
        public transitinfo Write_xls_rl_other_example(DataSet ds, string strPath, string strSheetName)
        {
            return OlderInfo.Old(WriteExample(ds, strPath, strSheetName));
        }
    }
}
