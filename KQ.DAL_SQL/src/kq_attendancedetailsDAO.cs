/*
 * Reads and writes attendance records in the kq_attendancedetails table, opening a new SQL
 * connection per call from the decrypted "lsstring" connection string. The search methods share
 * one filter: a staff value matched exactly against staffid or as a substring of staffname, an
 * optional department, and a time range. A count call and a paged fetch with the same arguments
 * let a caller work out page totals and then load one page. Two import methods copy rows from a
 * DataSet or DataTable into the table. Errors are written to the exception log and reported
 * through strException on the returned object rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;

using System.Configuration;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;



namespace KQ.DAL_SQL
{
    public class kq_attendancedetailsDAO
    {
        /// <summary>
        /// Each public method assigns a fresh object to this field (or to trinfo) at its start and
        /// returns it, so results don't carry over between calls; insAttendancedetails_stafflog
        /// also reuses dsinfo to hold each staff lookup.
        /// </summary>
        private datasetinfo dsinfo = new datasetinfo();
        private transitinfo trinfo = new transitinfo();

        private ls_departmentDAO departmentDAO = new ls_departmentDAO();
        private ls_exception exlog = new ls_exception();
        private ls_staffDAO staffDAO = new ls_staffDAO();
        private ls_configstring configstringDAO = new ls_configstring();
        /// <summary>
        /// Counts the rows matching the same filter as the paged selectAttendancedetails, so both
        /// must get identical staff, department and dates for the count to match the pages. On a
        /// failure the returned object has strException set and rowscount is not assigned.
        /// </summary>
        public transitinfo selectconn(string strStaff, string strDepartment, DateTime dtDateStar, DateTime dtDateEnd)
        {
            trinfo = new transitinfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cm = cn.CreateCommand();
                string strsql = "";
                // The sentinel "所有" drops the department condition, and then no @department
                // parameter is added. An empty staff value makes LIKE '%' + '' + '%' match every
                // non-null staffname, so "" acts as no staff filter. Both date bounds are
                // inclusive.
                if (strDepartment == "所有")
                {
                    strsql = "((([staffid]=@staff) OR ([staffname] LIKE '%' + @staff + '%')) AND [attendancedetails]>=@datestar AND [attendancedetails]<=@dateend)";
                }
                else
                {
                    strsql = "((([staffid]=@staff) OR ([staffname] LIKE '%' + @staff + '%'))AND [department]=@department AND [attendancedetails]>=@datestar AND [attendancedetails]<=@dateend)";
                    cm.Parameters.AddWithValue("@department", strDepartment ?? "");
                }
                cm.Parameters.AddWithValue("@staff", strStaff ?? "");
                cm.Parameters.AddWithValue("@datestar", dtDateStar);
                cm.Parameters.AddWithValue("@dateend", dtDateEnd);
                cm.CommandText = "select count(*) from kq_attendancedetails where " + strsql + "  ";
                cm.CommandType = CommandType.Text;
                try
                {
                    if (cn.State == ConnectionState.Closed) cn.Open();
                    trinfo.rowscount = Convert.ToInt32(cm.ExecuteScalar());
                }
                catch (Exception er)
                {
                    exlog.insexception("kq_attendancedetailsDAO.cs selectconn", er.Message);
                    trinfo.strException = "查询数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Returns one page, newest id first. nStar is the number of rows to skip, not a page
        /// number: the inner TOP nStar query picks the first nStar matching ids in descending
        /// order, and the outer TOP Record_Per_Page query takes the rows after them. Example: nStar
        /// 20 and Record_Per_Page 10 skip the 20 highest matching ids and return matches 21 to 30.
        /// With nStar 0 the inner set is empty, so the first page comes back.
        /// </summary>
        public datasetinfo selectAttendancedetails(int nStar, int Record_Per_Page, string strStaff, string strDepartment, DateTime dtDateStar, DateTime dtDateEnd)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                try
                {
                    string strsql = "";
                    if (strDepartment == "所有")
                    {
                        strsql = "((([staffid]=@staff) OR ([staffname] LIKE '%' + @staff + '%')) AND [attendancedetails]>=@datestar AND [attendancedetails]<=@dateend)";
                    }
                    else
                    {
                        strsql = "((([staffid]=@staff) OR ([staffname] LIKE '%' + @staff + '%'))AND [department]=@department AND [attendancedetails]>=@datestar AND [attendancedetails]<=@dateend)";
                    }
                    // The filter text appears twice, in the outer query and in the subquery, and
                    // both copies read the same parameters, so each parameter is added only once
                    // below. Only the two integers are concatenated into the SQL.
                    string cmdStr = "select TOP " + Record_Per_Page + " * from kq_attendancedetails  where " + strsql  + "  AND ( [id] not in (select TOP " + nStar + " [id] from kq_attendancedetails where " + strsql + " Order by [id] desc)) order by [id] desc";
                    SqlDataAdapter da = new SqlDataAdapter(cmdStr, cn);
                    da.SelectCommand.Parameters.AddWithValue("@staff", strStaff ?? "");
                    if (strDepartment != "所有")
                    {
                        da.SelectCommand.Parameters.AddWithValue("@department", strDepartment ?? "");
                    }
                    da.SelectCommand.Parameters.AddWithValue("@datestar", dtDateStar);
                    da.SelectCommand.Parameters.AddWithValue("@dateend", dtDateEnd);
                    DataSet ds = new DataSet();
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception er)
                {
                    exlog.insexception("kq_attendancedetailsDAO.cs selectAttendancedetails", er.Message);
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// Deletes the record with the given id; rowsnum is 0 when no row has that id.
        /// </summary>
        public transitinfo delData(int nid)
        {
            trinfo = new transitinfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cm = cn.CreateCommand();
                cm.CommandType = CommandType.Text;
                cm.CommandText = "DELETE kq_attendancedetails where [id]=@id ";
                cm.Parameters.AddWithValue("@id", nid);
                try
                {
                    if (cn.State == ConnectionState.Closed) cn.Open();
                    trinfo.rowsnum = cm.ExecuteNonQuery();
                }
                catch (Exception er)
                {
                    exlog.insexception("kq_attendancedetailsDAO.cs delData", er.Message);
                    trinfo.strException = "删除记录异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Returns every matching record, newest id first, with the same filter rules as selectconn
        /// and no paging.
        /// </summary>
        public datasetinfo selectAttendancedetails(string strStaff, string strDepartment, DateTime dtDateStar, DateTime dtDateEnd)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                string strsql = "";
                if (strDepartment == "所有")
                {
                    strsql = "((([staffid]=@staff) OR ([staffname] LIKE '%' + @staff + '%')) AND [attendancedetails]>=@datestar AND [attendancedetails]<=@dateend)";
                }
                else
                {
                    strsql = "((([staffid]=@staff) OR ([staffname] LIKE '%' + @staff + '%'))AND [department]=@department AND [attendancedetails]>=@datestar AND [attendancedetails]<=@dateend)";
                }

                string cmdStr = "select * from kq_attendancedetails where " + strsql + " order by [id] desc";
                SqlDataAdapter da = new SqlDataAdapter(cmdStr, cn);
                da.SelectCommand.Parameters.AddWithValue("@staff", strStaff ?? "");
                if (strDepartment != "所有")
                {
                    da.SelectCommand.Parameters.AddWithValue("@department", strDepartment ?? "");
                }
                da.SelectCommand.Parameters.AddWithValue("@datestar", dtDateStar);
                da.SelectCommand.Parameters.AddWithValue("@dateend", dtDateEnd);
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    // The id column is removed after filling, so the returned table holds only the
                    // data columns; a caller that needs ids must use the paged overload.
                    ds.Tables[0].Columns.Remove("id");
                    dsinfo.ds = ds;
                }
                catch (Exception er)
                {
                    exlog.insexception("kq_attendancedetailsDAO.cs selectAttendancedetails", er.Message);
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// Inserts each row of the first table, reading the columns 人员编号, 姓名, 部门, 备注 and 考勤记录, and
        /// removes each row from the DataSet once it is written. On any failure the loop stops and
        /// the error is logged, with no strException set. The returned DataSet then holds only the
        /// rows not yet inserted, the failing one first, and dsrowscount holds how many were
        /// inserted. Example: with five rows and an unparseable date in the third, dsrowscount is 2
        /// and three rows are left.
        /// </summary>
        public datasetinfo insAttendancedetails(DataSet ds)
        {
            dsinfo = new datasetinfo();
            int nRest = 0;
            string strStaffid = "";
            string strStaffname = "";
            string strDepartment = "";
            DateTime strAttendancedetails;
            string strRemarks = "";
            using (SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                try
                {
                    if (cn.State == ConnectionState.Closed) cn.Open();
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        strStaffid = ds.Tables[0].Rows[i]["人员编号"].ToString();
                        strStaffname = ds.Tables[0].Rows[i]["姓名"].ToString();
                        strDepartment = ds.Tables[0].Rows[i]["部门"].ToString();
                        strRemarks = ds.Tables[0].Rows[i]["备注"].ToString();
                        // The cell is turned into text and parsed with the current culture's date
                        // format; an empty or unparseable value throws and ends the import at this
                        // row.
                        strAttendancedetails = Convert.ToDateTime(ds.Tables[0].Rows[i]["考勤记录"].ToString());
                        SqlCommand cm = cn.CreateCommand();
                        cm.CommandText = "insert into kq_attendancedetails (staffid,staffname,department,attendancedetails,remarks) values(@staffid,@staffname,@department,@attendancedetails,@remarks)";
                        cm.Parameters.AddWithValue("@staffid", strStaffid);
                        cm.Parameters.AddWithValue("@staffname", strStaffname);
                        cm.Parameters.AddWithValue("@department", strDepartment);
                        cm.Parameters.AddWithValue("@attendancedetails", strAttendancedetails);
                        cm.Parameters.AddWithValue("@remarks", strRemarks);
                        // Each insert commits on its own, so rows written before a failure stay in
                        // the table.
                        cm.ExecuteNonQuery();
                        nRest++;
                        // RemoveAt takes the row out of Rows whatever its state, and Rows.Count
                        // drops by one. Stepping i back keeps the next row at index i.
                        ds.Tables[0].Rows.RemoveAt(i);
                        i --;
                    }
                }
                catch (Exception er)
                {
                    exlog.insexception("kq_attendancedetailsDAO.cs insAttendancedetails", er.Message);
                }
            }
            dsinfo.ds = ds;
            dsinfo.dsrowscount = nRest;
            return dsinfo;
        }


        /// <summary>
        /// Imports login records as attendance entries. Each row's staff number is looked up with
        /// staffDAO.select_login. A row is inserted only when exactly one staff record comes back,
        /// taking the department from that record rather than from the input, the time from the
        /// 登录时间 column, and an empty remark. Rows with no match or with several matches are skipped
        /// without any report.
        /// </summary>
        public transitinfo insAttendancedetails_stafflog(DataTable dt)
        {
            trinfo = new transitinfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                try //循环添加到数据库
                {
                    if (cn.State == ConnectionState.Closed) cn.Open();
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        dsinfo = staffDAO.select_login(dt.Rows[i]["人员编号"].ToString());
                        // A lookup error ends the whole import at this row; rows already inserted
                        // stay in the table.
                        if (dsinfo.strException != null)
                        {
                            trinfo.strException = dsinfo.strException;
                            return trinfo;
                        }
                        if (dsinfo.ds.Tables[0].Rows.Count == 1)
                        {
                            SqlCommand cm = cn.CreateCommand();
                            cm.CommandText = "insert into kq_attendancedetails (staffid,staffname,department,attendancedetails,remarks)  values(@staffid,@staffname,@department,@attendancedetails,@remarks)";
                            cm.Parameters.AddWithValue("@staffid", dt.Rows[i]["人员编号"].ToString());
                            cm.Parameters.AddWithValue("@staffname", dt.Rows[i]["姓名"].ToString());
                            cm.Parameters.AddWithValue("@department", dsinfo.ds.Tables[0].Rows[0]["部门"].ToString());
                            cm.Parameters.AddWithValue("@attendancedetails", Convert.ToDateTime(dt.Rows[i]["登录时间"].ToString()));
                            cm.Parameters.AddWithValue("@remarks", "");
                            cm.ExecuteNonQuery();
                        }
                    }
                }
                catch (Exception er)
                {
                    trinfo.strException = "导入登录日志异常。";
                    exlog.insexception("kq_attendancedetailsDAO.cs insAttendancedetails_stafflog", er.Message);
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Fetches one staff member's records by exact staffid, oldest id first. Unlike the other
        /// searches the end bound is exclusive, so passing midnight of one day and midnight of the
        /// next covers exactly that day without reaching into the following one.
        /// </summary>
        public datasetinfo selectAttendancedetails(string strZhengjian, DateTime dtDateStar, DateTime dtDateEnd)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                string strsql = "([staffid]=@staffid AND [attendancedetails]>=@datestar AND [attendancedetails]<@dateend)";
                string cmdStr = "select * from kq_attendancedetails where " + strsql + " order by [id] ";
                SqlDataAdapter da = new SqlDataAdapter(cmdStr, cn);
                da.SelectCommand.Parameters.AddWithValue("@staffid", strZhengjian ?? "");
                da.SelectCommand.Parameters.AddWithValue("@datestar", dtDateStar);
                da.SelectCommand.Parameters.AddWithValue("@dateend", dtDateEnd);
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception er)
                {
                    exlog.insexception("kq_attendancedetailsDAO.cs selectAttendancedetails", er.Message);
                    dsinfo.strException = "查询明细异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// Counts records with this exact staffid and time, so a rowscount above 0 means the entry
        /// already exists. The time arrives as a string and is left to the server to compare with
        /// the column, so it must be in a format the server can read.
        /// </summary>
        public transitinfo selectAttendancedetails(string strStaffid, string strAttendancedetails)
        {
            trinfo = new transitinfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cm = cn.CreateCommand();
                cm.CommandText = "select count(*) from kq_attendancedetails where ([staffid]=@staffid) AND ([attendancedetails]=@attendancedetails)  ";
                cm.Parameters.AddWithValue("@staffid", strStaffid ?? "");
                cm.Parameters.AddWithValue("@attendancedetails", strAttendancedetails ?? "");
                cm.CommandType = CommandType.Text;
                try
                {
                    if (cn.State == ConnectionState.Closed) cn.Open();
                    trinfo.rowscount = Convert.ToInt32(cm.ExecuteScalar());
                }
                catch (Exception er)
                {
                    exlog.insexception("kq_attendancedetailsDAO.cs selectAttendancedetails", er.Message);
                    trinfo.strException = "查询记录异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
    }
}
