/*
 * Sits between callers and two DAO objects for edited archival data: applicants insert, list,
 * fetch and delete edit requests, and reviewers list requests and set their review status. Each
 * method picks a DAO call from its string arguments, mostly by comparing the review status with
 * "审核未通过" and the department and project filters with "所有", and returns the DAO's result
 * unchanged. Results pass through the shared fields trinfo and dsinfo, so each call overwrites
 * whatever the previous one left there. update_Checked alone chains two DAO calls: the status
 * update first, then, on approval, an update through rl_archivaldataDAO.
 */
using System;
using GARTATRO.Model;
using System.Linq; //查找语句
using System.Data.OleDb;
using System.Diagnostics;//Debug.assert 断言
using RL.DAL_SQL;
namespace RL.BLL
{
    public class RL_Achivaldata
    {
        /// <summary>
        /// Overwritten by every call with the matching return type; callers should keep the
        /// returned reference rather than rely on the field.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();

        /// <summary>
        /// editarchivaldataDAO serves every method; rl_archivaldataDAO is used only for the
        /// approval step in update_Checked.
        /// </summary>
        RL.DAL_SQL.rl_editarchivaldataDAO editarchivaldataDAO = new RL.DAL_SQL.rl_editarchivaldataDAO();
        RL.DAL_SQL.rl_archivaldataDAO rl_archivaldataDAO = new RL.DAL_SQL.rl_archivaldataDAO();

        ///////////////////////////////申请////////////////////
        /// <summary>
        ///  插入修改归档数据
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo inseditarchivaldata(string staffnumber,string staffname,string department,string project,string projetid,string projectcontent,string projectcontentid,string picname,string strchecked)
        {
            // All nine strings are forwarded in the same order with no checks here.
            trinfo = editarchivaldataDAO.inseditarchivaldata(staffnumber,staffname,department,project,projetid,projectcontent,projectcontentid, picname, strchecked);
            return trinfo;
        }
        /// <summary>
        /// 查询修改归档数据****申请人操作9*9
        /// </summary>
        /// <param name="strChecked"></param>根据多选框状态判断
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selecteditarchivaldata_staff(string staffnumber,string strChecked)
        {
            // The switch matches exact strings; a null status falls to default and is passed on as
            // null. Failed review and unreviewed each get a query that takes no status; any other
            // value goes to the general query along with the status.
            switch (strChecked)
            {
                case "审核未通过":
                    dsinfo = editarchivaldataDAO.selecteditarchivaldataStaffA(staffnumber);
                    break;
                case "未审核":
                    dsinfo = editarchivaldataDAO.selecteditarchivaldataStaffB(staffnumber);
                    break;
                default:
                    dsinfo = editarchivaldataDAO.selecteditarchivaldata_staff(staffnumber, strChecked);
                    break;
            }

            return dsinfo;
        }
        /// <summary>
        /// 按字段查询
        /// </summary>
        /// <param name="strChecked">审核状态</param>
        /// <param name="strField"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selecteditarchivaldata_staff(string staffnumber,string strChecked,string strField)
        {
            // Ordinal, case-sensitive match: only the exact failed-review text takes the query
            // without status; everything else, null included, forwards the status with the field.
            if (string.Equals(strChecked, "审核未通过", StringComparison.Ordinal))
            {
                dsinfo = editarchivaldataDAO.selecteditarchivaldataStaffA(staffnumber, strField);
            }
            else {
                dsinfo = editarchivaldataDAO.selecteditarchivaldataStaffA(staffnumber, strChecked, strField);
            }

            return dsinfo;
        }

        /// <summary>
        /// 查询修改的单条归档数据 根据项目归档id*****审批人操作3*3
        /// </summary>
        /// <param name="strid"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selecteditarchivaldata_id(string strid)
        {
            dsinfo = editarchivaldataDAO.selecteditarchivaldata_id(strid);
            return dsinfo;
        }
      
        /// <summary>
        /// 删除修改数据
        /// </summary>
        /// <param name="strid"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo deleditarchivaldata(string strid)
        {
            trinfo = editarchivaldataDAO.deleditarchivaldata(strid);
            return trinfo;
        }


        ///////////////////////////审核////////////////////

        /// <summary>
        ///  查总 外围
        /// </summary>
        /// <param name="strStaff"></param>
        /// <param name="strDepartment"></param>
        /// <param name="strProject"></param>
        /// <param name="strChecked"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectList(string strStaff, string strDepartment, string strProject, string strChecked)
        {

            // Two parallel four-way splits: failed review uses the A queries, which take no
            // status, while any other status uses the CA queries with the status appended; the
            // department and project filters then decide which arguments reach the DAO.
            if (string.Equals(strChecked, "审核未通过", StringComparison.Ordinal))
            {
                // Anything other than the exact text "所有" counts as a specific filter, null or
                // empty included. Example: project "所有" with a named department fails this test
                // and the next, is not a specific project, and so ends in the last branch.
                if (!string.Equals(strProject, "所有", StringComparison.Ordinal) &&
                            !string.Equals(strDepartment, "所有", StringComparison.Ordinal))
                {
                    //选择具体项目和部门名称
                    dsinfo = editarchivaldataDAO.selectListA(strStaff, strDepartment, strProject);


                }
                else if (string.Equals(strProject, "所有", StringComparison.Ordinal) &&
                    string.Equals(strDepartment, "所有", StringComparison.Ordinal))//项目和部门是 所有
                {
                    dsinfo = editarchivaldataDAO.selectListA(strStaff);

                }
                else if (!string.Equals(strProject, "所有", StringComparison.Ordinal))//项目具体，部门所有
                {
                    // Reached only for a specific project with department "所有", since
                    // both-specific and both-all were handled above.
                    dsinfo = editarchivaldataDAO.selectListAP(strStaff, strProject);
                }
                else//项目所有  部门具体
                {
                    dsinfo = editarchivaldataDAO.selectListAD(strStaff, strDepartment);
                }
            
            }
            else {
                   if (!string.Equals(strProject, "所有", StringComparison.Ordinal) &&
                            !string.Equals(strDepartment, "所有", StringComparison.Ordinal))
                {
                    //选择具体项目和部门名称
                    dsinfo = editarchivaldataDAO.selectListCA(strStaff, strDepartment, strProject, strChecked);


                }
                else if (string.Equals(strProject, "所有", StringComparison.Ordinal) &&
                    string.Equals(strDepartment, "所有", StringComparison.Ordinal))//项目和部门是 所有
                {
                    dsinfo = editarchivaldataDAO.selectListCA(strStaff, strChecked);

                }
                else if (!string.Equals(strProject, "所有", StringComparison.Ordinal))//项目具体，部门所有
                {
                    dsinfo = editarchivaldataDAO.selectListCAP(strStaff, strProject, strChecked);
                }
                else//项目所有  部门具体
                {
                    dsinfo = editarchivaldataDAO.selectListCAD(strStaff, strDepartment, strChecked);
                }
            }

           
            return dsinfo;
        }
    

        /// <summary>
        /// 审核状态更新****审批人操作7*7
        /// </summary>
        /// <param name="strId"></param>
        /// <param name="strChecked"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo update_Checked(string strId, string strManager, string strChecked, string strStaffnumber, string strProjetid, string strProjectcontentid)
        {


            // Projects whose status update also keys on the project content id; LINQ Contains uses
            // default string equality, so the match is exact and case-sensitive.
            string[] pStrList = { "pic", "pica3a", "pica3b", "pica20", "pica25", "pica35", "pica47", "pica52", "pica54" };

            if (pStrList.Contains(strProjetid))
            {

                 trinfo =  editarchivaldataDAO.update_Checked(strId, strManager, strChecked, strProjectcontentid);

            }
            else
            {
                   // Any other project updates by record id, manager and status only.
                   trinfo = editarchivaldataDAO.update_Checked(strId, strManager, strChecked);
           
               


            }

            // A DAO error returns at once, so the staff update below never runs after a failed
            // status change.
            if (trinfo.strException != null)
            {
                return trinfo;
            }



      

           
                // Only the exact approved text triggers the follow-up, and its result replaces
                // trinfo, so on approval the caller sees update_Staff's outcome, not the status
                // update's. Example: strProjetid "pica20" with "审核通过" runs the content-id update,
                // then update_Staff.
                if(strChecked == "审核通过"){
                    trinfo = rl_archivaldataDAO.update_Staff(strStaffnumber, strProjetid, strProjectcontentid);
                }

            return trinfo;
        }

    }
}
