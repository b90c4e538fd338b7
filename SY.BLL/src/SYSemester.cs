/*
 * Business layer for semesters, built on SYSemesterDAO plus the DAOs of tables keyed by semester
 * name. Inserting a semester with state "是" (yes), or calling UpdateState, first runs
 * UpdateStateAllY over the semesters and then writes the single row. DelSemesterName clears a
 * semester's data from five related tables, re-queries each one to confirm it is empty, and only
 * then deletes the semester row. DelDataDate applies the same delete-then-verify pattern to lab
 * plan records in a date range. Each step reports failure through StrException and stops there
 * without undoing earlier steps.
 */
using System;
using System.Web;

using GARTATRO.Model;
using SY.DAL_SQL;

namespace SY.BLL
{
    public class SYSemester
    {
        DataSetInfo dsinfo = new DataSetInfo();
        TransitInfo trinfo = new TransitInfo();
        readonly SYSemesterDAO sy_semesterDAO = new SYSemesterDAO();
        readonly SyClassDAO sy_classDAO = new SyClassDAO();
        readonly SYPlanDAO sy_planDAO = new SYPlanDAO();
        readonly SyCheckDAO sy_checkDAO = new SyCheckDAO();
        readonly SYSemesterPlanDAO sy_semester_planDAO = new SYSemesterPlanDAO();
        readonly SYTeacherClassDAO sy_teacherclassDAO = new SYTeacherClassDAO();
        /// <summary>
        /// 增加学期
        /// </summary>
        /// <param name="strSemestername"></param>
        /// <param name="nClassnum"></param>
        /// <param name="strState"></param>
        /// <returns></returns>
        public TransitInfo Ins(string strSemestername, int nClassnum, string strState)
        {
            // Selectconn runs first, and only its StrException is read. A non-null value blocks
            // the insert; its row count is not examined here.
            trinfo = sy_semesterDAO.Selectconn(strSemestername);
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            // With "是", UpdateStateAllY is applied before the insert. If it fails, the new
            // semester is not written.
            if (strState == "是")
            {
                trinfo = sy_semesterDAO.UpdateStateAllY();
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }
            trinfo = sy_semesterDAO.Ins(strSemestername,nClassnum,strState);
            return trinfo;
        }
        /// <summary>
        /// 查询
        /// </summary>
        /// <returns></returns>
        public DataSetInfo Select()
        {
            dsinfo = sy_semesterDAO.SelectSemester();
            return dsinfo;
        }
        public DataSetInfo Select(string strState)
        {
            dsinfo = sy_semesterDAO.SelectSemester(strState);
            return dsinfo;
        }
        public string GetSemesterName(string strState)
        {
            return sy_semesterDAO.GetSemesterName(strState);
        }
        public TransitInfo Del(string strId)
        {
            trinfo = sy_semesterDAO.Del(strId);
            return trinfo;
        }
        /// <summary>
        /// 修改状态
        /// </summary>
        /// <param name="strId"></param>
        /// <returns></returns>
        public TransitInfo UpdateState(string strId)
        {
            // UpdateStateAllY runs before the single update, so the chosen id is the last row
            // written. If it fails, the chosen semester is not updated.
            trinfo = sy_semesterDAO.UpdateStateAllY();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo = sy_semesterDAO.UpdateState(strId);
            return trinfo;
        }

        /// <summary>
        /// Order matters: the five dependent tables are cleared first and checked afterwards, and
        /// the semester row is deleted last, only after every check finds zero rows. A failure part
        /// way leaves the earlier deletions in place, and a repeat call runs all the steps again.
        /// </summary>
        public TransitInfo DelSemesterName(string strSemestername)
        {
            //多表
            trinfo = sy_classDAO.DelSemesterName(strSemestername);
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo = sy_planDAO.DelSemesterName(strSemestername);
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo = sy_checkDAO.DelSemesterName(strSemestername);
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo = sy_semester_planDAO.DelSemesterName(strSemestername);
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo = sy_teacherclassDAO.DelSemesterName(strSemestername);
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            //验证
            dsinfo = sy_classDAO.SelectClassSemester(strSemestername);
            if (dsinfo.StrException != null)
            {
                trinfo.StrException = dsinfo.StrException;
                return trinfo;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                trinfo.StrException = "年级班级安排表未完全删除，请重新操作删除。";
                return trinfo;
            }
            dsinfo = sy_planDAO.SelectSemesterAll(strSemestername);
            if (dsinfo.StrException != null)
            {
                trinfo.StrException = dsinfo.StrException;
                return trinfo;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                trinfo.StrException = "授课记录未完全删除，请重新操作删除。";
                return trinfo;
            }
            dsinfo = sy_checkDAO.SelectSemester(strSemestername);
            if (dsinfo.StrException != null)
            {
                trinfo.StrException = dsinfo.StrException;
                return trinfo;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                trinfo.StrException = "实验计划审核未完全删除，请重新操作删除。";
                return trinfo;
            }
            dsinfo = sy_semester_planDAO.SelectSemester(strSemestername);
            if (dsinfo.StrException != null)
            {
                trinfo.StrException = dsinfo.StrException;
                return trinfo;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                trinfo.StrException = "计划总结随笔未完全删除，请重新操作删除。";
                return trinfo;
            }
            dsinfo = sy_teacherclassDAO.SelectSemester(strSemestername);
            if (dsinfo.StrException != null)
            {
                trinfo.StrException = dsinfo.StrException;
                return trinfo;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                trinfo.StrException = "教师安排表未完全删除，请重新操作删除。";
                return trinfo;
            }
            //学期    2020-06-19
            trinfo = sy_semesterDAO.DelSemesterName(strSemestername);
            return trinfo;
        }
        /// <summary>
        /// 删除课次计划,专用教室数据时间
        /// </summary>
        /// <param name="dt1"></param>
        /// <param name="dt2"></param>
        /// <returns></returns>
        public TransitInfo DelDataDate(DateTime dt1,DateTime dt2)
        {
            // Arguments work in either order; if the start date is later than the end date, the
            // two are swapped.
            if (dt1 > dt2)
            {
                DateTime dt = dt1;
                dt1 = dt2;
                dt2 = dt;
            }

            // Both DAOs are created locally, as this class has no fields for them.
            SYLabPlanDAO labdb = new SYLabPlanDAO();
            SYLabPlanChangeDAO labdbc = new SYLabPlanChangeDAO();

            // Lab plan rows are deleted before lab plan change rows, and either failure stops the
            // method.
            trinfo = labdb.Del(dt1, dt2);
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo = labdbc.Del(dt1, dt2);
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            //验证
            dsinfo = labdb.SelectData(dt1, dt2);
            if (dsinfo.StrException != null)
            {
                trinfo.StrException = dsinfo.StrException;
                return trinfo;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                trinfo.StrException = "实验室记录未完全删除，请重新操作删除。";
                return trinfo;
            }
            dsinfo = labdbc.SelectData(dt1, dt2);
            if (dsinfo.StrException != null)
            {
                trinfo.StrException = dsinfo.StrException;
                return trinfo;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                trinfo.StrException = "实验室修改记录未完全删除，请重新操作删除。";
                return trinfo;
            }
            // On success, the result of the second delete is returned.
            return trinfo;
        }
    }
}
