using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace GARTATRO.BLL
{
    /// <summary>
    /// Excel 文件读写（NPOI）：.xlsx 为 Excel 2007 格式，其他扩展名为 Excel 97-2003（.xls）格式。
    /// </summary>
    public class LSExcelHelper : IDisposable
    {
        private readonly string fileName;
        private IWorkbook workbook;
        private FileStream fs;
        private bool disposed;
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();

        /// <summary>
        /// </summary>
        /// <param name="strFileName">Excel 文件的完整路径</param>
        public LSExcelHelper(string strFileName)
        {
            fileName = strFileName;
        }

        private bool IsXlsx
        {
            get { return string.Equals(Path.GetExtension(fileName), ".xlsx", StringComparison.OrdinalIgnoreCase); }
        }

        /// <summary>
        /// DataTable 写入 Excel 文件（新建或覆盖），SuccessRows 为写入的数据行数
        /// </summary>
        /// <param name="data">数据</param>
        /// <param name="sheetName">工作表名</param>
        /// <param name="isColumnWritten">第一行是否写列名</param>
        public TransitInfo DataTableToExcel(DataTable data, string sheetName, bool isColumnWritten)
        {
            TransitInfo trinfo = new TransitInfo();
            try
            {
                workbook = IsXlsx ? (IWorkbook)new XSSFWorkbook() : new HSSFWorkbook();
                ISheet sheet = workbook.CreateSheet(string.IsNullOrWhiteSpace(sheetName) ? "sheet1" : sheetName);
                int r = 0;
                if (isColumnWritten)
                {
                    IRow header = sheet.CreateRow(r++);
                    for (int j = 0; j < data.Columns.Count; j++)
                    {
                        header.CreateCell(j).SetCellValue(data.Columns[j].ColumnName);
                    }
                }
                for (int i = 0; i < data.Rows.Count; i++)
                {
                    IRow row = sheet.CreateRow(r++);
                    for (int j = 0; j < data.Columns.Count; j++)
                    {
                        SetCell(row.CreateCell(j), data.Rows[i][j]);
                    }
                }
                fs = new FileStream(fileName, FileMode.Create, FileAccess.Write);
                workbook.Write(fs, false);
                fs.Close();
                trinfo.SuccessRows = data.Rows.Count;
            }
            catch (Exception ex)
            {
                exlog.InsException("LSExcelHelper.cs DataTableToExcel", ex.Message);
                trinfo.StrException = "写入EXCEL文件异常。";
            }
            return trinfo;
        }

        /// <summary>
        /// 读 Excel 文件的第一个工作表（或指定工作表）为 DataTable，值都为文本（与 Excel 中显示的一致），空行略过。
        /// </summary>
        /// <param name="sheetName">工作表名，为空时取第一个</param>
        /// <param name="isFirstRowColumn">第一行是否为列名</param>
        public DataTable ExcelToDataTable(string sheetName, bool isFirstRowColumn)
        {
            DataTable data = new DataTable();
            fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
            workbook = WorkbookFactory.Create(fs);
            ISheet sheet = string.IsNullOrWhiteSpace(sheetName) ? workbook.GetSheetAt(0) : (workbook.GetSheet(sheetName) ?? workbook.GetSheetAt(0));
            DataFormatter formatter = new DataFormatter();
            IFormulaEvaluator evaluator = workbook.GetCreationHelper().CreateFormulaEvaluator();

            IRow first = sheet.GetRow(sheet.FirstRowNum);
            if (first == null)
            {
                return data;
            }
            int cellCount = first.LastCellNum;
            HashSet<string> names = new HashSet<string>();
            for (int j = 0; j < cellCount; j++)
            {
                string name = isFirstRowColumn ? CellText(first.GetCell(j), formatter, evaluator).Trim() : string.Empty;
                if (name.Length == 0)
                {
                    name = "F" + (j + 1);
                }
                string unique = name;
                for (int k = 2; names.Contains(unique); k++)
                {
                    unique = name + k;
                }
                names.Add(unique);
                data.Columns.Add(unique, typeof(string));
            }

            for (int i = isFirstRowColumn ? sheet.FirstRowNum + 1 : sheet.FirstRowNum; i <= sheet.LastRowNum; i++)
            {
                IRow row = sheet.GetRow(i);
                if (row == null)
                {
                    continue;
                }
                DataRow dataRow = data.NewRow();
                bool empty = true;
                for (int j = 0; j < cellCount; j++)
                {
                    string text = CellText(row.GetCell(j), formatter, evaluator).Trim();
                    dataRow[j] = text;
                    empty = empty && text.Length == 0;
                }
                if (!empty)
                {
                    data.Rows.Add(dataRow);
                }
            }
            return data;
        }

        private static string CellText(ICell cell, DataFormatter formatter, IFormulaEvaluator evaluator)
        {
            if (cell == null)
            {
                return string.Empty;
            }
            return cell.CellType == CellType.Formula ? formatter.FormatCellValue(cell, evaluator) : formatter.FormatCellValue(cell);
        }

        private static void SetCell(ICell cell, object value)
        {
            if (value == null || value == DBNull.Value)
            {
                cell.SetCellValue(string.Empty);
            }
            else if (value is int || value is long || value is short || value is decimal || value is double || value is float)
            {
                cell.SetCellValue(Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture));
            }
            else if (value is DateTime)
            {
                cell.SetCellValue(((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture));
            }
            else
            {
                cell.SetCellValue(value.ToString());
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }
            if (disposing)
            {
                if (fs != null)
                {
                    fs.Close();
                }
                if (workbook != null)
                {
                    workbook.Close();
                }
            }
            fs = null;
            workbook = null;
            disposed = true;
        }
    }
}
