/*
 * Wraps the review (check) records for purchase items: most methods hand their arguments straight
 * to cg_checkDAO and return its result. Each result is also stored in the shared dsinfo or trinfo
 * field. Two methods add logic. The six-argument permitcheckstate counts checked rows only when
 * cgPermissionDAO finds a permission row for the manager. The seven-argument updateCheck records a
 * decision and then calls delCheck_notcheck with the checker's permission rank. In every chain a
 * non-null strException is treated as failure and ends the sequence at once.
 */
using GARTATRO.Model;
using System;


namespace CG.BLL
{
    public class CG_Check
    {
        /// <summary>
        /// Shared result holders. Every query or write assigns its DAO result here before returning
        /// it, so each field only reflects the last call made on this instance.
        /// </summary>
        datasetinfo dsinfo = new datasetinfo();
        transitinfo trinfo = new transitinfo();
        CG.DAL_SQL.cg_checkDAO checkDAO = new CG.DAL_SQL.cg_checkDAO();
        /// <summary>
        /// Used only to test whether a staff member has a permission row before counting or
        /// deleting check rows.
        /// </summary>
        CG.DAL_SQL.cgPermissionDAO cgPermissionDAO = new CG.DAL_SQL.cgPermissionDAO();
        mg mg = new mg();

        /// <summary>
        /// 查询审核
        /// </summary>
        /// <param name="strIouid"></param>
        /// <param name="strRole"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectCheck(string strIouid, string strRole)
        {
            // Plain pass-through: the two-argument DAO query decides the row set.
            dsinfo = checkDAO.selectCheck(strIouid, strRole);
            return dsinfo;
        }
        /// <summary>
        /// Overload that also filters by check state; the result goes straight back from the DAO.
        /// </summary>
        public GARTATRO.Model.datasetinfo selectCheck_iouid(string strIouid, string strRole, string strCheckState)
        {
            dsinfo = checkDAO.selectCheck_iouid(strIouid, strRole, strCheckState);
            return dsinfo;
        }

        /// <summary>
        /// Counts checked rows for an item, but only for a manager who holds a permission row in
        /// the department. The lookup covers all roles when strRole is blank and that role
        /// otherwise.
        /// </summary>
        public int permitcheckstate(string strIouid,  string strRole, string strManagerid,string strDepartment, string State, string Type)
        {
            int count = 0;
            // A blank or whitespace-only role selects the role-less lookup,
            // selectPermissionStaffA.
            if (string.IsNullOrWhiteSpace(strRole))
            {
                dsinfo = cgPermissionDAO.selectPermissionStaffA(strManagerid, strDepartment);
            }
            else
            {
                dsinfo = cgPermissionDAO.selectPermissionStaff(strManagerid, strRole, strDepartment);
            }

            // A lookup error also yields 0, the same value as "no checked rows".
            if (dsinfo.strException != null)
            {
                return 0;
            }
            // With no permission row the count stays 0 without querying check rows.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // The DAO receives Type before State, the reverse of this method's parameter
                // order.
                count = checkDAO.selectCheck_checked_count(strIouid, strManagerid, Type, State);
            }
            return count;
        }

        /// <summary>
        /// Counts checked rows without any permission test. As above, Type is passed before State.
        /// </summary>
        public int permitcheckstate(string strIouid, string State,  string Type)
        {
           
                return checkDAO.selectCheck_checked_count(strIouid, Type, State);
          
        }
       
        /// <summary>
        /// Deletes the item's still-unchecked rows of the given type through the DAO.
        /// </summary>
        public GARTATRO.Model.transitinfo delCheck_notcheck(string strIouid, string type)
        {

            trinfo = checkDAO.delCheck_notcheck(strIouid, type);

            return trinfo;
        }
        /// <summary>
        /// 删除审核
        /// </summary>
        /// <param name="strAppiouid"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo delCheck(string strAppiouid)
        {
            trinfo = checkDAO.delCheck(strAppiouid);
            return trinfo;
        }
        /// <summary>
        /// 查询审核
        /// </summary>
        /// <param name="strIouid"></param>
        /// <param name="strRole"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectCheck_iouid(string strIouid, string strRole)
        {
            dsinfo = checkDAO.selectCheck_iouid(strIouid, strRole);
            return dsinfo;
        }
        /// <summary>
        /// Three-argument query adding a checker id to the item and role filters.
        /// </summary>
        public GARTATRO.Model.datasetinfo selectCheck(string strIouid, string strRole, string strChecdid)
        {
            dsinfo = checkDAO.selectCheck(strIouid, strRole, strChecdid);
            return dsinfo;
        }
        /// <summary>
        /// 插入审核
        /// </summary>
        /// <param name="strType"></param>
        /// <param name="strIouid"></param>
        /// <param name="strChecker"></param>
        /// <param name="strCheckername"></param>
        /// <param name="strRolerank"></param>
        /// <param name="strCheckdecided"></param>
        /// <param name="strChecknote"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo insCheck(string strType, string strIouid, string strChecker, string strCheckername, string strRolerank, string strCheckdecided, string strChecknote)
        {
            // Parameters go through unchanged in the same order; the rank and decision are strings
            // here.
            trinfo = checkDAO.insCheck(strType, strIouid, strChecker, strCheckername, strRolerank, strCheckdecided, strChecknote);
            return trinfo;
        }

        /// <summary>
        /// 更新审核
        /// </summary>
        /// <param name="strIouid"></param>
        /// <param name="strChecker"></param>
        /// <param name="strCheckdecided"></param>
        /// <param name="strChecknote"></param>
        /// <param name="state"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo updateCheck(string strIouid, string strChecker, string strCheckdecided, string strChecknote, string state, string type)
        {
            trinfo = checkDAO.updateCheck(strIouid, strChecker, strCheckdecided, strChecknote, state,type);
            return trinfo;
        }
        /// <summary>
        /// Records the checker's decision and then calls delCheck_notcheck with the checker's rank.
        /// If the update fails, the rest is skipped and the failed result is returned.
        /// </summary>
        public GARTATRO.Model.transitinfo updateCheck(string strIouid, string strChecker, string strCheckdecided, string strChecknote,string strRole,string strDepartment,string type)
        {
            // The fixed state "待审核" (pending review) tells the DAO which pending row to update.
            trinfo =checkDAO.updateCheck(strIouid, strChecker, strCheckdecided, strChecknote, "待审核", type);
               
                if (trinfo.strException != null)
                {

                    return trinfo;
                }
                // As in permitcheckstate, a blank role means searching the department without a
                // role filter.
                if (string.IsNullOrWhiteSpace(strRole))
                {
                    dsinfo = cgPermissionDAO.selectPermissionStaffA(strChecker, strDepartment);
                }
                else
                {
                    dsinfo = cgPermissionDAO.selectPermissionStaff(strChecker, strRole, strDepartment);
                }
                if (dsinfo.strException != null)
                {
                    // Copies the lookup error into the update result, so the caller always gets a
                    // transitinfo.
                    trinfo.strException = dsinfo.strException;
                    return trinfo;
                }
                // With no permission row, the updateCheck result is returned as is.
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {

                    // Only the first permission row's rank is used, parsed to int. For example, a
                    // rank of "2" gives 2. Text that is not an integer makes Convert.ToInt32
                    // throw.
                    trinfo = checkDAO.delCheck_notcheck(strIouid, Convert.ToInt32(dsinfo.ds.Tables[0].Rows[0]["rank"].ToString(), mg.cu()), type);
                }
        
            return trinfo;
        }
    }
}
