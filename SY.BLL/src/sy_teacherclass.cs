/*
 * Business-layer methods that add, list, update and delete teacher class assignments through
 * sy_teacherclassDAO. Insert first looks up the same semester, course, grade and class, and writes
 * only when that lookup reports a columnscount of zero. Several queries choose a DAO overload by
 * whether the teacher, staff or course argument is blank. One query also branches on the category
 * text.
 */
using GARTATRO.Model;
using SY.DAL_SQL;

namespace SY.BLL
{
    public class SY_Teacherclass
    {
        datasetinfo dsinfo = new datasetinfo();
        transitinfo trinfo = new transitinfo();

        sy_teacherclassDAO sy_teacherclassDAO = new sy_teacherclassDAO();

        public transitinfo insteacher(string strSemestername, string strCourse, string strGrade, string strClass,
            string strTeacherid, string strTeachername)
        {
            //先检测是否已经添加
            trinfo = sy_teacherclassDAO.selectconn(strSemestername, strCourse, strGrade, strClass);
            // A lookup error returns before any insert is attempted.
            if (trinfo.strException != null) return trinfo;
            // Only a columnscount of 0 from selectconn leads to the insert. For any other count,
            // the lookup result itself is returned and nothing is written, so the given teacher id
            // and name are not stored.
            if (trinfo.columnscount == 0)
            {
                //添加教师到班级
                trinfo = sy_teacherclassDAO.insteacher(strSemestername, strCourse, strGrade, strClass, strTeacherid, strTeachername);
            }

            return trinfo;
        }
        public datasetinfo selectTeacher(string strSemestername, string strCourse,
            string strGrade, string strClass)
        {
            dsinfo = sy_teacherclassDAO.selectTeacher(strSemestername, strCourse, strGrade, strClass);
            return dsinfo;
        }

        public datasetinfo selectSemester(string strSemestername, string strCourse)
        {
            dsinfo = sy_teacherclassDAO.selectSemester(strSemestername, strCourse);
            return dsinfo;
        }

        public datasetinfo selectTeacher_class(string strSemestername, string strCourse, string strTeacherid)
        {
            // A blank course drops the course filter and lists the teacher's classes across all
            // courses in the semester.
            if (string.IsNullOrWhiteSpace(strCourse))
                dsinfo = sy_teacherclassDAO.selectTeacher_class(strSemestername, strTeacherid);
            else
                dsinfo = sy_teacherclassDAO.selectTeacher_class(strSemestername, strCourse, strTeacherid);

            return dsinfo;
        }
        //教师教课安排情况查询2
        public datasetinfo selectTeacher_Course_dis(string strSemestername, string strCourse,
            string strTeacherid, string strCategories)
        {
            dsinfo = sy_teacherclassDAO.selectTeacher_Course_dis(strSemestername, strCourse, strTeacherid, strCategories);
            return dsinfo;
        }
        //教师教课安排情况查询1
        public datasetinfo selectTeacher_Course_dis(string strSemestername, string strTeacherid, string strCategories)
        {
            // Only the two literal categories 常规 and 社团 are handled; within each, a blank teacher
            // id queries the whole semester. Any other category matches no case and returns dsinfo
            // as the previous call on this instance left it, or the datasetinfo created with the
            // object.
            switch (strCategories)
            {
                case "常规":
                    {
                        if (string.IsNullOrWhiteSpace(strTeacherid))
                            dsinfo = sy_teacherclassDAO.selectTeacher_Course_dis(strSemestername);
                        else
                            dsinfo = sy_teacherclassDAO.selectTeacher_Course_dis(strSemestername, strTeacherid);
                    }
                    break;
                case "社团":
                    {
                        // The A-suffixed DAO methods serve the 社团 category, with the same
                        // blank-teacher rule.
                        if (string.IsNullOrWhiteSpace(strTeacherid))
                            dsinfo = sy_teacherclassDAO.selectTeacher_Course_disA(strSemestername);
                        else
                            dsinfo = sy_teacherclassDAO.selectTeacher_Course_disA(strSemestername, strTeacherid);
                    }
                    break;
            }

            return dsinfo;
        }

        //教师安排表查询教师
        public datasetinfo select_st(string strSemestername, string strStaffid)
        {
            // A blank staff id lists for the whole semester instead of for one staff member.
            if (string.IsNullOrWhiteSpace(strStaffid))
                dsinfo = sy_teacherclassDAO.select_st(strSemestername);
            else
                dsinfo = sy_teacherclassDAO.select_st(strSemestername, strStaffid);

            return dsinfo;
        }
        public datasetinfo selectClass(string strSemestername, string strStaffid, string strCourse, string strGrade)
        {
            dsinfo = sy_teacherclassDAO.selectClass(strSemestername, strStaffid, strCourse, strGrade);
            return dsinfo;
        }
        public datasetinfo selectClass(string strSemestername, string strCourse, string strGrade)
        {
            dsinfo = sy_teacherclassDAO.selectClass(strSemestername, strCourse, strGrade);
            return dsinfo;
        }
        public datasetinfo select_st(string strSemestername, string strStaffid, string strCourse)
        {
            dsinfo = sy_teacherclassDAO.select_st(strSemestername, strStaffid, strCourse);
            return dsinfo;
        }

        public datasetinfo selectSemester_noselect(string strSemestername, string strCourse, string strGrade)
        {
            dsinfo = sy_teacherclassDAO.selectSemester_noselect(strSemestername, strCourse, strGrade);
            return dsinfo;
        }
        //教师授课安排表记录按Id删除
        public transitinfo delClass(string strId)
        {
            trinfo = sy_teacherclassDAO.delClass(strId);
            return trinfo;
        }
        public transitinfo updateteacherclass(string strSemester, string strCourse, string strGrade, string strClass,
            string strTeacherid, string strTeachername)
        {
            // Updates the teacher for the slot identified by semester, course, grade and class
            // rather than by Id.
            trinfo = sy_teacherclassDAO.updateteacherclass(strSemester, strCourse, strGrade, strClass, strTeacherid, strTeachername);
            return trinfo;
        }

        public transitinfo updateteacherclass(string strId, string strTeacherid, string strTeachername)
        {
            // Changes only the teacher id and name on the record with that Id.
            trinfo = sy_teacherclassDAO.updateteacherclass(strId, strTeacherid, strTeachername);
            return trinfo;
        }
        public transitinfo updateteacherclass(string strId, string strChecked)
        {
            // Writes strChecked to the record with that Id; the teacher fields are not passed.
            trinfo = sy_teacherclassDAO.updateteacherclass(strId, strChecked);
            return trinfo;
        }
    }
}
