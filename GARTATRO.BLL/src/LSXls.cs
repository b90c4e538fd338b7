using System;
using System.Data;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace GARTATRO.BLL
{
    /// <summary>
    /// Excel 导入导出（.xls / .xlsx，经 LSExcelHelper）。
    /// </summary>
    public class LSXls
    {
        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();

        /// <summary>
        /// 读取上传的 Excel 文件：第一个工作表，第一行为列名，结果在 Ds.Tables["all"]，值都为文本；DsRowsCount 为数据行数。
        /// </summary>
        /// <param name="strPath">文件完整路径</param>
        public DataSetInfo UploadFileXls(string strPath)
        {
            dsinfo = new DataSetInfo();
            try
            {
                using (LSExcelHelper excel = new LSExcelHelper(strPath))
                {
                    DataTable dt = excel.ExcelToDataTable(null, true);
                    dt.TableName = "all";
                    DataSet ds = new DataSet();
                    ds.Tables.Add(dt);
                    dsinfo.Ds = ds;
                    dsinfo.DsRowsCount = dt.Rows.Count;
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("LSXls.cs UploadFileXls", ex.Message);
                dsinfo.StrException = "读取EXCEL文件异常，请检查文件格式。";
            }
            return dsinfo;
        }

        /// <summary>
        /// 数据写入 Excel 文件：写 Tables["all"]（没有时写第一个表），第一行为列名。
        /// </summary>
        /// <param name="ds">数据</param>
        /// <param name="strPath">文件完整路径</param>
        public TransitInfo WriteExcel(DataSet ds, string strPath)
        {
            if (ds == null || ds.Tables.Count == 0)
            {
                trinfo = new TransitInfo { StrException = "没有可导出的数据。" };
                return trinfo;
            }
            DataTable dt = ds.Tables.Contains("all") ? ds.Tables["all"] : ds.Tables[0];
            using (LSExcelHelper excel = new LSExcelHelper(strPath))
            {
                trinfo = excel.DataTableToExcel(dt, "sheet1", true);
            }
            return trinfo;
        }

        /// <summary>
        /// 导入样表：只有列名一行，第一列“人员编号”，其后每个项目一列（取 ds 第一个表的 project 列，没有该列时取第一列）。
        /// </summary>
        /// <param name="ds">项目列表</param>
        /// <param name="strPath">文件完整路径</param>
        /// <param name="strSheetName">工作表名</param>
        public TransitInfo WriteExample(DataSet ds, string strPath, string strSheetName)
        {
            DataTable example = new DataTable();
            example.Columns.Add("人员编号");
            if (ds != null && ds.Tables.Count > 0)
            {
                DataTable projects = ds.Tables[0];
                int col = projects.Columns.Contains("project") ? projects.Columns["project"].Ordinal : 0;
                foreach (DataRow row in projects.Rows)
                {
                    string name = row[col].ToString().Trim();
                    if (name.Length > 0 && !example.Columns.Contains(name))
                    {
                        example.Columns.Add(name);
                    }
                }
            }
            using (LSExcelHelper excel = new LSExcelHelper(strPath))
            {
                trinfo = excel.DataTableToExcel(example, strSheetName, true);
            }
            return trinfo;
        }
    }
}
