/*
 * Business layer for shared plan templates per semester, course and grade (the planbbs records),
 * mostly forwarding to SYPlanBbsDAO. Select picks among four DAO queries, using "所有" (all) as a
 * wildcard for course and grade. UpdatesData is the one composite step: when a template is saved
 * with state "已发送" (sent), it first inserts a class plan through SYPlanDAO for every class
 * returned by SYTeacherClassDAO, then updates the template itself. Errors arrive as a non-null
 * StrException on the returned object.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;

using GARTATRO.Model;
using SY.DAL_SQL;

namespace SY.BLL
{
    public class SYPlanBbs
    {
        /// <summary>
        /// Both result fields are overwritten by each call, and UpdatesData routes the class query
        /// and all of its inserts through them.
        /// </summary>
        DataSetInfo dsinfo = new DataSetInfo();
        TransitInfo trinfo = new TransitInfo();
        readonly SYPlanBbsDAO sy_planbbsDAO = new SYPlanBbsDAO();
        readonly SYTeacherClassDAO sy_teacherclassDAO = new SYTeacherClassDAO();
        readonly SYPlanDAO sy_planDAO = new SYPlanDAO();
        /// <summary>
        /// 新增--planbbs
        /// </summary>
        /// <param name="nPaixu"></param>
        /// <param name="strSemestername"></param>
        /// <param name="strCoursecode"></param>
        /// <param name="strGrade"></param>
        /// <param name="strStaffid"></param>
        /// <param name="strStaffname"></param>
        /// <param name="strPlanname"></param>
        /// <returns></returns>
        public TransitInfo Ins(int nPaixu, string strSemestername, string strCoursecode, string strGrade, string strStaffid, string strStaffname, string strPlanname)
        {
            trinfo = sy_planbbsDAO.Ins(nPaixu, strSemestername, strCoursecode, strGrade, strStaffid, strStaffname, strPlanname);
            return trinfo;
        }
        /// <summary>
        /// 查询详情--id
        /// </summary>
        /// <param name="strId"></param>
        /// <returns></returns>
        public DataSetInfo Select(string strId)
        {
            dsinfo = sy_planbbsDAO.SelectPlanBbs(strId);
            return dsinfo;
        }
        /// <summary>
        /// 查询--planbbs
        /// </summary>
        /// <param name="strSemester"></param>
        /// <param name="strCourse"></param>
        /// <param name="strGrade"></param>
        /// <returns></returns>
        public DataSetInfo Select(string strSemester, string strCourse, string strGrade)
        {
            // Example: course "所有" with grade "7" calls SelectG, filtered by grade only. Both set
            // to "所有" calls Select with the semester alone. Matching is ordinal and exact.
            if (string.Equals(strCourse, "所有", StringComparison.Ordinal))
            {
                if (string.Equals(strGrade, "所有", StringComparison.Ordinal))
                {
                    dsinfo = sy_planbbsDAO.Select(strSemester);
                }
                else
                {
                    dsinfo = sy_planbbsDAO.SelectG(strSemester, strGrade);
                }
            }
            else if (string.Equals(strGrade, "所有", StringComparison.Ordinal))
            {
                dsinfo = sy_planbbsDAO.SelectC(strSemester, strCourse);
            }
            else
            {
                dsinfo = sy_planbbsDAO.Select(strSemester, strCourse, strGrade);
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询详情--planbbs
        /// </summary>
        /// <param name="strSemester"></param>
        /// <param name="strCourse"></param>
        /// <param name="strGrade"></param>
        /// <returns></returns>
        public DataSetInfo SelectList(string strSemester, string strCourse, string strGrade)
        {
            dsinfo = sy_planbbsDAO.SelectPlanList(strSemester, strCourse, strGrade);
            return dsinfo;
        }
        /// <summary>
        /// 删除--planbbs
        /// </summary>
        /// <param name="strId"></param>
        /// <returns></returns>
        public TransitInfo Del(string strId)
        {
            trinfo = sy_planbbsDAO.Del(strId);
            return trinfo;
        }

        /// <summary>
        /// 修改--planbbs
        /// </summary>
        /// <param name="strid"></param>
        /// <param name="nPaixu"></param>
        /// <param name="strPlanname"></param>
        /// <returns></returns>
        public TransitInfo UpState(string strid, int nPaixu, string strPlanname)
        {
            trinfo = sy_planbbsDAO.UpdateState(strid, nPaixu, strPlanname);
            return trinfo;
        }

        /// <summary>
        /// 修改内容--planbbs
        /// </summary>
        /// <param name="strid"></param>
        /// <param name="strSycontents"></param>
        /// <param name="strSyzhunbei"></param>
        /// <param name="strSyattachment"></param>
        /// <param name="strState"></param>
        /// <param name="strSemester"></param>
        /// <param name="strCourse"></param>
        /// <param name="strGrade"></param>
        /// <param name="strBiaoti"></param>
        /// <param name="nPaixu"></param>
        /// <returns></returns>
        public TransitInfo UpdatesData(string strid, string strSycontents, string strSyzhunbei, string strSyattachment, string strState,
            string strSemester, string strCourse, string strGrade, string strBiaoti, int nPaixu)
        {
            //同步增加各班课次计划
            if (strState == "已发送")
            {
                // Each class row supplies the class, teacher id and teacher name. Every copy gets
                // the template's title, order, contents, preparation and attachment, with state
                // "编辑" (editing).
                dsinfo = sy_teacherclassDAO.SelectClassA(strSemester, strCourse, strGrade);
                if (dsinfo.StrException != null)
                {
                    trinfo.StrException = dsinfo.StrException;
                    return trinfo;
                }
                // With no classes, nothing is inserted and the template is still updated. Each
                // call with "已发送" inserts a full set again; nothing here checks for plans already
                // copied.
                for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                {
                    trinfo = sy_planDAO.Ins(nPaixu, strSemester, strCourse, strGrade, dsinfo.Ds.Tables[0].Rows[i]["class"].ToString(), dsinfo.Ds.Tables[0].Rows[i]["teacherid"].ToString(), dsinfo.Ds.Tables[0].Rows[i]["teachername"].ToString(), strBiaoti, "编辑", strSycontents, strSyzhunbei, strSyattachment);
                    // An insert error stops the loop. Classes already inserted keep their plans,
                    // and the template's own update is skipped.
                    if (trinfo.StrException != null)
                    {
                        return trinfo;
                    }
                }
            }
            // Also reached for any other state, so saving with a different state changes only the
            // template.
            trinfo = sy_planbbsDAO.Update(strid, strSycontents, strSyzhunbei, strSyattachment, strState);
            return trinfo;
        }
        /// <summary>
        /// 修改课次计划，附件
        /// </summary>
        /// <param name="strid"></param>
        /// <param name="strSyattachment"></param>
        /// <returns></returns>
        public TransitInfo UpSyAtt(string strid, string strSyattachment)
        {
            trinfo = sy_planbbsDAO.UpdateStateSyAtt(strid, strSyattachment);
            return trinfo;
        }
        /// <summary>
        /// 查询栏目信息附件
        /// </summary>
        /// <param name="strId"></param>
        /// <returns></returns>
        public DataSetInfo SelectSyAtt(string strId)
        {
            dsinfo = sy_planbbsDAO.SelectSyAtt(strId);
            return dsinfo;
        }
    }
}
