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
    }
}
