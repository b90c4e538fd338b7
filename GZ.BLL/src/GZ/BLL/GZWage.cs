/*
 * Serves wage records stored per assessment project: ProjectDAO maps a project to its table, and
 * GzProjectBDAO gives a department's field list with SQL column names ("列名") and display names
 * ("字段名称"), under the "所有" list for the columns that are selected and the "允许" list for the
 * columns that are summed. The query methods join the SQL names into a column list for GzWwageDAO
 * and decrypt the cells after a fixed number of leading columns with a key from ConfigStringDAO.
 * They compute totals while the columns still carry their SQL names, and only then rename the
 * columns to display names. WageSum builds per-staff sums, and SelectWageSum and SelectWageAve
 * build on it. The other methods pass uploads, deletions and row navigation to the DAO, turn
 * dashed date strings into integers and build a sample upload template. Some results are kept in
 * the shared dsinfo and trinfo fields, so each such call overwrites them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using System.Text.RegularExpressions;
namespace GZ.BLL
{
    public class GZWage
    {
        /// <summary>
        /// Used only by SampleTable, to list a department's staff.
        /// </summary>
        private readonly LSStaffDAO StaffDAO = new LSStaffDAO();
        private readonly Mg mg=new Mg();
        private readonly GZ.DAL_SQL.GzWwageDAO WageDAO = new GZ.DAL_SQL.GzWwageDAO();
        /// <summary>
        /// Overwritten by DelData and both DelDataDate overloads, so it holds only the most recent
        /// of their results.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        private readonly GZ.DAL_SQL.GzProjectDAO ProjectDAO = new GZ.DAL_SQL.GzProjectDAO();
        private readonly GZ.DAL_SQL.GzProjectBDAO GzProjectBDAO = new GZ.DAL_SQL.GzProjectBDAO();
        /// <summary>
        /// Overwritten by the paged SelectWage, both Upload overloads and SampleTable, so its
        /// content reflects whichever of these ran last on this instance.
        /// </summary>
        DataSetInfo dsinfo = new DataSetInfo();
        public void InsProject(string ProjectA, string Project)
        {
            string TableName = ProjectDAO.GetTableName(ProjectA);
            // The column is added only when ExistProject reports it absent, so repeating the call
            // with the same name adds no second column.
            if (!PublicClassDAO.ExistProject(TableName, Project))
            {
                // Closing brackets are doubled so that a name containing ] still forms one
                // bracketed SQL identifier, e.g. a]b becomes [a]]b].
                PublicClassDAO.InsField(TableName, "[" + (Project ?? "").Replace("]", "]]") + "]" + " varchar(50)");
            }
        }
        /// <summary>
        /// Used only by SelectWageAve, to log failures while reading the year and month from the
        /// date range.
        /// </summary>
        private readonly LSExceptionDAO Exlog = new LSExceptionDAO();
        public DataTable SelectWageId(string ProjectA, string Id)
        {
            DataTable dt = new DataTable();
            string TableName = ProjectDAO.GetTableName(ProjectA);
            // The field list depends on the record's department, so the department is read from
            // the record before the columns are chosen.
            string Department = WageDAO.GetDepartment(TableName, Id);
            DataTable dtprojectlist = GzProjectBDAO.GetField(ProjectA, Department, "所有");
            string[] ProjectArr = dtprojectlist.AsEnumerable().Select(d => d.Field<string>("列名")).ToArray();
            string ProjectJn = string.Join(",", ProjectArr);
            string[] ProjectHeader = dtprojectlist.AsEnumerable().Select(d => d.Field<string>("字段名称")).ToArray();
            // With no configured fields the query is skipped, and an empty table with no columns
            // is returned.
            if (!string.IsNullOrWhiteSpace(ProjectJn))
            {
                // Five leading columns come before the project columns and are not decrypted.
                // Header i renames column i+5, so the DAO must return the columns in ProjectJn
                // order. Example: 列名 A1 and A2 give "A1,A2", and columns 5 and 6 take the two 字段名称
                // values.
                dt = DtDecry(WageDAO.SelectWageIdA(Id, TableName, ProjectJn), 5);
                for (int i = 0; i < ProjectHeader.Length; i++)
                {
                    dt.Columns[i + 5].ColumnName = ProjectHeader[i];
                }
            }
            return dt;
        }
        public int Rows(string TableName, string Staff)
        {
            return WageDAO.Rows(TableName, Staff);
        }
        public DataTable SelectWageId(string ProjectA, string TableName, string StaffId)
        {
            DataTable dt = new DataTable();
            // Same flow as the overload above, but the department is looked up by staff within the
            // given table rather than by record id.
            string Department = WageDAO.GetDepartmentS(TableName, StaffId);
            DataTable dtprojectlist = GzProjectBDAO.GetField(ProjectA, Department, "所有");
            string[] ProjectArr = dtprojectlist.AsEnumerable().Select(d => d.Field<string>("列名")).ToArray();
            string ProjectJn = string.Join(",", ProjectArr);
            string[] ProjectHeader = dtprojectlist.AsEnumerable().Select(d => d.Field<string>("字段名称")).ToArray();
            if (!string.IsNullOrWhiteSpace(ProjectJn))
            {
                dt = DtDecry(WageDAO.SelectWage(TableName, StaffId, ProjectJn), 5);
                for (int i = 0; i < ProjectHeader.Length; i++)
                {
                    dt.Columns[i + 5].ColumnName = ProjectHeader[i];
                }
            }
            return dt;
        }
        public string GetUpId(string TableName, string Staff, int Id, int Date)
        {

            return WageDAO.GetUpId(TableName, Staff, Id,Date);
        }
        public string GetNextId(string TableName, string Staff, int Id, int Date)
        {
            return WageDAO.GetNextId(TableName, Staff, Id,Date);
        }
        public DataTable SelectWage(string StaffId, int Dt1, int Dt2, string ProjectA, string TableName)
        {
            DataTable dt = new DataTable();
            // A staff member may belong to several departments within the range, and the field
            // lists are then taken for the whole department array.
            string[] Department = WageDAO.GetDepartmentArr(TableName, StaffId, Dt1, Dt2);
            // With no department in the range, an empty table is returned.
            if (Department.Length > 0)
            {
                DataTable dtprojectlist;
                string[] Show;
                // In both branches the "允许" list holds SQL column names, which DsDecry
                // compares before renaming.
                if (Department.Length == 1)
                {
                    dtprojectlist = GzProjectBDAO.GetField(ProjectA, Department[0], "所有");
                    Show = GzProjectBDAO.GetField(ProjectA,Department[0],"允许").AsEnumerable().Select(d => d.Field<string>("列名")).ToArray();
                   
                }else
                {
                    dtprojectlist = GzProjectBDAO.GetField(ProjectA, Department, "所有");
                    Show = GzProjectBDAO.GetField(ProjectA, Department, "允许").AsEnumerable().Select(d => d.Field<string>("列名")).ToArray();
                }
                string[] ProjectArr = dtprojectlist.AsEnumerable().Select(d => d.Field<string>("列名")).ToArray();
                string ProjectJn = string.Join(",", ProjectArr);
                string[] ProjectHeader = dtprojectlist.AsEnumerable().Select(d => d.Field<string>("字段名称")).ToArray();
                   dt = WageDAO.SelectWage(StaffId,Dt1,Dt2,TableName,ProjectJn);
                    // Decrypted from column 4 onward. DsDecry also appends a blank row and a
                    // totals row, and then renames the columns to display names.
                    dt = DsDecry(dt, 4, Show, ProjectHeader);
               
            }
            return dt;
        }
        public DataTable SelectWage(string StaffId, int Dt1, int Dt2,string ProjectA)
        {
            DataTable dt = new DataTable();
            // Resolves the table and a single department for the staff, then queries the date
            // range. The result is decrypted, totalled and renamed by DsDecry.
            string TableName = ProjectDAO.GetTableName(ProjectA);
            string Department = WageDAO.GetDepartmentS(TableName, StaffId);
            DataTable dtprojectlist = GzProjectBDAO.GetField(ProjectA, Department, "所有");
            string[] ProjectArr = dtprojectlist.AsEnumerable().Select(d => d.Field<string>("列名")).ToArray();
            string ProjectJn = string.Join(",", ProjectArr);
            string[] ProjectHeader = dtprojectlist.AsEnumerable().Select(d => d.Field<string>("字段名称")).ToArray();
            string[] Show = GzProjectBDAO.GetField(ProjectA, Department, "允许").AsEnumerable().Select(d => d.Field<string>("列名")).ToArray();
            if (!string.IsNullOrWhiteSpace(ProjectJn))
            {
                dt = WageDAO.SelectWage(StaffId, Dt1, Dt2, ProjectDAO.GetTableName(ProjectA), ProjectJn);
                dt = DsDecry(dt, 4, Show, ProjectHeader);

            }
            return dt;
        }
        public DataTable SelectWage(string ProjectA, string Staff, string Department, int Dt1, int Dt2)
        {
            DataTable dt = new DataTable();
            DataTable dtprojectlist = GzProjectBDAO.GetField(ProjectA, Department, "所有");
            string[] ProjectArr = dtprojectlist.AsEnumerable().Select(d => d.Field<string>("列名")).ToArray();
            string ProjectJn = string.Join(",", ProjectArr);
            string[] ProjectHeader = dtprojectlist.AsEnumerable().Select(d => d.Field<string>("字段名称")).ToArray();
            string[] Show = GzProjectBDAO.GetField(ProjectA, Department, "允许").AsEnumerable().Select(d => d.Field<string>("列名")).ToArray();
            if (!string.IsNullOrWhiteSpace(ProjectJn))
            {
                // Filters by the department the caller passes in, rather than looking it up from
                // the staff.
                DataTable dt2 = WageDAO.SelectWage(Staff, Department, Dt1, Dt2, ProjectDAO.GetTableName(ProjectA), ProjectJn);
                dt = DsDecry(dt2, 4, Show, ProjectHeader);

            }
            return dt;
        }

        public int Rows(string Staff, string Department, int DateStar, int DateEnd, string ProjectA)
        {
            string TableName = ProjectDAO.GetTableName(ProjectA);
            return WageDAO.Rows(Staff, Department, DateStar, DateEnd, TableName);
        }
        public DataTable SelectWage(string Staff, string Department, int DateStar, int DateEnd, string ProjectA, int PageNum, int PageRows)
        {
            DataTable dt = new DataTable();
            string TableName=ProjectDAO.GetTableName(ProjectA);
            DataTable dtprojectlist = GzProjectBDAO.GetField(ProjectA, Department, "所有");
            string[] ProjectArr = dtprojectlist.AsEnumerable().Select(d => d.Field<string>("列名")).ToArray();
            string ProjectJn = string.Join(",", ProjectArr);
            string[] ProjectHeader = dtprojectlist.AsEnumerable().Select(d => d.Field<string>("字段名称")).ToArray();
            string[] Show = GzProjectBDAO.GetField(ProjectA, Department, "允许").AsEnumerable().Select(d => d.Field<string>("列名")).ToArray();
            if (!string.IsNullOrWhiteSpace(ProjectJn))
            {
                // The paged result is decrypted from column 5, one column further than the unpaged
                // overloads, so the paged table carries five leading columns.
                dsinfo = WageDAO.SelectWage(PageNum, PageRows, Staff, Department, DateStar, DateEnd, TableName, ProjectJn);
                // When the DAO reports exception text, the empty table is returned and the error
                // stays in dsinfo.
                if (dsinfo.StrException == null)
                {
                    dt = DsDecry(dsinfo.Ds.Tables[0], 5, Show, ProjectHeader);
                }
            }
            return dt;
        }
        private readonly LSConfigStringDAO ConfigStringDAO = new LSConfigStringDAO();
        private readonly LSPublicClassDAO PublicClassDAO = new LSPublicClassDAO();
        /// <summary>
        /// Decrypts each non-blank cell from column Columns onward in place and totals the numeric
        /// values of columns listed in XiangmuTj. It then appends a blank row and a "合计" row, and
        /// renames the columns from Columns onward to the names in Xiangmu.
        /// </summary>
        private DataTable DsDecry(DataTable Dt,int Columns,string[] XiangmuTj,string[] Xiangmu)
        {
            // The key is fetched once per call and reused for every cell.
            byte[] ct = ConfigStringDAO.Decryppassting();
            if (Dt.Rows.Count > 0)
            {
                // With no columns past the leading ones, nothing is decrypted and no total rows
                // are added.
                if (Dt.Columns.Count > Columns)
                {
                    // One running total per project column, indexed by j - Columns.
                    decimal[] TjArr = new decimal[Dt.Columns.Count - Columns];
                    for (int i = 0; i < Dt.Rows.Count; i++)
                    {
                        for (int j = Columns; j < Dt.Columns.Count; j++)
                        {
                            if (!string.IsNullOrWhiteSpace(Dt.Rows[i][j].ToString()))
                            {
                                Dt.Rows[i][j] = ConfigStringDAO.DecryDatasting(Dt.Rows[i][j].ToString(), ct);
                                // The membership test compares SQL column names, so it must run
                                // before the renaming below. The pattern accepts an optional
                                // minus, digits and an optional fraction: "100" and "-20.5" count,
                                // while "1,000", "+5" and ".5" are skipped. Example: the values
                                // 100, -20.5 and abc give a total of 79.5.
                                if (XiangmuTj.Contains(Dt.Columns[j].ColumnName) && Regex.Match(Dt.Rows[i][j].ToString().Trim(), "^(-?\\d+)(\\.\\d+)?$").Success)
                                {
                                    TjArr[j- Columns] += Convert.ToDecimal(Dt.Rows[i][j].ToString().Trim(),mg.Cu());
                                }
                            }

                        }
                    }
                    // dr stays empty as a spacer. dr2 carries the totals, with its label in column
                    // 1, and only allowed columns are filled, formatted with mg.Cu().
                    DataRow dr = Dt.NewRow();
                    DataRow dr2 = Dt.NewRow();
                    dr2[1] = "合计";
                    for (int j = Columns; j < Dt.Columns.Count; j++)
                    {
                        if (XiangmuTj.Contains(Dt.Columns[j].ColumnName))
                        {
                            dr2[j] = TjArr[j- Columns].ToString(mg.Cu());
                        }
                    }
                    Dt.Rows.Add(dr);
                    Dt.Rows.Add(dr2);
                }
                // Renaming runs only when rows exist, so an empty result keeps its SQL column
                // names.
                for (int i = 0; i < Xiangmu.Length; i++)
                {
                    Dt.Columns[i + Columns].ColumnName = Xiangmu[i];
                }
            }
            return Dt;
        }
        /// <summary>
        /// Decrypts like DsDecry but adds no totals and renames nothing; the callers rename the
        /// columns afterwards.
        /// </summary>
        private DataTable DtDecry(DataTable Dt, int Columns)
        {
            byte[] ct = ConfigStringDAO.Decryppassting();
            if (Dt.Rows.Count > 0 && Dt.Columns.Count> Columns)
            {
                for (int i = 0; i < Dt.Rows.Count; i++)
                {
                    for (int j =Columns; j < Dt.Columns.Count; j++)
                    {
                        if (!string.IsNullOrWhiteSpace(Dt.Rows[i][j].ToString()))
                        {
                            Dt.Rows[i][j] = ConfigStringDAO.DecryDatasting(Dt.Rows[i][j].ToString(), ct);
                        }

                    }
                }
               
            }
            return Dt;
        }
        public DataTable SelectWageSum(string ProjectA, string Staff, string Department, int Dt1, int Dt2)
        {
            DataTable dt = new DataTable();
            DataTable dtprojectlist = GzProjectBDAO.GetField(ProjectA, Department, "所有");
            string[] ProjectArr = dtprojectlist.AsEnumerable().Select(d => d.Field<string>("列名")).ToArray();
            string ProjectJn = string.Join(",", ProjectArr);
            string[] ProjectHeader = dtprojectlist.AsEnumerable().Select(d => d.Field<string>("字段名称")).ToArray();
            string[] Show = GzProjectBDAO.GetField(ProjectA, Department, "允许").AsEnumerable().Select(d => d.Field<string>("列名")).ToArray();
            if (!string.IsNullOrWhiteSpace(ProjectJn))
            {
                // WageSum returns two leading columns before the project columns, hence the offset
                // of 2 when renaming.
                dt = WageSum(ProjectA, Staff, Department, Dt1, Dt2, ProjectJn, Show);
                for (int i = 0; i < ProjectHeader.Length; i++)
                {
                    dt.Columns[i + 2].ColumnName = ProjectHeader[i];
                }
            }
            return dt;
        }
        /// <summary>
        ///工资统计报表
        /// </summary>
        /// <param name="ProjectA">考核项目</param>
        /// <param name="Staff">操作人员</param>
        /// <param name="Department">管理机构</param>
        /// <param name="Dt1">查询开始日期</param>
        /// <param name="Dt2">查询结束日期</param>
        /// <param name="Lieming">SQL列名</param>
        /// <returns>考核数据表</returns>
        public DataTable WageSum(string ProjectA, string Staff, string Department, int Dt1, int Dt2, string Lieming, string[] XiangmuTj)
        {
            DataTable dt = new DataTable();
            // Staff list for the range. Each of its rows becomes one output row, whether or not
            // that staff member has wage rows.
            DataTable department = WageDAO.SelectWageStaff(Staff, Department, Dt1, Dt2, ProjectDAO.GetTableName(ProjectA));
            if (!string.IsNullOrWhiteSpace(Lieming))
            {
                DataTable dtsource = WageDAO.SelectWage(Staff, Department, Dt1, Dt2, ProjectDAO.GetTableName(ProjectA), Lieming);
                dtsource = DtDecry(dtsource, 4);
                // After decryption, removing these two columns leaves two leading columns. The
                // first must be named 人员编号 for the per-staff filter below.
                dtsource.Columns.Remove("所属机构");
                dtsource.Columns.Remove("日期");
                // The clone copies the schema without rows, so the type of the allowed columns can
                // still be changed to decimal for summing.
                DataTable dtsourceclone = dtsource.Clone();
                for (int i = 2; i < dtsourceclone.Columns.Count; i++)
                {
                    if (XiangmuTj.Contains(dtsource.Columns[i].ColumnName))
                    {
                        dtsourceclone.Columns[i].DataType = System.Type.GetType("System.Decimal");
                    }
                }
                // Empty rows are added first and then filled by index in the next loop.
                for (int i = 0; i < dtsource.Rows.Count; i++)
                {
                    DataRow dr = dtsourceclone.NewRow();
                    dtsourceclone.Rows.Add(dr);
                }
                // The first two columns are copied as strings. In the project columns, only
                // numeric values of allowed columns are kept and everything else becomes 0, so
                // Compute only meets values it can sum.
                for (int i = 0; i < dtsource.Rows.Count; i++)
                {
                    for (int j = 0; j < 2; j++)
                    {
                        dtsourceclone.Rows[i][j] = dtsource.Rows[i][j].ToString();
                    }
                    for (int j = 2; j < dtsource.Columns.Count; j++)
                    {
                        if (XiangmuTj.Contains(dtsource.Columns[j].ColumnName) && Regex.Match(dtsource.Rows[i][j].ToString().Trim(), "^(-?\\d+)(\\.\\d+)?$").Success)
                        {
                            dtsourceclone.Rows[i][j] = dtsource.Rows[i][j].ToString();
                        }
                        else
                        {
                            dtsourceclone.Rows[i][j] = 0;
                        }
                    }
                }
                // dt takes the decimal-typed schema but none of the rows.
                dt = dtsourceclone.Clone();
                for (int i = 0; i < department.Rows.Count; i++)
                {
                    DataRow dr = dt.NewRow();
                    dr[0] = department.Rows[i]["人员编号"].ToString();
                    dr[1] = department.Rows[i]["姓名"].ToString();
                    for (int j = 2; j < dt.Columns.Count; j++)
                    {
                        if (XiangmuTj.Contains(dtsourceclone.Columns[j].ColumnName))
                        {
                            // Sums one column over that staff member's rows. Example: values 500
                            // and 300 give 800, while a staff member with no rows gets DBNull.
                            dr[j] = dtsourceclone.Compute("sum([" + dtsourceclone.Columns[j].ColumnName + "])", "人员编号='"+ dr[0].ToString()+"'");
                        }
                    }
                    dt.Rows.Add(dr);
                }
                // A blank spacer row comes first, then the "合计" row. The blank row holds nulls,
                // which sum ignores, and the filter "true" selects every row.
                DataRow dr1 = dt.NewRow();
                dt.Rows.Add(dr1);
                DataRow dr2 = dt.NewRow();
                dr2[1] = "合计";
                for (int j = 2; j < dt.Columns.Count; j++)
                {
                    if (XiangmuTj.Contains(dt.Columns[j].ColumnName))
                    {
                        dr2[j] = dt.Compute("sum([" + dt.Columns[j].ColumnName + "])", "true");
                    }
                }
                dt.Rows.Add(dr2);
            }
            return dt;
        }
        public DataTable SelectWageAve(string ProjectA, string Staff, string Department, int Dt1, int Dt2)
        {
            DataTable dt = new DataTable();
            DataTable dtprojectlist = GzProjectBDAO.GetField(ProjectA, Department, "所有");
            string[] ProjectArr = dtprojectlist.AsEnumerable().Select(d => d.Field<string>("列名")).ToArray();
            string ProjectJn = string.Join(",", ProjectArr);
            string[] ProjectHeader = dtprojectlist.AsEnumerable().Select(d => d.Field<string>("字段名称")).ToArray();
            string[] Show = GzProjectBDAO.GetField(ProjectA, Department, "允许").AsEnumerable().Select(d => d.Field<string>("列名")).ToArray();
            if (!string.IsNullOrWhiteSpace(ProjectJn))
            {
                dt = WageSum(ProjectA, Staff, Department, Dt1, Dt2, ProjectJn, Show);
                // The month count is used as the divisor and stays 1 if the dates cannot be read.
                int CountA = 1;
                try
                {
                    // Digits 1-4 of each date are read as the year and digits 5-6 as the month,
                    // and the count includes both ends. Example: start year Y month 11 and end
                    // year Y+1 month 2 give 12 + 2 - 11 + 1 = 4.
                    int Year6 = Convert.ToInt32(Dt2.ToString().Substring(0, 4));
                    int Year1 = Convert.ToInt32(Dt1.ToString().Substring(0, 4));
                    int Month6 = Convert.ToInt32(Dt2.ToString().Substring(4, 2));
                    int Month1 = Convert.ToInt32(Dt1.ToString().Substring(4, 2));
                    CountA = (Year6 - Year1) * 12 + Month6 - Month1 + 1;
                }
                catch (Exception ex)
                {
                    Exlog.InsException("GZ_Wage.cs selectWage_ave", ex.Message);
                }
                if (dt.Rows.Count > 0)
                {
                    // The last two rows are the spacer and totals rows from WageSum, so they are
                    // excluded here. Each staff sum becomes a monthly average rounded to 2 places,
                    // and DBNull cells are left as they are.
                    for (int i = 0; i < dt.Rows.Count - 2; i++)
                    {
                        for (int j = 2; j < dt.Columns.Count; j++)
                        {
                            if (Show.Contains(dt.Columns[j].ColumnName) && dt.Rows[i][j] != DBNull.Value)
                            {
                                dt.Rows[i][j] = Math.Round(Convert.ToDecimal(dt.Rows[i][j].ToString(), mg.Cu()) / CountA, 2);
                            }
                        }
                    }
                    // The totals row is relabelled, and its sums are divided by the month count
                    // and by the number of staff rows. Example: a total of 1000 over 4 months and
                    // 2 staff rows gives 1000 / 4 / 2 = 125. The Rows.Count > 2 check requires at
                    // least one staff row, so that divisor is never zero.
                    dt.Rows[dt.Rows.Count - 1][1] = "总平均";
                    for (int j = 2; j < dt.Columns.Count; j++)
                    {
                        if (Show.Contains(dt.Columns[j].ColumnName) && dt.Rows.Count > 2 && dt.Rows[dt.Rows.Count - 1][j] != DBNull.Value)
                        {
                            dt.Rows[dt.Rows.Count - 1][j] = Math.Round(Convert.ToDecimal(dt.Rows[dt.Rows.Count - 1][j].ToString(), mg.Cu()) / CountA / (dt.Rows.Count - 2), 2);
                        }
                    }
                }
                // Renaming comes last because the Show checks above compare SQL column names.
                for (int i = 0; i < ProjectHeader.Length; i++)
                {
                    dt.Columns[i + 2].ColumnName = ProjectHeader[i];
                }
            }
            return dt;
        }
        public DataSetInfo Upload(DataSet Ds,string Department,string ProjectA)
        {
            // Passes the upload to the DAO and keeps the result in the shared dsinfo.
            dsinfo=WageDAO.UpLoad(Ds,Department,ProjectA);
            return dsinfo;
        }
        public DataTable SampleTable(string ProjectA, string Department)
        {
            DataTable dt = new DataTable();
            // The template's headers are display names (字段名称) after a 人员编号 column; with no
            // configured fields, the table has no columns.
            string[] ProjectArr = GzProjectBDAO.GetField(ProjectA, Department, "所有").AsEnumerable().Select(d => d.Field<string>("字段名称")).ToArray();
            if (ProjectArr.Length > 0)
            {
                dt.Columns.Add("人员编号");
                for (int i = 0; i < ProjectArr.Length; i++)
                {
                    dt.Columns.Add(ProjectArr[i]);
                }
                // Each sample value is a multiple of 100 from 0 to 9900, because Next(100) yields
                // 0 to 99.
                Random rd = new Random();
                dsinfo = StaffDAO.GetStaffDepartment(Department);
                // A department with no staff gets ten placeholder rows numbered 1000 to 1009.
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                    {
                        DataRow dr = dt.NewRow();
                        dr[0] = dsinfo.Ds.Tables[0].Rows[i]["人员编号"].ToString();
                        for (int j = 0; j < ProjectArr.Length; j++)
                        {
                            dr[j + 1] = (rd.Next(100) * 100).ToString(mg.Cu());
                        }
                        dt.Rows.Add(dr);
                    }

                }
                else
                {
                    for (int i = 0; i < 10; i++)
                    {
                        DataRow dr = dt.NewRow();
                        dr[0] = "100" + i.ToString(mg.Cu());
                        for (int j = 0; j < ProjectArr.Length; j++)
                        {
                            dr[j + 1] = (rd.Next(100) * 100).ToString(mg.Cu());
                        }
                        dt.Rows.Add(dr);
                    }
                }
            }
            return dt;
        }

        public TransitInfo DelData(string ProjectA, string Date)
        {
            // Dashes are removed before parsing, so the date string becomes one integer, e.g.
            // "12-34" becomes 1234. A remainder that is not an integer makes Convert.ToInt32
            // throw.
            int PostDate = Convert.ToInt32(Date.Replace("-", ""),mg.Cu());
            trinfo = WageDAO.DelData(ProjectDAO.GetTableName(ProjectA), PostDate);
            return trinfo;
        }
        public TransitInfo DelDataId(string ProjectA, string Id)
        {
            // Deletes by record id in the project's table and leaves trinfo unchanged.
            return WageDAO.DelDataId(ProjectDAO.GetTableName(ProjectA), Id);
        }
        public DataSetInfo Upload(DataSet Ds,string Department,string ProjectA,string SQL)
        {
            // Same as the other Upload, with an extra SQL string passed to the DAO.
            dsinfo=WageDAO.UpLoad(Ds,Department,ProjectA,SQL);
            return dsinfo;
        }
        public TransitInfo DelDataDate(string ProjectA, string Date)
        {
            // Parsed the same way as in DelData, but passed to a different DAO method.
            int PostDate = Convert.ToInt32(Date.Replace("-",""),mg.Cu());
            trinfo = WageDAO.DelDataDate(ProjectDAO.GetTableName(ProjectA), PostDate);
            return trinfo;
        }
        public TransitInfo DelDataDate(string ProjectA, string Date1,string Date2)
        {
            int PostDate1 = Convert.ToInt32(Date1.Replace("-", ""), mg.Cu());
            int PostDate2= Convert.ToInt32(Date2.Replace("-", ""), mg.Cu());
            // The bounds are swapped when given in reverse order, so the DAO always receives the
            // lower value first: 300 and 100 are passed as 100 and 300.
            if (PostDate1>PostDate2)
            {
                int it=PostDate1;
                PostDate1 = PostDate2;
                PostDate2 = it;
            }
            trinfo = WageDAO.DelDataDate(ProjectDAO.GetTableName(ProjectA), PostDate1,PostDate2);
            return trinfo;
        }
    }
}
