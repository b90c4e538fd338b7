/*
 * Business-layer wrapper for teacher check records that passes insert, update, delete and list
 * calls straight to SYTeacherCheckDAO. The date-aware list overload picks one of two DAO queries
 * and then rewrites the result table so dates come back as yyyy-MM-dd text. Each call stores the
 * DAO result in the instance fields dsinfo or trinfo and then returns that same object.
 */
using System;
using System.Collections.Generic;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;
using SY.DAL_SQL;

namespace SY.BLL
{
  public class SYTeacherCheck
  {
    /// <summary>
    /// Used only for its Cu() culture, which is applied both when parsing checkdate and when
    /// formatting checkdate1.
    /// </summary>
    readonly Mg mg = new Mg();

    /// <summary>
    /// These starting objects are replaced by every call, so the fields always hold the most recent
    /// DAO result for this instance.
    /// </summary>
    DataSetInfo dsinfo = new DataSetInfo();
    TransitInfo trinfo = new TransitInfo();

    readonly SYTeacherCheckDAO sy_teachercheckDAO = new SYTeacherCheckDAO();

    public TransitInfo InsTeacherChecked(string strSemester, string strCourse, string strTeacherid, string strTeachername, string strCategories, decimal dScore, string strChecknote, string strProcess, string strCheckerid, string strCheckername)
    {
      trinfo = sy_teachercheckDAO.Ins(strSemester, strCourse, strTeacherid, strTeachername, strCategories, dScore, strChecknote, strProcess, strCheckerid, strCheckername);
      return trinfo;
    }
    public TransitInfo UpdateTeacherChecked(decimal dScore, string strChecknote, string strProcess, string strCheckerid, string strCheckername, string strid)
    {
      trinfo = sy_teachercheckDAO.Up(dScore,strChecknote,strProcess,strCheckerid, strCheckername,strid);
      return trinfo;
    }
    public DataSetInfo SelectCheckList(string strSemester, string strCourse, string strTeacherid, string strCategories)
    {
      dsinfo = sy_teachercheckDAO.SelectCheckList(strSemester, strCourse, strTeacherid, strCategories);
      return dsinfo;
    }
    public DataSetInfo SelectCheckList(string strSemester, string strCourse, string strTeacherid, string strCategories, string strDate)
    {
      // The literal "所有" selects the A query, which takes no date argument; any other value is
      // passed to the date-filtered query.
      if (strDate == "所有")
      {
        dsinfo = sy_teachercheckDAO.SelectCheckListA(strSemester, strCourse, strTeacherid, strCategories);
      }
      else
      {
        dsinfo = sy_teachercheckDAO.SelectCheckList(strSemester, strCourse, strTeacherid, strCategories,strDate);
      }
      // When the DAO reports an exception, the table is left untouched so the caller gets the
      // error as it was returned.
      if (dsinfo.StrException != null)
      {
        return dsinfo;
      }
      else
      {

        // Rows are copied into a new string column because the original checkdate column keeps its
        // own type; only the day part survives formatting.
        dsinfo.Ds.Tables[0].Columns.Add("checkdate1");
        for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++) 
        {
          dsinfo.Ds.Tables[0].Rows[i]["checkdate1"] = Convert.ToDateTime(dsinfo.Ds.Tables[0].Rows[i]["checkdate"].ToString(), mg.Cu()).ToString("yyyy-MM-dd", mg.Cu());
        }
        // Callers see only checkdate1 afterwards, and an empty checkdate would make
        // Convert.ToDateTime throw before this point.
        dsinfo.Ds.Tables[0].Columns.Remove("checkdate");
        return dsinfo;
      }
    }
    public TransitInfo DelCheck(string strId)
    {
      trinfo = sy_teachercheckDAO.Del(strId);
      return trinfo;
    }
  }

}
