using System;
using System.Data;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace GARTATRO.BLL
{
    /// <summary>
    /// 旧版名称：写 Excel 文件，交给 LSExcelHelper。
    /// </summary>
    public class LS_Excelhelper : IDisposable
    {
        private readonly LSExcelHelper excelHelper;

        public LS_Excelhelper(string strFileName)
        {
            excelHelper = new LSExcelHelper(strFileName);
        }

        public transitinfo DataTableToExcel(DataTable data, string sheetName, bool isColumnWritten)
        {
            return OlderInfo.Old(excelHelper.DataTableToExcel(data, sheetName, isColumnWritten));
        }

        public void Dispose()
        {
            excelHelper.Dispose();
        }
    }
}
