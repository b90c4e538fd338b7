/*
 * Wraps SyCourseDAO for subject records, forwarding every argument unchanged and returning the
 * DAO's result object, which also replaces the dsinfo or trinfo field. No method here adds checks
 * or reshapes data.
 */
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using SY.DAL_SQL;

namespace SY.BLL {
    public class SYCourse {
        private GARTATRO.Model.DataSetInfo dsinfo=new GARTATRO.Model.DataSetInfo();
        private GARTATRO.Model.TransitInfo trinfo=new GARTATRO.Model.TransitInfo();
        private readonly SY.DAL_SQL.SyCourseDAO sy_courseDAO=new SyCourseDAO();
        //插入一个学科
        public GARTATRO.Model.TransitInfo InsCourse(string strCoursename,string strCode,string strCategories,string strCategories0){
trinfo=sy_courseDAO.InsCourse(strCoursename,strCode,strCategories,strCategories0);
return trinfo;
        }
        //查询学科或专用课（按编码查询）
        public GARTATRO.Model.DataSetInfo SelectCourse(string strCategories0){
dsinfo=sy_courseDAO.SelectCourse(strCategories0);
return dsinfo;
        }
        /// <summary>
        /// Looks up by the code passed in; SYCoursegrade.Ins calls the same DAO query directly to
        /// fetch a course's categories.
        /// </summary>
        public GARTATRO.Model.DataSetInfo SelectCode(string strCode){
dsinfo=sy_courseDAO.SelectCode(strCode);
return dsinfo;
        }
        //查询学科
        public GARTATRO.Model.TransitInfo SelectConnCourse(string strCourse,string strId){
trinfo=sy_courseDAO.SelectConnCourse(strCourse,strId);
return trinfo;
        }
        //删除学科
        public GARTATRO.Model.TransitInfo DelCourse(string strId){
trinfo=sy_courseDAO.DelCourse(strId);
return trinfo;
        }
        //更新学科
        public GARTATRO.Model.TransitInfo UpdateCourse(string strid,string strCourse){
trinfo=sy_courseDAO.UpdateCourse(strid,strCourse);
return trinfo;
        }
    }
}
