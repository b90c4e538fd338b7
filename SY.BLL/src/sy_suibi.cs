/*
 * Business-layer methods for the suibi records; every call is delegated to sy_suibiDAO and its
 * result is returned. The query methods choose among DAO overloads depending on which filters the
 * caller left blank or set to the literal 所有. The choice of DAO method is therefore made here
 * rather than by the caller.
 */
using GARTATRO.Model;
using SY.DAL_SQL;

namespace SY.BLL
{
   public class SY_Suibi
    {
        datasetinfo dsinfo = new datasetinfo();
        transitinfo trinfo = new transitinfo();

        sy_suibiDAO sy_suibiDAO = new sy_suibiDAO();
        /// <summary>
        /// 插入计划编写库计划记录
        /// </summary>
        public transitinfo ins_suibi(string strSemestername, string strCoursecode, string strGrade, string strClass, string strStaffid, string strStaffname, string strSytitle, string strContents, string strSourceid, string strState, string strcategories)
        {
            trinfo = sy_suibiDAO.ins_suibi(strSemestername, strCoursecode, strGrade, strClass, strStaffid, strStaffname, strSytitle, strContents, strSourceid, strState, strcategories);
            return trinfo;
        }
        /// <summary>
        /// 查询计划编写库记录ID
        /// </summary>
        public datasetinfo select_sourceid(string strSourceid, string strStaffid, string strCategories)
        {
            // A null, empty or whitespace-only staff id selects the overload without a staff
            // filter, which returns matching records for every staff member.
            if (string.IsNullOrWhiteSpace(strStaffid))
                dsinfo = sy_suibiDAO.select_sourceid(strSourceid, strCategories);
            else
                dsinfo = sy_suibiDAO.select_sourceid(strSourceid, strStaffid, strCategories);
            return dsinfo;
        }

        /// <summary>
        /// 查询计划编写库记录(指导老师)
        /// </summary>
        public datasetinfo select_Semester_Plan_teacher(string strSemester, string strCourse, string strTeacherid, string strcategories)
        {
            // Two tests give four routes. A blank course with teacher 所有 filters by semester and
            // category only. A blank course with a specific teacher uses the T variant. A course
            // with teacher 所有 uses the C variant. When both are set, the full filter is used. A
            // null teacher id does not equal 所有, so it takes the teacher-specific branch.
            if (string.IsNullOrWhiteSpace(strCourse))
            {
                if (string.Equals(strTeacherid, "所有", System.StringComparison.Ordinal))
                    dsinfo = sy_suibiDAO.select_Semester_Plan_teacher(strSemester, strcategories);
                else
                    dsinfo = sy_suibiDAO.select_Semester_Plan_teacherT(strSemester, strTeacherid, strcategories);
            }
            else
            {
                if (string.Equals(strTeacherid, "所有", System.StringComparison.Ordinal))
                    dsinfo = sy_suibiDAO.select_Semester_Plan_teacherC(strSemester, strCourse, strcategories);
                else
                    dsinfo = sy_suibiDAO.select_Semester_Plan_teacher(strSemester, strCourse, strTeacherid, strcategories);
            }
            return dsinfo;
        }

        public transitinfo update_contents(string strid, string strSycontents)
        {
            // Only the content changes; unlike the semester plan version of this method, no state
            // is passed.
            trinfo = sy_suibiDAO.update_contents(strid, strSycontents);
            return trinfo;
        }
        /// <summary>
        /// 查询计划编写库记录
        /// </summary>
        public datasetinfo selectPlan_list(string strSemester, string strCourse, string strGrade, string strClass)
        {
            dsinfo = sy_suibiDAO.selectPlan_list(strSemester, strCourse, strGrade, strClass);
            return dsinfo;
        }
        /// <summary>
        /// 计划编写库记录删除
        /// </summary>

        public transitinfo delsuibi(string strSemester, string strCourse, string strGrade, string strClass)
        {
            // Deletes every record that matches semester, course, grade and class together.
            trinfo = sy_suibiDAO.delsuibi(strSemester, strCourse, strGrade, strClass);
            return trinfo;
        }
        public transitinfo delsuibi(string strId)
        {
            trinfo = sy_suibiDAO.delsuibi(strId);
            return trinfo;
        }
    }
}
