/*
 * Handles attendance punch records: searches them by staff/department or by strZhengjian within a
 * date range, deletes and imports them, flags import rows that are already stored, and runs a
 * daily job that turns login logs into punches and punches into per-day summary rows. Each method
 * hands its database work to DAO objects. Most failures come back through the strException field
 * of the returned datasetinfo or transitinfo. The dsinfo and trinfo fields are shared by all
 * methods and reassigned by each call, so one call's result sits in fields that the next call
 * replaces.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace KQ.BLL
{
    public class KQ_Attendancedetails
    {
        /// <summary>
        /// Shared result holder reassigned by most methods; upData also reuses it for every
        /// intermediate query, so its content changes many times within one run.
        /// </summary>
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        /// <summary>
        /// Shared status holder. When upData has no work to do it returns this field untouched, so
        /// the caller then sees whatever the last call stored here.
        /// </summary>
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        private KQ.DAL_SQL.kq_attendancedetailsDAO attendancedetailsDAO = new KQ.DAL_SQL.kq_attendancedetailsDAO();
        private KQ.DAL_SQL.kq_attendancelistDAO attendancelistDAO = new KQ.DAL_SQL.kq_attendancelistDAO();
        private GARTATRO.DAL_SQL.ls_exception exlog = new GARTATRO.DAL_SQL.ls_exception();
        /// <summary>
        /// Turns a total row count, a page size and a page number into the start row for the paged
        /// query.
        /// </summary>
        private GARTATRO.BLL.LS_Allowpaging Allowpages = new GARTATRO.BLL.LS_Allowpaging();
        private GARTATRO.DAL_SQL.ls_staffDAO staffDAO = new GARTATRO.DAL_SQL.ls_staffDAO();
        private KQ.DAL_SQL.kq_privilegesDAO privilegesDAO = new KQ.DAL_SQL.kq_privilegesDAO();
        private KQ.DAL_SQL.kq_infoDAO kqinfoDAO = new KQ.DAL_SQL.kq_infoDAO();
        private KQ.DAL_SQL.kq_staffipDAO kqstaffipDAO = new KQ.DAL_SQL.kq_staffipDAO();
        private KQ.DAL_SQL.kq_attregulationDAO attregulationDAO = new KQ.DAL_SQL.kq_attregulationDAO();
        private KQ.DAL_SQL.kq_iplistDAO iplistDAO = new KQ.DAL_SQL.kq_iplistDAO();
        private GARTATRO.DAL_SQL.ls_stafflogDAO lsstafflogDAO = new GARTATRO.DAL_SQL.ls_stafflogDAO();
        private GARTATRO.BLL.LS_Public publicBLL = new GARTATRO.BLL.LS_Public();
        /// <summary>
        ///考勤信息查询
        /// </summary>
        /// <param name="Record_Per_Page">页面所能放记录数</param>
        /// <param name="nPage">当前页码</param>
        /// <param name="strStaff">工号/姓名</param>
        /// <param name="strDepartment">部门</param>
        /// <param name="strDateStar">日期开始</param>
        /// <param name="strDateEnd">日期截至搜索</param> 
        public GARTATRO.Model.datasetinfo selectAttendancedetails(int Record_Per_Page, int nPage, string strStaff, string strDepartment, string strDateStar, string strDateEnd)
        {
            try
            {
                // Both bounds are parsed from strings; text that Convert cannot read throws and is
                // handled by the catch below.
                DateTime dateStar = System.Convert.ToDateTime(strDateStar);
                // Adding 86399 seconds (one day minus one second) moves a midnight end to 23:59:59
                // of the same day, so punches on the last day are included; an end string that
                // already has a time part is pushed almost a day further.
                DateTime dateEnd = System.Convert.ToDateTime(strDateEnd).AddSeconds(86399);
                // This first query only counts matching rows, so the page arithmetic can be done
                // before any page is fetched.
                trinfo = attendancedetailsDAO.selectconn(strStaff, strDepartment, dateStar, dateEnd);
                if (trinfo.strException != null)
                {
                    dsinfo.strException = trinfo.strException;
                    return dsinfo;
                }
                // nException above zero means the requested page could not be placed within
                // trinfo.rowscount rows.
                GARTATRO.Model.allowpaging allowpage = Allowpages.Allowpage(trinfo.rowscount, Record_Per_Page, nPage);
                if (allowpage.nException > 0)
                {
                    dsinfo.strException = "分页异常。";
                    return dsinfo;
                }
                dsinfo = attendancedetailsDAO.selectAttendancedetails(allowpage.nPageStart, Record_Per_Page, strStaff, strDepartment, dateStar, dateEnd);
                // The page query does not carry the full total, so the count from the first query
                // is copied in for the pager.
                dsinfo.dsrowscount = trinfo.rowscount;
            }
            catch (Exception exc)
            {
                // Any exception in the block, not only a bad date, is logged under this method
                // name and reported with the date-format message.
                exlog.insexception("KQ_Attendancedetails.cs selectAttendancedetails", exc.Message);
                dsinfo.strException = "日期格式有误。";
                return dsinfo;
            }
            return dsinfo;
        }
        /// <summary>
        ///考勤信息删除
        /// </summary>
        /// <param name="nid">ID</param>
        public GARTATRO.Model.transitinfo delData(int nid)
        {
            // The DAO status is returned unchanged; nothing is checked here before the delete.
            trinfo = attendancedetailsDAO.delData(nid);
            return trinfo;
        }
        /// <summary>
        /// 查询考勤信息
        /// </summary>
        /// <param name="strStaff">工号/姓名</param>
        /// <param name="strDepartment">部门</param>
        /// <param name="strDateStar">日期开始</param>
        /// <param name="strDateEnd">日期截至搜索</param>
        public GARTATRO.Model.datasetinfo selectAttendancedetails(string strStaff, string strDepartment, string strDateStar, string strDateEnd)
        {
            try
            {
                DateTime dateStar = System.Convert.ToDateTime(strDateStar);
                DateTime dateEnd = System.Convert.ToDateTime(strDateEnd).AddSeconds(86399);
                // Same date handling as the paged overload, but all matching rows come back at
                // once and no count query is made.
                dsinfo = attendancedetailsDAO.selectAttendancedetails(strStaff, strDepartment, dateStar, dateEnd);
                // Renames the DAO columns to the display headers and then drops A1, A2 and A3. A
                // missing column makes the indexer or Remove throw, which ends up in the catch.
                dsinfo.ds.Tables[0].Columns["staffid"].ColumnName = "人员编号";
                dsinfo.ds.Tables[0].Columns["staffname"].ColumnName = "姓名";
                dsinfo.ds.Tables[0].Columns["department"].ColumnName = "部门";
                dsinfo.ds.Tables[0].Columns["attendancedetails"].ColumnName = "考勤记录";
                dsinfo.ds.Tables[0].Columns["remarks"].ColumnName = "备注";
                dsinfo.ds.Tables[0].Columns.Remove("A1");
                dsinfo.ds.Tables[0].Columns.Remove("A2");
                dsinfo.ds.Tables[0].Columns.Remove("A3");
            }
            catch (Exception exc)
            {
                exlog.insexception("KQ_Attendancedetails.cs selectAttendancedetails", exc.Message);
                dsinfo.strException = "日期格式有误。";
                return dsinfo;
            }
            return dsinfo;
        }
        /// <summary>
        /// 导入考勤信息
        /// </summary>
        /// <param name="ds">个数据集</param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo insAttendancedetails(System.Data.DataSet ds)
        {
            // The caller's DataSet goes to the DAO as given; rows that dsformant marked as already
            // stored are not filtered out here.
            dsinfo = attendancedetailsDAO.insAttendancedetails(ds);
            return dsinfo;
        }
        /// <summary>
        /// 查询考勤信息
        /// </summary>
        /// <param name="strZhengjian">证件号</param>
        /// <param name="strDateStar">起始时间</param>
        /// <param name="strDateEnd">结束时间</param>
        public GARTATRO.Model.datasetinfo selectAttendancedetails(string strZhengjian, string strDateStar, string strDateEnd)
        {
            try
            {
                DateTime dateStar = System.Convert.ToDateTime(strDateStar);
                DateTime dateEnd = System.Convert.ToDateTime(strDateEnd).AddSeconds(86399);
                // Same steps as the staff/department overload, keyed on strZhengjian, except that
                // the id column is kept and renamed as well.
                dsinfo = attendancedetailsDAO.selectAttendancedetails(strZhengjian, dateStar, dateEnd);
                dsinfo.ds.Tables[0].Columns["id"].ColumnName = "序号";
                dsinfo.ds.Tables[0].Columns["staffid"].ColumnName = "人员编号";
                dsinfo.ds.Tables[0].Columns["staffname"].ColumnName = "姓名";
                dsinfo.ds.Tables[0].Columns["department"].ColumnName = "部门";
                dsinfo.ds.Tables[0].Columns["attendancedetails"].ColumnName = "考勤记录";
                dsinfo.ds.Tables[0].Columns["remarks"].ColumnName = "备注";
                dsinfo.ds.Tables[0].Columns.Remove("A1");
                dsinfo.ds.Tables[0].Columns.Remove("A2");
                dsinfo.ds.Tables[0].Columns.Remove("A3");
            }
            catch (Exception exc)
            {
                exlog.insexception("KQ_Attendancedetails.cs selectAttendancedetails", exc.Message);
                // Failures here use the time-format message instead of the date-format one.
                dsinfo.strException = "时间格式有误。";
                return dsinfo;
            }
            return dsinfo;
        }
        /// <summary>
        /// 解析EXCEL文件
        /// </summary>
        /// <param name="ds">数据集</param>
        public GARTATRO.Model.datasetinfo dsformant(System.Data.DataSet ds)
        {

            // Counts rows whose punch is already stored; the total is returned as dsrowscount.
            int rownun = 0;
            // Expects a table named "all" with 人员编号, 考勤记录 and 备注 columns. A missing table or
            // column throws, because this method has no catch.
            for (int i = 0; i < ds.Tables["all"].Rows.Count; i++)
            {
                // This two-string lookup matches on staff number and punch time; a row count above
                // zero means the same punch is already in the database.
                trinfo = attendancedetailsDAO.selectAttendancedetails(ds.Tables["all"].Rows[i]["人员编号"].ToString(), ds.Tables["all"].Rows[i]["考勤记录"].ToString());
                if (trinfo.strException != null)
                {
                    // A query error stops the scan, and the rows after it are left unchecked.
                    dsinfo.strException = trinfo.strException;
                    return dsinfo;
                }
                if (trinfo.rowscount > 0)
                {
                    // Marks the row in the caller's own DataSet, which is changed in place and
                    // handed back as dsinfo.ds.
                    ds.Tables["all"].Rows[i]["备注"] = "系统中已存在相同的考勤记录";
                    rownun++;
                }
            }
            dsinfo.ds = ds;
            dsinfo.dsrowscount = rownun;
            return dsinfo;
        }
        /// <summary>
        /// 生成考勤月报
        /// </summary>
        public GARTATRO.Model.transitinfo upData()
        {
            // The settings row holds the fields used below: netatt enables the job, updatetime is
            // the first day still to be summarized, rest lists day-of-week names, and ip chooses
            // between per-staff and list-based IP checks.
            dsinfo = kqinfoDAO.selectkqinfo();
            // On a query error the trinfo field is returned as it stands.
            if (dsinfo.strException != null) return trinfo;//查询出错;
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // Only the first settings row is read, and only the exact text "T" enables the
                // job.
                if (dsinfo.ds.Tables[0].Rows[0]["netatt"].ToString() == "T")
                {
                    string updatetime = dsinfo.ds.Tables[0].Rows[0]["updatetime"].ToString();//受控统计日期之前
                    // Entries are compared with DayOfWeek.ToString(), so they must match those
                    // English names exactly, e.g. Saturday with no space after the comma.
                    string[] strrest = dsinfo.ds.Tables[0].Rows[0]["rest"].ToString().Split(',');//休息日
                    string iptf = dsinfo.ds.Tables[0].Rows[0]["ip"].ToString(); //特权ip
                    // The comparison is textual against today's yyyy-MM-dd, so the job runs only
                    // when the stored value differs. The stored value must use the same format for
                    // a same-day repeat to be skipped.
                    if (System.DateTime.Now.ToString("yyyy-MM-dd") != updatetime)//统计时间
                    {
                        #region 受控员工考勤
                        // Login-log rows from updatetime onward become candidate punches, each
                        // carrying 人员编号 and 登录IP.
                        dsinfo = lsstafflogDAO.selectstafflog_datetime(updatetime);
                        if (dsinfo.strException != null)
                        {
                            trinfo.strException = dsinfo.strException;//查询出错;
                            return trinfo;
                        }
                        if (dsinfo.ds.Tables[0].Rows.Count > 0)
                        {
                            System.Data.DataTable dtstafflog = dsinfo.ds.Tables[0];
                            #region IP验证
                            // With ip set to "T", a login is kept only if kqstaffipDAO finds that
                            // staff member registered with that same IP. Otherwise the login must
                            // pass IPIsTF against the IP list table.
                            if (iptf == "T")
                            {
                                for (int i = 0; i < dtstafflog.Rows.Count; i++)
                                {
                                    trinfo = kqstaffipDAO.selectstaffip(dtstafflog.Rows[i]["人员编号"].ToString(), dtstafflog.Rows[i]["登录IP"].ToString());
                                    // A lookup error ends the job before any punches are written
                                    // and before updatetime is moved.
                                    if (trinfo.strException != null) return trinfo;
                                    if (trinfo.rowscount == 0)
                                    {
                                        // After RemoveAt the next row shifts into index i, so i is
                                        // stepped back; without this, every row that follows a
                                        // removed one would be skipped.
                                        dtstafflog.Rows.RemoveAt(i);
                                        i--;
                                    }
                                }
                                // Surviving logins are stored as punch records. This status is
                                // overwritten further down, so the calculation below runs whatever
                                // it holds.
                                trinfo = attendancedetailsDAO.insAttendancedetails_stafflog(dtstafflog);
                            }
                            else
                            {
                                dsinfo = iplistDAO.selectkqiplist();
                                if (dsinfo.strException != null)
                                {
                                    trinfo.strException = dsinfo.strException;//查询出错;
                                    return trinfo;
                                }
                                // When the IP list is empty, no logins from this run are inserted.
                                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                                {
                                    System.Data.DataTable dtip = dsinfo.ds.Tables[0];
                                    for (int i = 0; i < dtstafflog.Rows.Count; i++)
                                    {
                                        if (publicBLL.IPIsTF(dtstafflog.Rows[i]["登录IP"].ToString(), dtip) != "T")
                                        {
                                            dtstafflog.Rows.RemoveAt(i);
                                            i--;
                                        }
                                    }
                                    trinfo = attendancedetailsDAO.insAttendancedetails_stafflog(dtstafflog);
                                }
                            }
                            #endregion
                        }

                        #region 计算考勤
                        // Per-day counters. nCiDao is raised for arrivals after timestar that fall
                        // within the late allowance, nQinTui for departures before timeend that
                        // fall within the leaveearly allowance, sglAbsenteeism sums the absence
                        // fractions, and sgl1 is the day's expected weight.
                        int nCiDao = 0;
                        int nQinTui = 0;
                        float sglAbsenteeism = 0f;
                        float sgl1 = 0f;
                        string strRemarks = "";
                        // Each regulation row describes one period of the day: a punch window from
                        // atttimestar to atttimeend, optional timestar and timeend, late and
                        // leaveearly allowances in minutes, and the absenteeism_day fraction
                        // charged on failure.
                        dsinfo = attregulationDAO.selectattregulation();
                        // With no regulation rows or no staff rows, no summaries are written, but
                        // updatetime is still advanced below.
                        if (dsinfo.ds.Tables[0].Rows.Count > 0)
                        {
                            System.Data.DataTable dtregulation = dsinfo.ds.Tables[0];
                            dsinfo = staffDAO.selectstaff();
                            if (dsinfo.ds.Tables[0].Rows.Count > 0)
                            {
                                System.Data.DataTable dtstaff = dsinfo.ds.Tables[0];
                                for (int m = 0; m < dtstaff.Rows.Count; m++)//对每个员工进行统计;
                                {
                                    // djs counts whole days from updatetime up to, but not
                                    // including, today. For example, if updatetime is three days
                                    // back, k runs 0, 1 and 2, and today is left for a later run.
                                    TimeSpan djs = System.DateTime.Now.Date - System.DateTime.Parse(updatetime);
                                    for (int k = 0; k < djs.Days; k++)//逐日统计
                                    {
                                        nCiDao = 0; nQinTui = 0; sglAbsenteeism = 0f;

                                        // Rest days still get a summary row, written with weight 0
                                        // and no absence.
                                        if (!strrest.Contains(System.DateTime.Parse(updatetime).AddDays(k).DayOfWeek.ToString()))//非休息日进行考勤计算
                                        {
                                            strRemarks = "自动计算";
                                            sgl1 = 1f;
                                            for (int i = 0; i < dtregulation.Rows.Count; i++)//按考勤规定时段
                                            {
                                                // Fetches this staff member's punches inside the
                                                // period's window on day k. The times are built on
                                                // the updatetime date and then shifted forward by k
                                                // days.
                                                dsinfo = attendancedetailsDAO.selectAttendancedetails(dtstaff.Rows[m]["人员编号"].ToString(), System.DateTime.Parse(updatetime + " " + dtregulation.Rows[i]["atttimestar"].ToString()).AddDays(k), System.DateTime.Parse(updatetime + " " + dtregulation.Rows[i]["atttimeend"].ToString()).AddDays(k));
                                                System.Data.DataTable dt = dsinfo.ds.Tables[0];
                                                if (dt.Rows.Count > 0)//非旷工
                                                {
                                                    if (dtregulation.Rows[i]["timestar"].ToString() != "")//上班时间不为空
                                                    {
                                                        // Minutes from timestar to the first returned punch.
                                                        // With timestar 09:00 and late 30, a 09:10 punch
                                                        // gives 10, which counts as late; a 09:45 punch
                                                        // gives 45, which is charged absenteeism_day
                                                        // instead.
                                                        TimeSpan shijianshu = (System.DateTime.Parse(dt.Rows[0]["attendancedetails"].ToString()) - System.DateTime.Parse(updatetime + " " + dtregulation.Rows[i]["timestar"].ToString()).AddDays(k));//上班时间
                                                        if (shijianshu.TotalMinutes > System.Convert.ToInt32(dtregulation.Rows[i]["late"].ToString()))//上班时间迟到旷工
                                                        {
                                                            sglAbsenteeism += System.Convert.ToSingle(dtregulation.Rows[i]["absenteeism_day"].ToString());
                                                        }
                                                        else
                                                        {
                                                            if (shijianshu.TotalMinutes > 0) nCiDao += 1;//迟到
                                                            if (dtregulation.Rows[i]["timeend"].ToString() != "")//下班时间不为空
                                                            {
                                                                // Minutes from the last returned punch to timeend. A
                                                                // value above leaveearly is charged as absence and
                                                                // resets the day's late count to 0; a smaller
                                                                // positive value counts as one early leave.
                                                                shijianshu = System.DateTime.Parse(updatetime + " " + dtregulation.Rows[i]["timeend"].ToString()).AddDays(k) - System.DateTime.Parse(dt.Rows[dt.Rows.Count - 1]["attendancedetails"].ToString());
                                                                if (shijianshu.TotalMinutes > System.Convert.ToInt32(dtregulation.Rows[i]["leaveearly"].ToString()))//下班时间早退旷工
                                                                {
                                                                    sglAbsenteeism += System.Convert.ToSingle(dtregulation.Rows[i]["absenteeism_day"].ToString());
                                                                    nCiDao = 0;
                                                                }
                                                                else if (shijianshu.TotalMinutes > 0) nQinTui += 1;//早退
                                                            }
                                                        }
                                                    }
                                                    else//上班时间为空
                                                    {

                                                        // Periods without timestar are judged only on the
                                                        // departure side, using the same rule as above.
                                                        if (dtregulation.Rows[i]["timeend"].ToString() != "")
                                                        {
                                                            TimeSpan shijianshu = System.DateTime.Parse(updatetime + " " + dtregulation.Rows[i]["timeend"].ToString()).AddDays(k) - System.DateTime.Parse(dt.Rows[dt.Rows.Count - 1]["attendancedetails"].ToString());
                                                            if (shijianshu.TotalMinutes > System.Convert.ToInt32(dtregulation.Rows[i]["leaveearly"].ToString()))//下班时间早退旷工
                                                            {
                                                                sglAbsenteeism += System.Convert.ToSingle(dtregulation.Rows[i]["absenteeism_day"].ToString());
                                                                nCiDao = 0;
                                                            }
                                                            else if (shijianshu.TotalMinutes > 0) nQinTui += 1;//早退
                                                        }
                                                    }
                                                }
                                                else sglAbsenteeism += System.Convert.ToSingle(dtregulation.Rows[i]["absenteeism_day"].ToString());//旷工
                                            }
                                        }
                                        else
                                        {
                                            strRemarks = "休息日";
                                            sgl1 = 0f;
                                        }
                                        // The day is formatted as yyyyMMdd and read as an
                                        // eight-digit integer, which is stored as both the start
                                        // and end of the summary row.
                                        int ntime = System.Convert.ToInt32(System.DateTime.Parse(updatetime).AddDays(k).ToString("yyyyMMdd"));
                                        // Several periods can add up to more than a full day, so
                                        // the sum is capped; e.g. 0.5 plus 0.75 is stored as 1,
                                        // not 1.25.
                                        if (sglAbsenteeism > 1f) sglAbsenteeism = 1f;
                                        // Writes one row per staff member per day: expected
                                        // weight, attended weight (sgl1 minus absence), absence,
                                        // the late count and the early-leave count. On a rest day
                                        // all three weights are 0.
                                        trinfo = attendancelistDAO.insAtendancelist(dtstaff.Rows[m]["人员编号"].ToString(), dtstaff.Rows[m]["姓名"].ToString(), dtstaff.Rows[m]["部门"].ToString(), ntime, ntime, strRemarks, sgl1, sgl1 - sglAbsenteeism, sglAbsenteeism, nCiDao, nQinTui);
                                    }
                                }
                            }
                        }
                        #endregion
                        // Stores today's date so that the next run starts from today and a repeat
                        // on the same day is skipped. This status is what the method returns.
                        trinfo = kqinfoDAO.upDate(System.DateTime.Now.ToString("yyyy-MM-dd"));
                        #endregion
                    }

                }
            }
            return trinfo;
        }

        /// <summary>
        /// 旧版名称：按日期段重新计算网络考勤，交给 KQAttendanceDetails.UpData0
        /// </summary>
        public GARTATRO.Model.transitinfo upData_0(string strUpdatetime, string strLastDate)
        {
            // Only the error text of the delegated call is copied into a new transitinfo; its
            // other fields keep their defaults.
            return new GARTATRO.Model.transitinfo { strException = new KQAttendanceDetails().UpData0(strUpdatetime, strLastDate).StrException };
        }
    }
}
