/*
 * Reads, counts, imports and deletes rows of the kq_attendancedetails table in SQL Server through
 * ADO.NET. Every method opens its own connection from the decrypted connection string and builds
 * one parameterised command. It logs any exception through the exception DAO and reports the
 * failure in its return value instead of throwing. The two count methods use the same staff,
 * department and date filters as the paged queries, so a caller can take a page total from one and
 * fetch the pages with the other. Result objects live in instance fields that each method replaces
 * at its start, so a returned object stays the field's current value until the next call.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace KQ.DAL_SQL
{
    public class KqAttendanceDetailsDAO
    {
        /// <summary>
        /// Records exception messages under a location tag; every catch block in the class reports
        /// through it instead of rethrowing.
        /// </summary>
        readonly LSExceptionDAO exlog = new LSExceptionDAO();
        /// <summary>
        /// Supplies the connection string, which is decrypted again on every call.
        /// </summary>
        readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();
        /// <summary>
        /// Cu() supplies the culture for every number and date conversion here, so imported date
        /// text is parsed under that culture and not the thread's.
        /// </summary>
        readonly CultureProvider mg = new CultureProvider();
        /// <summary>
        /// Used only by the login-log import, to look up each staff number.
        /// </summary>
        readonly LSStaffDAO staffDAO = new LSStaffDAO();
        /// <summary>
        /// Shared query result: each DataSet method assigns a new instance and returns it, and the
        /// login-log import also overwrites this field with each staff lookup.
        /// </summary>
        DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Shared result of the delete and login-import methods; each of them assigns a new
        /// instance at its start.
        /// </summary>
        TransitInfo trinfo = new TransitInfo();

        /// <summary>
        ///     统计考勤日志数
        /// </summary>
        /// <param name="strStaff"> 姓名或编号</param>
        /// <param name="dtDateStar">开始时间</param>
        /// <param name="dtDateEnd"> 结束时间</param>
        /// <returns>返回数量</returns>
        public int SelectConn(string strStaff, DateTime dtDateStar, DateTime dtDateEnd)
        {
            // Counts rows under the filter of the paged query without department. The staff value
            // matches either an exact staffid or any staffname containing it, and both date bounds
            // are inclusive.
            var iTotal = 0;
            using (var cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmm = cn.CreateCommand();
                cmm.CommandText =
                    "select count(*) from kq_attendancedetails where ([staffid]=@staffid OR [staffname] LIKE @staff) AND [attendancedetails]>=@DateStar AND [attendancedetails]<=@DateEnd";
                cmm.Parameters.AddWithValue("@staffid", strStaff);
                // Wrapping the value in % makes this a substring match. An empty staff string
                // gives "%%", which matches every non-null name, so the whole date range is
                // counted.
                cmm.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                cmm.Parameters.AddWithValue("@DateStar", dtDateStar);
                cmm.Parameters.AddWithValue("@DateEnd", dtDateEnd);
                try
                {
                    // The connection was just created, so it is closed here and Open always runs.
                    if (cn.State == ConnectionState.Closed)
                        cn.Open();
                    iTotal = Convert.ToInt32(cmm.ExecuteScalar(), mg.Cu());
                }
                catch (Exception ex)
                {
                    exlog.InsException("kq_attendancedetailsDAO.cs selectconn", ex.Message);
                    // A failure returns 0, the same result as a range with no matching rows; only
                    // the exception log tells them apart.
                    return 0;
                }
            }

            return iTotal;
        }

        /// <summary>
        ///     统计考勤日志数
        /// </summary>
        /// <param name="strStaff"> 姓名或编号</param>
        /// <param name="strDepartment">部门</param>
        /// <param name="dtDateStar">开始时间</param>
        /// <param name="dtDateEnd"> 结束时间</param>
        /// <returns>返回数量</returns>
        public int SelectConn(string strStaff, string strDepartment, DateTime dtDateStar, DateTime dtDateEnd)
        {
            // Same count with an extra exact match on department, matching the filter of the
            // department-filtered paged query.
            var iTotal = 0;
            using (var cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmm = cn.CreateCommand();
                cmm.CommandText =
                    "select count(*) from kq_attendancedetails where ([staffid]=@staffid OR [staffname] LIKE @staff) AND [attendancedetails]>=@DateStar AND [attendancedetails]<=@DateEnd AND [department]=@department";
                cmm.Parameters.AddWithValue("@staffid", strStaff);
                cmm.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                cmm.Parameters.AddWithValue("@DateStar", dtDateStar);
                cmm.Parameters.AddWithValue("@DateEnd", dtDateEnd);
                cmm.Parameters.AddWithValue("@department", strDepartment);
                try
                {
                    if (cn.State == ConnectionState.Closed)
                        cn.Open();
                    iTotal = Convert.ToInt32(cmm.ExecuteScalar(), mg.Cu());
                }
                catch (Exception ex)
                {
                    exlog.InsException("kq_attendancedetailsDAO.cs selectconn", ex.Message);
                    return 0;
                }
            }

            return iTotal;
        }

        /// <summary>
        ///     查询考勤日志
        /// </summary>
        /// <param name="nStar">起始数</param>
        /// <param name="Record_Per_Page">每页记录数</param>
        /// <param name="strStaff">传入姓名或编号不能为空</param>
        /// <param name="strDepartment">所属机构不能为空</param>
        /// <param name="dtDateStar"> 起始时间不能为空</param>
        /// <param name="dtDateEnd">  结束时间不能为空</param>
        /// <returns></returns>
        public DataSetInfo SelectAttendanceDetails(int nStar, int Record_Per_Page, string strStaff, string strDepartment,
            DateTime dtDateStar, DateTime dtDateEnd)
        {
            // Returns one page of matching rows, newest id first.
            dsinfo = new DataSetInfo();
            using (var cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmm = cn.CreateCommand();
                // Pages by exclusion. The inner TOP nStar takes the newest nStar matching ids, and
                // the outer TOP Record_Per_Page takes the newest rows left over. With nStar 20 and
                // Record_Per_Page 10 it skips matching rows 1–20 and returns rows 21–30 in
                // descending id order. With nStar 0 the inner set is empty and the first page
                // comes back. Both values are ints, so the concatenation only adds digits to the
                // SQL.
                cmm.CommandText = "select TOP " + Record_Per_Page +
                                  " * from kq_attendancedetails where ([staffid]=@staffid OR [staffname] LIKE @staff) AND [department]=@department AND [attendancedetails]>=@DateStar AND [attendancedetails]<=@DateEnd AND ([id] not in (select TOP " +
                                  nStar +
                                  " [id] from kq_attendancedetails where ([staffid]=@staffid OR [staffname] LIKE @staff) AND [department]=@department AND [attendancedetails]>=@DateStar AND [attendancedetails]<=@DateEnd Order by [id] desc)) order by [id] desc";
                // The inner and outer selects share these parameters, so both halves filter the
                // same rows.
                cmm.Parameters.AddWithValue("@staffid", strStaff);
                cmm.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                cmm.Parameters.AddWithValue("@DateStar", dtDateStar);
                cmm.Parameters.AddWithValue("@DateEnd", dtDateEnd);
                cmm.Parameters.AddWithValue("@department", strDepartment);
                var sad = new SqlDataAdapter
                {
                    SelectCommand = cmm
                };
                var ds = new DataSet();
                try
                {
                    // The adapter opens and closes the connection itself, so this method has no
                    // explicit Open.
                    sad.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("kq_attendancedetailsDAO.cs selectAttendancedetails", ex.Message);
                    // On failure Ds is not assigned and StrException holds the message, so callers
                    // check StrException before reading Ds.
                    dsinfo.StrException = "查询数据异常。";
                    return dsinfo;
                }
            }

            return dsinfo;
        }

        /// <summary>
        ///     查询考勤日志
        /// </summary>
        /// <param name="nStar">起始数</param>
        /// <param name="Record_Per_Page">每页记录数</param>
        /// <param name="strStaff">传入姓名或编号不能为空</param>
        /// <param name="dtDateStar"> 起始时间不能为空</param>
        /// <param name="dtDateEnd">  结束时间不能为空</param>
        /// <returns></returns>
        public DataSetInfo SelectAttendanceDetails(int nStar, int Record_Per_Page, string strStaff, DateTime dtDateStar,
            DateTime dtDateEnd)
        {
            // Same paging as the department overload but without the department condition; its
            // total comes from the three-argument SelectConn.
            dsinfo = new DataSetInfo();
            using (var cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmm = cn.CreateCommand();
                cmm.CommandText = "select TOP " + Record_Per_Page +
                                  " * from kq_attendancedetails where ([staffid]=@staffid OR [staffname] LIKE @staff) AND [attendancedetails]>=@DateStar AND [attendancedetails]<=@DateEnd AND ([id] not in (select TOP " +
                                  nStar +
                                  " [id] from kq_attendancedetails where ([staffid]=@staffid OR [staffname] LIKE @staff) AND [attendancedetails]>=@DateStar AND [attendancedetails]<=@DateEnd Order by [id] desc)) order by [id] desc";
                cmm.Parameters.AddWithValue("@staffid", strStaff);
                cmm.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                cmm.Parameters.AddWithValue("@DateStar", dtDateStar);
                cmm.Parameters.AddWithValue("@DateEnd", dtDateEnd);

                var sad = new SqlDataAdapter
                {
                    SelectCommand = cmm
                };
                var ds = new DataSet();
                try
                {
                    sad.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("kq_attendancedetailsDAO.cs selectAttendancedetails", ex.Message);
                    dsinfo.StrException = "查询数据异常。";
                    return dsinfo;
                }
            }

            return dsinfo;
        }

        /// <summary>
        ///     执行删除考勤日志
        /// </summary>
        /// <param name="dtUpdate">起始日期</param>
        /// <param name="dtLostdate">结束日期</param>
        /// <returns></returns>
        public TransitInfo DelData(DateTime dtUpdate, DateTime dtLostdate)
        {
            // Removes every row whose time falls in the given range.
            trinfo = new TransitInfo();
            using (var cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmm = cn.CreateCommand();
                cmm.CommandType = CommandType.Text;
                // The range is half-open: a row at dtUpdate is deleted, but a row exactly at
                // dtLostdate is kept, unlike the inclusive bounds of the queries. From one day's
                // midnight to the next day's midnight removes exactly that one day.
                cmm.CommandText = "DELETE kq_attendancedetails where [attendancedetails]>=@dtUpdate AND [attendancedetails]<@dtLostdate ";
                cmm.Parameters.AddWithValue("@dtUpdate", dtUpdate);
                cmm.Parameters.AddWithValue("@dtLostdate", dtLostdate);
                try
                {
                    if (cn.State == ConnectionState.Closed)
                        cn.Open();
                    // SuccessRows is the number of rows deleted, and 0 means nothing matched. A
                    // failure leaves it unset and fills StrException instead.
                    trinfo.SuccessRows = cmm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("kq_attendancedetailsDAO.cs delData", ex.Message);
                    trinfo.StrException = "删除记录异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }

        /// <summary>
        ///     执行删除考勤日志
        /// </summary>
        /// <param name="nid">记录编号</param>
        /// <returns></returns>
        public TransitInfo DelData(int nid)
        {
            // Deletes the single row with this id; an id that does not exist gives SuccessRows 0,
            // not an error.
            trinfo = new TransitInfo();
            using (var cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmm = cn.CreateCommand();
                cmm.CommandType = CommandType.Text;
                cmm.CommandText = "DELETE kq_attendancedetails where [id]=@id ";
                cmm.Parameters.AddWithValue("@id", nid);
                try
                {
                    if (cn.State == ConnectionState.Closed)
                        cn.Open();
                    trinfo.SuccessRows = cmm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("kq_attendancedetailsDAO.cs delData", ex.Message);
                    trinfo.StrException = "删除记录异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }


        /// <summary>
        ///     查询考勤日志
        /// </summary>
        /// <param name="strStaff">传入姓名或编号不能为空</param>
        /// <param name="strDepartment">所属机构不能为空</param>
        /// <param name="dtDateStar"> 起始时间不能为空</param>
        /// <param name="dtDateEnd">  结束时间不能为空</param>
        /// <returns></returns>
        public DataSetInfo SelectAttendanceDetails(string strStaff, string strDepartment, DateTime dtDateStar,
            DateTime dtDateEnd)
        {
            // Returns every match in one set in ascending id order, with no paging.
            dsinfo = new DataSetInfo();
            using (var cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmm = cn.CreateCommand();
                cmm.CommandText =
                    "select * from kq_attendancedetails where ([staffid]=@staffid OR [staffname] LIKE @staff) AND [department]=@department AND [attendancedetails]>=@DateStar AND [attendancedetails]<=@DateEnd order by [id]";
                cmm.Parameters.AddWithValue("@staffid", strStaff);
                cmm.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                cmm.Parameters.AddWithValue("@DateStar", dtDateStar);
                cmm.Parameters.AddWithValue("@DateEnd", dtDateEnd);
                cmm.Parameters.AddWithValue("@department", strDepartment);
                var sad = new SqlDataAdapter
                {
                    SelectCommand = cmm
                };
                var ds = new DataSet();
                try
                {
                    sad.Fill(ds);
                    // Only this overload drops the id column, so its callers get every column
                    // except id. The three-argument version keeps id.
                    ds.Tables[0].Columns.Remove("id");
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("kq_attendancedetailsDAO.cs selectAttendancedetails", ex.Message);
                    dsinfo.StrException = "查询数据异常。";
                    return dsinfo;
                }
            }

            return dsinfo;
        }

        /// <summary>
        ///     查询考勤日志
        /// </summary>
        /// <param name="strStaff">传入姓名或编号不能为空</param>
        /// <param name="dtDateStar"> 起始时间不能为空</param>
        /// <param name="dtDateEnd">  结束时间不能为空</param>
        /// <returns></returns>
        public DataSetInfo SelectAttendanceDetails(string strStaff, DateTime dtDateStar, DateTime dtDateEnd)
        {
            // Same unpaged query without the department condition; id stays in the result.
            dsinfo = new DataSetInfo();
            using (var cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmm = cn.CreateCommand();
                cmm.CommandText =
                    "select * from kq_attendancedetails where ([staffid]=@staffid OR [staffname] LIKE @staff) AND [attendancedetails]>=@DateStar AND [attendancedetails]<=@DateEnd order by [id]";
                cmm.Parameters.AddWithValue("@staffid", strStaff);
                cmm.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                cmm.Parameters.AddWithValue("@DateStar", dtDateStar);
                cmm.Parameters.AddWithValue("@DateEnd", dtDateEnd);

                var sad = new SqlDataAdapter
                {
                    SelectCommand = cmm
                };
                var ds = new DataSet();
                try
                {
                    sad.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("kq_attendancedetailsDAO.cs selectAttendancedetails", ex.Message);
                    dsinfo.StrException = "查询数据异常。";
                    return dsinfo;
                }
            }

            return dsinfo;
        }

        /// <summary>
        ///     批量插入考勤日志
        /// </summary>
        /// <param name="ds">填入考勤日志</param>
        /// <returns>返回成功新增行数</returns>
        public DataSetInfo InsAttendanceDetails(DataSet ds)
        {
            // Inserts each row of the first table and removes it from the table once it is
            // written.
            dsinfo = new DataSetInfo();
            var iSuccessRow = 0;
            string strStaffid, strStaffname, strDepartment, strRemarks;
            DateTime dtAttendancedetails;
            using (var cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                try
                {
                    if (cn.State == ConnectionState.Closed)
                        cn.Open();
                    // Rows.Count is read again on each pass because the loop shrinks the table.
                    // With the i-- step the index stays at 0, and the loop ends when the table is
                    // empty.
                    for (var i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        // Columns are looked up by these header names; a missing column throws and
                        // stops the import at the current row.
                        strStaffid = ds.Tables[0].Rows[i]["人员编号"].ToString();
                        strStaffname = ds.Tables[0].Rows[i]["姓名"].ToString();
                        strDepartment = ds.Tables[0].Rows[i]["所属机构"].ToString();
                        strRemarks = ds.Tables[0].Rows[i]["备注"].ToString();
                        // The date text is parsed with the culture from mg.Cu(). Text it can't
                        // parse throws and ends the loop with the current row still in the table.
                        dtAttendancedetails = Convert.ToDateTime(ds.Tables[0].Rows[i]["考勤记录"].ToString(), mg.Cu());
                        var cmm = cn.CreateCommand();
                        cmm.CommandText =
                            "insert into kq_attendancedetails (staffid,staffname,department,attendancedetails,remarks)" +
                            " values(@staffid,@staffname,@department,@attendancedetails,@remarks)";
                        cmm.Parameters.AddWithValue("@staffid", strStaffid);
                        cmm.Parameters.AddWithValue("@staffname", strStaffname);
                        cmm.Parameters.AddWithValue("@department", strDepartment);
                        cmm.Parameters.AddWithValue("@attendancedetails", dtAttendancedetails);
                        cmm.Parameters.AddWithValue("@remarks", strRemarks);
                        // Each insert commits on its own, with no transaction, so rows already
                        // written stay in the table if a later row fails.
                        cmm.ExecuteNonQuery();
                        iSuccessRow++;
                        // RemoveAt takes the row out whatever its state; stepping i back keeps the
                        // next row at index i.
                        ds.Tables[0].Rows.RemoveAt(i); //成功后删除
                        i--;
                    }
                }
                catch (Exception ex)
                {
                    // The error is only logged and StrException is not set, so callers see a stop
                    // only through the rows left in Ds. For example, with five rows where the
                    // third fails, DsRowsCount is 2 and Ds still holds the third, fourth and fifth
                    // rows.
                    exlog.InsException("kq_attendancedetailsDAO.cs insAttendancedetails", ex.Message);
                }
            }

            // Ds now holds only the rows that were not inserted, and is empty after a full
            // success.
            dsinfo.Ds = ds;
            dsinfo.DsRowsCount = iSuccessRow;
            return dsinfo;
        }
        /// <summary>
        ///     批量插入考勤日志  用于导入登录日志数据
        ///     人员编号、姓名、登录时间
        /// </summary>
        /// <param name="dt">填入考勤日志</param>
        /// <returns>返回成功新增行数</returns>
        public TransitInfo InsAttendanceDetailsStaffLog(DataTable dt)
        {
            // Imports login-log rows as attendance rows, taking each staff member's department
            // from the staff records.
            trinfo = new TransitInfo();
            using (var cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                try
                {
                    if (cn.State == ConnectionState.Closed)
                        cn.Open();
                    for (var i = 0; i < dt.Rows.Count; i++)
                    {
                        // Looks up the row's staff number; the result replaces the shared dsinfo
                        // field.
                        dsinfo = staffDAO.GetLogin(dt.Rows[i]["人员编号"].ToString());
                        // A lookup error ends the import at once. Rows inserted before this one
                        // remain in the table, since there is no transaction.
                        if (dsinfo.StrException != null)
                        {
                            trinfo.StrException = dsinfo.StrException;
                            return trinfo;
                        }

                        // Only a staff number that matches exactly one staff record is imported.
                        // Zero or several matches skip the row and nothing reports it.
                        if (dsinfo.Ds.Tables[0].Rows.Count == 1)
                        {
                            var cmm = cn.CreateCommand();
                            cmm.CommandText =
                                "insert into kq_attendancedetails (staffid,staffname,department,attendancedetails,remarks) " +
                                " values(@staffid,@staffname,@department,@attendancedetails,@remarks)";
                            cmm.Parameters.AddWithValue("@staffid", dt.Rows[i]["人员编号"].ToString());
                            cmm.Parameters.AddWithValue("@staffname", dt.Rows[i]["姓名"].ToString());
                            // The department comes from the looked-up staff record, not from the
                            // imported table; the name still comes from the table.
                            cmm.Parameters.AddWithValue("@department", dsinfo.Ds.Tables[0].Rows[0]["所属机构"].ToString());
                            cmm.Parameters.AddWithValue("@attendancedetails",
                                Convert.ToDateTime(dt.Rows[i]["登录时间"].ToString(), mg.Cu()));
                            // Login rows have no remarks, so an empty string is stored.
                            cmm.Parameters.AddWithValue("@remarks", "");
                            cmm.ExecuteNonQuery();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // SuccessRows is never set in this method, so success shows only as
                    // StrException staying null. Rows inserted before the failure are kept.
                    trinfo.StrException = "导入登录日志异常。";
                    exlog.InsException("kq_attendancedetailsDAO.cs insAttendancedetails_stafflog", ex.Message);
                    return trinfo;
                }
            }

            return trinfo;
        }

        /// <summary>
        ///     传入人员编号判断是否有该条数据
        /// </summary>
        /// <param name="strStaffid">人员编号</param>
        /// <param name="strAttendancedetails">时间</param>
        /// <returns>返回该条数量</returns>
        public int SelectAttendanceDetails(string strStaffid, string strAttendancedetails)
        {
            // Counts rows with this exact staffid and time, which tells whether the record already
            // exists.
            var iTotal = 0;
            using (var cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmm = cn.CreateCommand();
                cmm.CommandText =
                    "select count(*) from kq_attendancedetails where [staffid]=@staffid AND [attendancedetails]=@attendancedetails";
                cmm.Parameters.AddWithValue("@staffid", strStaffid);
                // The time is sent as a string parameter and compared with attendancedetails by
                // equality. Any conversion is therefore done by SQL Server and not by mg.Cu(), and
                // only an exact time matches.
                cmm.Parameters.AddWithValue("@attendancedetails", strAttendancedetails);
                cmm.CommandType = CommandType.Text;
                try
                {
                    if (cn.State == ConnectionState.Closed)
                        cn.Open();
                    iTotal = Convert.ToInt32(cmm.ExecuteScalar(), mg.Cu());
                }
                catch (Exception ex)
                {
                    exlog.InsException("kq_attendancedetailsDAO.cs selectAttendancedetails", ex.Message);
                    // A failure returns 0, the same as when no matching row exists.
                    return 0;
                }
            }

            return iTotal;
        }
    }
}
