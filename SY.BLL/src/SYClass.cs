/*
 * Forwards class-record operations to SyClassDAO. Only insertion adds logic: it runs a lookup
 * first, then gives the new class a sort value above every existing one.
 */
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using SY.DAL_SQL;

namespace SY.BLL {
    public class SYClass {
        private GARTATRO.Model.DataSetInfo dsinfo=new GARTATRO.Model.DataSetInfo();
        private GARTATRO.Model.TransitInfo trinfo=new GARTATRO.Model.TransitInfo();
        private readonly SY.DAL_SQL.SyClassDAO sy_classDAO=new SyClassDAO();
        private readonly GARTATRO.DAL_SQL.LSPublicClassDAO publicDAO=new LSPublicClassDAO();
        //插入一条班级
        public GARTATRO.Model.TransitInfo InsClass(string strGrade,string strClassname,string strSemesterid){
// SelectConn gates the insert: any StrException it reports is returned as-is and nothing is
// written.
trinfo=sy_classDAO.SelectConn(strGrade,strSemesterid);
if(trinfo.StrException!=null)return trinfo;
// The new row's paixu is the current maximum paixu in sy_class plus one, so a largest value of 7
// gives 8 and the class sorts after the existing ones.
trinfo=sy_classDAO.InsClass(publicDAO.GetMaxField("paixu","sy_class")+1,strGrade,strClassname,strSemesterid);
return trinfo;
        }
        //查询班级
        public GARTATRO.Model.DataSetInfo SelectClass(string strSemester,string strGrade){
dsinfo=sy_classDAO.SelectClass(strSemester,strGrade);
return dsinfo;
        }
        //查询班级
        public GARTATRO.Model.DataSetInfo SelectClassSemester(string strSemester)
        {
            dsinfo=sy_classDAO.SelectClassSemester(strSemester);
            return dsinfo;
        }
        //删除班级
        public GARTATRO.Model.TransitInfo DelClass(string strId){
trinfo=sy_classDAO.DelClass(strId);
return trinfo;
        }
        //更新班级
        public GARTATRO.Model.TransitInfo UpdateClass(string strId,string strClass,int nPaixu){
trinfo=sy_classDAO.UpdateClass(strId,strClass,nPaixu);
return trinfo;
        }
    }
}
