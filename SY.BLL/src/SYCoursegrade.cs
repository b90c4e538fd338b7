/*
 * Manages course-to-grade records through SYCourseGradeDAO, mostly by direct forwarding. Insertion
 * is the exception: it runs a Selectconn check, looks the course up by code in SyCourseDAO, and
 * stores that course's own categories value with the new record. Queries return the DAO's
 * DataSetInfo and also overwrite the dsinfo field.
 */
using System.Data;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using SY.DAL_SQL;

namespace SY.BLL {
    public class SYCoursegrade {
        private GARTATRO.Model.DataSetInfo dsinfo=new GARTATRO.Model.DataSetInfo();
        private GARTATRO.Model.TransitInfo trinfo=new GARTATRO.Model.TransitInfo();
        private readonly SY.DAL_SQL.SYCourseGradeDAO sy_coursegradeDAO=new SYCourseGradeDAO();
        //插入一条课程记录
        public GARTATRO.Model.TransitInfo Ins(string strSsemestername,string strCode,string strGrade,string strCategories0){
// Any StrException from Selectconn stops the insert and is returned unchanged.
trinfo=sy_coursegradeDAO.Selectconn(strSsemestername,strCode);
if(trinfo.StrException!=null)return trinfo;
SyCourseDAO courseDAO=new SyCourseDAO();
dsinfo=courseDAO.SelectCode(strCode);
// A lookup failure is copied onto the TransitInfo returned by Selectconn, so callers get a single
// result type either way.
if(dsinfo.StrException!=null){
trinfo.StrException=dsinfo.StrException;
return trinfo;
}
// If no course has this code, nothing is inserted and the Selectconn result is returned with no
// exception set.
if(dsinfo.Ds.Tables[0].Rows.Count>0){
// The categories value comes from the first matching course row, not from the caller;
// strCategories0 is passed alongside it.
trinfo=sy_coursegradeDAO.Ins(strSsemestername,strCode,strGrade,dsinfo.Ds.Tables[0].Rows[0]["categories"].ToString(),strCategories0);
}
return trinfo;
        }
        //查询某年级课程
        public GARTATRO.Model.DataSetInfo SelectGrade(string strSsemestername,string strGrade){
dsinfo=sy_coursegradeDAO.SelectGrade(strSsemestername,strGrade);
return dsinfo;
        }
        //查询某学科课程
        public GARTATRO.Model.DataSetInfo SelectCourse(string strSsemestername,string strCategories0){
dsinfo=sy_coursegradeDAO.Select(strSsemestername,strCategories0);
return dsinfo;
        }
        //修改该记录的实验室
        public GARTATRO.Model.TransitInfo UpdateManager(string strid,string strManagerid,string strManagername,string strLabname,string strGrade){
trinfo=sy_coursegradeDAO.UpdateManager(strid,strManagerid,strManagername,strLabname,strGrade);
return trinfo;
        }
        public GARTATRO.Model.DataSetInfo SelectCourseGrade(string strSsemestername,string strCourse){
dsinfo=sy_coursegradeDAO.SelectCourseGrade(strSsemestername,strCourse);
return dsinfo;
        }
        //查询谁有某学科课程(职工编号，课程)
        public GARTATRO.Model.DataSetInfo SelecStaffId(string strSsemestername,string strStaffid,string strCategories0){
dsinfo=sy_coursegradeDAO.SelectStaffId(strSsemestername,strStaffid,strCategories0);
return dsinfo;
        }
        //获得记录数目
        public int Rows(string strSemestername,string strStaffid,string strCategories0)
        {
            // Returns the DAO's count as a plain int, with no wrapper to carry an error.
            return sy_coursegradeDAO.Rows(strSemestername, strStaffid, strCategories0);
        }
        //查询谁没有实验课程(职工编号，课程)
        public GARTATRO.Model.DataSetInfo SelectNoShiyanStaffId(string strSsemestername,string strStaffid,string strCategories0){
dsinfo=sy_coursegradeDAO.SelectNoShiyanStaffId(strSsemestername,strStaffid,strCategories0);
return dsinfo;
        }
        //删除课程
        public GARTATRO.Model.TransitInfo DelCourseGrade(string strId){
trinfo=sy_coursegradeDAO.Del(strId);
return trinfo;
        }
    }
}
