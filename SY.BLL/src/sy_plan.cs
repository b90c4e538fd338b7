/*
 * Business-layer class for plan records. Most methods pass their arguments straight to sy_planDAO
 * and return its result, and a few combine several DAO calls. The selection methods choose one of
 * four DAO queries depending on whether grade and class are the literal "所有". selectPlan_att and
 * select_Plan_teacher fill a blank class date from the lab plan record that has the same id, and
 * delPlan refuses to delete a plan that already has such a record. The two selectoverview
 * overloads build a process column per class or per grade from repeated row counts. Every method
 * stores what it returns in the instance field dsinfo or trinfo, so a result stays there until the
 * next call on the same instance.
 */
using GARTATRO.Model;
using System;
using System.Collections.Generic;
using System.Data;
using SY.DAL_SQL;

///sy_plan数据模型bll层
///
namespace SY.BLL
{
    public class SY_Plan
    {        
        /// <summary>
        /// Used only in selectPlan_att, where mg.cu() is passed as the format provider when class
        /// dates are parsed and printed.
        /// </summary>
        mg mg = new mg();
        /// <summary>
        /// Shared query result. Methods overwrite it with each DAO result and return it.
        /// selectPlan_att and select_Plan_teacher also reassign it inside their loops, so the
        /// object returned is whatever was assigned last.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        /// <summary>
        /// Shared write result. insPlan_copy and delPlan set strException on it directly, so on
        /// those paths the object returned is the one left by the previous call, with only its
        /// message replaced.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        /// <summary>
        /// DAO for plan rows; it is the target of almost every call in this class.
        /// </summary>
        SY.DAL_SQL.sy_planDAO sy_planDAO = new SY.DAL_SQL.sy_planDAO();
        /// <summary>
        /// Used only by the selectoverview overloads, to read the course category before counting.
        /// </summary>
        SY.DAL_SQL.sy_coursegradeDAO courseDAO = new sy_coursegradeDAO();
        /// <summary>
        /// Supplies the class list (three-argument selectoverview) or grade list (two-argument
        /// selectoverview) that the process column is built on.
        /// </summary>
        SY.DAL_SQL.sy_teacherclassDAO sy_teacherclassDAO = new sy_teacherclassDAO();
        /// <summary>
        /// Lab plan lookup by plan id. delPlan uses it to block deletion and selectPlan_att uses it
        /// to fill missing dates.
        /// </summary>
        SY.DAL_SQL.sy_labplanDAO sy_labplanDAO = new sy_labplanDAO();

        /// <summary>
        /// 新增课程计划
        /// </summary>      
        /// <returns></returns>
        public GARTATRO.Model.transitinfo insPlan(int nPaixu, string strSemestername, string strCoursecode, string strGrade, string strClass, string strStaffid, string strStaffname, string strPlanname, string strState)
        {
            trinfo = sy_planDAO.insPlan(nPaixu, strSemestername, strCoursecode, strGrade, strClass, strStaffid, strStaffname, strPlanname, strState);
            return trinfo;
        }

        /// <summary>
        /// 新增课程计划
        /// </summary>      
        /// <returns></returns>
        public GARTATRO.Model.transitinfo insPlan_copy(string strId, int nPaixu, string strSemestername, string strCoursecode, string strGrade, string strClass, string strStaffid, string strStaffname, string strState)
        {
            // Reads the source plan by strId. Its planname, sycontents, syzhunbei and syattachment
            // are copied into the new plan; every other field comes from the arguments.
            dsinfo = sy_planDAO.selectSemester(strId);
            // A read failure is copied onto trinfo and returned before any insert is attempted.
            if (dsinfo.strException != null)
            {
                trinfo.strException = dsinfo.strException;
                return trinfo;
            }
            // If strId matches no row, nothing is inserted and trinfo is returned as the previous
            // call left it.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // Uses the twelve-argument insPlan overload and reads only the first matching row,
                // even if the query returned more than one.
                trinfo = sy_planDAO.insPlan(nPaixu, strSemestername, strCoursecode, strGrade, strClass, strStaffid, strStaffname, dsinfo.ds.Tables[0].Rows[0]["planname"].ToString(), strState, dsinfo.ds.Tables[0].Rows[0]["sycontents"].ToString(), dsinfo.ds.Tables[0].Rows[0]["syzhunbei"].ToString(), dsinfo.ds.Tables[0].Rows[0]["syattachment"].ToString());
            }
            return trinfo;
        }

        /// <summary>
        /// 根据要求查询该学科的课程安排
        /// </summary>     
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectPlan_course(string strCourse)
        {
            dsinfo = sy_planDAO.selectPlan_course(strCourse);
            return dsinfo;
        }

        /// <summary>
        /// 根据要求查询课程Id
        /// </summary>     
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectSemester(string strId)
        {
            // Same DAO query that insPlan_copy uses to read its source row.
            dsinfo = sy_planDAO.selectSemester(strId);
            return dsinfo;
        }

        /// <summary>
        /// 根据要求查询该学科的课程安排
        /// </summary>     
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectSyatt(string strId)
        {
            dsinfo = sy_planDAO.selectSyatt(strId);
            return dsinfo;
        }
        /// <summary>
        /// 根据学期，课程，年级查询该学科的课程安排 Comboo
        /// </summary>     
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectPlan(string strSemester, string strCourse, string strGrade, string strClass)
        {
            // Dispatches four ways on the literal "所有". If grade and class are both "所有", it calls
            // the two-argument selectPlan. If only grade is, it calls selectPlanC filtered by
            // class; if only class is, it calls selectPlanG filtered by grade; if neither is, it
            // calls the four-argument selectPlan. The comparison is ordinal, so null, empty or any
            // other text counts as a specific value.
            if (string.Equals(strGrade, "所有", StringComparison.Ordinal))
            {
                if (string.Equals(strClass, "所有", StringComparison.Ordinal))
                {
                    dsinfo = sy_planDAO.selectPlan(strSemester, strCourse);
                }
                else
                {
                    dsinfo = sy_planDAO.selectPlanC(strSemester, strCourse, strClass);
                }
            }
            else
            {
                if (string.Equals(strClass, "所有", StringComparison.Ordinal))
                {
                    dsinfo = sy_planDAO.selectPlanG(strSemester, strCourse, strGrade);
                }
                else
                {
                    dsinfo = sy_planDAO.selectPlan(strSemester, strCourse, strGrade, strClass);
                }
            }
            // dsinfo is returned unchanged from whichever query ran; no rows are post-processed
            // here, unlike selectPlan_att.
            return dsinfo;
        }

        /// <summary>
        /// 根据学期，课程，年级查询该学科的课程安排 Comboo 扩充附件
        /// </summary>     
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectPlan_att(string strSemester, string strCourse, string strGrade, string strClass)
        {
            // Same four-way dispatch as selectPlan, but it calls the attachment variants of each
            // query.
            if (string.Equals(strGrade, "所有", StringComparison.Ordinal))
            {
                if (string.Equals(strClass, "所有", StringComparison.Ordinal))
                {
                    dsinfo = sy_planDAO.selectPlanAtt(strSemester, strCourse);
                }
                else
                {
                    dsinfo = sy_planDAO.selectPlanAttC(strSemester, strCourse, strClass);
                }
            }
            else
            {
                if (string.Equals(strClass, "所有", StringComparison.Ordinal))
                {
                    dsinfo = sy_planDAO.selectPlanAttG(strSemester, strCourse, strGrade);
                }
                else
                {
                    dsinfo = sy_planDAO.selectPlanAtt(strSemester, strCourse, strGrade, strClass);
                }
            }
            // On a query error the result is returned before the table is touched, so it still
            // carries the classdate column and has no classdate1.
            if (dsinfo.strException != null)
            {
                return dsinfo;
            }
            // An empty result is also returned without reshaping, keeping classdate and lacking
            // classdate1, so callers see two different column layouts.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                //实验课时去专用教排课管理找到相应的计划上课日期
                DataTable table = dsinfo.ds.Tables[0];
                // Columns.Add with only a name creates a string column. classdate1 therefore holds
                // text in yyyy-MM-dd form and takes the place of classdate, which is removed after
                // the loop.
                table.Columns.Add("classdate1");
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    // A blank or whitespace classdate means the date is kept in the lab plan
                    // record keyed by this row's id. The row then takes labdate and classid from
                    // the first lab plan row found; if none exists, classdate1 stays empty.
                    if (string.IsNullOrWhiteSpace(table.Rows[i]["classdate"].ToString().Trim()))
                    {
                        // This overwrites dsinfo. After the loop dsinfo may refer to the last lab
                        // plan lookup rather than the original query, while table still refers to
                        // the original table. The lookup's strException is not consulted before
                        // its rows are read.
                        dsinfo = sy_labplanDAO.selectlabplan(table.Rows[i]["id"].ToString());
                        if (dsinfo.ds.Tables[0].Rows.Count > 0)
                        {
                            // Parses labdate with the provider from mg.cu() and reformats it
                            // keeping only the date part, so any time of day is dropped. Text that
                            // cannot be parsed makes Convert.ToDateTime throw a FormatException.
                            table.Rows[i]["classdate1"] = Convert.ToDateTime(dsinfo.ds.Tables[0].Rows[0]["labdate"].ToString(), mg.cu()).ToString("yyyy-MM-dd", mg.cu());
                            table.Rows[i]["classid"] = dsinfo.ds.Tables[0].Rows[0]["classid"].ToString();
                        }
                    }
                    else
                    {
                        // A filled classdate is normalised the same way into classdate1, so every
                        // non-empty classdate1 has the same yyyy-MM-dd shape whatever its source.
                        table.Rows[i]["classdate1"] = Convert.ToDateTime(table.Rows[i]["classdate"].ToString(), mg.cu()).ToString("yyyy-MM-dd", mg.cu());
                    }

                }
                // Removing classdate leaves classdate1 as the only date column in the returned
                // table.
                table.Columns.Remove("classdate");
                // Clears the dataset dsinfo now refers to and adds a copy of table. Copying is
                // needed because a DataTable that still belongs to another DataSet cannot be
                // added, and the returned dataset ends with the reshaped table as its single
                // table.
                dsinfo.ds.Tables.Clear();
                dsinfo.ds.Tables.Add(table.Copy());
            }

            return dsinfo;
        }

        /// <summary>
        /// 根据要求查询该学科的课程安排
        /// </summary>     
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectPlan_list(string strSemester, string strCourse, string strGrade, string strClass)
        {
            dsinfo = sy_planDAO.selectPlan_list(strSemester, strCourse, strGrade, strClass);
            return dsinfo;
        }



        /// <summary>
        /// 删除信息
        /// </summary>        
        /// <param name="strId">Id</param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo delPlan(string strId)
        {
            // Deletion is refused while any lab plan record exists for this plan id. The message
            // tells the user to have the lab room request cancelled first.
            dsinfo = sy_labplanDAO.selectlabplan(strId);
            if (dsinfo.strException != null)
            {
                trinfo.strException = dsinfo.strException;
                return trinfo;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                trinfo.strException = "本节课已经申请了专用教室，不能删除；如需删除，请联系专用教室管理员取消本次专用教室使用申请。";
                return trinfo;
            }
            // Reached only when the lookup succeeded and returned no rows.
            trinfo = sy_planDAO.delPlan(strId);
            return trinfo;
        }

        /// <summary>
        /// 修改课程状态
        /// </summary>  
        /// <param name="strid">标识</param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo updatestate(string strid, string strState, string strAtt)
        {
            trinfo = sy_planDAO.updatestate(strid, strState, strAtt);
            return trinfo;
        }

        /// <summary>
        /// 修改课程状态
        /// </summary>  
        /// <param name="strid">标识</param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo updatestate_classid(string strid, string strState, string strDate, string strClassid, string strAtt)
        {
            trinfo = sy_planDAO.updatestate_classid(strid, strState, strDate, strClassid, strAtt);
            return trinfo;
        }

        /// <summary>
        /// 修改课程interid
        /// </summary>  
        /// <param name="strid">标识</param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo updatestate(string strid, int nPaixu, string strPlanname)
        {
            // This overload takes nPaixu and a plan name instead of state and attachment; the
            // compiler picks it by the int second argument.
            trinfo = sy_planDAO.updatestate(strid, nPaixu, strPlanname);
            return trinfo;
        }


        /// <summary>
        /// 修改课程状态
        /// </summary>  
        /// <param name="strid">标识</param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo updatestate_syatt(string strid, string strSycontents, string strSyzhunbei)
        {
            trinfo = sy_planDAO.updatestate_syatt(strid, strSycontents, strSyzhunbei);
            return trinfo;
        }

        /// <summary>
        /// 修改课程状态
        /// </summary>  
        /// <param name="strid">标识</param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo updatestate_syatt(string strid, string strSyattachment)
        {
            // Two-string overload, told apart from the three-string updatestate_syatt by argument
            // count only.
            trinfo = sy_planDAO.updatestate_syatt(strid, strSyattachment);
            return trinfo;
        }

        /// <summary>
        /// 修改课程状态 报表
        /// </summary>  
        /// <param name="strid">标识</param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo updatestate_syatt_bbs(string strid, string strSyattachment)
        {
            trinfo = sy_planDAO.updatestate_syatt_bbs(strid, strSyattachment);
            return trinfo;
        }

        /// <summary>
        /// 修改课程摘要 教案
        /// </summary>  
        /// <param name="strid">标识</param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo updatestate_zy(string strid, string strSycontents)
        {
            trinfo = sy_planDAO.updatestate_zy(strid,strSycontents);
            return trinfo;
        }

        /// <summary>
        /// 修改课程状态
        /// </summary>  
        /// <param name="strid">标识</param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo updatestate(string strid, string strSycontents, string strSyzhunbei,string strState)
        {
            // Four-string overload, separate from the three-string updatestate(strid, strState,
            // strAtt); the argument count decides which update runs.
            trinfo = sy_planDAO.updatestate(strid, strSycontents, strSyzhunbei, strState);
            return trinfo;
        }
        /// <summary>
        /// 查询教师计划
        /// </summary>       
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo select_Plan_teacher(string strSemester, string strCourse, string strTeacherid, string strState)
        {
            // A null or blank course picks the three-argument query, which has no course filter.
            if (string.IsNullOrWhiteSpace(strCourse))
            {
                dsinfo = sy_planDAO.select_Plan_teacher(strSemester, strTeacherid, strState);
            }
            else
            {
                dsinfo = sy_planDAO.select_Plan_teacher(strSemester, strCourse, strTeacherid, strState);
            }

            // A failed plan query is returned before any lab plan lookups.
            if (dsinfo.strException != null)
            {
                return dsinfo;
            }

            DataTable table = dsinfo.ds.Tables[0];
            for (int i = 0; i < table.Rows.Count; i++)
            {
                // Rows with a blank classdate take labdate and classid from the lab plan record
                // with this row's id. Unlike selectPlan_att, the value is copied as text without
                // reformatting, the column keeps its name, and a lookup error aborts the whole
                // query.
                if (string.IsNullOrWhiteSpace(table.Rows[i]["classdate"].ToString()))  //课时规划
                {
                    sy_labplanDAO labplanDAO = new sy_labplanDAO();
                    // Overwrites dsinfo, which is why the dataset is rebuilt from table below.
                    dsinfo = labplanDAO.selectlabplan(table.Rows[i]["id"].ToString());
                    if (dsinfo.strException != null)
                    {
                        return dsinfo;
                    }
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        table.Rows[i]["classdate"] = dsinfo.ds.Tables[0].Rows[0]["labdate"].ToString();
                        table.Rows[i]["classid"] = dsinfo.ds.Tables[0].Rows[0]["classid"].ToString();
                    }
                }
            }
            // The dataset dsinfo now refers to gets a copy of the edited table as its only table,
            // whether or not any lookup ran.
            dsinfo.ds.Tables.Clear();
            dsinfo.ds.Tables.Add(table.Copy());

            return dsinfo;
        }


        /// <summary>
        /// 查询课程各科计划制订情况
        /// </summary>       
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectoverview(string strSemester, string strCoursecode, string strGrade)
        {
            //查询学科类型
            dsinfo = courseDAO.selectCoursegrade(strSemester, strCoursecode);
            // A course-grade query error is returned before any classes are listed.
            if (dsinfo.strException != null)
            {
                return dsinfo;
            }
            // A course with no course-grade row is reported as an error instead of being given a
            // default category.
            if (dsinfo.ds.Tables[0].Rows.Count == 0)
            {

                dsinfo.strException = "查询学科异常。";
                return dsinfo;
            }
            // The category decides the text: "实验" classes get a status ladder, and any other
            // category gets a count of completed rows.
            string strCategories = dsinfo.ds.Tables[0].Rows[0]["categories"].ToString();
            dsinfo = sy_teacherclassDAO.selectClass(strSemester, strCoursecode, strGrade);
            if (dsinfo.strException != null)
            {
                return dsinfo;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // Works on a copy, so adding the process column does not change the teacher-class
                // result table itself.
                DataTable table = dsinfo.ds.Tables[0].Copy();
                table.Columns.Add("process");
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    // Status ladder, checked in this order for each class. No plan rows means
                    // 尚未制订计划. Any row in 编辑 means 制订计划中, and otherwise any row in 待审核 means 待审核.
                    // If every row is 审核通过 it is approved but not started; failing all of these,
                    // the share of rows in 完成 is shown as a percentage.
                    if (strCategories == "实验")
                    {
                        trinfo = sy_planDAO.selectconn(strSemester, strCoursecode, strGrade, table.Rows[i]["class"].ToString());
                        if (trinfo.strException != null)
                        {
                            dsinfo.strException = trinfo.strException;
                            return dsinfo;
                        }
                        if (trinfo.rowscount == 0)
                        {
                            table.Rows[i]["process"] = "尚未制订计划";
                        }
                        else
                        {
                            // nSum is the class's total plan row count and the denominator for the
                            // later comparisons. It is at least 1 here because zero was handled
                            // above.
                            int nSum = trinfo.rowscount;
                            trinfo = sy_planDAO.selectconn(strSemester, strCoursecode, strGrade, table.Rows[i]["class"].ToString(), "编辑");
                            if (trinfo.strException != null)
                            {
                                dsinfo.strException = trinfo.strException;
                                return dsinfo;
                            }
                            if (trinfo.rowscount > 0)
                            {
                                table.Rows[i]["process"] = "制订计划中";
                            }
                            else
                            {
                                trinfo = sy_planDAO.selectconn(strSemester, strCoursecode, strGrade, table.Rows[i]["class"].ToString(), "待审核");
                                if (trinfo.strException != null)
                                {
                                    dsinfo.strException = trinfo.strException;
                                    return dsinfo;
                                }
                                if (trinfo.rowscount > 0)
                                {
                                    table.Rows[i]["process"] = "待审核";
                                }
                                else
                                {
                                    trinfo = sy_planDAO.selectconn(strSemester, strCoursecode, strGrade, table.Rows[i]["class"].ToString(), "审核通过");
                                    if (trinfo.strException != null)
                                    {
                                        dsinfo.strException = trinfo.strException;
                                        return dsinfo;
                                    }
                                    // Equality with nSum means every plan row is approved. A
                                    // partial approved count, for example 3 of 5 with the other 2
                                    // already 完成, falls through to the percentage.
                                    if (trinfo.rowscount == nSum)
                                    {
                                        table.Rows[i]["process"] = "计划审核通过但尚未开始实施";
                                    }
                                    else
                                    {
                                        trinfo = sy_planDAO.selectconn(strSemester, strCoursecode, strGrade, table.Rows[i]["class"].ToString(), "完成");
                                        if (trinfo.strException != null)
                                        {
                                            dsinfo.strException = trinfo.strException;
                                            return dsinfo;
                                        }
                                        // Example: nSum 8 with 3 完成 rows gives 37.5, which
                                        // AwayFromZero rounds to 38, so the text is 完成38%. With 1
                                        // of 3, 33.33 rounds to 33.
                                        double dfinish = Math.Round((trinfo.rowscount * 100.0 / nSum), 0, MidpointRounding.AwayFromZero);
                                        table.Rows[i]["process"] = "完成" + dfinish.ToString() + "%";
                                    }
                                }
                            }

                        }
                    }
                    else
                    {
                        // Non-"实验" categories skip the ladder and show the raw count of 完成 rows as
                        // class hours; for example, 5 rows gives 完成5课时.
                        trinfo = sy_planDAO.selectconn(strSemester, strCoursecode, strGrade, table.Rows[i]["class"].ToString(), "完成");
                        if (trinfo.strException != null)
                        {
                            dsinfo.strException = trinfo.strException;
                            return dsinfo;
                        }
                        table.Rows[i]["process"] = "完成" + trinfo.rowscount.ToString() + "课时";

                    }
                }
                // Replaces the dataset's tables with a copy of the edited table so the returned
                // dsinfo carries the process column.
                dsinfo.ds.Tables.Clear();
                dsinfo.ds.Tables.Add(table.Copy());
            }

            return dsinfo;
        }

        /// <summary>
        /// 查询课程各科计划制订情况
        /// </summary>       
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectoverview(string strSemester, string strCourse)
        {
            //查询学科类型
            dsinfo = courseDAO.selectCoursegrade(strSemester, strCourse);
            if (dsinfo.strException != null)
            {
                return dsinfo;
            }
            if (dsinfo.ds.Tables[0].Rows.Count == 0)
            {

                dsinfo.strException = "查询学科异常。";
                return dsinfo;
            }
            string strCategories = dsinfo.ds.Tables[0].Rows[0]["categories"].ToString();


            // Lists rows per grade for the semester and course, rather than per class as in the
            // three-argument overload.
            dsinfo = sy_teacherclassDAO.selectSemester(strSemester, strCourse);
            if (dsinfo.strException != null)
            {
                return dsinfo;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                DataTable table = dsinfo.ds.Tables[0].Copy();
                table.Columns.Add("process");
                for (int i = 0; i < table.Rows.Count; i++)
                {

                    // Passes "0" as the class argument and counts 完成 rows per grade. Every grade
                    // gets the class-hour text, with no status ladder.
                    trinfo = sy_planDAO.selectconn(strSemester, strCourse, table.Rows[i]["grade"].ToString(), "0", "完成");
                    if (trinfo.strException != null)
                    {
                        dsinfo.strException = trinfo.strException;
                        return dsinfo;
                    }
                    table.Rows[i]["process"] = "完成" + trinfo.rowscount.ToString() + "课时";


                }
                // Same table swap as the three-argument overload, so the process column reaches
                // the caller.
                dsinfo.ds.Tables.Clear();
                dsinfo.ds.Tables.Add(table.Copy());
            }

            return dsinfo;
        }
    }
}
