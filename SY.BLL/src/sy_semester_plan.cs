/*
 * Business-layer methods for the semester plan records. Each method forwards its arguments to
 * sy_semester_planDAO and returns the DAO's result, after first storing it in the trinfo or dsinfo
 * field. Two query methods turn the literal 所有 into a call to a DAO overload that leaves out that
 * filter; this is the only logic added on top of the DAO.
 */
using GARTATRO.Model;
using SY.DAL_SQL;
using System;

namespace SY.BLL
{
   public class SY_Semester_plan
    {
        /// <summary>
        /// Last query result; it is replaced on every select call.
        /// </summary>
        datasetinfo dsinfo = new datasetinfo();
        transitinfo trinfo = new transitinfo();

        sy_semester_planDAO sy_semester_planDAO = new sy_semester_planDAO();
        /// <summary>
        /// 插入计划编写库计划记录
        /// </summary>
        public transitinfo ins_Semester_plan(string strSemestername, string strCoursecode, string strGrade, string strClass, string strStaffid, string strStaffname, string strSytitle, string strContents, string strSourceid, string strState, string strcategories)
        {
            // All eleven arguments go to the DAO in the same order; no validation or defaults are
            // applied here.
            trinfo = sy_semester_planDAO.ins_Semester_plan(strSemestername, strCoursecode, strGrade, strClass, strStaffid, strStaffname, strSytitle, strContents, strSourceid, strState, strcategories);
            return trinfo;
        }
        /// <summary>
        /// 查询计划编写库记录ID
        /// </summary>
        public datasetinfo selectSemester_plan(string strId)
        {
            dsinfo = sy_semester_planDAO.selectSemester_plan(strId);
            return dsinfo;
        }
        /// <summary>
        /// 查询计划编写库记录
        /// </summary>
        public datasetinfo select_Semester_Plan(string strSemester, string strCourse, string strGrade, string strClass, string strcategories)
        {
            dsinfo = sy_semester_planDAO.select_Semester_Plan(strSemester, strCourse, strGrade, strClass, strcategories);
            return dsinfo;
        }
        /// <summary>
        /// 查询计划编写库记录
        /// </summary>
        public datasetinfo select_Semester_Plan(string strSemester, string strCourse, string strGrade, string strcategories)
        {
            // The comparison is ordinal, so only the exact text 所有 widens the query to every
            // grade. A null or differently spaced grade is passed on as a real grade filter. For
            // example, grade 所有 calls the three-argument DAO overload with only semester, course
            // and category.
            if (String.Equals(strGrade, "所有", StringComparison.Ordinal))
                dsinfo = sy_semester_planDAO.select_Semester_Plan(strSemester, strCourse, strcategories);
            else
                dsinfo = sy_semester_planDAO.select_Semester_Plan(strSemester, strCourse, strGrade, strcategories);

            return dsinfo;
        }

        /// <summary>
        /// 查询计划编写库记录(指导老师)
        /// </summary>
        public datasetinfo select_Semester_Plan_teacher(string strSemester, string strCourse, string strTeacherid, string strcategories)
        {
            // The same sentinel rule applies to the course: 所有 drops the course filter and keeps
            // the teacher and category filters.
            if (String.Equals(strCourse, "所有", StringComparison.Ordinal))
                dsinfo = sy_semester_planDAO.select_Semester_Plan_teacher(strSemester, strTeacherid, strcategories);
            else
                dsinfo = sy_semester_planDAO.select_Semester_Plan_teacher(strSemester, strCourse, strTeacherid, strcategories);

            return dsinfo;
        }
        /// <summary>
        /// 查询计划编写库记录
        /// </summary>
        public datasetinfo select_Semester_Plan(string strSemester, string strCourse, string strcategories)
        {
            // Query without grade or class filters; it is also the DAO overload that the
            // four-argument version reaches when the grade is 所有.
            dsinfo = sy_semester_planDAO.select_Semester_Plan(strSemester, strCourse, strcategories);
            return dsinfo;
        }
        /// <summary>
        /// 计划编写库添加内容
        /// </summary>
        public transitinfo update_contents(string strid, string strSycontents, string strState)
        {
            // Content and state are written in one DAO call, so saving content also sets the
            // record's state.
            trinfo = sy_semester_planDAO.update_contents(strid, strSycontents, strState);
            return trinfo;
        }
        /// <summary>
        /// 计划编写库修改状态
        /// </summary>
        public transitinfo update_state(string strid, string strState)
        {
            trinfo = sy_semester_planDAO.update_state(strid, strState);
            return trinfo;
        }
        /// <summary>
        /// 计划编写库记录按ID删除
        /// </summary>
        public transitinfo delSemestePlan_id(string strId)
        {
            trinfo = sy_semester_planDAO.delSemestePlan_id(strId);
            return trinfo;
        }

        /// <summary>
        /// 计划编写库记录删除
        /// </summary>
        public transitinfo delSemestePlan(string strSemester, string strCourse, string strGrade, string strcategories)
        {
            // Deletes by semester, course, grade and category together; class is not one of the
            // arguments, so it does not narrow the match.
            trinfo = sy_semester_planDAO.delSemestePlan(strSemester, strCourse, strGrade, strcategories);
            return trinfo;
        }
    }
}
