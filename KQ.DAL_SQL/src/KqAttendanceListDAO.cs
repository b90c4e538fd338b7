/*
 * Reads and writes rows of the kq_attendancelist table in SQL Server, and adds, drops and renames
 * that table's columns. The column lists used for reading, summing and uploading are built at run
 * time from the rows that projectB_DAO.Select() returns, one extra column per 字段名称 value, so the
 * queries follow whatever columns that project table lists. Each public method opens its own
 * connection and runs its command (one per input row in Upload). Failures caught around execution
 * are logged through exlog and reported either by a message in StrException or, for the counts, by
 * a return of 0. Results come back in the dsinfo or trinfo fields, which every call replaces.
 */
using System.Collections.Generic;
using System.Data;
using System;
using GARTATRO.DAL_SQL;
using System.Data.SqlClient;
using GARTATRO.Model;
using System.Text;

namespace KQ.DAL_SQL
{
    public class KqAttendanceListDAO
    {
        private readonly CultureProvider mg = new CultureProvider();

        //建立基础数据表数据访问对象
        private readonly KQProjectBDAO projectB_DAO = new KQProjectBDAO();

        /// <summary>
        /// These two result holders are instance fields that each method reassigns at its start and
        /// then returns, so a caller keeps the object from its own call. A later call on the same
        /// instance replaces the field but not an object already returned.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        private TransitInfo trinfo = new TransitInfo();

        //日志
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        //连接
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();

        //加载考勤汇总数据连接
        //返回总数
        public int SelectConn(string strStaff, string strDepartment, int nDateStar, int nDateEnd)
        {
            // Counts rows that match a staff filter, one department and a date window. A row
            // matches the staff filter when its 人员编号 equals strStaff exactly or its 姓名 contains
            // strStaff anywhere, so strStaff "12" counts id "12" and also any name containing
            // "12". Dates compare as integers and the whole span must lie inside the window: with
            // nDateStar 100 and nDateEnd 200, a row spanning 120..180 counts and one spanning
            // 90..150 does not.
            int total = 0;

            // The connection string comes from configstringDAO. The using block disposes the
            // connection on every exit, including the early return in the catch.
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText =
                    "select count(*) from kq_attendancelist where ([人员编号]=@staffid OR [姓名] LIKE @staff) AND [所属机构]=@department AND [起始日期]>=@DateStar AND [终止日期]<=@DateEnd";
                cmd.Parameters.AddWithValue("@staffid", strStaff);
                // The % on both sides turns LIKE into a substring match. Wildcard characters
                // inside strStaff, such as % or _, keep their LIKE meaning.
                cmd.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@department", strDepartment);
                cmd.Parameters.AddWithValue("@DateStar", nDateStar);
                cmd.Parameters.AddWithValue("@DateEnd", nDateEnd);

                cmd.CommandType = CommandType.Text;
                try
                {
                    // A connection created just above is always Closed at this point, so this
                    // check opens it.
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    // ExecuteScalar returns the single COUNT(*) cell, which is converted to int
                    // here.
                    total = Convert.ToInt32(cmd.ExecuteScalar(), mg.Cu());
                }
                catch (Exception er)
                {
                    exlog.InsException("kq_attendancelistDAO.cs selectconn", er.Message);
                    // After logging, a failure is reported as 0, the same value the caller gets
                    // when no rows match.
                    return 0;
                }
            }

            return total;
        }

        //加载考勤汇总数据连接
        public int SelectConn(string strStaff, int nDateStar, int nDateEnd)
        {
            // Same count as the overload above but without the department filter, so rows of every
            // 所属机构 are included.
            int total = 0;

            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText =
                    "select count(*) from kq_attendancelist where ([人员编号]=@staffid OR [姓名] LIKE @staff)  AND [起始日期]>=@DateStar AND [终止日期]<=@DateEnd";
                cmd.Parameters.AddWithValue("@staffid", strStaff);
                cmd.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@DateStar", nDateStar);
                cmd.Parameters.AddWithValue("@DateEnd", nDateEnd);
                cmd.CommandType = CommandType.Text;
                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    total = Convert.ToInt32(cmd.ExecuteScalar(), mg.Cu());
                }
                catch (Exception er)
                {
                    exlog.InsException("kq_attendancelistDAO.cs selectconn", er.Message);
                    return 0;
                }
            }

            return total;
        }

        //加载考勤汇总数据连接(审核状态)
        public int SelectConnA(string strStaff, string strDepartment, int nDateStar, int nDateEnd, string zhaiyao)
        {
            // Adds an exact match on [摘要], so only rows whose summary text equals zhaiyao are
            // counted. Passing '已审核', the value UpdateAtendanceList writes, counts the reviewed
            // rows.
            int total = 0;

            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText =
                    "select count(*) from kq_attendancelist where ([人员编号]=@staffid OR [姓名] LIKE @staff) AND [所属机构]=@department AND [起始日期]>=@DateStar AND [终止日期]<=@DateEnd AND [摘要]=@zhaiyao";
                cmd.Parameters.AddWithValue("@staffid", strStaff);
                cmd.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@department", strDepartment);
                cmd.Parameters.AddWithValue("@DateStar", nDateStar);
                cmd.Parameters.AddWithValue("@DateEnd", nDateEnd);
                cmd.Parameters.AddWithValue("@zhaiyao", zhaiyao);
                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    total = Convert.ToInt32(cmd.ExecuteScalar(), mg.Cu());
                }
                catch (Exception er)
                {
                    exlog.InsException("kq_attendancelistDAO.cs selectconnA", er.Message);
                    return 0;
                }
            }

            return total;
        }

        //加载考勤汇总数据连接(审核状态)
        public int SelectConnA(string strStaff, int nDateStar, int nDateEnd, string zhaiyao)
        {
            // Same summary-filtered count as above, without the department filter.
            int total = 0;

            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText =
                    "select count(*) from kq_attendancelist where ([人员编号]=@staffid OR [姓名] LIKE @staff)  AND [起始日期]>=@DateStar AND [终止日期]<=@DateEnd  AND [摘要]=@zhaiyao";
                cmd.Parameters.AddWithValue("@staffid", strStaff);
                cmd.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@DateStar", nDateStar);
                cmd.Parameters.AddWithValue("@DateEnd", nDateEnd);
                cmd.Parameters.AddWithValue("@zhaiyao", zhaiyao);

                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    total = Convert.ToInt32(cmd.ExecuteScalar(), mg.Cu());
                }
                catch (Exception er)
                {
                    exlog.InsException("kq_attendancelistDAO.cs selectconnA", er.Message);
                    return 0;
                }
            }

            return total;
        }

        //返回记录级数据连接SELECT列的定义字段
        private string Xiangmu()
        {
            // Builds the SELECT column list: seven fixed columns followed by one bracketed column
            // per project row, in the project table's row order. For example, project rows A and B
            // give [序号],[人员编号],[姓名],[所属机构],[起始日期],[终止日期],[摘要],[A],[B]. The project query runs anew
            // on every call.
            string str = "";
            //加载项目
            DataSetInfo dsxiangmu = projectB_DAO.Select();
            // If the project query failed, the empty string is returned instead of a column list.
            if (dsxiangmu.StrException != null) return str;

            var strsb = new StringBuilder();

            strsb.Append("[序号],[人员编号],[姓名],[所属机构],[起始日期],[终止日期],[摘要]");
            for (int i = 0; i < dsxiangmu.Ds.Tables[0].Rows.Count; i++)
            {
                // Doubling ] keeps a name that contains ] inside its brackets: x]y becomes [x]]y].
                strsb.Append(",[" + dsxiangmu.Ds.Tables[0].Rows[i]["字段名称"].ToString().Replace("]", "]]") + "]");
            }

            str = strsb.ToString();
            return str;
        }

        public DataSetInfo SelectAttendance(string strStaff, int nDateStar, int nDateEnd)
        {
            // Returns every matching row, with the fixed and project columns, newest 序号 first and
            // without paging. The staff and date filters work as in SelectConn.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Xiangmu runs its own project query at this point, before this connection is
                // opened.
                cmd.CommandText = "select " + Xiangmu() +
                                  "  from kq_attendancelist where ([人员编号]=@staffid OR [姓名] LIKE @staff) AND [起始日期]>=@DateStar AND [终止日期]<=@DateEnd order by [序号] desc";
                cmd.Parameters.AddWithValue("@staffid", strStaff);
                cmd.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@DateStar", nDateStar);
                cmd.Parameters.AddWithValue("@DateEnd", nDateEnd);

                var smDataAdapter = new SqlDataAdapter
                {
                    SelectCommand = cmd
                };


                DataSet objDataSet = new DataSet();
                try
                {
                    // Fill opens and closes the connection itself, so no explicit Open is needed
                    // here. It puts the rows in Tables[0].
                    smDataAdapter.Fill(objDataSet);
                    // 序号 is dropped after filling, so callers see only the staff, department,
                    // date, summary and project columns.
                    objDataSet.Tables[0].Columns.Remove("序号");
                    dsinfo.Ds = objDataSet;
                }
                catch (Exception er)
                {
                    exlog.InsException("kq_attendancelistDAO.cs selectattendance", er.Message);
                    // On error Ds stays unset and StrException carries the message, so callers
                    // must check StrException before reading Ds.
                    dsinfo.StrException = "查询考勤汇总异常。";
                    return dsinfo;
                }
            }

            return dsinfo;
        }

        public DataSetInfo SelectAttendanceA(string strStaff, string strDepartment, int nDateStar, int nDateEnd)
        {
            // Same unpaged listing as above, with the department filter added. It logs under the
            // same tag as SelectAttendance.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select " + Xiangmu() +
                                  "  from kq_attendancelist where ([人员编号]=@staffid OR [姓名] LIKE @staff) AND [所属机构]=@Department AND [起始日期]>=@DateStar AND [终止日期]<=@DateEnd order by [序号] desc";
                cmd.Parameters.AddWithValue("@staffid", strStaff);
                cmd.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@Department", strDepartment);
                cmd.Parameters.AddWithValue("@DateStar", nDateStar);
                cmd.Parameters.AddWithValue("@DateEnd", nDateEnd);

                var smDataAdapter = new SqlDataAdapter
                {
                    SelectCommand = cmd
                };


                DataSet objDataSet = new DataSet();
                try
                {
                    smDataAdapter.Fill(objDataSet);
                    objDataSet.Tables[0].Columns.Remove("序号");
                    dsinfo.Ds = objDataSet;
                }
                catch (Exception er)
                {
                    exlog.InsException("kq_attendancelistDAO.cs selectattendance", er.Message);
                    dsinfo.StrException = "查询考勤汇总异常。";
                    return dsinfo;
                }
            }

            return dsinfo;
        }

        //加载考勤汇总数据
        public DataSetInfo SelectAttendance(int nStar, int Record_Per_Page, string strStaff, string strDepartment,
            int nDateStar, int nDateEnd)
        {
            // Returns one page: the TOP Record_Per_Page matching rows whose 序号 is not among the
            // first nStar matching rows, both ordered by 序号 descending. With nStar 20 and
            // Record_Per_Page 10, this gives matching rows 21 to 30 counted from the newest. With
            // nStar 0, TOP 0 excludes nothing and the first 10 rows come back.
            dsinfo = new DataSetInfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // The page size and offset are written into the SQL text as integer literals. The
                // subquery repeats the outer filters with the same parameters, so both count over
                // the same row set.
                cmd.CommandText = "select TOP " + Record_Per_Page.ToString() + Xiangmu() +
                                  "  from kq_attendancelist where ([人员编号]=@staffid OR [姓名] LIKE @staff) AND [所属机构]=@Department AND [起始日期]>=@DateStar AND [终止日期]<=@DateEnd AND " +
                                  "( [序号] not in (select TOP " + nStar.ToString() +
                                  " [序号] from kq_attendancelist where ([人员编号]=@staffid OR [姓名] LIKE @staff)AND [所属机构]=@Department AND [起始日期]>=@DateStar AND [终止日期]<=@DateEnd Order by [序号] desc)) order by [序号] desc";

                cmd.Parameters.AddWithValue("@staffid", strStaff);
                cmd.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@DateStar", nDateStar);
                cmd.Parameters.AddWithValue("@DateEnd", nDateEnd);
                cmd.Parameters.AddWithValue("@Department", strDepartment);

                var smDataAdapter = new SqlDataAdapter
                {
                    SelectCommand = cmd
                };


                DataSet objDataSet = new DataSet();
                try
                {
                    smDataAdapter.Fill(objDataSet);
                    // Unlike the unpaged listings, this result keeps 序号, so callers can pass it to
                    // DelId or UpdateAtendanceList.
                    dsinfo.Ds = objDataSet;
                }
                catch (Exception er)
                {
                    exlog.InsException("kq_attendancelistDAO.cs selectattendance", er.Message);
                    dsinfo.StrException = "查询考勤数据异常。";
                    return dsinfo;
                }
            }

            return dsinfo;
        }

        //加载考勤汇总数据
        public DataSetInfo SelectAttendance(int nStar, int Record_Per_Page, string strStaff, int nDateStar,
            int nDateEnd)
        {
            // Same paging as the overload above, without the department filter.
            dsinfo = new DataSetInfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select TOP " + Record_Per_Page.ToString() + Xiangmu() +
                                  "  from kq_attendancelist where ([人员编号]=@staffid OR [姓名] LIKE @staff) AND [起始日期]>=@DateStar AND [终止日期]<=@DateEnd AND " +
                                  "( [序号] not in (select TOP " + nStar.ToString() +
                                  " [序号] from kq_attendancelist where ([人员编号]=@staffid OR [姓名] LIKE @staff) AND [起始日期]>=@DateStar AND [终止日期]<=@DateEnd Order by [序号] desc)) order by [序号] desc";


                cmd.Parameters.AddWithValue("@staffid", strStaff);
                cmd.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@DateStar", nDateStar);
                cmd.Parameters.AddWithValue("@DateEnd", nDateEnd);

                var smDataAdapter = new SqlDataAdapter
                {
                    SelectCommand = cmd
                };


                DataSet objDataSet = new DataSet();
                try
                {
                    smDataAdapter.Fill(objDataSet);
                    dsinfo.Ds = objDataSet;
                }
                catch (Exception er)
                {
                    exlog.InsException("kq_attendancelistDAO.cs selectattendance", er.Message);
                    dsinfo.StrException = "查询考勤数据异常。";
                    return dsinfo;
                }
            }

            return dsinfo;
        }


        //加载考勤汇总数据(审核状态)
        public DataSetInfo SelectAttendance(int nStar, int Record_Per_Page, string strStaff, string strDepartment,
            int nDateStar, int nDateEnd, string zhaiyao)
        {
            // This paged query selects *, so every table column comes back, not only those listed
            // by the project table. Both the outer query and the subquery also require
            // [摘要]=@zhaiyao, so the offset nStar counts only rows with that summary.
            dsinfo = new DataSetInfo();

            //查询数据
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select TOP " + Record_Per_Page.ToString() +
                                  " * from kq_attendancelist where ([人员编号]=@staffid OR [姓名] LIKE @staff) AND [所属机构]= @Department AND [起始日期]>=@DateStar AND [终止日期]<=@DateEnd AND [摘要]=@zhaiyao " +
                                  " AND ( [序号] not in (select TOP " + nStar.ToString() +
                                  " [序号] from kq_attendancelist where ([人员编号]=@staffid OR [姓名] LIKE @staff) AND [所属机构]=@Department AND [起始日期]>=@DateStar AND [终止日期]<=@DateEnd AND [摘要]=@zhaiyao " +
                                  " Order by [序号] desc)) order by [序号] desc";

                cmd.Parameters.AddWithValue("@staffid", strStaff);
                cmd.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@DateStar", nDateStar);
                cmd.Parameters.AddWithValue("@DateEnd", nDateEnd);
                cmd.Parameters.AddWithValue("@Department", strDepartment);
                cmd.Parameters.AddWithValue("@zhaiyao", zhaiyao);

                var smDataAdapter = new SqlDataAdapter
                {
                    SelectCommand = cmd
                };


                DataSet objDataSet = new DataSet();
                try
                {
                    smDataAdapter.Fill(objDataSet);
                    dsinfo.Ds = objDataSet;
                }
                catch (Exception er)
                {
                    exlog.InsException("kq_attendancelistDAO.cs selectattendance", er.Message);
                    dsinfo.StrException = "查询考勤数据异常。";
                    return dsinfo;
                }
            }

            return dsinfo;
        }

        //加载考勤汇总数据(审核状态)
        public DataSetInfo SelectAttendance(int nStar, int Record_Per_Page, string strStaff, int nDateStar,
            int nDateEnd, string zhaiyao)
        {
            // Same summary-filtered paging as above, without the department filter.
            dsinfo = new DataSetInfo();

            //查询数据
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select TOP " + Record_Per_Page.ToString() +
                                  " * from kq_attendancelist where ([人员编号]=@staffid OR [姓名] LIKE @staff) AND [起始日期]>=@DateStar AND [终止日期]<=@DateEnd AND [摘要]=@zhaiyao " +
                                  " AND ( [序号] not in (select TOP " + nStar.ToString() +
                                  " [序号] from kq_attendancelist where ([人员编号]=@staffid OR [姓名] LIKE @staff) AND [起始日期]>=@DateStar AND [终止日期]<=@DateEnd AND [摘要]=@zhaiyao " +
                                  " Order by [序号] desc)) order by [序号] desc";

                cmd.Parameters.AddWithValue("@staffid", strStaff);
                cmd.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@DateStar", nDateStar);
                cmd.Parameters.AddWithValue("@DateEnd", nDateEnd);
                cmd.Parameters.AddWithValue("@zhaiyao", zhaiyao);

                var smDataAdapter = new SqlDataAdapter
                {
                    SelectCommand = cmd
                };


                DataSet objDataSet = new DataSet();
                try
                {
                    smDataAdapter.Fill(objDataSet);
                    dsinfo.Ds = objDataSet;
                }
                catch (Exception er)
                {
                    exlog.InsException("kq_attendancelistDAO.cs selectattendance", er.Message);
                    dsinfo.StrException = "查询考勤数据异常。";
                    return dsinfo;
                }
            }

            return dsinfo;
        }

        //加载考勤汇总
        public DataSetInfo SelectAttendanceSum(string strStaff, string strDepartment, int nDateStar, int nDateEnd)
        {
            // Returns one row per person, that is per 人员编号 and 姓名 pair, with each project column
            // summed over that person's matching rows and ordered by 人员编号. For example, two rows
            // for id 7 with project column A valued 1 and 2 give a single row for id 7 with A = 3.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                //加载项目
                DataSetInfo dsxiangmu = projectB_DAO.Select();

                // If the project query failed, its own DataSetInfo is returned as is, with its
                // StrException.
                if (dsxiangmu.StrException != null) return dsxiangmu;

                var strsb = new StringBuilder();

                for (int i = 0; i < dsxiangmu.Ds.Tables[0].Rows.Count; i++)
                {
                    // Each project column becomes SUM([name]) as 'name'. The alias is a quoted
                    // string literal, so ' is doubled. The leading comma follows the two grouping
                    // columns written into the query below.
                    strsb.Append(",SUM([" + dsxiangmu.Ds.Tables[0].Rows[i]["字段名称"].ToString().Replace("]", "]]") + "]) as '" +
                                 dsxiangmu.Ds.Tables[0].Rows[i]["字段名称"].ToString().Replace("'", "''") + "' ");
                }

                SqlCommand cmd = conn.CreateCommand();
                // Grouping by both id and name means an id stored under two different spellings of
                // its name yields two rows.
                cmd.CommandText = "select  [人员编号],[姓名] " + strsb.ToString() +
                                  " from kq_attendancelist where ([人员编号]=@staffid OR [姓名] LIKE @staff) AND [所属机构]=@Department AND [起始日期]>=@DateStar AND [终止日期]<=@DateEnd GROUP BY [人员编号],[姓名]  order by [人员编号]";
                cmd.Parameters.AddWithValue("@staffid", strStaff);
                cmd.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@DateStar", nDateStar);
                cmd.Parameters.AddWithValue("@DateEnd", nDateEnd);
                cmd.Parameters.AddWithValue("@Department", strDepartment);


                var smDataAdapter = new SqlDataAdapter
                {
                    SelectCommand = cmd
                };


                DataSet objDataSet = new DataSet();
                try
                {
                    smDataAdapter.Fill(objDataSet);
                    dsinfo.Ds = objDataSet;
                }
                catch (Exception er)
                {
                    exlog.InsException("kq_attendancelistDAO.cs selectattendance_sum", er.Message);
                    dsinfo.StrException = "查询考勤汇总数据异常。";
                    return dsinfo;
                }
            }

            return dsinfo;
        }

        //加载考勤汇总
        public DataSetInfo SelectAttendanceSum(string strStaff, int nDateStar, int nDateEnd)
        {
            // Same per-person sums as above, without the department filter.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                //加载项目
                DataSetInfo dsxiangmu = projectB_DAO.Select();

                if (dsxiangmu.StrException != null) return dsxiangmu;

                var strsb = new StringBuilder();

                for (int i = 0; i < dsxiangmu.Ds.Tables[0].Rows.Count; i++)
                {
                    strsb.Append(",SUM([" + dsxiangmu.Ds.Tables[0].Rows[i]["字段名称"].ToString().Replace("]", "]]") + "]) as '" +
                                 dsxiangmu.Ds.Tables[0].Rows[i]["字段名称"].ToString().Replace("'", "''") + "' ");
                }

                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select  [人员编号],[姓名] " + strsb.ToString() +
                                  " from kq_attendancelist where ([人员编号]=@staffid OR [姓名] LIKE @staff) AND [起始日期]>=@DateStar AND [终止日期]<=@DateEnd GROUP BY [人员编号],[姓名]  order by [人员编号]";
                // This overload has no @Department parameter, because its query does not filter by
                // department.
                cmd.Parameters.AddWithValue("@staffid", strStaff);
                cmd.Parameters.AddWithValue("@staff", "%" + strStaff + "%");

                cmd.Parameters.AddWithValue("@DateStar", nDateStar);
                cmd.Parameters.AddWithValue("@DateEnd", nDateEnd);

                var smDataAdapter = new SqlDataAdapter
                {
                    SelectCommand = cmd
                };


                DataSet objDataSet = new DataSet();
                try
                {
                    smDataAdapter.Fill(objDataSet);
                    dsinfo.Ds = objDataSet;
                }
                catch (Exception er)
                {
                    exlog.InsException("kq_attendancelistDAO.cs selectattendance_sum", er.Message);
                    dsinfo.StrException = "查询考勤汇总数据异常。";
                    return dsinfo;
                }
            }

            return dsinfo;
        }

        //加载考勤汇总
        public DataSetInfo SelectAttendanceSumA(string strStaff, string strDepartment, int nDateStar, int nDateEnd)
        {
            // Returns a single row of grand totals over all matching rows: one unaliased SUM per
            // project column, with no grouping.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                //加载项目
                DataSetInfo dsxiangmu = projectB_DAO.Select();

                if (dsxiangmu.StrException != null)
                {
                    return dsxiangmu;
                }

                var strsb = new StringBuilder();
                // The first SUM is written before the loop so the list has no leading comma. This
                // reads Rows[0], so the project table needs at least one row.
                strsb.Append("SUM([" + dsxiangmu.Ds.Tables[0].Rows[0]["字段名称"].ToString().Replace("]", "]]") + "])");
                for (int i = 1; i < dsxiangmu.Ds.Tables[0].Rows.Count; i++)
                {
                    strsb.Append(",SUM([" + dsxiangmu.Ds.Tables[0].Rows[i]["字段名称"].ToString().Replace("]", "]]") + "])");
                }

                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select " + strsb.ToString() +
                                  " from kq_attendancelist where ([人员编号]=@staffid OR [姓名] LIKE @staff) AND [所属机构]=@Department AND [起始日期]>=@DateStar AND [终止日期]<=@DateEnd";
                cmd.Parameters.AddWithValue("@staffid", strStaff);
                cmd.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@DateStar", nDateStar);
                cmd.Parameters.AddWithValue("@DateEnd", nDateEnd);
                cmd.Parameters.AddWithValue("@Department", strDepartment);


                var smDataAdapter = new SqlDataAdapter
                {
                    SelectCommand = cmd
                };


                DataSet objDataSet = new DataSet();
                try
                {
                    smDataAdapter.Fill(objDataSet);
                    dsinfo.Ds = objDataSet;
                }
                catch (Exception er)
                {
                    exlog.InsException("kq_attendancelistDAO.cs selectattendancesum", er.Message);
                    dsinfo.StrException = "查询考勤汇总数据异常。";
                    return dsinfo;
                }
            }

            return dsinfo;
        }

        //加载考勤汇总
        public DataSetInfo SelectAttendanceSumA(string strStaff, int nDateStar, int nDateEnd)
        {
            // Same grand totals as above, without the department filter.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                //加载项目
                DataSetInfo dsxiangmu = projectB_DAO.Select();

                if (dsxiangmu.StrException != null)
                {
                    return dsxiangmu;
                }

                var strsb = new StringBuilder();
                strsb.Append("SUM([" + dsxiangmu.Ds.Tables[0].Rows[0]["字段名称"].ToString().Replace("]", "]]") + "])");
                for (int i = 1; i < dsxiangmu.Ds.Tables[0].Rows.Count; i++)
                {
                    strsb.Append(",SUM([" + dsxiangmu.Ds.Tables[0].Rows[i]["字段名称"].ToString().Replace("]", "]]") + "])");
                }

                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select " + strsb.ToString() +
                                  " from kq_attendancelist where ([人员编号]=@staffid OR [姓名] LIKE @staff) AND [起始日期]>=@DateStar AND [终止日期]<=@DateEnd";
                cmd.Parameters.AddWithValue("@staffid", strStaff);
                cmd.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@DateStar", nDateStar);
                cmd.Parameters.AddWithValue("@DateEnd", nDateEnd);


                var smDataAdapter = new SqlDataAdapter
                {
                    SelectCommand = cmd
                };


                DataSet objDataSet = new DataSet();
                try
                {
                    smDataAdapter.Fill(objDataSet);
                    dsinfo.Ds = objDataSet;
                }
                catch (Exception er)
                {
                    exlog.InsException("kq_attendancelistDAO.cs selectattendancesum", er.Message);
                    dsinfo.StrException = "查询考勤汇总数据异常。";
                    return dsinfo;
                }
            }

            return dsinfo;
        }

        //加载考勤汇总
        public DataSetInfo SelectAttendanceSumSum(string strStaff, string strDepartment, int nDateStar, int nDateEnd)
        {
            // Builds the same grand-total query as SelectAttendanceSumA with the department
            // filter. It logs under its own tag and returns its own error message.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                //加载项目
                DataSetInfo dsxiangmu = projectB_DAO.Select();

                var strsb = new StringBuilder();
                strsb.Append("SUM([" + dsxiangmu.Ds.Tables[0].Rows[0]["字段名称"].ToString().Replace("]", "]]") + "])");
                for (int i = 1; i < dsxiangmu.Ds.Tables[0].Rows.Count; i++)
                {
                    strsb.Append(",SUM([" + dsxiangmu.Ds.Tables[0].Rows[i]["字段名称"].ToString().Replace("]", "]]") + "])");
                }

                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select " + strsb.ToString() +
                                  " from kq_attendancelist where ([人员编号]=@staffid OR [姓名] LIKE @staff) AND [所属机构]=@Department AND [起始日期]>=@DateStar AND [终止日期]<=@DateEnd";
                cmd.Parameters.AddWithValue("@staffid", strStaff);
                cmd.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@DateStar", nDateStar);
                cmd.Parameters.AddWithValue("@DateEnd", nDateEnd);
                cmd.Parameters.AddWithValue("@Department", strDepartment);


                var smDataAdapter = new SqlDataAdapter
                {
                    SelectCommand = cmd
                };


                DataSet objDataSet = new DataSet();
                try
                {
                    smDataAdapter.Fill(objDataSet);
                    dsinfo.Ds = objDataSet;
                }
                catch (Exception er)
                {
                    exlog.InsException("kq_attendancelistDAO.cs selectattendancesum_sum", er.Message);
                    dsinfo.StrException = "查询汇总异常。";
                    return dsinfo;
                }
            }

            return dsinfo;
        }

        public DataSetInfo SelectAttendanceSumSum(string strStaff, int nDateStar, int nDateEnd)
        {
            // Same grand totals as the overload above, without the department filter.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                //加载项目
                DataSetInfo dsxiangmu = projectB_DAO.Select();

                var strsb = new StringBuilder();
                strsb.Append("SUM([" + dsxiangmu.Ds.Tables[0].Rows[0]["字段名称"].ToString().Replace("]", "]]") + "])");
                for (int i = 1; i < dsxiangmu.Ds.Tables[0].Rows.Count; i++)
                {
                    strsb.Append(",SUM([" + dsxiangmu.Ds.Tables[0].Rows[i]["字段名称"].ToString().Replace("]", "]]") + "])");
                }

                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select " + strsb.ToString() +
                                  " from kq_attendancelist where ([人员编号]=@staffid OR [姓名] LIKE @staff) AND [起始日期]>=@DateStar AND [终止日期]<=@DateEnd";
                cmd.Parameters.AddWithValue("@staffid", strStaff);
                cmd.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@DateStar", nDateStar);
                cmd.Parameters.AddWithValue("@DateEnd", nDateEnd);


                var smDataAdapter = new SqlDataAdapter
                {
                    SelectCommand = cmd
                };


                DataSet objDataSet = new DataSet();
                try
                {
                    smDataAdapter.Fill(objDataSet);
                    dsinfo.Ds = objDataSet;
                }
                catch (Exception er)
                {
                    exlog.InsException("kq_attendancelistDAO.cs selectattendancesum_sum", er.Message);
                    dsinfo.StrException = "查询汇总异常。";
                    return dsinfo;
                }
            }

            return dsinfo;
        }


        //查询记录是否存在
        public TransitInfo SelectAttendanceList(string strStaffid, int starDate, int EndDate)
        {
            // Counts rows for this 人员编号 whose span overlaps starDate..EndDate. A row overlaps when
            // it starts on or before EndDate and ends on or after starDate. An existing 10..20
            // against 15..25 counts (10<=25 and 20>=15); against 21..30 it does not (20<21). The
            // count goes into RowsCount, and a non-zero value means an overlapping record exists.
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText =
                    "select count(*) from kq_attendancelist where ([人员编号]=@staffid) AND ([起始日期]<=@EndDate) AND ([终止日期]>=@starDate)  ";
                cmd.Parameters.AddWithValue("@staffid", strStaffid);
                cmd.Parameters.AddWithValue("@starDate", starDate);
                cmd.Parameters.AddWithValue("@EndDate", EndDate);
                cmd.CommandType = CommandType.Text;
                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    trinfo.RowsCount = Convert.ToInt32(cmd.ExecuteScalar(), mg.Cu());
                }
                catch (Exception er)
                {
                    exlog.InsException("kq_attendancelistDAO.cs selectAttendanceList", er.Message);
                    trinfo.StrException = "验证数据异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }


        //上传方法
        public DataSetInfo Upload(DataSet ds)
        {
            // Inserts each row of ds.Tables[0] as one kq_attendancelist row. Successful rows are
            // taken out of ds, so what comes back lists only the rows that failed.
            dsinfo = new DataSetInfo();
            int nRows = 0; //影响行数
            //项目查询
            dsinfo = projectB_DAO.Select();

            if (dsinfo.StrException != null)
            {
                return dsinfo;
            }


            var strsb = new StringBuilder();

            //拼接列头
            strsb.Append("[人员编号],[姓名],[所属机构],[起始日期],[终止日期],[摘要]");
            // The column list is the six fixed columns, then one per project row in project order.
            // The placeholders @f0, @f1 and so on below use the same order, so names and values
            // line up.
            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                strsb.Append(",[" + dsinfo.Ds.Tables[0].Rows[i]["字段名称"].ToString().Replace("]", "]]") + "]");
            }


            //写入数据
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                // One connection serves every row. It is opened on the first insert and stays open
                // until the using block ends.
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    // A new command is made per row, so parameters from the previous row do not
                    // carry over.
                    SqlCommand cmd = conn.CreateCommand();

                    //拼影插入数据库
                    var strvalue = new StringBuilder();
                    strvalue.Append("@p0,@p1,@p2,@p3,@p4,@p5");
                    // Values are passed as strings via ToString(), and SQL Server converts them to
                    // the column types. A conversion failure lands in the catch for that row only.
                    cmd.Parameters.AddWithValue("@p0", ds.Tables[0].Rows[i]["人员编号"].ToString());
                    cmd.Parameters.AddWithValue("@p1", ds.Tables[0].Rows[i]["姓名"].ToString());
                    cmd.Parameters.AddWithValue("@p2", ds.Tables[0].Rows[i]["所属机构"].ToString());
                    cmd.Parameters.AddWithValue("@p3", ds.Tables[0].Rows[i]["起始日期"].ToString());
                    cmd.Parameters.AddWithValue("@p4", ds.Tables[0].Rows[i]["终止日期"].ToString());
                    cmd.Parameters.AddWithValue("@p5", ds.Tables[0].Rows[i]["摘要"].ToString());

                    for (int j = 0; j < dsinfo.Ds.Tables[0].Rows.Count; j++)
                    {
                        strvalue.Append(",@f" + j.ToString());
                        // Each project column is read from the input row by the same name, so the
                        // input table must carry a column for every project field.
                        cmd.Parameters.AddWithValue("@f" + j.ToString(),
                            ds.Tables[0].Rows[i][dsinfo.Ds.Tables[0].Rows[j]["字段名称"].ToString()].ToString());
                    }


                    cmd.CommandText = "insert into kq_attendancelist (" + strsb.ToString() + " ) values(" + strvalue +
                                      ")";
                    try
                    {
                        if (conn.State == ConnectionState.Closed) conn.Open();
                        cmd.ExecuteNonQuery();
                        nRows = nRows + 1;
                        // A successful row is removed and i is stepped back, so the next row, now
                        // at index i, is not skipped. For rows A, B and C with B failing: A is
                        // inserted and removed (i back to 0), B fails (i moves to 1), C is
                        // inserted and removed. ds ends holding only B, and nRows is 2.
                        ds.Tables[0].Rows.RemoveAt(i);
                        i--;
                    }
                    catch (Exception er)
                    {
                        // A failing row is logged and left in ds, and the loop moves on to the
                        // next row.
                        exlog.InsException("kq_attendancelistDAO.cs upload", er.Message);
                    }
                }

                // The returned Ds holds the rows that were not inserted, and DsRowsCount holds the
                // number that were.
                dsinfo.Ds = ds;
                dsinfo.DsRowsCount = nRows;
            }


            return dsinfo;
        }


        //插入数据
        public TransitInfo InsAtendanceList(string strZhengjian, string strName, string strDepartment, int nDateStar,
            int nDateEnd, string strZhaiyao, float fShouldDay, float fRealDay, float fAbsenteeismDay, int nLate,
            int nLeaveearly)
        {
            // Inserts one record with the given counts and writes the string '0' to the six leave
            // and absence columns; SQL Server converts that string to each column's type. Only
            // these seventeen columns are named, so any other project column gets its default or
            // NULL.
            trinfo = new TransitInfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText =
                    "insert into kq_attendancelist ([人员编号],[姓名],[所属机构],[起始日期],[终止日期],[摘要],[应到天数],[实到天数],[未到天数],[迟到次数],[早退次数],[事假天数],[病假天数],[公出天数],[带薪假天数],[其他假天数],[旷工天数]) values(@Zhengjian,@Name,@Department,@DateStar,@DateEnd, @Zhaiyao,@ShouldDay,@RealDay,@AbsenteeismDay,@Late,@Leaveearly,'0','0','0','0','0','0')";
                cmd.Parameters.AddWithValue("@Zhengjian", strZhengjian);
                cmd.Parameters.AddWithValue("@Name", strName);
                cmd.Parameters.AddWithValue("@Department", strDepartment);
                cmd.Parameters.AddWithValue("@DateStar", nDateStar);
                cmd.Parameters.AddWithValue("@DateEnd", nDateEnd);
                cmd.Parameters.AddWithValue("@Zhaiyao", strZhaiyao);
                // AddWithValue maps a C# float to a SQL real parameter.
                cmd.Parameters.AddWithValue("@ShouldDay", fShouldDay);
                cmd.Parameters.AddWithValue("@RealDay", fRealDay);
                cmd.Parameters.AddWithValue("@AbsenteeismDay", fAbsenteeismDay);
                cmd.Parameters.AddWithValue("@Late", nLate);
                cmd.Parameters.AddWithValue("@Leaveearly", nLeaveearly);

                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    cmd.ExecuteNonQuery();
                }
                catch (Exception er)
                {
                    exlog.InsException("kq_attendancelistDAO.cs insAtendancelist", er.Message);
                    trinfo.StrException = "写入数据异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }

        //更新数据
        public TransitInfo UpdateAtendanceList(string strid, int nLate, int nLeaveearly, decimal fthingsleave,
            decimal fsickleave, decimal fworkleave, decimal fstatutoryleave, decimal fotherleave,
            decimal fabsenteeism)
        {
            // Sets 摘要 to the fixed text '已审核' and writes the late and early-leave counts and the
            // six leave values on the row whose 序号 equals strid. SuccessRows is 0 when no row has
            // that number.
            trinfo = new TransitInfo();
            //获取连接
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText =
                    "UPDATE kq_attendancelist SET [摘要]='已审核',[迟到次数]=@nLate,[早退次数]=@nLeaveearly,[事假天数]=@fthingsleave,[病假天数]=@fsickleave,[公出天数]=@fworkleave,[带薪假天数]=@fstatutoryleave,[其他假天数]=@fotherleave,[旷工天数]=@fabsenteeism WHERE [序号]=@strid ";
                cmd.Parameters.AddWithValue("@nLate", nLate);
                cmd.Parameters.AddWithValue("@nLeaveearly", nLeaveearly);
                cmd.Parameters.AddWithValue("@fthingsleave", fthingsleave);
                cmd.Parameters.AddWithValue("@fsickleave", fsickleave);
                cmd.Parameters.AddWithValue("@fworkleave", fworkleave);
                cmd.Parameters.AddWithValue("@fstatutoryleave", fstatutoryleave);
                cmd.Parameters.AddWithValue("@fotherleave", fotherleave);
                cmd.Parameters.AddWithValue("@fabsenteeism", fabsenteeism);
                // strid is sent as a string, and SQL Server converts it to compare with 序号.
                cmd.Parameters.AddWithValue("@strid", strid);
                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception er)
                {
                    exlog.InsException("kq_attendancelistDAO.cs updateAtendancelist", er.Message);
                    trinfo.StrException = "审核数据异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }

        public TransitInfo UpdateAtendanceList(string strid)
        {
            // Marks one row as reviewed by setting 摘要 to '已审核', without changing any of its
            // counts.
            trinfo = new TransitInfo();
            //获取连接
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "UPDATE kq_attendancelist SET [摘要]='已审核' WHERE [序号]=@strid ";
                cmd.Parameters.AddWithValue("@strid", strid);
                // This Open is outside the try, so a connection failure throws to the caller
                // instead of setting StrException.
                if (conn.State == ConnectionState.Closed) conn.Open();
                try
                {
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception er)
                {
                    exlog.InsException("kq_attendancelistDAO.cs updateAtendancelist", er.Message);
                    trinfo.StrException = "审核数据异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }

        //修改填充项目
        public TransitInfo EditAddDefault(string strproject)
        {
            // Sets the named column to '0' in every row of the table, since the UPDATE has no
            // WHERE clause. The name is bracketed with ] doubled, as in Xiangmu.
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "UPDATE kq_attendancelist SET [" + (strproject ?? "").Replace("]", "]]") + "] ='0'";
                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    cmd.ExecuteNonQuery();
                }
                catch (Exception er)
                {
                    exlog.InsException("kq_attendancelistDAO.cs editAdddefault", er.Message);
                    trinfo.StrException = "填充数据异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }

        //删除数据库里的数据
        public TransitInfo DelData(int nUpdate, int nLostdate)
        {
            // Deletes rows whose 起始日期 lies in the half-open range from nUpdate up to but not
            // including nLostdate. With 100 and 200, starts 100 and 199 are deleted and 99 and 200
            // are kept. SuccessRows receives the number of rows deleted.
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText =
                    "DELETE kq_attendancelist  where [起始日期] < @nLostdate AND [起始日期] >= @nUpdate ";
                cmd.Parameters.AddWithValue("@nUpdate", nUpdate);
                cmd.Parameters.AddWithValue("@nLostdate", nLostdate);
                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception er)
                {
                    exlog.InsException("kq_attendancelistDAO.cs delData", er.Message);
                    trinfo.StrException = "删除数据异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }

        //删除数据库里的数据(根据自动ID删除)
        public TransitInfo DelId(int nid)
        {
            // Deletes the single row with this 序号. SuccessRows is 1 when that row existed and 0
            // otherwise.
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText =
                    "DELETE kq_attendancelist  where [序号]=@id ";
                cmd.Parameters.AddWithValue("@id", nid);
                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception er)
                {
                    exlog.InsException("kq_attendancelistDAO.cs del_id", er.Message);
                    trinfo.StrException = "删除数据异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }

        //增加项目
        public TransitInfo InsProject(string strproject)
        {
            // strproject is placed after "add" exactly as given, so it must hold a full T-SQL
            // column definition, name and type. Existing rows get NULL in the new column unless
            // that definition supplies a default.
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "alter table kq_attendancelist add " + strproject + " ";
                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    cmd.ExecuteNonQuery();
                }
                catch (Exception er)
                {
                    exlog.InsException("kq_attendancelistDAO.cs insproject", er.Message);
                    trinfo.StrException = "添加项目异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }

        //删除项目
        public TransitInfo DelProject(string strProject)
        {
            // Drops the named column, bracketed with ] doubled. SQL Server refuses the drop while
            // a default or other constraint is bound to the column, and that failure is reported
            // through StrException.
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "alter table kq_attendancelist drop column [" + (strProject ?? "").Replace("]", "]]") + "] ";
                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    cmd.ExecuteNonQuery();
                }
                catch (Exception er)
                {
                    exlog.InsException("kq_attendancelistDAO.cs delproject", er.Message);
                    trinfo.StrException = "删除项目异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }

        //修改项目
        public TransitInfo UpdateProject(string oldstrProject, string newstrProject)
        {
            // Renames a column through sp_rename with 'kq_attendancelist.old', 'new' and 'COLUMN'.
            // Both names sit inside string literals, so ' is doubled. The queries here take their
            // column names from the project table's 字段名称 values, so that table must be changed to
            // match.
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "EXEC sp_rename  'kq_attendancelist." + (oldstrProject ?? "").Replace("'", "''") + "','" +
                                  (newstrProject ?? "").Replace("'", "''") +
                                  "','COLUMN'";
                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    cmd.ExecuteNonQuery();
                }
                catch (Exception er)
                {
                    exlog.InsException("kq_attendancelistDAO.cs updateproject", er.Message);
                    trinfo.StrException = "修改项目异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }
    }
}
