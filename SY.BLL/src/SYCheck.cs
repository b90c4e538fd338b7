/*
 * Passes check-record inserts and queries straight through to SyCheckDAO and returns its
 * TransitInfo or DataSetInfo as given. Each call overwrites the matching dsinfo or trinfo field,
 * so the returned object is the one that field holds until the next call on the same instance.
 */
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using SY.DAL_SQL;

namespace SY.BLL {
    public class SYCheck {
        private GARTATRO.Model.DataSetInfo dsinfo=new GARTATRO.Model.DataSetInfo();
        private GARTATRO.Model.TransitInfo trinfo=new GARTATRO.Model.TransitInfo();
        private readonly SY.DAL_SQL.SyCheckDAO sy_checkDAO=new SyCheckDAO();
        //插入检查记录
        public GARTATRO.Model.TransitInfo InsPlanCheck(string strCategories,string strSemestername,string strCoursecode,string strGrade,string strClassname,
string strChecked,string strChecknote,string strManagerid,string strManagername){
trinfo=sy_checkDAO.InsPlanCheck(strCategories,strSemestername,strCoursecode,strGrade,strClassname,
strChecked,strChecknote,strManagerid,strManagername);
return trinfo;
        }
        //查询检查记录
        public GARTATRO.Model.DataSetInfo SelectCheck(string strSemester,string strCourse,string strGrade,string strState,string strCategories){
dsinfo=sy_checkDAO.SelectCheck(strSemester,strCourse,strGrade,strState,strCategories);
return dsinfo;
        }
        /// <summary>
        /// Same pass-through as SelectCheck, but the fourth filter is a class name rather than a
        /// state value.
        /// </summary>
        public GARTATRO.Model.DataSetInfo SelectCheck1(string strSemester,string strCourse,string strGrade,string strClass,string strCategories){
dsinfo=sy_checkDAO.SelectCheck1(strSemester,strCourse,strGrade,strClass,strCategories);
return dsinfo;
        }
    }
}
