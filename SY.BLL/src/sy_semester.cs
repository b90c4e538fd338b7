/*
 * Business-layer methods that create, list, activate and delete semester records, and clear
 * lab-plan data within a date range. Each method calls one or more DAOs in a fixed order. It
 * returns as soon as a result carries a non-null strException, and otherwise returns the last DAO
 * result. The shared fields trinfo and dsinfo are overwritten by every call, so they hold only the
 * latest result. Cascading deletes remove child rows first, then query each table again, and drop
 * the semester record itself only after every query comes back empty.
 */
using System;
using GARTATRO.Model;
using SY.DAL_SQL;

namespace SY.BLL
{
   public class SY_Semester
    {
        /// <summary>
        /// Holds the most recent query result; it is reassigned by each select and by each
        /// verification query in the delete methods.
        /// </summary>
        datasetinfo dsinfo = new datasetinfo();
        /// <summary>
        /// Holds the most recent write result; when a verification fails, its message is written
        /// into this object's strException and this object is returned.
        /// </summary>
        transitinfo trinfo = new transitinfo();
        /// <summary>
        /// There is one DAO per table. delSemestername uses the class, plan, check, semester-plan
        /// and teacher-class DAOs to clear child rows before this semester DAO removes the parent
        /// row.
        /// </summary>
        sy_semesterDAO sy_semesterDAO = new sy_semesterDAO();
        sy_classDAO sy_classDAO = new sy_classDAO();
        sy_planDAO sy_planDAO = new sy_planDAO();
        sy_checkDAO sy_checkDAO = new sy_checkDAO();
        sy_semester_planDAO sy_semester_planDAO = new sy_semester_planDAO();
        sy_teacherclassDAO sy_teacherclassDAO = new sy_teacherclassDAO();

        /// <summary>
        /// The steps run in this order: the selectconn lookup, the optional bulk state update, then
        /// the insert. Only strException from the lookup is examined before continuing, and the
        /// insert's result is what gets returned.
        /// </summary>
        public transitinfo insSemester(string strSemestername, int nClassnum, string strState)
        {
            //检查学期名称是否存在
            trinfo = sy_semesterDAO.selectconn(strSemestername);
            if (trinfo.strException != null) return trinfo;
            //2016.12.20日增加表semester一次只能使用一个学期表条件。
            if (strState == "是")
            {
                // When the new semester is flagged 是, updatestate_all_y runs before the insert, so
                // the bulk update cannot reach the row being added. A failure here returns without
                // inserting anything.
                trinfo = sy_semesterDAO.updatestate_all_y();
                if (trinfo.strException != null) return trinfo;
            }
            //新增学期表
            trinfo = sy_semesterDAO.insSemester(strSemestername, nClassnum, strState);

            return trinfo;
        }

        public datasetinfo selectsemester()
        {
            dsinfo = sy_semesterDAO.selectSemester();
            return dsinfo;
        }

        /// <summary>
        /// Same query as above, filtered by the state string, which is passed through unchanged.
        /// </summary>
        public datasetinfo selectsemester(string strState)
        {
            dsinfo = sy_semesterDAO.selectSemester(strState);
            return dsinfo;
        }
        //学期表按Id删除
        public transitinfo delsemester(string strId)
        {
            trinfo = sy_semesterDAO.delSemester(strId);
            return trinfo;
        }
        //2016.12.20日增加表semester一次只能使用一个学期表条件。
        public transitinfo updatestate(string strId)
        {
            // The bulk state update runs before the single record identified by strId gets its own
            // update. If the bulk call fails, strId's record is left untouched.
            trinfo = sy_semesterDAO.updatestate_all_y();
            if (trinfo.strException != null) return trinfo;
            trinfo = sy_semesterDAO.updatestate(strId);
            return trinfo;
        }
        //删除学期的时候，按照学期名称把表（class,plan,sy_check,
        //sy_semester_plan,sy_teacherclassDAO,semester）里面的相关记录全部删除。
        public transitinfo delSemestername(string strSemestername)
        {
            // Deletes child rows table by table and stops at the first failure. Rows already
            // removed from earlier tables stay removed, because nothing in this method rolls them
            // back.
            trinfo = sy_classDAO.delSemestername(strSemestername);
            if (trinfo.strException != null) return trinfo;
            trinfo = sy_planDAO.delSemestername(strSemestername);
            if (trinfo.strException != null) return trinfo;
            trinfo = sy_checkDAO.delSemestername(strSemestername);
            if (trinfo.strException != null) return trinfo;
            trinfo = sy_semester_planDAO.delSemestername(strSemestername);
            if (trinfo.strException != null) return trinfo;
            trinfo = sy_teacherclassDAO.delSemestername(strSemestername);
            if (trinfo.strException != null) return trinfo;
            //删除验证通过，最后删除虚拟学期表记录semester。
            dsinfo = sy_classDAO.selectClass_semester(strSemestername);
            if (dsinfo.strException != null)
            {
                // A query error is copied into trinfo, which at this point holds the successful
                // result of the teacher-class delete, so the caller sees the query's message.
                trinfo.strException = dsinfo.strException;
                return trinfo;
            }
            else
            {
                // Reads the first table of the returned DataSet; a row count of zero means the
                // class delete left nothing behind for this semester name.
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    trinfo.strException = "年级班级安排表未完全删除，请重新操作删除。";
                    return trinfo;
                }
                //计划安排sy_plan的数据删除验证。
                dsinfo = sy_planDAO.selectsemester_all(strSemestername);
                if (dsinfo.strException != null)
                {
                    trinfo.strException = dsinfo.strException;
                    return trinfo;
                }
                else
                {
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        trinfo.strException = "授课记录未完全删除，请重新操作删除。";
                        return trinfo;
                    }
                    //计划审核记录sy_check的数据删除验证。
                    dsinfo = sy_checkDAO.selectsemester(strSemestername);
                    if (dsinfo.strException != null)
                    {
                        trinfo.strException = dsinfo.strException;
                        return trinfo;
                    }
                    else
                    {
                        if (dsinfo.ds.Tables[0].Rows.Count > 0)
                        {
                            trinfo.strException = "实验计划审核未完全删除，请重新操作删除。";
                            return trinfo;
                        }
                        //计划审核记录sy_semester_plan的数据删除验证。
                        dsinfo = sy_semester_planDAO.selectsemester(strSemestername);
                        if (dsinfo.strException != null)
                        {
                            trinfo.strException = dsinfo.strException;
                            return trinfo;
                        }
                        else
                        {
                            if (dsinfo.ds.Tables[0].Rows.Count > 0)
                            {
                                trinfo.strException = "计划总结随笔未完全删除，请重新操作删除。";
                                return trinfo;
                            }
                            //教师授课安排表 sy_teacherclass的数据删除验证。
                            dsinfo = sy_teacherclassDAO.selectSemester(strSemestername);
                            if (dsinfo.strException != null)
                            {
                                trinfo.strException = dsinfo.strException;
                                return trinfo;
                            }
                            else
                            {
                                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                                {
                                    trinfo.strException = "教师安排表未完全删除，请重新操作删除。";
                                    return trinfo;
                                }
                                // Reached only when every verification query found zero rows; the
                                // result of this delete is what the method returns.
                                trinfo = sy_semesterDAO.delSemestername(strSemestername);
                            }
                        }
                    }
                }
            }
            return trinfo;
        }
        //根据日期删除sy_labplan和sy_labplanchange的数据。
        public transitinfo delDataDate(DateTime dt1, DateTime dt2)
        {
            // Puts the range in order so that dt1 <= dt2. A call with (later, earlier) is swapped,
            // so both DAOs get the earlier bound first; equal dates pass through unchanged.
            if (dt1 > dt2)
            {
                DateTime dt = dt1;
                dt1 = dt2;
                dt2 = dt;
            }
            // These DAOs are local to the method; no other method in this class touches the
            // lab-plan tables.
            SY.DAL_SQL.sy_labplanDAO sy_LabplanDAO = new SY.DAL_SQL.sy_labplanDAO();
            SY.DAL_SQL.sy_labplanchangeDAO sy_LabplanChangeDAO = new SY.DAL_SQL.sy_labplanchangeDAO();
            // Plans are deleted before their change records. A failure in the first delete returns
            // before the change table is touched.
            trinfo = sy_LabplanDAO.delDataDate(dt1, dt2);
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            trinfo = sy_LabplanChangeDAO.delDataDate(dt1, dt2);
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            // Queries both tables again for the same range. Any leftover row turns the result into
            // a failure message, even though both deletes reported success.
            dsinfo = sy_LabplanDAO.selectdata(dt1, dt2);
            if (dsinfo.strException != null)
            {
                trinfo.strException = dsinfo.strException;
                return trinfo;
            }
            else
            {
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    trinfo.strException = "实验室记录未完全删除，请重新操作删除。";
                    return trinfo;
                }
                dsinfo = sy_LabplanChangeDAO.selectdata(dt1, dt2);
                if (dsinfo.strException != null)
                {
                    trinfo.strException = dsinfo.strException;
                    return trinfo;
                }
                else
                {
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        trinfo.strException = "实验室修改记录未完全删除，请重新操作删除。";
                        return trinfo;
                    }
                }
            }
            // On success, this is the transitinfo returned by the change-table delete; the
            // verification queries write into it only when they fail.
            return trinfo;
        }
    }
}
