/*
 * Reads, imports and rebuilds attendance data: it queries punch records by staff, department or a
 * single key over a date range, marks imported rows that already exist, and regenerates a per-day
 * attendance summary from network login logs. Date strings become an inclusive range that ends at
 * 23:59:59 of the end day, which is handed to the data-access objects held as fields. UpData
 * checks the stored last-update date and calls UpData0, which deletes detail and summary rows in
 * the range, reinserts login rows that pass an IP check, then scores each staff member for each
 * day against the regulation rows. Results travel back in the shared dsinfo and trinfo fields, and
 * failures are reported through their StrException.
 */
using GARTATRO.Model;
using KQ.DAL_SQL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GARTATRO.DAL_SQL;
using GARTATRO.BLL;

namespace KQ.BLL
{
    /// <summary>
    /// dsinfo and trinfo are instance fields reused by every method: each call reassigns them and
    /// returns them, and UpData0 leaves its last DAO result in trinfo, so callers sharing one
    /// instance see whichever object the latest call left there.
    /// </summary>
    public class KQAttendanceDetails
    {
        readonly Mg mg = new Mg();

        //-Define multipurpose DataSetInfo
        DataSetInfo dsinfo = new DataSetInfo();
        //-Define multiple purpose TransitInfo
        TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// The data-access helpers below are created once per instance, and all reads and writes in
        /// this class go through them.
        /// </summary>
        private readonly KqAttendanceDetailsDAO attendancedetailsDAO = new KqAttendanceDetailsDAO();
        private readonly KqAttendanceListDAO attendancelistDAO = new KqAttendanceListDAO();
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        private readonly LSStaffDAO staffDAO = new LSStaffDAO();
        private readonly KqInfoDAO kqinfoDAO = new KqInfoDAO();
        private readonly KQStaffIpDAO kqstaffipDAO = new KQStaffIpDAO();
        private readonly KqAttregulationDAO attregulationDAO = new KqAttregulationDAO();
        private readonly KqIpListDAO iplistDAO = new KqIpListDAO();
        private readonly LSStaffLogDAO lsstafflogDAO = new LSStaffLogDAO();
        private readonly LSPublic LSPublicBLL = new LSPublic();

        /// <summary>
        /// Example 2
        /// Query attendance records
        /// </summary>
        /// <param name="PageRows">Number of records per page</param>
        /// <param name="nPage">Number of pages queried</param>
        /// <param name="strStaff">Custom query conditions are criteria that do not meet the requirements, such as "xx"</param>
        /// <returns>Return DataSetInfo class</returns>
        public DataSetInfo SelectAttendanceDetails(int PageRows, int nPage, string strStaff, string strDepartment, string strDateStar, string strDateEnd)
        {
            try
            {
                // The end date is parsed as midnight and moved forward 86399 seconds (24 h minus 1
                // s), so the range covers the whole end day up to 23:59:59; a bad date string
                // throws into the catch below.
                DateTime timestar = Convert.ToDateTime(strDateStar, mg.Cu()), timeend = Convert.ToDateTime(strDateEnd, mg.Cu()).AddSeconds(86399);
                int nRows;
                // The exact literal department value "所有" selects the overloads without a
                // department filter; any other value, including null, is passed on as a department
                // filter.
                if (string.Equals(strDepartment, "所有", StringComparison.Ordinal))
                {
                    // The total row count is fetched first because GetStarRows needs it, together
                    // with the page size and page number, to work out the first row of the
                    // requested page.
                    nRows = attendancedetailsDAO.SelectConn(strStaff, timestar, timeend);
                    dsinfo = attendancedetailsDAO.SelectAttendanceDetails(LSPublicBLL.GetStarRows(nRows, PageRows, nPage), PageRows, strStaff, timestar, timeend);
                }
                else
                {
                    nRows = attendancedetailsDAO.SelectConn(strStaff, strDepartment, timestar, timeend);
                    dsinfo = attendancedetailsDAO.SelectAttendanceDetails(LSPublicBLL.GetStarRows(nRows, PageRows, nPage), PageRows, strStaff, strDepartment, timestar, timeend);
                }
                // Stores the full filtered count rather than the page size, so the caller can
                // compute the number of pages.
                dsinfo.DsRowsCount = nRows;
            }
            catch (Exception ex)
            {
                // Any exception in the block, including one from the DAO calls, is logged and
                // reported with the same date-format message in StrException; dsinfo then holds
                // whatever the last successful assignment left.
                exlog.InsException("KQ_Attendancedetails.cs selectAttendancedetails", ex.Message);
                dsinfo.StrException = "日期格式有误。";
                return dsinfo;
            }
            return dsinfo;
        }
        /// <summary>
        /// Deletes one detail record by id and passes the DAO's result back unchanged through the
        /// trinfo field.
        /// </summary>
        public TransitInfo DelData(int nid)
        {
            trinfo = attendancedetailsDAO.DelData(nid);
            return trinfo;
        }

        /// <summary>
        /// Unpaged variant of the query that returns a full result set: after the same department
        /// choice it renames raw columns to the display headers and drops A1, A2 and A3.
        /// </summary>
        public DataSetInfo SelectAttendanceDetails(string strStaff, string strDepartment, string strDateStar, string strDateEnd)
        {
            try
            {
                DateTime timestar = Convert.ToDateTime(strDateStar, mg.Cu()), timeend = Convert.ToDateTime(strDateEnd, mg.Cu()).AddSeconds(86399);
                if (string.Equals(strDepartment, "所有", StringComparison.Ordinal))
                {
                    dsinfo = attendancedetailsDAO.SelectAttendanceDetails(strStaff, timestar, timeend);
                }
                else
                {
                    dsinfo = attendancedetailsDAO.SelectAttendanceDetails(strStaff, strDepartment, timestar, timeend);
                }
                // Renaming and removing look columns up by name, so a result lacking any of these
                // columns throws and is handled by the catch as a failure.
                dsinfo.Ds.Tables[0].Columns["staffid"].ColumnName = "人员编号";
                dsinfo.Ds.Tables[0].Columns["staffname"].ColumnName = "姓名";
                dsinfo.Ds.Tables[0].Columns["department"].ColumnName = "所属机构";
                dsinfo.Ds.Tables[0].Columns["attendancedetails"].ColumnName = "考勤记录";
                dsinfo.Ds.Tables[0].Columns["remarks"].ColumnName = "备注";

                dsinfo.Ds.Tables[0].Columns.Remove("A1");
                dsinfo.Ds.Tables[0].Columns.Remove("A2");
                dsinfo.Ds.Tables[0].Columns.Remove("A3");
            }
            catch (Exception ex)
            {
                exlog.InsException("KQ_Attendancedetails.cs selectAttendancedetails", ex.Message);
                dsinfo.StrException = "日期格式有误。";
                return dsinfo;
            }
            return dsinfo;
        }

        /// <summary>
        /// Passes an imported data set straight to the DAO for insertion and returns its result in
        /// dsinfo.
        /// </summary>
        public DataSetInfo InsAttendanceDetails(DataSet ds)
        {
            dsinfo = attendancedetailsDAO.InsAttendanceDetails(ds);
            return dsinfo;
        }

        /// <summary>
        /// Single-key variant: it queries by strZhengjian alone over the date range and, unlike the
        /// department variant, also keeps and renames the id column.
        /// </summary>
        public DataSetInfo SelectAttendanceDetails(string strZhengjian, string strDateStar, string strDateEnd)
        {
            try
            {
                DateTime timestar = Convert.ToDateTime(strDateStar, mg.Cu()), timeend = Convert.ToDateTime(strDateEnd, mg.Cu()).AddSeconds(86399);
                dsinfo = attendancedetailsDAO.SelectAttendanceDetails(strZhengjian, timestar, timeend);
                dsinfo.Ds.Tables[0].Columns["id"].ColumnName = "序号";
                dsinfo.Ds.Tables[0].Columns["staffid"].ColumnName = "人员编号";
                dsinfo.Ds.Tables[0].Columns["staffname"].ColumnName = "姓名";
                dsinfo.Ds.Tables[0].Columns["department"].ColumnName = "所属机构";
                dsinfo.Ds.Tables[0].Columns["attendancedetails"].ColumnName = "考勤记录";
                dsinfo.Ds.Tables[0].Columns["remarks"].ColumnName = "备注";

                dsinfo.Ds.Tables[0].Columns.Remove("A1");
                dsinfo.Ds.Tables[0].Columns.Remove("A2");
                dsinfo.Ds.Tables[0].Columns.Remove("A3");
            }
            catch (Exception ex)
            {
                exlog.InsException("KQ_Attendancedetails.cs selectAttendancedetails", ex.Message);
                dsinfo.StrException = "时间格式有误。";
                return dsinfo;
            }
            return dsinfo;
        }

        /// <summary>
        /// Checks each row of the table named "all" against stored records by staff number and
        /// punch time; rows that already exist get a note in the remarks column and are counted.
        /// Example: five rows with two matches return the same data set with two rows marked and
        /// DsRowsCount 2. The DataSet passed in is changed in place and also returned through
        /// dsinfo.
        /// </summary>
        public DataSetInfo DsFormant(DataSet ds)
        {
            int nrows = 0;
            for (int i = 0; i < ds.Tables["all"].Rows.Count; i++)
            {
                if (attendancedetailsDAO.SelectAttendanceDetails(ds.Tables["all"].Rows[i]["人员编号"].ToString(), ds.Tables["all"].Rows[i]["考勤记录"].ToString()) > 0)
                {
                    ds.Tables["all"].Rows[i]["备注"] = "系统中已存在相同的考勤记录";
                    nrows++;
                }
            }
            dsinfo.Ds = ds;
            dsinfo.DsRowsCount = nrows;
            return dsinfo;
        }

        /// <summary>
        /// Rebuilds attendance data for the range from strUpdatetime to strLastDate, but only when
        /// the settings row has netatt set to "T". The steps run in a fixed order: delete details
        /// from strUpdatetime on, delete summary rows for the same range, reinsert qualifying login
        /// records as details, then write one summary row per staff member per day. Deleting first
        /// lets the same range be rebuilt again without duplicate rows. Any step that reports
        /// StrException stops the run, and its trinfo is returned.
        /// </summary>
        public TransitInfo UpData0(string strUpdatetime, string strLastDate)
        {
            //是否启用网络考勤系统
            dsinfo = kqinfoDAO.SelectKqInfo();
            if(dsinfo.StrException != null)
            {
                return trinfo;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0 && dsinfo.Ds.Tables[0].Rows[0]["netatt"].ToString() == "T")
            {
                // rest holds day-of-week names from the settings, split on commas. A day is a rest
                // day when its DayOfWeek name is in this array, so the stored names must match the
                // English enum names exactly, with no spaces.
                string[] rest = dsinfo.Ds.Tables[0].Rows[0]["rest"].ToString().Split(',');
                // The ip flag chooses how login records are filtered below: "T" checks each staff
                // member's own allowed IPs, and anything else checks against the shared IP list.
                string is_open = dsinfo.Ds.Tables[0].Rows[0]["ip"].ToString();
                //先删除大于等于
                trinfo = attendancedetailsDAO.DelData(Convert.ToDateTime(strUpdatetime, mg.Cu()), Convert.ToDateTime(strLastDate, mg.Cu()));
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
                int nstrUpdatetime, nstrLastDate;
                DateTime dtUpdatetime = DateTime.Parse(strUpdatetime);
                // The summary table keys days as yyyyMMdd integers, so both bounds are converted
                // to that form before summary rows are deleted.
                nstrUpdatetime = Convert.ToInt32(dtUpdatetime.ToString("yyyyMMdd", mg.Cu()), mg.Cu());
                dtUpdatetime = DateTime.Parse(strLastDate);
                nstrLastDate = Convert.ToInt32(dtUpdatetime.ToString("yyyyMMdd", mg.Cu()), mg.Cu());
                trinfo = attendancelistDAO.DelData(nstrUpdatetime, nstrLastDate);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }


                //网络登录记录
                dsinfo = lsstafflogDAO.SelectStaffLogDate(strUpdatetime, strLastDate);
                if (dsinfo.StrException != null)
                {
                    trinfo.StrException = dsinfo.StrException;
                    return trinfo;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    DataTable dt = dsinfo.Ds.Tables[0];
                    // Clone copies only the column layout, so dtLogs starts empty and receives
                    // only rows that pass the IP check.
                    DataTable dtLogs = dsinfo.Ds.Tables[0].Clone();
                    #region 考勤系统中的员工登录不一定是考勤系统授权的IP
                    if (is_open == "T")
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            // A record is kept when the per-staff IP lookup returns at least one
                            // row for this staff number and login IP pair.
                            trinfo = kqstaffipDAO.SelectStaffIp(dt.Rows[i]["人员编号"].ToString(), dt.Rows[i]["登录IP"].ToString());
                            if (trinfo.StrException != null)
                            {
                                return trinfo;
                            }
                            if (trinfo.RowsCount > 0)
                            {
                                DataRow row = dtLogs.NewRow();
                                for (int j = 0; j < dt.Columns.Count; j++)
                                {
                                    // Values are copied as strings, column by column; the clone
                                    // has the same column order as the source.
                                    row[j] = dt.Rows[i][j].ToString();
                                }
                                dtLogs.Rows.Add(row);
                            }
                        }
                        // Inserts only the filtered rows; if none passed, an empty table is still
                        // handed to the DAO.
                        trinfo = attendancedetailsDAO.InsAttendanceDetailsStaffLog(dtLogs);
                    }
                    else
                    {
                        dsinfo = iplistDAO.SelectKqIpList();
                        if (dsinfo.StrException != null)
                        {
                            trinfo.StrException = dsinfo.StrException;
                            return trinfo;
                        }
                        // With an empty shared IP list no login rows are inserted, and trinfo
                        // keeps the result of the summary delete.
                        if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                        {
                            DataTable ipdt = dsinfo.Ds.Tables[0];
                            for (int i = 0; i < dt.Rows.Count; i++)
                            {
                                if (LSPublicBLL.IPInList(dt.Rows[i]["登录IP"].ToString(), ipdt) == true)
                                {
                                    DataRow row = dtLogs.NewRow();
                                    for (int j = 0; j < dt.Columns.Count; j++)
                                    {
                                        row[j] = dt.Rows[i][j].ToString();
                                    }
                                    dtLogs.Rows.Add(row);
                                }
                            }
                            trinfo = attendancedetailsDAO.InsAttendanceDetailsStaffLog(dtLogs);
                        }
                    }
                    #endregion
                }

                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
                // Regulation rows define the scored parts of a working day. Each row gives a punch
                // window, expected start and end times, late and leave-early tolerances in
                // minutes, and the absence fraction charged when the row fails.
                dsinfo = attregulationDAO.SelectAttregulation();

                #region
                //生成考勤总表
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    DataTable attRegulation = dsinfo.Ds.Tables[0];
                    dsinfo = staffDAO.GetStaff();
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        DataTable dtStaff = dsinfo.Ds.Tables[0];
                        for (int i = 0; i < dtStaff.Rows.Count; i++)
                        {
                            // dayScope.Days counts whole days, and the loop below stops before it,
                            // so the end day itself gets no summary row and equal start and end
                            // dates write nothing. Example: a three-day gap processes offsets 0, 1
                            // and 2 only.
                            TimeSpan dayScope = DateTime.Parse(strLastDate, mg.Cu()) - DateTime.Parse(strUpdatetime, mg.Cu());//相差天数
                            for (int j = 0; j < dayScope.Days; j++)
                            {
                                dtUpdatetime = DateTime.Parse(strUpdatetime, mg.Cu());
                                dtUpdatetime = dtUpdatetime.AddDays(j);
                                int dtUpdatetimenew = Convert.ToInt32(dtUpdatetime.ToString("yyyyMMdd", mg.Cu()), mg.Cu());
                                int mlLate = 0;//迟到
                                int mlLeaveearly = 0;//早退
                                float absenteeism_day = 0;//旷工天数
                                string restday;
                                float restnum;//满勤天数
                                // Work days are scored against every regulation row; rest days
                                // skip scoring and get restnum 0.
                                if (!rest.Contains(DateTime.Parse(strUpdatetime, mg.Cu()).AddDays(j).DayOfWeek.ToString()))
                                {
                                    restday = "自动计算";
                                    restnum = 1;
                                    for (int k = 0; k < attRegulation.Rows.Count; k++)
                                    {
                                        // Builds the punch window for this rule from its
                                        // atttimestar and atttimeend times on the start date,
                                        // shifted by j days, and fetches this staff member's
                                        // records inside it; an empty result charges the rule's
                                        // absence fraction.
                                        dsinfo = attendancedetailsDAO.SelectAttendanceDetails(dtStaff.Rows[i]["人员编号"].ToString(), DateTime.Parse(strUpdatetime + " " + attRegulation.Rows[k]["atttimestar"].ToString(), mg.Cu()).AddDays(j), DateTime.Parse(strUpdatetime + " " + attRegulation.Rows[k]["atttimeend"].ToString(), mg.Cu()).AddDays(j));
                                        DataTable dtAd = dsinfo.Ds.Tables[0];
                                        if (dtAd.Rows.Count > 0)
                                        {
                                            if (!string.IsNullOrWhiteSpace(attRegulation.Rows[k]["timestar"].ToString()))
                                            {
                                                // The first returned punch in the window is treated
                                                // as the arrival. Example: timestar 09:00 and a
                                                // first punch at 09:12 give 12 minutes; with late 10
                                                // the rule's absence fraction is charged, with late
                                                // 15 it counts as one late arrival, and a punch at
                                                // or before 09:00 counts as neither.
                                                TimeSpan ts = DateTime.Parse(dtAd.Rows[0]["attendancedetails"].ToString(), mg.Cu()) - DateTime.Parse(strUpdatetime + " " + attRegulation.Rows[k]["timestar"].ToString(), mg.Cu()).AddDays(j);
                                                if (ts.TotalMinutes > Convert.ToInt32(attRegulation.Rows[k]["late"].ToString(), mg.Cu()))
                                                {
                                                    //迟到超过总的迟到时间，旷工处理;
                                                    absenteeism_day = absenteeism_day + Convert.ToSingle(attRegulation.Rows[k]["absenteeism_day"].ToString(), mg.Cu());
                                                }
                                                else
                                                {
                                                    if (ts.TotalMinutes > 0)
                                                    {
                                                        //迟到
                                                        mlLate++;
                                                    }
                                                    if (!string.IsNullOrWhiteSpace(attRegulation.Rows[k]["timeend"].ToString()))
                                                    {
                                                        // The last returned punch is treated as the
                                                        // departure, measured as minutes before timeend; a
                                                        // departure after timeend gives a negative span and
                                                        // counts as neither.
                                                        ts = DateTime.Parse(strUpdatetime + " " + attRegulation.Rows[k]["timeend"].ToString(), mg.Cu()).AddDays(j) - DateTime.Parse(dtAd.Rows[dtAd.Rows.Count - 1]["attendancedetails"].ToString(), mg.Cu());
                                                        if (ts.TotalMinutes > Convert.ToInt32(attRegulation.Rows[k]["leaveearly"].ToString(), mg.Cu()))
                                                        {
                                                            //早退超过总的早退时间，旷工处理，并且没有员工满勤考勤奖励;
                                                            absenteeism_day = absenteeism_day + Convert.ToSingle(attRegulation.Rows[k]["absenteeism_day"].ToString(), mg.Cu());
                                                            // An early departure beyond the tolerance charges
                                                            // absence and also clears the late count built up so
                                                            // far for this day, including lates from earlier
                                                            // regulation rows.
                                                            mlLate = 0;
                                                        }
                                                        else if (ts.TotalMinutes > 0)
                                                        {
                                                            //早退
                                                            mlLeaveearly++;
                                                        }
                                                    }
                                                }
                                            }
                                            else if (!string.IsNullOrWhiteSpace(attRegulation.Rows[k]["timeend"].ToString()))
                                            {
                                                //早退
                                                TimeSpan ts = DateTime.Parse(strUpdatetime + " " + attRegulation.Rows[k]["timeend"].ToString(), mg.Cu()).AddDays(j) - DateTime.Parse(dtAd.Rows[dtAd.Rows.Count - 1]["attendancedetails"].ToString(), mg.Cu());
                                                if (ts.TotalMinutes > Convert.ToInt32(attRegulation.Rows[k]["leaveearly"].ToString(), mg.Cu()))
                                                {
                                                    //早退超过总的早退时间，旷工处理，并且没有员工满勤考勤奖励;
                                                    absenteeism_day = absenteeism_day + Convert.ToSingle(attRegulation.Rows[k]["absenteeism_day"].ToString(), mg.Cu());
                                                    mlLate = 0;
                                                }
                                                else if (ts.TotalMinutes > 0)
                                                {
                                                    //早退
                                                    mlLeaveearly++;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            //旷工处理，并且没有员工满勤考勤奖励;
                                            absenteeism_day = absenteeism_day + Convert.ToSingle(attRegulation.Rows[k]["absenteeism_day"].ToString(), mg.Cu());
                                        }
                                    }
                                }
                                else
                                {
                                    restday = "休息日";
                                    restnum = 0;
                                }
                                // Absence is capped at one day. Example: three rules that each
                                // charge 0.5, all missed, give 1.5, which is stored as 1, and the
                                // attended value restnum - absenteeism_day becomes 0.
                                if (absenteeism_day > 1)
                                {
                                    absenteeism_day = 1;
                                }
                                // One list row is written per staff member per day, rest days
                                // included, with the date given as a yyyyMMdd integer for both the
                                // start and end fields. The first failed insert stops the run and
                                // its result is returned.
                                trinfo = attendancelistDAO.InsAtendanceList(dtStaff.Rows[i]["人员编号"].ToString(), dtStaff.Rows[i]["姓名"].ToString(), dtStaff.Rows[i]["所属机构"].ToString(), dtUpdatetimenew, dtUpdatetimenew, restday, restnum, restnum - absenteeism_day, absenteeism_day, mlLate, mlLeaveearly);
                                if (trinfo.StrException != null)
                                {
                                    return trinfo;
                                }
                            }
                        }
                    }
                }
                #endregion
            }
            // When netatt is not "T", or no regulation or staff rows exist, nothing is rebuilt and
            // trinfo is returned as the earlier steps left it.
            return trinfo;
        }

        /// <summary>
        /// Example 21
        /// Update attendance table
        /// </summary>
        /// <returns>Return TransitInfo class</returns>
        public TransitInfo UpData()
        {
            // The settings read here also supply updatetime, the date string of the last completed
            // rebuild.
            dsinfo = kqinfoDAO.SelectKqInfo();
            if (dsinfo.StrException != null)
            {
                return trinfo;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0 && dsinfo.Ds.Tables[0].Rows[0]["netatt"].ToString() == "T")
            {
                string dtLastDate = DateTime.Now.ToString("yyyy-MM-dd", mg.Cu()), strUpdatetime = dsinfo.Ds.Tables[0].Rows[0]["updatetime"].ToString();
                // Rebuilds only when the stored updatetime differs from today's yyyy-MM-dd string;
                // on the same day the call does nothing. The comparison is textual, so updatetime
                // must be stored in that same format to match.
                if (dtLastDate != strUpdatetime)
                {
                    //先判定这段时间的考勤是否已经计算完成，没有计算则计算，否则退出
                    trinfo = UpData0(strUpdatetime, dtLastDate);
                    if (trinfo.StrException != null)
                    {
                        return trinfo;
                    }
                    // Today is saved as the new updatetime only after UpData0 succeeds, so a
                    // failed run starts again from the same date next time; because UpData0's day
                    // loop excludes today, today is covered by a later run.
                    trinfo = kqinfoDAO.UpDate(dtLastDate);
                }
            }
            return trinfo;
        }
    }
}
