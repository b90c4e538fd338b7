/*
 * Rebuilds the module's database tables. Each CreateTable method first drops the named table
 * through LSInstallDAO.DelTable if ExistTable reports it, then has SYInstallDAO create it afresh,
 * so any rows it held are lost. A failed drop returns its TransitInfo and skips the create.
 * CreateTableSY runs all sixteen builders in a fixed sequence and stops at the first result
 * carrying a StrException. Tables rebuilt before that point stay rebuilt.
 */
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using SY.DAL_SQL;

namespace SY.BLL {
    public class SYInstall {
        /// <summary>
        /// Used here only for DelTable; the tables themselves are created through installDAO.
        /// </summary>
        private readonly LSInstallDAO LS_installDAO=new LSInstallDAO();
        private readonly SY.DAL_SQL.SYInstallDAO installDAO=new SYInstallDAO();
        /// <summary>
        /// Every method writes this field, so after CreateTableSY it holds the last step's result.
        /// </summary>
        private GARTATRO.Model.TransitInfo trinfo=new GARTATRO.Model.TransitInfo();
        /// <summary>
        /// Used only for the ExistTable check before each drop.
        /// </summary>
        private readonly GARTATRO.DAL_SQL.LSPublicClassDAO publicDAO=new LSPublicClassDAO();

        //创建班级表
        public GARTATRO.Model.TransitInfo CreateTableClass(){
// The name checked and dropped here is set separately from the create call below, so the two must
// be kept in step if a table is renamed.
string strT="sy_class";
// When the table is absent, the drop is skipped and creation goes ahead directly.
if(publicDAO.ExistTable(strT)){
trinfo=LS_installDAO.DelTable(strT);
// Returning here keeps the create from running while the old table may still be present.
if(trinfo.StrException!=null)return trinfo;
}
trinfo=installDAO.CreateTableClass();
return trinfo;
        }
        //创建学科表
        public GARTATRO.Model.TransitInfo CreateTableCourse(){
string strT="sy_course";
if(publicDAO.ExistTable(strT)){
trinfo=LS_installDAO.DelTable(strT);
if(trinfo.StrException!=null)return trinfo;
}
trinfo=installDAO.CreateTableCcourse();
return trinfo;
        }
        //创建课程班级表
        public GARTATRO.Model.TransitInfo CreateTableCourseGrade(){
string strT="sy_coursegrade";
if(publicDAO.ExistTable(strT)){
trinfo=LS_installDAO.DelTable(strT);
if(trinfo.StrException!=null)return trinfo;
}
trinfo=installDAO.CreateTableCourseGrade();
return trinfo;
        }
        //创建实验室
        public GARTATRO.Model.TransitInfo CreateTableLab(){
string strT="sy_lab";
if(publicDAO.ExistTable(strT)){
trinfo=LS_installDAO.DelTable(strT);
if(trinfo.StrException!=null)return trinfo;
}
trinfo=installDAO.CreateTableLab();
return trinfo;
        }
        //创建实验室预约表(以前的语句)
        public GARTATRO.Model.TransitInfo CreateTableLabPlan(){
// Builds sy_labplan; CreateTablePlan below builds the separate sy_plan table.
string strT="sy_labplan";
if(publicDAO.ExistTable(strT)){
trinfo=LS_installDAO.DelTable(strT);
if(trinfo.StrException!=null)return trinfo;
}
trinfo=installDAO.CreateTableLabPlan();
return trinfo;
        }
        //创建实验室预约表
        public GARTATRO.Model.TransitInfo CreateTablePlan(){
string strT="sy_plan";
if(publicDAO.ExistTable(strT)){
trinfo=LS_installDAO.DelTable(strT);
if(trinfo.StrException!=null)return trinfo;
}
trinfo=installDAO.CreateTablePlan();
return trinfo;
        }
        //创建实验室预约说明表
        public GARTATRO.Model.TransitInfo CreateTablePlanBbs(){
string strT="sy_planbbs";
if(publicDAO.ExistTable(strT)){
trinfo=LS_installDAO.DelTable(strT);
if(trinfo.StrException!=null)return trinfo;
}
trinfo=installDAO.CreateTablePlanbbs();
return trinfo;
        }
        //创建实验室预约检查表
        public GARTATRO.Model.TransitInfo CreateTablePlanCheck(){
string strT="sy_plancheck";
if(publicDAO.ExistTable(strT)){
trinfo=LS_installDAO.DelTable(strT);
if(trinfo.StrException!=null)return trinfo;
}
trinfo=installDAO.CreateTablePlanCheck();
return trinfo;
        }
        //创建实验室更改记录表
        public GARTATRO.Model.TransitInfo CreateTableLabPlanChange(){
string strT="sy_labplanchange";
if(publicDAO.ExistTable(strT)){
trinfo=LS_installDAO.DelTable(strT);
if(trinfo.StrException!=null)return trinfo;
}
trinfo=installDAO.CreateTableLabPlanChange();
return trinfo;
        }
        //创建学校学期计划表
        public GARTATRO.Model.TransitInfo CreateTableSemesterPlan(){
string strT="sy_semester_plan";
if(publicDAO.ExistTable(strT)){
trinfo=LS_installDAO.DelTable(strT);
if(trinfo.StrException!=null)return trinfo;
}
trinfo=installDAO.CreateTableSemesterPlan();
return trinfo;
        }
        //创建随笔表
        public GARTATRO.Model.TransitInfo CreateTableSuibi(){
string strT="sy_suibi";
if(publicDAO.ExistTable(strT)){
trinfo=LS_installDAO.DelTable(strT);
if(trinfo.StrException!=null)return trinfo;
}
trinfo=installDAO.CreateTableSuibi();
return trinfo;
        }
        //创建学年表
        public GARTATRO.Model.TransitInfo CreateTableSemester(){
string strT="sy_semester";
if(publicDAO.ExistTable(strT)){
trinfo=LS_installDAO.DelTable(strT);
if(trinfo.StrException!=null)return trinfo;
}
trinfo=installDAO.CreateTableSemester();
return trinfo;
        }
        //创建sy数据表1
        public GARTATRO.Model.TransitInfo CreateTableSyT1(){
string strT="sy_t1";
if(publicDAO.ExistTable(strT)){
trinfo=LS_installDAO.DelTable(strT);
if(trinfo.StrException!=null)return trinfo;
}
trinfo=installDAO.CreateTableSyT1();
return trinfo;
        }
        //创建sy数据表2
        public GARTATRO.Model.TransitInfo CreateTableSyT2(){
string strT="sy_t2";
if(publicDAO.ExistTable(strT)){
trinfo=LS_installDAO.DelTable(strT);
if(trinfo.StrException!=null)return trinfo;
}
trinfo=installDAO.CreateTableSyT2();
return trinfo;
        }
        //创建教师检查表
        public GARTATRO.Model.TransitInfo CreateTableTeacherCheck(){
string strT="sy_teachercheck";
if(publicDAO.ExistTable(strT)){
trinfo=LS_installDAO.DelTable(strT);
if(trinfo.StrException!=null)return trinfo;
}
trinfo=installDAO.CreateTableTeacherCheck();
return trinfo;
        }
        //创建教师班级表
        public GARTATRO.Model.TransitInfo CreateTableTeacherClass(){
// CreateTableSY calls this just before the two sy_t tables.
string strT="sy_teacherclass";
if(publicDAO.ExistTable(strT)){
trinfo=LS_installDAO.DelTable(strT);
if(trinfo.StrException!=null)return trinfo;
}
trinfo=installDAO.CreateTableTeacherClass();
return trinfo;
        }

        //创建系统模块基础表
        public GARTATRO.Model.TransitInfo CreateTableSY(){
// The run order differs from the declaration order in one place: sy_labplanchange is rebuilt
// before sy_plancheck. Each check halts on the first failure, and nothing undoes the drops and
// creates that already ran.
trinfo=CreateTableClass();
if(trinfo.StrException!=null)return trinfo;
trinfo=CreateTableCourse();
if(trinfo.StrException!=null)return trinfo;
trinfo=CreateTableCourseGrade();
if(trinfo.StrException!=null)return trinfo;
trinfo=CreateTableLab();
if(trinfo.StrException!=null)return trinfo;
trinfo=CreateTableLabPlan();
if(trinfo.StrException!=null)return trinfo;
trinfo=CreateTablePlan();
if(trinfo.StrException!=null)return trinfo;
trinfo=CreateTablePlanBbs();
if(trinfo.StrException!=null)return trinfo;
trinfo=CreateTableLabPlanChange();
if(trinfo.StrException!=null)return trinfo;
trinfo=CreateTablePlanCheck();
if(trinfo.StrException!=null)return trinfo;
trinfo=CreateTableSemesterPlan();
if(trinfo.StrException!=null)return trinfo;
trinfo=CreateTableSuibi();
if(trinfo.StrException!=null)return trinfo;
trinfo=CreateTableSemester();
if(trinfo.StrException!=null)return trinfo;
trinfo=CreateTableTeacherCheck();
if(trinfo.StrException!=null)return trinfo;
trinfo=CreateTableTeacherClass();
if(trinfo.StrException!=null)return trinfo;
trinfo=CreateTableSyT1();
if(trinfo.StrException!=null)return trinfo;
// The last builder's result is returned without a check, so any StrException it carries goes
// straight to the caller.
trinfo=CreateTableSyT2();
return trinfo;
        }
    }
}
