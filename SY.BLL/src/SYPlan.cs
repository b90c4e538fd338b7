/*
 * Business layer for lesson plans. Each public method forwards to SYPlanDAO, and a few also
 * consult SYCourseGradeDAO, SYTeacherClassDAO and SYLabPlanDAO. Results come back as a DataSetInfo
 * (rows in Ds) or a TransitInfo (write result or RowsCount), and errors travel as a non-null
 * StrException rather than as exceptions. Methods that chain several calls check StrException
 * after each step and return at the first failure. Several queries treat the literal "所有" (all) as
 * a wildcard that picks a less specific DAO overload. The post-processing methods rebuild the
 * first table before handing the DataSet back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;

using GARTATRO.Model;
using SY.DAL_SQL;

namespace SY.BLL
{
    public class SYPlan
    {
        /// <summary>
        /// mg.Cu() is passed as the provider argument when SelectPlanAtt parses and formats dates
        /// and when SelectOverView formats its percentage.
        /// </summary>
        private readonly Mg mg = new Mg();
        /// <summary>
        /// Holds the latest query result. Every method overwrites it, and the chained methods route
        /// several queries through it, so it ends up referring to the last DAO result.
        /// </summary>
        DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Holds the latest write or count result. InsCopy and DelPlan write StrException onto
        /// whatever object it currently refers to when they stop before any insert or delete.
        /// </summary>
        TransitInfo trinfo = new TransitInfo();
        readonly SYPlanDAO sy_planDAO = new SYPlanDAO();
        readonly SYCourseGradeDAO courseDAO = new SYCourseGradeDAO();
        readonly SYTeacherClassDAO sy_teacherclassDAO = new SYTeacherClassDAO();
        readonly SYLabPlanDAO sy_labplanDAO = new SYLabPlanDAO();
        /// <summary>
        /// 新建计划
        /// </summary>
        /// <param name="nPaixu"></param>
        /// <param name="strSemestername"></param>
        /// <param name="strCoursecode"></param>
        /// <param name="strGrade"></param>
        /// <param name="strClass"></param>
        /// <param name="strStaffid"></param>
        /// <param name="strStaffname"></param>
        /// <param name="strPlanname"></param>
        /// <param name="strState"></param>
        /// <returns></returns>
        public TransitInfo Ins(int nPaixu, string strSemestername, string strCoursecode, string strGrade, string strClass, string strStaffid, string strStaffname, string strPlanname, string strState)
        {
            // Passes straight through. The new row's state is whatever the caller supplies.
            trinfo = sy_planDAO.Ins(nPaixu, strSemestername, strCoursecode, strGrade, strClass, strStaffid, strStaffname, strPlanname, strState);
            return trinfo;
        }
        /// <summary>
        /// Creates a plan for the given semester, class and teacher by copying planname,
        /// sycontents, syzhunbei and syattachment from the plan whose id is strId. Order number and
        /// state come from the parameters.
        /// </summary>
        public TransitInfo InsCopy(string strId, int nPaixu, string strSemestername, string strCoursecode, string strGrade, string strClass, string strStaffid, string strStaffname, string strState)
        {
            // Loads the source plan. A DAO error is copied into trinfo and nothing is inserted.
            dsinfo = sy_planDAO.SelectSemester(strId);
            if (dsinfo.StrException != null)
            {
                trinfo.StrException = dsinfo.StrException;
                return trinfo;
            }
            // When no row matches strId, no insert happens and trinfo is returned as it currently
            // stands; this method sets no error on it.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // Only the first matching row is copied, and its columns are read as strings.
                trinfo = sy_planDAO.Ins(nPaixu, strSemestername, strCoursecode, strGrade, strClass, strStaffid, strStaffname, dsinfo.Ds.Tables[0].Rows[0]["planname"].ToString(), strState,
                    dsinfo.Ds.Tables[0].Rows[0]["sycontents"].ToString(), dsinfo.Ds.Tables[0].Rows[0]["syzhunbei"].ToString(), dsinfo.Ds.Tables[0].Rows[0]["syattachment"].ToString());
            }
            return trinfo;
        }
        /// <summary>
        /// 11查询学科
        /// </summary>
        /// <param name="strCourse"></param>
        /// <returns></returns>
        public DataSetInfo SelectCourse(string strCourse)
        {
            dsinfo = sy_planDAO.SelectPlanCourse(strCourse);
            return dsinfo;
        }

        /// <summary>
        /// 查询课次计划--id
        /// </summary>
        /// <param name="strId"></param>
        /// <returns></returns>
        public DataSetInfo SelectSemester(string strId)
        {
            dsinfo = sy_planDAO.SelectSemester(strId);
            return dsinfo;
        }
        /// <summary>
        /// 查询课次计划，附件
        /// </summary>
        /// <param name="strId"></param>
        /// <returns></returns>
        public DataSetInfo SelectSyatt(string strId)
        {
            dsinfo = sy_planDAO.SelectSyAtt(strId);
            return dsinfo;
        }
        /// <summary>
        /// 查询课次计划
        /// </summary>
        /// <param name="strSemester"></param>
        /// <param name="strCourse"></param>
        /// <param name="strGrade"></param>
        /// <param name="strClass"></param>
        /// <returns></returns>
        public DataSetInfo SelectPlan(string strSemester, string strCourse, string strGrade, string strClass)
        {
            // "所有" for grade or class selects a DAO overload without that filter. The comparison
            // is ordinal, so only the exact string counts; an empty or padded value is passed on
            // as a real filter. Example: grade "所有" with class "3" goes to SelectPlanC, filtered
            // by class only.
            if (string.Equals(strGrade, "所有", StringComparison.Ordinal))
            {
                if (string.Equals(strClass, "所有", StringComparison.Ordinal))
                {
                    dsinfo = sy_planDAO.SelectPlan(strSemester, strCourse);
                }
                else
                {
                    dsinfo = sy_planDAO.SelectPlanC(strSemester, strCourse, strClass);
                }
            }
            else if (string.Equals(strClass, "所有", StringComparison.Ordinal))
            {
                dsinfo = sy_planDAO.SelectPlanG(strSemester, strCourse, strGrade);
            }
            else
            {
                dsinfo = sy_planDAO.SelectPlan(strSemester, strCourse, strGrade, strClass);
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询课次计划含附件
        /// </summary>
        /// <param name="strSemester"></param>
        /// <param name="strCourse"></param>
        /// <param name="strGrade"></param>
        /// <param name="strClass"></param>
        /// <returns></returns>
        public DataSetInfo SelectPlanAtt(string strSemester, string strCourse, string strGrade, string strClass)
        {
            // Makes the same four-way choice as SelectPlan, but against the queries that include
            // attachments.
            if (string.Equals(strGrade, "所有", StringComparison.Ordinal))
            {
                if (string.Equals(strClass, "所有", StringComparison.Ordinal))
                {
                    dsinfo = sy_planDAO.SelectPlanAtt(strSemester, strCourse);
                }
                else
                {
                    dsinfo = sy_planDAO.SelectPlanAttC(strSemester, strCourse, strClass);
                }
            }
            else if (string.Equals(strClass, "所有", StringComparison.Ordinal))
            {
                dsinfo = sy_planDAO.SelectPlanAttG(strSemester, strCourse, strGrade);
            }
            else
            {
                dsinfo = sy_planDAO.SelectPlanAtt(strSemester, strCourse, strGrade, strClass);
            }
            // Query errors are returned untouched, before the table is reshaped.
            if (dsinfo.StrException != null)
            {
                return dsinfo;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                DataTable dt = dsinfo.Ds.Tables[0];
                // classdate1 is the yyyy-MM-dd date that callers receive. It replaces classdate,
                // which is dropped after the loop.
                dt.Columns.Add("classdate1");
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // A blank class date means the date is taken from the lab plan record keyed by
                    // this plan's id, together with that record's classid. With no lab record,
                    // classdate1 stays empty for the row.
                    if (string.IsNullOrWhiteSpace(dt.Rows[i]["classdate"].ToString().Trim()))
                    {
                        // This overwrites dsinfo, so after the loop dsinfo may refer to the lab
                        // query's DataSet rather than the one dt came from. The rebuild below
                        // works in either case.
                        dsinfo = sy_labplanDAO.Select(dt.Rows[i]["id"].ToString());
                        if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                        {
                            // labdate is parsed and reformatted, so a stored date-time becomes a
                            // date only. A value Convert.ToDateTime cannot parse throws a
                            // FormatException out of this method.
                            dt.Rows[i]["classdate1"] = Convert.ToDateTime(dsinfo.Ds.Tables[0].Rows[0]["labdate"].ToString(), mg.Cu()).ToString("yyyy-MM-dd",mg.Cu());
                            dt.Rows[i]["classid"] = dsinfo.Ds.Tables[0].Rows[0]["classid"].ToString();
                        }
                    }
                    else
                    {
                        // Stored class dates are normalised to yyyy-MM-dd the same way.
                        dt.Rows[i]["classdate1"] = Convert.ToDateTime(dt.Rows[i]["classdate"].ToString(), mg.Cu()).ToString("yyyy-MM-dd", mg.Cu());
                    }
                }
                // The column is removed only after the loop, because every iteration reads
                // classdate.
                dt.Columns.Remove("classdate");
                // A DataTable can belong to only one DataSet, so a copy of dt is added after
                // clearing whichever DataSet dsinfo now holds.
                dsinfo.Ds.Tables.Clear();
                dsinfo.Ds.Tables.Add(dt.Copy());
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询记录列表
        /// </summary>
        /// <param name="strSemester"></param>
        /// <param name="strCourse"></param>
        /// <param name="strGrade"></param>
        /// <param name="strClass"></param>
        /// <returns></returns>
        public DataSetInfo SelectPlanList(string strSemester, string strCourse, string strGrade, string strClass)
        {
            dsinfo = sy_planDAO.SelectPlanList(strSemester, strCourse, strGrade, strClass);
            return dsinfo;
        }
        /// <summary>
        /// 删除计划
        /// </summary>
        /// <param name="strId"></param>
        /// <returns></returns>
        public TransitInfo DelPlan(string strId)
        {
            // Lookup errors abort the delete and are copied into trinfo.
            dsinfo = sy_labplanDAO.Select(strId);
            if (dsinfo.StrException != null)
            {
                trinfo.StrException = dsinfo.StrException;
                return trinfo;
            }
            // A plan that already has a lab plan record under its id is never deleted. The message
            // tells the user that a dedicated classroom has been booked for this lesson and the
            // classroom administrator must cancel the booking first.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                trinfo.StrException = "本节课已经申请了专用教室，不能删除；如需删除，请联系专用教室管理员取消本次专用教室使用申请。";
                return trinfo;
            }
            trinfo = sy_planDAO.Del(strId);
            return trinfo;
        }

        /// <summary>
        /// 修改计划状态
        /// </summary>
        /// <param name="strid"></param>
        /// <param name="strState"></param>
        /// <param name="strAtt"></param>
        /// <returns></returns>
        public TransitInfo UpdateState(string strid, string strState, string strAtt)
        {
            trinfo = sy_planDAO.UpdateState(strid, strState, strAtt);
            return trinfo;
        }
        /// <summary>
        /// Like the three-argument UpdateState, but also passes the date and class id through
        /// unchanged.
        /// </summary>
        public TransitInfo UpdateStateClassId(string strid, string strState,string strDate, string strClassid, string strAtt)
        {
            trinfo = sy_planDAO.UpdateStateClassId(strid, strState, strDate, strClassid, strAtt);
            return trinfo;
        }
        /// <summary>
        /// 修改计划
        /// </summary>
        /// <param name="strid"></param>
        /// <param name="nPaixu"></param>
        /// <param name="strPlanname"></param>
        /// <returns></returns>
        public TransitInfo UpdateState(string strid, int nPaixu, string strPlanname)
        {
            // This overload takes no state argument; only the id, order number and plan name are
            // passed on.
            trinfo = sy_planDAO.UpdateState(strid, nPaixu, strPlanname);
            return trinfo;
        }
        /// <summary>
        /// 修改课次计划
        /// </summary>
        /// <param name="strid"></param>
        /// <param name="strSycontents"></param>
        /// <param name="strSyzhunbei"></param>
        /// <returns></returns>
        public TransitInfo UpdateStateSyAtt(string strid, string strSycontents, string strSyzhunbei)
        {
            trinfo = sy_planDAO.UpdateStateSyAtt(strid, strSycontents, strSyzhunbei);
            return trinfo;
        }
        /// <summary>
        /// UpdateStateSyAtt and UpdateStateSyAttBbs take the same arguments and differ only in the
        /// DAO method they call.
        /// </summary>
        public TransitInfo UpdateStateSyAtt(string strid, string strSyattachment)
        {
            trinfo = sy_planDAO.UpdateStateSyAtt(strid, strSyattachment);
            return trinfo;
        }
        public TransitInfo UpdateStateSyAttBbs(string strid, string strSyattachment)
        {
            trinfo = sy_planDAO.UpdateStateSyAttBbs(strid, strSyattachment);
            return trinfo;
        }
        /// <summary>
        /// 上传--课次计划注意修改备注
        /// </summary>
        /// <param name="strid"></param>
        /// <param name="strSycontents"></param>
        /// <returns></returns>
        public TransitInfo UpdateStateZy(string strid, string strSycontents)
        {
            trinfo = sy_planDAO.UpdateStateZy(strid, strSycontents);
            return trinfo;
        }
        /// <summary>
        /// 修改计划
        /// </summary>
        /// <param name="strid"></param>
        /// <param name="strSycontents"></param>
        /// <param name="strSyzhunbei"></param>
        /// <param name="strState"></param>
        /// <returns></returns>
        public TransitInfo UpdateState(string strid, string strSycontents, string strSyzhunbei, string strState)
        {
            trinfo = sy_planDAO.UpdateState(strid, strSycontents, strSyzhunbei, strState);
            return trinfo;
        }


        /// <summary>
        /// 查询教师课次计划，实验准备上交情况查询专用
        /// </summary>
        /// <param name="strSemester"></param>
        /// <param name="strCourse"></param>
        /// <param name="strTeacherid"></param>
        /// <param name="strState"></param>
        /// <returns></returns>
        public DataSetInfo SelectPlanTeacher(string strSemester, string strCourse, string strTeacherid, string strState)
        {
            // A blank or whitespace course means no course filter. This differs from the "所有"
            // sentinel used by SelectPlan.
            if (string.IsNullOrWhiteSpace(strCourse))
            {
                dsinfo = sy_planDAO.SelectPlanTeacher(strSemester, strTeacherid, strState);
            }
            else
            {
                dsinfo = sy_planDAO.SelectPlanTeacher(strSemester, strCourse, strTeacherid, strState);
            }
            if (dsinfo.StrException != null)
            {
                return dsinfo;
            }
            // Unlike SelectPlanAtt, rows are patched in place. A blank classdate gets the raw
            // labdate text, unformatted, plus classid from the lab record; no column is added or
            // removed.
            DataTable dt = dsinfo.Ds.Tables[0];
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (string.IsNullOrWhiteSpace(dt.Rows[i]["classdate"].ToString()))
                {
                    // A new DAO instance is created for each blank row instead of using the
                    // sy_labplanDAO field. A lab lookup error returns that result at once, and the
                    // rows patched so far are not returned.
                    SYLabPlanDAO labDB = new SYLabPlanDAO();
                    dsinfo = labDB.Select(dt.Rows[i]["id"].ToString());
                    if (dsinfo.StrException != null)
                    {
                        return dsinfo;
                    }
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        dt.Rows[i]["classdate"] = dsinfo.Ds.Tables[0].Rows[0]["labdate"].ToString();
                        dt.Rows[i]["classid"] = dsinfo.Ds.Tables[0].Rows[0]["classid"].ToString();
                    }
                }
            }
            // dsinfo may now be the last lab query's DataSet, so the copy of dt is what carries
            // the result. With no blank rows it is the original DataSet, and its table is replaced
            // by a copy of itself.
            dsinfo.Ds.Tables.Clear();
            dsinfo.Ds.Tables.Add(dt.Copy());
            return dsinfo;
        }

        /// <summary>
        /// 实验课次计划制订总览查询--level
        /// </summary>
        /// <param name="strSemester"></param>
        /// <param name="strCoursecode"></param>
        /// <param name="strGrade"></param>
        /// <returns></returns>
        public DataSetInfo SelectOverView(string strSemester, string strCoursecode, string strGrade)
        {
            // The course's category is read first because it decides how progress is measured. An
            // empty result is reported as "查询学科异常。" (course lookup error).
            dsinfo = courseDAO.SelectCourseGrade(strSemester, strCoursecode);
            if (dsinfo.StrException != null)
            {
                return dsinfo;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count == 0)
            {
                dsinfo.StrException = "查询学科异常。";
                return dsinfo;
            }
            string categories = dsinfo.Ds.Tables[0].Rows[0]["categories"].ToString();
            // Produces one output row per class for this semester, course and grade. With no
            // classes, the empty result is returned as it is.
            dsinfo = sy_teacherclassDAO.SelectClass(strSemester, strCoursecode, strGrade);
            if (dsinfo.StrException != null)
            {
                return dsinfo;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                DataTable dt = dsinfo.Ds.Tables[0].Copy();
                // process is a text column that holds the progress label built below.
                dt.Columns.Add("process");
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // For lab courses ("实验"), progress is a ladder of SelectConn counts per class,
                    // checked in this order: no plans, any in editing, any awaiting review, all
                    // approved, otherwise percent done. The first match wins, so one plan still in
                    // "编辑" shows "制订计划中" (planning in progress) whatever state the other plans are
                    // in.
                    if (categories == "实验")
                    {
                        trinfo = sy_planDAO.SelectConn(strSemester, strCoursecode, strGrade, dt.Rows[i]["class"].ToString());
                        if (trinfo.StrException != null)
                        {
                            dsinfo.StrException = trinfo.StrException;
                            return dsinfo;
                        }
                        if (trinfo.RowsCount == 0)
                        {
                            dt.Rows[i]["process"] = "尚未制订计划";
                        }
                        else
                        {
                            //总的课时
                            int nCount = trinfo.RowsCount;
                            // nCount is the total number of plans for the class and becomes the
                            // denominator below. It is not zero here, because the zero case was
                            // handled above.
                            trinfo = sy_planDAO.SelectConn(strSemester, strCoursecode, strGrade, dt.Rows[i]["class"].ToString(), "编辑");
                            if (trinfo.StrException != null)
                            {
                                dsinfo.StrException = trinfo.StrException;
                                return dsinfo;
                            }
                            if (trinfo.RowsCount > 0)
                            {
                                dt.Rows[i]["process"] = "制订计划中";
                            }
                            else
                            {
                                // Reached only when no plan is in editing. Any plan awaiting
                                // review labels the class "待审核".
                                trinfo = sy_planDAO.SelectConn(strSemester, strCoursecode, strGrade, dt.Rows[i]["class"].ToString(), "待审核");
                                if (trinfo.StrException != null)
                                {
                                    dsinfo.StrException = trinfo.StrException;
                                    return dsinfo;
                                }
                                if (trinfo.RowsCount > 0)
                                {
                                    dt.Rows[i]["process"] = "待审核";
                                }
                                else
                                {
                                    trinfo = sy_planDAO.SelectConn(strSemester, strCoursecode, strGrade, dt.Rows[i]["class"].ToString(), "审核通过");
                                    if (trinfo.StrException != null)
                                    {
                                        dsinfo.StrException = trinfo.StrException;
                                        return dsinfo;
                                    }
                                    // Every plan being in "审核通过" gives "计划审核通过但尚未开始实施" (approved
                                    // but not yet carried out).
                                    if (trinfo.RowsCount == nCount)
                                    {
                                        dt.Rows[i]["process"] = "计划审核通过但尚未开始实施";
                                    }
                                    else
                                    {
                                        trinfo = sy_planDAO.SelectConn(strSemester, strCoursecode, strGrade, dt.Rows[i]["class"].ToString(), "完成");
                                        if (trinfo.StrException != null)
                                        {
                                            dsinfo.StrException = trinfo.StrException;
                                            return dsinfo;
                                        }
                                        // Percentage of plans in "完成" out of nCount, rounded half
                                        // away from zero. For example, 3 of 8 gives 37.5, shown as
                                        // "完成38%"; 7 of 20 gives "完成35%".
                                        double f = Math.Round(trinfo.RowsCount * 100d / nCount, 0, MidpointRounding.AwayFromZero);
                                        dt.Rows[i]["process"] = "完成" + f.ToString(mg.Cu()) + "%";
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Other categories report an absolute count of completed plans; for
                        // example, 12 rows gives "完成12课时" (12 lessons done).
                        trinfo = sy_planDAO.SelectConn(strSemester, strCoursecode, strGrade, dt.Rows[i]["class"].ToString(), "完成");
                        if (trinfo.StrException != null)
                        {
                            dsinfo.StrException = trinfo.StrException;
                            return dsinfo;
                        }
                        dt.Rows[i]["process"] = "完成" + trinfo.RowsCount.ToString() + "课时";
                    }
                }
                // dt was copied from the query table at the start, so the DataSet's table is
                // replaced only here, once every row has a label.
                dsinfo.Ds.Tables.Clear();
                dsinfo.Ds.Tables.Add(dt.Copy());
            }
            return dsinfo;
        }
        /// <summary>
        /// 必修学科学期制订课次计划总览查询
        /// </summary>
        /// <param name="strSemester"></param>
        /// <param name="strCourse"></param>
        /// <returns></returns>
        public DataSetInfo SelectOverView(string strSemester, string strCourse)
        {
            // This overload only confirms that the course exists for the semester; unlike the
            // three-argument overload, it does not use the category.
            dsinfo = courseDAO.SelectCourseGrade(strSemester, strCourse);
            if (dsinfo.StrException != null)
            {
                return dsinfo;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count == 0)
            {
                dsinfo.StrException = "查询学科异常。";
                return dsinfo;
            }
            // Rows here are per grade. Each grade is counted by passing class "0" to SelectConn,
            // so the count covers completed plans stored under that class value.
            dsinfo = sy_teacherclassDAO.SelectSemester(strSemester, strCourse);
            if (dsinfo.StrException != null)
            {
                return dsinfo;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                DataTable dt = dsinfo.Ds.Tables[0].Copy();
                dt.Columns.Add("process");
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    trinfo = sy_planDAO.SelectConn(strSemester, strCourse, dt.Rows[i]["grade"].ToString(),"0", "完成");
                    if (trinfo.StrException != null)
                    {
                        dsinfo.StrException = trinfo.StrException;
                        return dsinfo;
                    }
                    // Always an absolute lesson count, never a percentage, whatever the category.
                    dt.Rows[i]["process"] = "完成" + trinfo.RowsCount.ToString()+"课时";
                }
                dsinfo.Ds.Tables.Clear();
                dsinfo.Ds.Tables.Add(dt.Copy());
            }
            return dsinfo;
        }
    }
}
