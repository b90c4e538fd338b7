/*
 * Reads, counts, imports and deletes wage records in SQL Server tables whose names the caller
 * passes in. Each row is keyed by 序号 and carries 人员编号, 姓名, 所属机构, an integer 日期 and per-project
 * wage columns. Every method opens its own connection from the decrypted connection string and
 * runs one command. On failure it logs through Exlog and returns an empty value, or a wrapper
 * whose StrException is set. The two UpLoad methods map display field names to stored column names
 * through ProjectBDAO.GetField, encrypt wage values with a key fetched once per call, and remove
 * each imported row from the caller's DataSet. The neighbouring-record and latest-record lookups
 * order by 日期 and break ties on 序号.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using GARTATRO.DAL_SQL;

using GARTATRO.Model;

namespace GZ.DAL_SQL
{
    /// <summary>
    /// No connection is kept between calls. The only per-instance state that changes is dsinfo and
    /// trinfo. Each method that returns one of them first assigns a new object to the field, so a
    /// wrapper already handed back is not modified by later calls.
    /// </summary>
    public class GzWwageDAO
    {
        /// <summary>
        /// Applies the same staff, department and date filters as the paged SelectWage, so the
        /// result can size its pages. Staff matches an exact 人员编号 or any 姓名 containing it. 日期 is
        /// inclusive at both ends. 所属机构 is filtered unless Department is "所有". Returns 0 when the
        /// query fails.
        /// </summary>
        public int Rows(string Staff, string Department, int DateStar, int DateEnd, string TableName)
        {
            string medpartment = string.Empty;
            // The ordinal comparison means only the exact string "所有" turns the department filter
            // off. Any other value, including an empty string, adds an equality condition on 所属机构.
            if (!string.Equals(Department, "所有", StringComparison.Ordinal))
            {
                medpartment = " AND [所属机构]=@department ";
            }
            int introws = 0;
            using (SqlConnection Conn = new SqlConnection(ConfigStringDAO.DecryptLsString()))
            {
                SqlCommand cmd = Conn.CreateCommand();
                // With an empty Staff the LIKE pattern becomes "%%". That matches every non-null
                // 姓名, so the count then covers all staff in the date range.
                cmd.CommandText = "select count(*) from " + TableName + " where ([人员编号]=@staffid OR [姓名] LIKE @staff)  " + medpartment + "  AND [日期]>=@star AND [日期]<=@end";

                cmd.Parameters.AddWithValue("@staffid", Staff);
                cmd.Parameters.AddWithValue("@staff", "%" + Staff + "%");
                // This parameter is added whether or not the filter is on; when the filter is off,
                // the command text simply never refers to it.
                cmd.Parameters.AddWithValue("@department", Department);
                cmd.Parameters.AddWithValue("@star", DateStar);
                cmd.Parameters.AddWithValue("@end", DateEnd);
                cmd.CommandType = CommandType.Text;
                try
                {
                    if (Conn.State == ConnectionState.Closed)
                        Conn.Open();
                    // If this throws, introws stays 0. Callers can then tell a failure from an
                    // empty result only through the exception log.
                    introws = Convert.ToInt32(cmd.ExecuteScalar(), mg.Cu());
                }
                catch (Exception err)
                {
                    Exlog.InsException("GzWwageDAO.cs SelectConn", err.Message);
                }
            }
            return introws;
        }
        /// <summary>
        /// 查询工资表指定序号工资数据
        /// </summary>
        /// <param name="Id">表中序号字段值。</param>
        /// <param name="TableName">表格名称。</param>
        /// <param name="Lieming">字段名（使用【】）。</param>
        /// <returns>SELECT 指定 工资数据。</returns>
        public DataTable SelectWageIdA(string Id, string TableName, string Lieming)
        {
            // When Fill fails, this empty table with no columns is returned as-is. Check Columns
            // or Rows before reading fields from it.
            DataTable dt = new DataTable();
            using (SqlConnection Conn = new SqlConnection(ConfigStringDAO.DecryptLsString()))
            {
                SqlCommand cmd = Conn.CreateCommand();
                // Lieming is spliced into the select list unchanged. It must already be a
                // comma-separated list of bracketed column names, such as "[列A],[列B]", and it
                // follows the five fixed columns.
                cmd.CommandText = "select [序号],[人员编号],[姓名],[所属机构],[日期], " + Lieming + " from " + TableName +
                    " where [序号]=@id";
                cmd.Parameters.AddWithValue("@id", Id);
                SqlDataAdapter sda = new SqlDataAdapter();
                sda.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    // Fill opens and closes the connection itself, which is why this method never
                    // calls Open.
                    sda.Fill(ds);
                    dt = ds.Tables[0];
                }
                catch (Exception err)
                {
                    Exlog.InsException("GzWwageDAO.cs SelectWageIdA", err.Message);
                }
            }

            return dt;
        }

        /// <summary>
        /// 查询员工所属机构
        /// </summary>
        /// <param name="TableName">工资表名称。</param>
        /// <param name="Id">表格序号。</param>
        /// <returns>员工所属机构。</returns>
        public string GetDepartment(string TableName, string Id)
        {
            string department = string.Empty;
            using (SqlConnection Conn = new SqlConnection(ConfigStringDAO.DecryptLsString()))
            {

                SqlCommand cmd = Conn.CreateCommand();
                cmd.CommandText = "select [所属机构] from " + TableName + " where [序号]=@id";
                cmd.Parameters.AddWithValue("@id", Id);
                // Open sits outside the try, so a connection failure propagates to the caller
                // instead of being logged.
                if (Conn.State == ConnectionState.Closed)
                    Conn.Open();
                try
                {
                    // ExecuteScalar gives null when no row has this 序号, which leaves department
                    // empty. A NULL 所属机构 arrives as DBNull, whose ToString is also an empty
                    // string.
                    object obj = cmd.ExecuteScalar();
                    if (obj != null)
                        department = obj.ToString();
                }
                catch (Exception err)
                {
                    Exlog.InsException("GzWageDAO.cs GetDepartment", err.Message);
                }


            }
            return department;
        }
        /// <summary>
        /// 查询员工所属机构（最新记录）
        /// </summary>
        /// <param name="TableName">工资表名称。</param>
        /// <param name="StaffId">员工ID。</param>
        /// <returns>员工所属机构。</returns>
        public string GetDepartmentS(string TableName, string StaffId)
        {
            string department = string.Empty;
            using (SqlConnection Conn = new SqlConnection(ConfigStringDAO.DecryptLsString()))
            {

                SqlCommand cmd = Conn.CreateCommand();
                // Picks the newest record: the highest 日期, then the highest 序号 among rows sharing
                // that 日期. Example: rows (序号 4, 日期 5) and (序号 7, 日期 5) give the 所属机构 of 序号 7.
                cmd.CommandText = "select TOP 1 [所属机构] from " + TableName + " where [人员编号]=@staff order by [日期] desc ,[序号] desc";
                cmd.Parameters.AddWithValue("@staff", StaffId);
                if (Conn.State == ConnectionState.Closed)
                    Conn.Open();
                try
                {
                    object obj = cmd.ExecuteScalar();
                    if (obj != null)
                        department = obj.ToString();
                }
                catch (Exception err)
                {
                    Exlog.InsException("GzWageDAO.cs GetDepartmentS", err.Message);
                }


            }
            return department;
        }
        /// <summary>
        /// Returns each distinct 所属机构 the staff member had within the inclusive 日期 range Dt1..Dt2.
        /// The order of the entries is left to the database.
        /// </summary>
        public string[] GetDepartmentArr(string TableName, string StaffId, int Dt1, int Dt2)
        {
            string[] arr = null;
            using (SqlConnection Conn = new SqlConnection(ConfigStringDAO.DecryptLsString()))
            {
                SqlCommand cmd = Conn.CreateCommand();
                cmd.CommandText = "select distinct  [所属机构] from " + TableName + " where [人员编号]=@staff AND [日期]>=@star AND [日期]<=@end";
                cmd.Parameters.AddWithValue("@staff", StaffId);
                cmd.Parameters.AddWithValue("@star", Dt1);
                cmd.Parameters.AddWithValue("@end", Dt2);
                SqlDataAdapter sda = new SqlDataAdapter();
                sda.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    sda.Fill(ds);
                    // Field<string> yields null for a NULL 所属机构, so the array can contain a null
                    // entry.
                    arr = ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("所属机构")).ToArray();
                }
                catch (Exception err)
                {
                    Exlog.InsException("GzWageDAO.cs GetDepartmentS", err.Message);
                }
            }
            // Turns "no match" and "query failed" alike into an empty array, so callers can always
            // enumerate the result.
            if (arr is null)
                arr = new string[] { };
            return arr;
        }
        /// <summary>
        /// 统计工资报表的行数
        /// </summary>
        /// <param name="TableName">表格名称。</param>
        /// <param name="Staff">人员编号。</param>
        /// <returns></returns>
        public int Rows(string TableName, string Staff)
        {
            int Rows = 0;
            using (SqlConnection Conn = new SqlConnection(ConfigStringDAO.DecryptLsString()))
            {
                SqlCommand cmd = Conn.CreateCommand();
                cmd.CommandText = "select COUNT(*)  from " + TableName + " where [人员编号]=@staff";
                cmd.Parameters.AddWithValue("@staff", Staff);
                try
                {
                    if (Conn.State == ConnectionState.Closed)
                        Conn.Open();
                    object obj = cmd.ExecuteScalar();
                    if (obj != null)
                    { Rows = Convert.ToInt16(obj, mg.Cu()); }
                }
                catch (Exception err)
                {
                    Exlog.InsException("GzWwageDAO.cs Rows", err.Message);
                    // This returns the same value Rows already holds; the explicit return just
                    // leaves right after logging.
                    return 0;
                }
            }
            return Rows;
        }
        /// <summary>
        /// 查询上月工资表记录
        /// </summary>
        /// <param name="TableName">表格名称。</param>
        /// <param name="Staff">人员编号。</param>
        /// <returns></returns>
        public DataTable SelectWage(string TableName, string Staff, string Lieming)
        {
            DataTable dt = new DataTable();
            using (SqlConnection Conn = new SqlConnection(ConfigStringDAO.DecryptLsString()))
            {



                SqlCommand cmd = Conn.CreateCommand();
                cmd.CommandText = "select TOP 1 [序号],[人员编号],[姓名],[所属机构],[日期], " + Lieming + " from " + TableName +
                    " where [人员编号]=@staff order by [日期] desc ,[序号] desc";
                cmd.Parameters.AddWithValue("@staff", Staff);
                SqlDataAdapter sda = new SqlDataAdapter();
                sda.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {

                    sda.Fill(ds);
                    dt = ds.Tables[0];
                }
                catch (Exception err)
                {
                    Exlog.InsException("GzWwageDAO.cs SelectWage", err.Message);
                }


            }
            return dt;
        }
        /// <summary>
        /// Finds the 序号 of the record before Id for this staff member. Among rows with a smaller 序号
        /// it takes the latest 日期, then the highest 序号. Example: Id 10 with candidates (序号 7, 日期 6)
        /// and (序号 9, 日期 4) returns "7", not "9". Returns an empty string when nothing qualifies or
        /// the query fails.
        /// </summary>
        public string GetUpId(string TableName, string Staff, int Id, int Date)
        {
            string upid = string.Empty;
            using (SqlConnection Conn = new SqlConnection(ConfigStringDAO.DecryptLsString()))
            {

                SqlCommand cmd = Conn.CreateCommand();
                cmd.CommandText = "select TOP 1 [序号] from " + TableName + " where [人员编号]=@staff AND [序号]<@id order by [日期] desc ,[序号] desc";
                cmd.Parameters.AddWithValue("@id", Id);
                cmd.Parameters.AddWithValue("@nDate", Date);
                cmd.Parameters.AddWithValue("@staff", Staff);
                // Open sits outside the try, so a connection failure here reaches the caller
                // unlogged.
                if (Conn.State == ConnectionState.Closed)
                    Conn.Open();
                try
                {
                    object obj = cmd.ExecuteScalar();
                    if (obj != null)
                        upid = obj.ToString();
                }
                catch (Exception err)
                {
                    Exlog.InsException("GzWwageDAO.cs GetUpId", err.Message);
                }


            }
            return upid;
        }
        /// <summary>
        /// Counterpart of GetUpId. Among rows with a 序号 above Id it takes the earliest 日期, then the
        /// lowest 序号. Example: Id 10 with (序号 12, 日期 8) and (序号 15, 日期 3) returns "15". Returns an
        /// empty string when nothing qualifies.
        /// </summary>
        public string GetNextId(string TableName, string Staff, int Id, int Date)
        {
            string nextid = string.Empty;
            using (SqlConnection Conn = new SqlConnection(ConfigStringDAO.DecryptLsString()))
            {

                SqlCommand cmd = Conn.CreateCommand();
                cmd.CommandText = "select TOP 1 [序号]  from " + TableName + " where [人员编号]=@staff AND [序号]>@id order by [日期],[序号]";
                cmd.Parameters.AddWithValue("@id", Id);
                cmd.Parameters.AddWithValue("@nDate", Date);
                cmd.Parameters.AddWithValue("@staff", Staff);

                if (Conn.State == ConnectionState.Closed)
                    Conn.Open();
                try
                {
                    object obj = cmd.ExecuteScalar();
                    if (obj != null)
                        nextid = obj.ToString();

                }
                catch (Exception err)
                {
                    Exlog.InsException("GzWwageDAO.cs GetNextId", err.Message);
                }


            }
            return nextid;
        }
        /// <summary>
        /// 根据上级界面传入的参数查询数据。
        /// </summary>
        /// <param name="Staff">人员编号。</param>
        /// <param name="Dt1">较小日期。</param>
        /// <param name="Dt2">较大日期。</param>
        /// <param name="TableName">数据表名。</param>
        /// <param name="Lieming">【列名1】，【列名2】。</param>
        /// <returns></returns>
        public DataTable SelectWage(string Staff, int Dt1, int Dt2, string TableName, string Lieming)
        {
            DataTable dt = new DataTable();
            using (SqlConnection Conn = new SqlConnection(ConfigStringDAO.DecryptLsString()))
            {

                SqlCommand cmd = Conn.CreateCommand();
                cmd.CommandText = "select [人员编号],[姓名],[所属机构],[日期], " + Lieming + " from " + TableName
                    + " where [人员编号]=@staff AND [日期]>=@star AND [日期]<=@end order by [序号] desc";
                cmd.Parameters.AddWithValue("@staff", Staff);
                cmd.Parameters.AddWithValue("@star", Dt1);
                cmd.Parameters.AddWithValue("@end", Dt2);



                SqlDataAdapter sda = new SqlDataAdapter();
                sda.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    sda.Fill(ds);
                    dt = ds.Tables[0];
                }
                catch (Exception err)
                {
                    Exlog.InsException("GzWwageDAO.cs SelectWage", err.Message);
                }


            }
            return dt;
        }
        /// <summary>
        /// Uses the same staff, department and date filters as the counting Rows overload. It is
        /// not paged, and it sorts by 日期 then 序号 ascending, so the rows read in chronological
        /// order.
        /// </summary>
        public DataTable SelectWage(string Staff, string Department, int Dt1, int Dt2, string TableName, string Lieming)
        {
            string medpartment = string.Empty;
            if (!string.Equals(Department, "所有", StringComparison.Ordinal))
            {
                medpartment = " AND [所属机构]=@department ";
            }
            DataTable dt = new DataTable();
            using (SqlConnection Conn = new SqlConnection(ConfigStringDAO.DecryptLsString()))
            {

                SqlCommand cmd = Conn.CreateCommand();
                cmd.CommandText = "select [人员编号],[姓名],[所属机构],[日期], " + Lieming + " from " + TableName
                    + " where ([人员编号]=@staffid OR [姓名] LIKE @staff) AND [日期]>=@star AND [日期]<=@end " + medpartment + " order by [日期],[序号]";
                cmd.Parameters.AddWithValue("@staffid", Staff);
                cmd.Parameters.AddWithValue("@staff", "%" + Staff + "%");
                cmd.Parameters.AddWithValue("@star", Dt1);
                cmd.Parameters.AddWithValue("@end", Dt2);
                cmd.Parameters.AddWithValue("@department", Department);
                SqlDataAdapter sda = new SqlDataAdapter();
                sda.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    sda.Fill(ds);
                    dt = ds.Tables[0];
                }
                catch (Exception err)
                {
                    Exlog.InsException("GzWwageDAO.cs SelectWage", err.Message);
                }


            }
            return dt;
        }
        /// <summary>
        /// Lists each distinct (人员编号, 姓名) pair matching the same filters, ordered by 人员编号. A person
        /// recorded under two names in the range appears once per name.
        /// </summary>
        public DataTable SelectWageStaff(string Staff, string Department, int Dt1, int Dt2, string TableName)
        {
            DataTable dt = new DataTable();
            string medpartment = string.Empty;
            if (!string.Equals(Department, "所有", StringComparison.Ordinal))
            {
                medpartment = " AND [所属机构]=@department ";
            }
            dsinfo = new DataSetInfo();
            using (SqlConnection Conn = new SqlConnection(ConfigStringDAO.DecryptLsString()))
            {

                SqlCommand cmd = Conn.CreateCommand();
                cmd.CommandText = "select distinct [人员编号],[姓名] from " + TableName
                    + " where ([人员编号]=@staffid OR [姓名] LIKE @staff) AND [日期]>=@star AND [日期]<=@end " + medpartment + " order by [人员编号]";
                cmd.Parameters.AddWithValue("@staffid", Staff);
                cmd.Parameters.AddWithValue("@staff", "%" + Staff + "%");
                cmd.Parameters.AddWithValue("@star", Dt1);
                cmd.Parameters.AddWithValue("@end", Dt2);
                cmd.Parameters.AddWithValue("@department", Department);
                SqlDataAdapter sda = new SqlDataAdapter();
                sda.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    sda.Fill(ds);
                    dt = ds.Tables[0];
                }
                catch (Exception err)
                {
                    Exlog.InsException("GzWwageDAO.cs SelectWageStaff", err.Message);
                }


            }
            return dt;
        }
        /// <summary>
        /// Returns one page of the filtered records, newest 序号 first, inside a DataSetInfo. On
        /// failure Ds is not set and StrException carries a message for display.
        /// </summary>
        public DataSetInfo SelectWage(int PageNum, int PageRows, string Staff, string Department, int Dt1, int Dt2, string TableName, string Lieming)
        {
            string medpartment = string.Empty;
            if (!string.Equals(Department, "所有", StringComparison.Ordinal))
            {
                medpartment = " AND [所属机构]=@department ";
            }
            dsinfo = new DataSetInfo();
            using (SqlConnection Conn = new SqlConnection(ConfigStringDAO.DecryptLsString()))
            {

                try
                {
                    SqlCommand cmd = Conn.CreateCommand();
                    cmd.CommandText = "select [序号],[人员编号],[姓名],[所属机构],[日期]," + Lieming + " from " + TableName
                                      + " where ([人员编号]=@staffid OR [姓名] LIKE @staff) " + medpartment + " AND [日期]>=@star AND [日期]<=@end order by [序号] desc " + LSPCDAO.Paging(PageNum, PageRows);
                    cmd.Parameters.AddWithValue("@staffid", Staff);
                    cmd.Parameters.AddWithValue("@staff", "%" + Staff + "%");
                    cmd.Parameters.AddWithValue("@star", Dt1);
                    cmd.Parameters.AddWithValue("@end", Dt2);
                    cmd.Parameters.AddWithValue("@department", Department);
                    SqlDataAdapter sda = new SqlDataAdapter();
                    sda.SelectCommand = cmd;
                    DataSet ds = new DataSet();
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception err)
                {
                    Exlog.InsException("GzWwageDAO.cs SelectWage", err.Message);
                    dsinfo.StrException = "查询工资异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 通过OleDb将EXcel导入项目工资核算的数据集中存储到数据库，成功后删除该记录（导入工资数据）。
        /// </summary>
        /// <param name="Ds">存储EXcel数据的数据集。</param>
        /// <param name="Department">部门。</param>
        /// <returns>一个数据集：无法导入的数据与导入成功的行数。</returns>
        public DataSetInfo UpLoad(DataSet Ds, string Department, string ProjectA)
        {
            dsinfo = new DataSetInfo();
            int rowsucc = 0;
            using (SqlConnection Conn = new SqlConnection(ConfigStringDAO.DecryptLsString()))
            {
                //项目字段名称
                DataTable dtpf = ProjectBDAO.GetField(ProjectA, Department, "所有");
                // The sheet must have exactly the four fixed columns plus one per configured
                // field. With 6 fields from GetField, 10 columns pass; any other count stops the
                // import before any row is written.
                if (Ds.Tables[0].Columns.Count != dtpf.Rows.Count + 4)
                {
                    dsinfo.StrException = "EXCEL表或系统设置项目有误。";
                    return dsinfo;
                }

                // Built once in sheet column order. The per-row parameters below follow the same
                // column positions, so each name lines up with its value.
                StringBuilder strcolumns = new StringBuilder();

                for (int i = 0; i < Ds.Tables[0].Columns.Count; i++)
                {
                    // Fixed headers keep their own names. Every other header is a display name
                    // that must equal some 字段名称, and it is replaced by that field's stored 列名.
                    switch (Ds.Tables[0].Columns[i].ColumnName)
                    {
                        case "人员编号":
                            strcolumns.Append(",[人员编号]");
                            break;
                        case "姓名":
                            strcolumns.Append(",[姓名]");
                            break;
                        case "所属机构":
                            strcolumns.Append(",[所属机构]");
                            break;
                        case "日期":
                            strcolumns.Append(",[日期]");
                            break;
                        default:
                            //工资列存在与设置的项目不一致的情况
                            bool blnameisture = false;
                            for (int j = 0; j < dtpf.Rows.Count; j++)
                            {
                                if (Ds.Tables[0].Columns[i].ColumnName == dtpf.Rows[j]["字段名称"].ToString())
                                {
                                    strcolumns.Append(",[" + dtpf.Rows[j]["列名"].ToString() + "]");
                                    blnameisture = true;
                                    break;
                                }
                            }
                            // One unknown header aborts the whole import before any insert, so Ds
                            // comes back untouched.
                            if (!blnameisture)
                            {
                                dsinfo.StrException = "读取工资项目异常。";
                                return dsinfo;
                            }
                            break;


                    }
                }
                //加密密码
                byte[] pass = ConfigStringDAO.Decryppassting();
                // After each successful insert the row is removed from the table and i is stepped
                // back, so the next row, now at the same index, is not skipped. Failed rows stay
                // in place.
                for (int i = 0; i < Ds.Tables[0].Rows.Count; i++)
                {



                    StringBuilder strvalues = new StringBuilder();
                    SqlCommand cmd1 = Conn.CreateCommand();


                    for (int j = 0; j < Ds.Tables[0].Columns.Count; j++)
                    {
                        string pname = "@p" + j;
                        strvalues.Append("," + pname);
                        // Only the four ArrColumns values are bound as plain text. Every wage cell
                        // is encrypted with the key read above before binding.
                        if (ArrColumns.Contains(Ds.Tables[0].Columns[j].ColumnName))
                            cmd1.Parameters.AddWithValue(pname, Ds.Tables[0].Rows[i][j].ToString());
                        else
                            cmd1.Parameters.AddWithValue(pname, ConfigStringDAO.EncryDatasting(Ds.Tables[0].Rows[i][j].ToString(), pass));
                    }
                    // TrimStart removes the comma each Append put in front, so ",[人员编号],[姓名]"
                    // becomes "[人员编号],[姓名]". The target table name is looked up from ProjectA for
                    // every row.
                    cmd1.CommandText = "insert into " + ProjectADAO.GetTableName(ProjectA) + " ( " + strcolumns.ToString().TrimStart(',') + ") values(" + strvalues.ToString().TrimStart(',') + ")";
                    try
                    {
                        if (Conn.State == ConnectionState.Closed)
                            Conn.Open();
                        cmd1.ExecuteNonQuery();
                        rowsucc++;
                        //上传成功后删除
                        Ds.Tables[0].Rows[i].Delete();
                        // AcceptChanges after Delete removes the row from Rows outright rather
                        // than leaving it marked Deleted. That is what lets the returned DataSet
                        // hold only the rows that failed.
                        Ds.Tables[0].Rows[i].AcceptChanges();
                        // Example: three rows with the second insert failing. i=0 succeeds and is
                        // removed; i returns to 0, now the old second row, which fails; i=1 is the
                        // old third row, which succeeds and is removed. The result is rowsucc 2
                        // with one row left in Ds.
                        i--;
                    }
                    catch (Exception err)
                    {
                        // A failed row is only logged, and the loop moves on, so a partial import
                        // is a normal outcome.
                        Exlog.InsException("GzWwageDAO.cs UpLoad", err.Message);
                    }
                }

                // DsRowsCount is the number of rows inserted. Ds now holds just the rows that were
                // not inserted, for the caller to show or retry.
                dsinfo.Ds = Ds;
                dsinfo.DsRowsCount = rowsucc;
            }
            return dsinfo;
        }
        /// <summary>
        /// Deletes every record with 日期 up to and including Date. SuccessRows receives the affected
        /// row count. On failure StrException is set and SuccessRows keeps whatever the new
        /// TransitInfo started with.
        /// </summary>
        public TransitInfo DelData(string TableName, int Date)
        {
            trinfo = new TransitInfo();
            using (SqlConnection Conn = new SqlConnection(ConfigStringDAO.DecryptLsString()))
            {
                SqlCommand cmd = Conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "DELETE " + TableName + "  where [日期]<=@nDate ";
                cmd.Parameters.AddWithValue("@nDate", Date);
                try
                {
                    if (Conn.State == ConnectionState.Closed)
                        Conn.Open();
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception err)
                {
                    Exlog.InsException("GzWwageDAO.cs DelData", err.Message);
                    trinfo.StrException = "删除数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 删除指定的记录。
        /// </summary>
        /// <param name="TableName">表格名称。</param>
        /// <param name="Id">工资单序号。</param>
        /// <returns>删除成功的行数。</returns>
        public TransitInfo DelDataId(string TableName, string Id)
        {
            trinfo = new TransitInfo();
            using (SqlConnection Conn = new SqlConnection(ConfigStringDAO.DecryptLsString()))
            {
                SqlCommand cmd = Conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Deletes by 序号. SuccessRows is 0 when Id matches no row, and no error is raised
                // in that case.
                cmd.CommandText = "DELETE " + TableName + "  where [序号]=@id ";
                cmd.Parameters.AddWithValue("@id", Id);
                try
                {
                    if (Conn.State == ConnectionState.Closed)
                        Conn.Open();
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception err)
                {
                    Exlog.InsException("GzWwageDAO.cs DelDataId", err.Message);
                    trinfo.StrException = "删除数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// SQL is a comma-separated header list: 人员编号 plus one display name per configured field.
        /// Three fields need four entries, for example "人员编号,A,B,C". 姓名, 所属机构 and 日期 are not
        /// listed; they are read by name from every row.
        /// </summary>
        public DataSetInfo UpLoad(DataSet Ds, string Department, string ProjectA, string SQL)
        {
            dsinfo = new DataSetInfo();
            int rowsucc = 0;
            string[] strarr = SQL.Split(',');
            using (SqlConnection Conn = new SqlConnection(ConfigStringDAO.DecryptLsString()))
            {
                //项目字段名称
                DataTable dtpf = ProjectBDAO.GetField(ProjectA, Department, "所有");
                // The entry count must be the field count plus one, for 人员编号. Otherwise nothing is
                // inserted.
                if (strarr.Length != dtpf.Rows.Count + 1)
                {
                    dsinfo.StrException = "导入数据项目有误。";
                    return dsinfo;
                }

                StringBuilder strcolumns = new StringBuilder();
                // The four fixed columns always come first, matching the four named parameters
                // that every row binds below.
                strcolumns.Append("[人员编号],[姓名],[所属机构],[日期]");
                for (int i = 0; i < strarr.Length; i++)
                {
                    // 人员编号 is skipped because it is already among the fixed columns; every other
                    // entry is mapped to its stored 列名.
                    if (strarr[i] != "人员编号")
                    {
                        bool blnameisture = false;
                        for (int j = 0; j < dtpf.Rows.Count; j++)
                        {
                            if (strarr[i] == dtpf.Rows[j]["字段名称"].ToString())
                            {
                                strcolumns.Append(",[" + dtpf.Rows[j]["列名"].ToString() + "]");
                                blnameisture = true;
                                break;
                            }
                        }
                        if (!blnameisture)
                        {
                            dsinfo.StrException = "读取工资项目异常。";
                            return dsinfo;
                        }
                    }
                }
                //加密密码
                byte[] pass = ConfigStringDAO.Decryppassting();
                // Same remove-on-success loop as the other UpLoad, with i stepped back after each
                // removal. Rows whose insert fails stay in Ds for the caller.
                for (int i = 0; i < Ds.Tables[0].Rows.Count; i++)
                {



                    StringBuilder strvalues = new StringBuilder();
                    SqlCommand cmd1 = Conn.CreateCommand();

                    strvalues.Append("@staffid,@name,@department,@date");
                    // These reads and the cell reads below run outside the try. If a named column
                    // is missing from Ds, an exception leaves UpLoad instead of being logged per
                    // row.
                    cmd1.Parameters.AddWithValue("@staffid", Ds.Tables[0].Rows[i]["人员编号"].ToString());
                    cmd1.Parameters.AddWithValue("@name", Ds.Tables[0].Rows[i]["姓名"].ToString());
                    cmd1.Parameters.AddWithValue("@department", Ds.Tables[0].Rows[i]["所属机构"].ToString());
                    cmd1.Parameters.AddWithValue("@date", Ds.Tables[0].Rows[i]["日期"].ToString());
                    for (int j = 0; j < strarr.Length; j++)
                    {
                        if (strarr[j] != "人员编号")
                        {
                            // Parameter names reuse the entry's index in strarr, so the index of
                            // 人员编号 is never used. "人员编号,A,B" gives @p1 and @p2. Values still reach
                            // the right columns because strcolumns and strvalues were appended in
                            // the same order.
                            strvalues.Append(",@p" + j);
                            // Cells are looked up by display name, not position, so the sheet's
                            // column order doesn't matter here. Every value is encrypted with the
                            // key read above.
                            cmd1.Parameters.AddWithValue("@p" + j, ConfigStringDAO.EncryDatasting(Ds.Tables[0].Rows[i][strarr[j]].ToString(), pass));
                        }

                    }
                    // No TrimStart is needed because both lists begin with the fixed entries, not
                    // a comma.
                    cmd1.CommandText = "insert into " + ProjectADAO.GetTableName(ProjectA) + " ( " + strcolumns.ToString() + ") values(" + strvalues.ToString() + ")";
                    try
                    {
                        if (Conn.State == ConnectionState.Closed)
                            Conn.Open();
                        cmd1.ExecuteNonQuery();
                        rowsucc++;
                        //上传成功后删除
                        Ds.Tables[0].Rows[i].Delete();
                        Ds.Tables[0].Rows[i].AcceptChanges();
                        i--;
                    }
                    catch (Exception err)
                    {
                        Exlog.InsException("GzWwageDAO.cs UpLoad", err.Message);
                    }
                }

                dsinfo.Ds = Ds;
                dsinfo.DsRowsCount = rowsucc;
            }
            return dsinfo;
        }
        /// <summary>
        /// 删除指定日期的数据。
        /// </summary>
        /// <param name="TableName">表格名称。</param>
        /// <param name="Date">日期，整型。</param>
        /// <returns>成功删除的行数。</returns>
        public TransitInfo DelDataDate(string TableName, int Date)
        {
            trinfo = new TransitInfo();
            using (SqlConnection Conn = new SqlConnection(ConfigStringDAO.DecryptLsString()))
            {
                SqlCommand cmd = Conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Matches a single 日期 exactly, unlike DelData, which removes everything up to
                // Date.
                cmd.CommandText = "DELETE " + TableName + "  where [日期]=@nDate ";
                cmd.Parameters.AddWithValue("@nDate", Date);
                try
                {
                    if (Conn.State == ConnectionState.Closed)
                        Conn.Open();
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception err)
                {
                    Exlog.InsException("GzWwageDAO.cs DelDataDate", err.Message);
                    trinfo.StrException = "删除数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 删除指定日期区间的数据。
        /// </summary>
        /// <param name="TableName">表格名称。</param>
        /// <param name="Date1">日期判断条件较小日期。</param>
        /// <param name="Date2">日期判断条件较大日期。</param>
        /// <returns>成功删除的行数。</returns>
        public TransitInfo DelDataDate(string TableName, int Date1, int Date2)
        {
            trinfo = new TransitInfo();
            using (SqlConnection Conn = new SqlConnection(ConfigStringDAO.DecryptLsString()))
            {
                SqlCommand cmd = Conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Both bounds are inclusive. If Date1 is greater than Date2, no row matches and
                // SuccessRows is 0.
                cmd.CommandText = "DELETE " + TableName + "  where [日期]>=@nDate1 AND [日期]<=@nDate2  ";
                cmd.Parameters.AddWithValue("@nDate1", Date1);
                cmd.Parameters.AddWithValue("@nDate2", Date2);
                try
                {
                    if (Conn.State == ConnectionState.Closed)
                        Conn.Open();
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception err)
                {
                    Exlog.InsException("GzWwageDAO.cs DelDataDate", err.Message);
                    trinfo.StrException = "删除数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Supplies the paging clause appended to the paged query.
        /// </summary>
        readonly LSPublicClassDAO LSPCDAO = new LSPublicClassDAO();
        readonly Mg mg = new Mg();
        /// <summary>
        /// Resolves the insert target table from the project key in both UpLoad methods.
        /// </summary>
        readonly GzProjectDAO ProjectADAO = new GzProjectDAO();
        /// <summary>
        /// Returns the field rows whose 字段名称 and 列名 columns drive header-to-column mapping during
        /// import.
        /// </summary>
        readonly GzProjectBDAO ProjectBDAO = new GzProjectBDAO();
        /// <summary>
        /// Reassigned at the start of each method that returns a DataSetInfo; never read before
        /// that.
        /// </summary>
        DataSetInfo dsinfo = new DataSetInfo();
        TransitInfo trinfo = new TransitInfo();
        readonly LSExceptionDAO Exlog = new LSExceptionDAO();
        readonly LSConfigStringDAO ConfigStringDAO = new LSConfigStringDAO();
        /// <summary>
        /// The four fixed columns. In the first UpLoad exactly these are inserted without
        /// encryption, and the column-count check counts them as the extra four.
        /// </summary>
        readonly string[] ArrColumns = { "人员编号", "姓名", "所属机构", "日期" };
    }
}
