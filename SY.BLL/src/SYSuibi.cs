/*
 * Business layer for records stored by SYSuibiDAO and linked to a source id, forwarding each call
 * to that DAO. Two queries pick a DAO overload from their inputs. SelectId drops the staff filter
 * when the staff id is blank. SelectSemesterPlanTeacher drops the course filter when the course is
 * blank and the teacher filter when the teacher id is exactly "所有" (all). Deletion works either by
 * one id or by semester, course, grade and class.
 */
using System;
using System.Web;

using GARTATRO.Model;
using SY.DAL_SQL;

namespace SY.BLL
{
    public class SYSuibi
    {
        /// <summary>
        /// Overwritten by every call; the returned object is whatever the DAO produced.
        /// </summary>
        DataSetInfo dsinfo = new DataSetInfo();
        TransitInfo trinfo = new TransitInfo();
        readonly SYSuibiDAO sy_suibiDAO = new SYSuibiDAO();
        /// <summary>
        /// 新建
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
            // All eleven values are passed through unchecked, including strSourceid, which links
            // the record to the source record that SelectId searches by.
            trinfo = sy_suibiDAO.Ins(strSemestername, strCoursecode, strGrade,strClass,strStaffid, strStaffname, strSytitle, strContents, strSourceid, strState,strcategories);
            return trinfo;
        }
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="strSourceid"></param>
        /// <param name="strStaffid"></param>
        /// <returns></returns>
        public DataSetInfo SelectId(string strSourceid, string strStaffid,string strCategories)
        {
            // A blank or whitespace staff id returns the records of every staff member for that
            // source and category.
            if (string.IsNullOrWhiteSpace(strStaffid))
            {
                dsinfo = sy_suibiDAO.SelectSourceId(strSourceid,strCategories);
            }
            else
            {
                dsinfo = sy_suibiDAO.SelectSourceId(strSourceid, strStaffid, strCategories);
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
        public DataSetInfo SelectSemesterPlanTeacher(string strSemester, string strCourse, string strTeacherid, string strcategories)
        {
            // The two filters use different sentinels: the course is dropped when blank, and the
            // teacher when exactly "所有". Example: an empty course with teacher "所有" calls the
            // two-argument SelectSemesterPlanTeacher, the widest query; a course plus a real
            // teacher id uses all four filters.
            if (string.IsNullOrWhiteSpace(strCourse))
            {
                if (string.Equals(strTeacherid, "所有", StringComparison.Ordinal))
                {
                    dsinfo = sy_suibiDAO.SelectSemesterPlanTeacher(strSemester, strcategories);
                }
                else
                {
                    dsinfo = sy_suibiDAO.SelectSemesterPlanTeacherT(strSemester, strTeacherid, strcategories);
                }
            }
            else if (string.Equals(strTeacherid, "所有", StringComparison.Ordinal))
            {
                dsinfo = sy_suibiDAO.SelectSemesterPlanTeacherC(strSemester, strCourse, strcategories);
            }
            else
            {
                dsinfo = sy_suibiDAO.SelectSemesterPlanTeacher(strSemester, strCourse, strTeacherid, strcategories);
            }
            return dsinfo;
        }
        /// <summary>
        /// 修改意见
        /// </summary>
        /// <param name="strid"></param>
        /// <param name="strSycontents"></param>
        /// <returns></returns>
        public TransitInfo UpdateContents(string strid, string strSycontents)
        {
            // Only the contents are passed, and the id selects the record.
            trinfo = sy_suibiDAO.UpdateContents(strid, strSycontents);
            return trinfo;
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
            dsinfo = sy_suibiDAO.SelectPlanList(strSemester, strCourse, strGrade, strClass);
            return dsinfo;
        }
        /// <summary>
        /// 删除计划
        /// </summary>
        /// <param name="strSemester"></param>
        /// <param name="strCourse"></param>
        /// <param name="strGrade"></param>
        /// <param name="strClass"></param>
        /// <returns></returns>
        public TransitInfo Del(string strSemester, string strCourse, string strGrade, string strClass)
        {
            // Removes every record matching the four values; the single-id overload below removes
            // one record.
            trinfo= sy_suibiDAO.Del(strSemester, strCourse, strGrade, strClass);
            return trinfo;
        }
        /// <summary>
        /// 删除计划
        /// </summary>
        /// <param name="strId"></param>
        /// <returns></returns>
        public TransitInfo Del(string strId)
        {
            trinfo = sy_suibiDAO.Del(strId);
            return trinfo;
        }
    }
}
