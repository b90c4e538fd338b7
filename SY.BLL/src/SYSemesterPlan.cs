/*
 * Business layer for semester plan records. Each call forwards to SYSemesterPlanDAO, with
 * strcategories as an extra argument on most queries and deletes. Two queries choose a broader DAO
 * overload when given the literal "所有" (all): Select drops the grade filter, and SelectTeacher
 * drops the course filter. Results come back as DataSetInfo or TransitInfo with errors in
 * StrException; nothing here inspects them.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;

using GARTATRO.Model;
using SY.DAL_SQL;

namespace SY.BLL
{
    public class SYSemesterPlan
    {
        /// <summary>
        /// Overwritten by every call; each method returns the object the DAO produced.
        /// </summary>
        DataSetInfo dsinfo = new DataSetInfo();
        TransitInfo trinfo = new TransitInfo();
        readonly SYSemesterPlanDAO sy_semester_planDAO = new SYSemesterPlanDAO();
        /// <summary>
        /// 新增
        /// </summary>
        /// <param name="strSemestername"></param>
        /// <param name="strCoursecode"></param>
        /// <param name="strGrade"></param>
        /// <param name="strClass"></param>
        /// <param name="strStaffid"></param>
        /// <param name="strStaffname"></param>
        /// <param name="strSytitle"></param>
        /// <param name="strContents"></param>
        /// <param name="strSourceid"></param>
        /// <param name="strState"></param>
        /// <returns></returns>
        public TransitInfo Ins(string strSemestername, string strCoursecode, string strGrade, string strClass, string strStaffid, string strStaffname, string strSytitle, string strContents, string strSourceid, string strState,string strcategories)
        {
            // strcategories is passed through along with the other fields. The queries and deletes
            // below take a categories argument as well.
            trinfo = sy_semester_planDAO.Ins(strSemestername, strCoursecode, strGrade,strClass,strStaffid,strStaffname, strSytitle, strContents, strSourceid, strState, strcategories);
            return trinfo;
        }
        /// <summary>
        /// 查询--id
        /// </summary>
        /// <param name="strId"></param>
        /// <returns></returns>
        public DataSetInfo Select(string strId)
        {
            dsinfo = sy_semester_planDAO.Select(strId);
            return dsinfo;
        }
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="strSemester"></param>
        /// <param name="strCourse"></param>
        /// <param name="strGrade"></param>
        /// <param name="strClass"></param>
        /// <returns></returns>
        public DataSetInfo Select(string strSemester, string strCourse, string strGrade, string strClass,string strcategories)
        {
            // Filters on all five values at once, with no "所有" handling.
            dsinfo = sy_semester_planDAO.Select(strSemester, strCourse, strGrade, strClass,strcategories);
            return dsinfo;
        }
        /// <summary>
        /// 查询学期计划
        /// </summary>
        /// <param name="strSemester"></param>
        /// <param name="strCourse"></param>
        /// <param name="strGrade"></param>
        /// <returns></returns>
        public DataSetInfo Select(string strSemester, string strCourse, string strGrade,string strcategories)
        {
            // Grade "所有" calls the same DAO query as the three-argument Select below, so both
            // return the whole semester and course set for that category.
            if (string.Equals(strGrade, "所有", StringComparison.Ordinal))
            {
                dsinfo = sy_semester_planDAO.Select(strSemester, strCourse,strcategories);
            }
            else
            {
                dsinfo = sy_semester_planDAO.Select(strSemester, strCourse, strGrade,strcategories);
            }
            return dsinfo;
        }

        /// <summary>
        /// 教师查询
        /// </summary>
        /// <param name="strSemester"></param>
        /// <param name="strCourse"></param>
        /// <param name="strTeacherid"></param>
        /// <param name="strcategories"></param>
        /// <returns></returns>
        public DataSetInfo SelectTeacher(string strSemester, string strCourse, string strTeacherid, string strcategories)
        {
            // Here the "所有" sentinel applies to the course; the teacher id is always passed on as
            // a filter.
            if (string.Equals(strCourse, "所有", StringComparison.Ordinal))
            {
                dsinfo = sy_semester_planDAO.SelectTeacher(strSemester, strTeacherid, strcategories);
            }
            else
            {
                dsinfo = sy_semester_planDAO.SelectTeacher(strSemester, strCourse, strTeacherid, strcategories);
            }
            return dsinfo;
        }
        public DataSetInfo Select(string strSemester, string strCourse,  string strcategories)
        {
            dsinfo = sy_semester_planDAO.Select(strSemester, strCourse, strcategories);
            return dsinfo;
        }
        /// <summary>
        /// 修改内容
        /// </summary>
        /// <param name="strid"></param>
        /// <param name="strSycontents"></param>
        /// <param name="strState"></param>
        /// <returns></returns>
        public TransitInfo UpContents(string strid, string strSycontents, string strState)
        {
            // Contents and state are written in one call.
            trinfo = sy_semester_planDAO.UpContents(strid, strSycontents, strState);
            return trinfo;
        }
        /// <summary>
        /// 修改状态
        /// </summary>
        /// <param name="strid"></param>
        /// <param name="strState"></param>
        /// <returns></returns>
        public TransitInfo UpState(string strid, string strState)
        {
            // Only the state changes; contents are left to UpContents.
            trinfo = sy_semester_planDAO.UpState(strid, strState);
            return trinfo;
        }
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="strId"></param>
        /// <returns></returns>
        public TransitInfo DelId(string strId)
        {
            // Deletes a single record by id, whereas Del below removes every record matching
            // semester, course, grade and category.
            trinfo = sy_semester_planDAO.DelId(strId);
            return trinfo;
        }
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="strSemester"></param>
        /// <param name="strCourse"></param>
        /// <param name="strGrade"></param>
        /// <param name="strcategories"></param>
        /// <returns></returns>
        public TransitInfo Del(string strSemester, string strCourse, string strGrade, string strcategories)
        {
            trinfo = sy_semester_planDAO.Del(strSemester, strCourse, strGrade, strcategories);
            return trinfo;
        }
    }
}
