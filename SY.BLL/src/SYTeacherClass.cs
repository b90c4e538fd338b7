/*
 * Business layer for assigning teachers to classes by semester, course, grade and class, built on
 * SYTeacherClassDAO. Most methods forward their arguments unchanged, while some choose a DAO
 * overload depending on whether the teacher, staff or course argument is blank or which category
 * string is given. InsTeacher first looks up an existing assignment and inserts only when none is
 * found. Every method writes its DAO result into the shared dsinfo or trinfo field and returns it,
 * so results from one call on this instance can remain in place for the next.
 */
using GARTATRO.Model;
using GARTATRO.DAL_SQL;
using SY.DAL_SQL;

namespace SY.BLL
{
  public class SYTeacherClass
  {
    DataSetInfo dsinfo = new DataSetInfo();
    TransitInfo trinfo = new TransitInfo();

    readonly SYTeacherClassDAO sy_teacherclassDAO = new SYTeacherClassDAO();

    public TransitInfo InsTeacher(string strSemestername, string strCourse, string strGrade, string strClass, string strTeacherid, string strTeachername)
    {
      // Looks for an existing assignment with the same semester, course, grade and class before
      // anything is written.
      trinfo = sy_teacherclassDAO.Selectconn(strSemestername, strCourse, strGrade, strClass);
      if (trinfo.StrException != null)
      {
        return trinfo;
      }
      else
      {
        // A ColumnsCount of zero is treated as no existing row, so the insert runs; otherwise the
        // lookup result is returned and no duplicate is written.
        if (trinfo.ColumnsCount == 0)
        {
          trinfo = sy_teacherclassDAO.Ins(strSemestername, strCourse, strGrade, strClass, strTeacherid, strTeachername);
        }
        return trinfo;
      }
    }
    public DataSetInfo SelectTeacher(string strSemestername, string strCourse, string strGrade, string strClass)
    {
      dsinfo = sy_teacherclassDAO.SelectTeacher(strSemestername, strCourse, strGrade, strClass);
      return dsinfo;
    }
    public DataSetInfo SelectSemester(string strSemestername, string strCourse)
    {
      dsinfo = sy_teacherclassDAO.SelectSemester(strSemestername, strCourse);
      return dsinfo;
    }
    public DataSetInfo SelectTeacherClass(string strSemestername, string strCourse,string strTeacherid)
    {
      // A null, empty or whitespace course drops the course filter and queries every course for
      // the teacher.
      if (string.IsNullOrWhiteSpace(strCourse))
      {
        dsinfo = sy_teacherclassDAO.SelectTeacherClass(strSemestername, strTeacherid);
      }
      else
      {
        dsinfo = sy_teacherclassDAO.SelectTeacherClass(strSemestername,strCourse,strTeacherid);
      }
      return dsinfo;
    }
    public DataSetInfo SelectTeacherCourseDis(string strSemestername, string strCourse, string strTeacherid, string strCategories)
    {
      dsinfo = sy_teacherclassDAO.SelectTeacherCourseDis(strSemestername, strCourse, strTeacherid, strCategories);
      return dsinfo;
    }
    public DataSetInfo SelectTeacherCourseDis(string strSemestername, string strTeacherid, string strCategories)
    {
      // "常规" routes to SelectTeacherCourseDis and "社团" to SelectTeacherCourseDisA, each without a
      // teacher filter when the id is blank; any other category assigns nothing and returns
      // whatever dsinfo already held.
      switch (strCategories) 
      { 
        case "常规":
          if (string.IsNullOrWhiteSpace(strTeacherid))
          {
            dsinfo = sy_teacherclassDAO.SelectTeacherCourseDis(strSemestername);
          }
          else
          {
            dsinfo = sy_teacherclassDAO.SelectTeacherCourseDis(strSemestername, strTeacherid);
          }
          break;
        case "社团":
          if (string.IsNullOrWhiteSpace(strTeacherid))
          {
            dsinfo = sy_teacherclassDAO.SelectTeacherCourseDisA(strSemestername);
          }
          else
          {
            dsinfo = sy_teacherclassDAO.SelectTeacherCourseDisA(strSemestername, strTeacherid);
          }
          break;
      }
      return dsinfo;
    }
    public DataSetInfo SelectSt(string strSemestername, string strStaffid)
    {
      // A blank staff id queries the whole semester; otherwise the results are limited to that
      // staff member.
      if (string.IsNullOrWhiteSpace(strStaffid))
      {
        dsinfo = sy_teacherclassDAO.SelectSt(strSemestername);
      }
      else
      {
        dsinfo = sy_teacherclassDAO.SelectSt(strSemestername, strStaffid);
      }
      return dsinfo;
    }
    public DataSetInfo SelectClass(string strSemestername, string strStaffid, string strCourse,string strGrade)
    {
      dsinfo = sy_teacherclassDAO.SelectClass(strSemestername, strStaffid, strCourse, strGrade);
      return dsinfo;
    }
    public DataSetInfo SelectClass(string strSemestername, string strCourse, string strGrade)
    {
      dsinfo = sy_teacherclassDAO.SelectClass(strSemestername, strCourse, strGrade);
      return dsinfo;
    }
    public DataSetInfo SelectSt(string strSemestername, string strStaffid, string strCourse)
    {
      dsinfo = sy_teacherclassDAO.SelectSt(strSemestername, strStaffid, strCourse);
      return dsinfo;
    }
    public DataSetInfo SelectSemesterNoSelect(string strSemestername, string strCourse, string strGrade)
    {
      dsinfo = sy_teacherclassDAO.SelectSemesterNoSelect(strSemestername, strCourse, strGrade);
      return dsinfo;
    }
    /// <summary>
    /// Deletes a single assignment by its id string.
    /// </summary>
    public TransitInfo DelClass(string strId)
    {
      trinfo = sy_teacherclassDAO.Del(strId);
      return trinfo;
    }
    /// <summary>
    /// Updates the teacher on the row identified by semester, course, grade and class; the
    /// overloads below do the same by row id.
    /// </summary>
    public TransitInfo UpdateTeacherClass(string strSemester, string strCourse, string strGrade, string strClass, string strTeacherid, string strTeachername)
    {
      trinfo = sy_teacherclassDAO.UpdateTeacherClass(strSemester, strCourse, strGrade, strClass, strTeacherid, strTeachername);
      return trinfo;
    }
    public TransitInfo UpdateTeacherClass(string strId, string strTeacherid, string strTeachername)
    {
      trinfo = sy_teacherclassDAO.UpdateTeacherClass(strId, strTeacherid, strTeachername);
      return trinfo;
    }
    /// <summary>
    /// strChecked is passed to the DAO as given, with no validation in this layer.
    /// </summary>
    public TransitInfo UpdateTeacherClass(string strId, string strChecked)
    {
      trinfo = sy_teacherclassDAO.UpdateTeacherClass(strId, strChecked);
      return trinfo;
    }
  }

}
