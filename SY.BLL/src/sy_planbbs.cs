/*
 * Business-layer class for planbbs records, built on the same pattern as SY_Plan: most methods
 * forward their arguments to sy_planbbsDAO and return the result through the instance fields
 * dsinfo and trinfo. updatesData is the one place that writes plan rows. When the new state is
 * "已发送", it inserts a plan in state 编辑 through sy_planDAO for each class row from selectClassA,
 * and only then saves the planbbs row. The selection dispatch keys on course and grade being "所有".
 * select_Plan_teacher and both selectoverview overloads apply the same date-fill and progress
 * rules as SY_Plan, but count through sy_planbbsDAO.
 */
using GARTATRO.Model;
using System;
using System.Data;
using SY.DAL_SQL;

///sy_planbbs数据模型bll层
///
namespace SY.BLL
{
    public class SY_Planbbs
    {        
        /// <summary>
        /// Shared query result, overwritten and returned by each query method; select_Plan_teacher
        /// reassigns it inside its loop.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        /// <summary>
        /// Shared write result. insPlan_copy and updatesData set strException on it directly when a
        /// read fails, leaving its other members as the previous call left them.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        /// <summary>
        /// DAO for planbbs rows; it is the target of almost every call in this class.
        /// </summary>
        SY.DAL_SQL.sy_planbbsDAO sy_planbbsDAO = new SY.DAL_SQL.sy_planbbsDAO();
        /// <summary>
        /// Used only by the selectoverview overloads to read the course category.
        /// </summary>
        SY.DAL_SQL.sy_coursegradeDAO courseDAO = new sy_coursegradeDAO();
        /// <summary>
        /// Supplies class rows for updatesData and the three-argument selectoverview, and grade
        /// rows for the two-argument selectoverview.
        /// </summary>
        SY.DAL_SQL.sy_teacherclassDAO sy_teacherclassDAO = new sy_teacherclassDAO();
        /// <summary>
        /// Used only by updatesData to insert one plan row per class.
        /// </summary>
        SY.DAL_SQL.sy_planDAO sy_planDAO = new sy_planDAO();

        /// <summary>
        /// 新增课程计划
        /// </summary>      
        /// <returns></returns>
        public GARTATRO.Model.transitinfo insPlanbbs(int nPaixu, string strSemestername, string strCoursecode, string strGrade, string strStaffid, string strStaffname, string strPlanname)
        {
            trinfo = sy_planbbsDAO.insPlanbbs(nPaixu, strSemestername, strCoursecode, strGrade, strStaffid, strStaffname, strPlanname);
            return trinfo;
        }

        /// <summary>
        /// 新增课程计划
        /// </summary>      
        /// <returns></returns>
        public GARTATRO.Model.transitinfo insPlan_copy(string strId, int nPaixu, string strSemestername, string strCoursecode, string strGrade, string strClass, string strStaffid, string strStaffname, string strState)
        {
            // Reads the source through selectplanbbs, then passes planname, sycontents, syzhunbei
            // and syattachment from its first row, together with the arguments, to the
            // twelve-argument sy_planbbsDAO.insPlan.
            dsinfo = sy_planbbsDAO.selectplanbbs(strId);
            if (dsinfo.strException != null)
            {
                trinfo.strException = dsinfo.strException;
                return trinfo;
            }
            // If strId matches no row, nothing is inserted and trinfo is returned as the previous
            // call left it.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                trinfo = sy_planbbsDAO.insPlan(nPaixu, strSemestername, strCoursecode, strGrade, strClass, strStaffid, strStaffname, dsinfo.ds.Tables[0].Rows[0]["planname"].ToString(), strState, dsinfo.ds.Tables[0].Rows[0]["sycontents"].ToString(), dsinfo.ds.Tables[0].Rows[0]["syzhunbei"].ToString(), dsinfo.ds.Tables[0].Rows[0]["syattachment"].ToString());
            }
            return trinfo;
        }

        /// <summary>
        /// 根据要求查询该学科的课程安排
        /// </summary>     
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectPlan_course(string strCourse)
        {
            dsinfo = sy_planbbsDAO.selectPlan_course(strCourse);
            return dsinfo;
        }

        public GARTATRO.Model.datasetinfo selectplanbbs(string strId)
        {
            dsinfo = sy_planbbsDAO.selectplanbbs(strId);
            return dsinfo;
        }
        /// <summary>
        /// 根据学期，课程，年级查询该学科的课程安排 Comboo
        /// </summary>     
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectPlanbbs(string strSemester, string strCourse, string strGrade)
        {
            // Dispatches on course and grade, whereas SY_Plan keys on grade and class. If both are
            // "所有", only the semester is used. If only course is "所有", the query filters by grade
            // (selectPlanbbsG); if only grade is, it filters by course (selectPlanbbsC); if
            // neither is, both filters apply. The comparison is ordinal, so null or empty counts
            // as a specific value.
            if (string.Equals(strCourse, "所有", StringComparison.Ordinal))
            {
                if (string.Equals(strGrade, "所有", StringComparison.Ordinal))
                {
                    dsinfo = sy_planbbsDAO.selectPlanbbs(strSemester);
                }
                else
                {
                    dsinfo = sy_planbbsDAO.selectPlanbbsG(strSemester, strGrade);
                }
            }
            else
            {
                if (string.Equals(strGrade, "所有", StringComparison.Ordinal))
                {
                    dsinfo = sy_planbbsDAO.selectPlanbbsC(strSemester, strCourse);
                }
                else
                {
                    dsinfo = sy_planbbsDAO.selectPlanbbs(strSemester, strCourse, strGrade);
                }
            }
            return dsinfo;
        }



        /// <summary>
        /// 根据要求查询该学科的课程安排
        /// </summary>     
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectPlan_list(string strSemester, string strCourse, string strGrade)
        {
            dsinfo = sy_planbbsDAO.selectPlan_list(strSemester, strCourse, strGrade);
            return dsinfo;
        }



        /// <summary>
        /// 删除信息
        /// </summary>        
        /// <param name="strId">Id</param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo delPlan(string strId)
        {
            // Unlike SY_Plan.delPlan, no lab plan lookup is made before deleting.
            trinfo = sy_planbbsDAO.delPlan(strId);
            return trinfo;
        }

        /// <summary>
        /// 修改课程状态
        /// </summary>  
        /// <param name="strid">标识</param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo updatestate(string strid, string strState, string strAtt)
        {
            trinfo = sy_planbbsDAO.updatestate(strid, strState, strAtt);
            return trinfo;
        }

        /// <summary>
        /// 修改课程状态
        /// </summary>  
        /// <param name="strid">标识</param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo updatestate_classid(string strid, string strState, string strDate, string strClassid, string strAtt)
        {
            trinfo = sy_planbbsDAO.updatestate_classid(strid, strState, strDate, strClassid, strAtt);
            return trinfo;
        }


        /// <summary>
        /// 修改课程interid
        /// </summary>  
        /// <param name="strid">标识</param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo updatestate(string strid, int nPaixu, string strPlanname)
        {
            // This overload takes nPaixu and a plan name; the int second argument selects it over
            // the three-string updatestate.
            trinfo = sy_planbbsDAO.updatestate(strid, nPaixu, strPlanname);
            return trinfo;
        }



        public GARTATRO.Model.transitinfo updatesData(string strid, string strSycontents, string strSyzhunbei, string strSyattachment, string strState, string strSemester, string strCourse, string strGrade,string strBiaoti,int nPaixu)
        {
            
            // Only the exact state "已发送" sends the content out to classes. For any other state,
            // only the planbbs row is updated.
            if (strState == "已发送")
            {
                // selectClassA supplies class, teacherid and teachername for each row. With no
                // rows the loop does nothing and only the planbbs update follows.
                dsinfo = sy_teacherclassDAO.selectClassA(strSemester, strCourse, strGrade);
                if (dsinfo.strException != null)
                {
                    trinfo.strException = dsinfo.strException;
                    return trinfo;
                }
                // Each insert result replaces trinfo and is checked; a failed insert for one
                // class stops the loop and returns before the template is updated.
                for (int j = 0; j < dsinfo.ds.Tables[0].Rows.Count; j++)
                {
                    // Each class gets a plan titled strBiaoti in state 编辑, with the same
                    // sycontents, syzhunbei and syattachment. Plans inserted for earlier classes
                    // remain if a later insert fails.
                    trinfo = sy_planDAO.insPlan1(nPaixu, strSemester, strCourse, strGrade, dsinfo.ds.Tables[0].Rows[j]["class"].ToString(), dsinfo.ds.Tables[0].Rows[j]["teacherid"].ToString(), dsinfo.ds.Tables[0].Rows[j]["teachername"].ToString(),strBiaoti ,"编辑", strSycontents, strSyzhunbei, strSyattachment);
                    if (trinfo.strException != null)
                    {
                        return trinfo;
                    }
                }
            }
            // The planbbs row is saved with strState exactly as given. Calling this again with
            // "已发送" runs the per-class inserts again for every class returned.
            trinfo = sy_planbbsDAO.updatesData(strid, strSycontents, strSyzhunbei, strSyattachment, strState);
            return trinfo;

        }

        /// <summary>
        /// 修改课程摘要 教案
        /// </summary>  
        /// <param name="strid">标识</param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo updatestate_zy(string strid, string strSycontents,string strSyattachment)
        {
            // Three-argument update that writes sycontents and syattachment together.
            trinfo = sy_planbbsDAO.updatestate_zy(strid,strSycontents,strSyattachment);
            return trinfo;
        }

        /// <summary>
        /// 修改课程状态
        /// </summary>  
        /// <param name="strid">标识</param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo updatestate(string strid, string strSycontents, string strSyzhunbei, string strSyattachment, string strState)
        {
            // Five-argument overload of updatestate; the argument count separates it from the
            // three-argument ones.
            trinfo = sy_planbbsDAO.updatestate(strid, strSycontents, strSyzhunbei, strSyattachment, strState);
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
                dsinfo = sy_planbbsDAO.select_Plan_teacher(strSemester, strTeacherid, strState);
            }
            else
            {
                dsinfo = sy_planbbsDAO.select_Plan_teacher(strSemester, strCourse, strTeacherid, strState);
            }

            // A failed query is returned before any lab plan lookups.
            if (dsinfo.strException != null)
            {
                return dsinfo;
            }

            DataTable table = dsinfo.ds.Tables[0];
            for (int i = 0; i < table.Rows.Count; i++)
            {
                // Only an empty string counts as missing here; a DBNull value also gives an empty
                // string from ToString. SY_Plan uses IsNullOrWhiteSpace instead, so a
                // whitespace-only classdate is left as it is here.
                if (table.Rows[i]["classdate"].ToString() == "")  //课时规划
                {
                    sy_labplanDAO labplanDAO = new sy_labplanDAO();
                    // Overwrites dsinfo with the lab plan lookup, so its error is returned
                    // directly. The original table is rebuilt into dsinfo below.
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
            // Gives the dataset dsinfo now refers to a copy of the edited table as its only table.
            dsinfo.ds.Tables.Clear();
            dsinfo.ds.Tables.Add(table.Copy());

            return dsinfo;
        }


        /// <summary>
        /// 查询课程各科计划制订情况
        /// </summary>       
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectoverview(string strSemester, string strCourse, string strGrade)
        {
            //查询学科类型
            dsinfo = courseDAO.selectCoursegrade(strSemester, strCourse);
            // A course-grade query error is returned before any classes are listed.
            if (dsinfo.strException != null)
            {
                return dsinfo;
            }
            // A missing course-grade row is reported as an error instead of being given a default
            // category.
            if (dsinfo.ds.Tables[0].Rows.Count == 0)
            {

                dsinfo.strException = "查询学科异常。";
                return dsinfo;
            }
            // "实验" selects the status ladder below; any other category gets a count of completed
            // rows.
            string strCategories = dsinfo.ds.Tables[0].Rows[0]["categories"].ToString();
            dsinfo = sy_teacherclassDAO.selectClass(strSemester, strCourse, strGrade);
            if (dsinfo.strException != null)
            {
                return dsinfo;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // Works on a copy so the added process column stays out of the teacher-class
                // result table.
                DataTable table = dsinfo.ds.Tables[0].Copy();
                table.Columns.Add("process");
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    // Same order of checks as SY_Plan: no rows, then 编辑, then 待审核, then all 审核通过,
                    // then the completion percentage. The counts come from
                    // sy_planbbsDAO.selectconn.
                    if (strCategories == "实验")
                    {
                        trinfo = sy_planbbsDAO.selectconn(strSemester, strCourse, strGrade, table.Rows[i]["class"].ToString());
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
                            // Total row count for the class, at least 1 here, used as the
                            // denominator below.
                            int nSum = trinfo.rowscount;
                            trinfo = sy_planbbsDAO.selectconn(strSemester, strCourse, strGrade, table.Rows[i]["class"].ToString(), "编辑");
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
                                trinfo = sy_planbbsDAO.selectconn(strSemester, strCourse, strGrade, table.Rows[i]["class"].ToString(), "待审核");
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
                                    trinfo = sy_planbbsDAO.selectconn(strSemester, strCourse, strGrade, table.Rows[i]["class"].ToString(), "审核通过");
                                    if (trinfo.strException != null)
                                    {
                                        dsinfo.strException = trinfo.strException;
                                        return dsinfo;
                                    }
                                    // Only an approved count equal to the total gives the
                                    // approved-but-not-started text.
                                    if (trinfo.rowscount == nSum)
                                    {
                                        table.Rows[i]["process"] = "计划审核通过但尚未开始实施";
                                    }
                                    else
                                    {
                                        trinfo = sy_planbbsDAO.selectconn(strSemester, strCourse, strGrade, table.Rows[i]["class"].ToString(), "完成");
                                        if (trinfo.strException != null)
                                        {
                                            dsinfo.strException = trinfo.strException;
                                            return dsinfo;
                                        }
                                        // Example: nSum 3 with 2 完成 rows gives 66.67, which rounds
                                        // to 67, so the text is 完成67%. With 1 of 2, the midpoint
                                        // 50 stays 50.
                                        double dfinish = Math.Round((trinfo.rowscount * 100.0 / nSum), 0, MidpointRounding.AwayFromZero);
                                        table.Rows[i]["process"] = "完成" + dfinish.ToString() + "%";
                                    }
                                }
                            }

                        }
                    }
                    else
                    {
                        // Non-"实验" categories show the number of 完成 rows as class hours, for
                        // example 完成4课时.
                        trinfo = sy_planbbsDAO.selectconn(strSemester, strCourse, strGrade, table.Rows[i]["class"].ToString(), "完成");
                        if (trinfo.strException != null)
                        {
                            dsinfo.strException = trinfo.strException;
                            return dsinfo;
                        }
                        table.Rows[i]["process"] = "完成" + trinfo.rowscount.ToString() + "课时";

                    }
                }
                // The table swap lets the returned dsinfo carry the process column.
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


            // Lists grades for the semester and course; each grade gets one process value.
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

                    // Passes "0" as the class argument and counts 完成 rows per grade, with no
                    // status ladder.
                    trinfo = sy_planbbsDAO.selectconn(strSemester, strCourse, table.Rows[i]["grade"].ToString(), "0", "完成");
                    if (trinfo.strException != null)
                    {
                        dsinfo.strException = trinfo.strException;
                        return dsinfo;
                    }
                    table.Rows[i]["process"] = "完成" + trinfo.rowscount.ToString() + "课时";


                }
                // Replaces the dataset's tables with a copy of the edited table.
                dsinfo.ds.Tables.Clear();
                dsinfo.ds.Tables.Add(table.Copy());
            }

            return dsinfo;
        }



        /// <summary>
        /// 修改课程状态
        /// </summary>  
        /// <param name="strid">标识</param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo updatestate_syatt(string strid, string strSyattachment)
        {
            // Writes only the attachment of the planbbs row.
            trinfo = sy_planbbsDAO.updatestate_syatt(strid, strSyattachment);
            return trinfo;
        }

        /// <summary>
        /// 根据要求查询outid
        /// </summary>     
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectSyatt(string strId)
        {
            // Forwards straight to sy_planbbsDAO.selectSyatt and returns its result through
            // dsinfo.
            dsinfo = sy_planbbsDAO.selectSyatt(strId);
            return dsinfo;
        }

    }
}
