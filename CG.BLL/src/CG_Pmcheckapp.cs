/*
 * Manages acceptance check applications and their review steps. insPmcheckapp refuses a second
 * application for the same conid. strid builds the next three-digit sequence suffix from the
 * latest record. updatepmcheckapp saves an application and, when the state is 待审核, adds one check
 * step per permitted staff member. updatecheck records one reviewer's decision and sets the
 * application's state. Each method stops at the first DAO result whose strException is set,
 * copying it from a datasetinfo into trinfo where the return types differ.
 */
using System;
using System.Data.SqlClient;

namespace CG.BLL
{
    public class CG_Pmcheckapp
    {
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        /// <summary>
        /// Used by select_state to turn category ids into names.
        /// </summary>
        private CG_Categories cagegoriesBLL = new CG_Categories();

        CG.DAL_SQL.cg_pmcheckappDAO pmcheckappDAO = new CG.DAL_SQL.cg_pmcheckappDAO();
        CG.DAL_SQL.cg_checkDAO checkDAO = new CG.DAL_SQL.cg_checkDAO();
        CG.DAL_SQL.cg_permissioncategoriescategoriesDAO permissioncategoriescategoriesDAO = new CG.DAL_SQL.cg_permissioncategoriescategoriesDAO();

        public GARTATRO.Model.transitinfo insPmcheckapp(string strCheckappid, string strConid, string strConname, string strCategories, string strManagerid, string strManagername)
        {
            dsinfo = pmcheckappDAO.selectPmcheckapp_conid(strConid);
            if (dsinfo.strException != null)
            {
                trinfo.strException = dsinfo.strException;
                return trinfo;
            }
            // Any existing row for this conid blocks the insert, and the message is returned in
            // strException as the failure.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                trinfo.strException = "验收申请已经存在，不能添加。";
                return trinfo;
            }
            trinfo = pmcheckappDAO.insPmcheckapp(strCheckappid, strConid, strConname, strCategories, strManagerid, strManagername);
            return trinfo;
        }

        /// <summary>
        /// Returns only the numeric suffix. It returns "" on a lookup error, and "001" when there
        /// is no prior record or the latest one is not from today.
        /// </summary>
        public string strid()
        {
            string strid = "001";
            dsinfo = pmcheckappDAO.selectpmcheckapptop1();
            Int32 ns;
            if (dsinfo.strException != null)
            {
                strid = "";
                return strid;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // Numbering continues only if the latest record's managerdate is later than
                // midnight today; otherwise the sequence restarts at "001".
                if (System.Convert.ToDateTime(dsinfo.ds.Tables[0].Rows[0]["managerdate"].ToString()) > System.Convert.ToDateTime(System.DateTime.Now.ToShortDateString() + " 0:00:00"))
                {
                    // Takes the text after the last '-' in the trimmed checkappid and adds one.
                    // For example, an id ending "-007" gives ns = 8. With no '-', LastIndexOf is
                    // -1, so the whole trimmed id is parsed.
                    ns = System.Convert.ToInt16(dsinfo.ds.Tables[0].Rows[0]["checkappid"].ToString().Trim().Substring(dsinfo.ds.Tables[0].Rows[0]["checkappid"].ToString().Trim().LastIndexOf('-') + 1, dsinfo.ds.Tables[0].Rows[0]["checkappid"].ToString().Trim().Length - dsinfo.ds.Tables[0].Rows[0]["checkappid"].ToString().Trim().LastIndexOf('-') - 1)) + 1;
                    // Zero-pads to three digits: 8 gives "008", 42 gives "042", and 100 or more is
                    // used as is.
                    if (ns < 10)
                        strid = "00" + ns.ToString();
                    else if (ns >= 10 && ns < 100)
                        strid = "0" + ns.ToString();
                    else if (ns >= 100)
                        strid = ns.ToString();
                }
            }
            return strid;
        }

        public GARTATRO.Model.datasetinfo selectPmcheckapp(string strCheckid)
        {
            dsinfo = pmcheckappDAO.selectPmcheckapp(strCheckid);
            return dsinfo;
        }

        /// <summary>
            /// 更新
            /// </summary>
            /// <returns></returns>
        public GARTATRO.Model.transitinfo updatepmcheckapp(string strCategories, string strConname, string strContents, string strAttachment, string strState, string strManager, string strManagername, string strCheckappid)
        {
            trinfo = pmcheckappDAO.updatepmcheckapp(strConname, strContents, strAttachment, strState, strManager, strManagername, strCheckappid);
            if (trinfo.strException != null)
                return trinfo;

            // Only the 待审核 state creates review steps; any other state just saves the application.
            if (strState == "待审核")
            {
                // Looks up staff holding 项目 permission for this category. If no staff match, no
                // steps are added and the update's result is returned.
                dsinfo = permissioncategoriescategoriesDAO.selectPermission_ins(strCategories, "项目");
                if (dsinfo.strException != null)
                {
                    trinfo.strException = dsinfo.strException;
                    return trinfo;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    for (Int32 ni = 0; ni < dsinfo.ds.Tables[0].Rows.Count; ni++)
                    {
                        // One step per staff member with project permission for the category,
                        // carrying that person's rank. A failed insert stops the loop and its
                        // error is returned.
                        trinfo = checkDAO.insCheck("验收", strCheckappid, dsinfo.ds.Tables[0].Rows[ni]["staffid"].ToString(), dsinfo.ds.Tables[0].Rows[ni]["staff"].ToString(), dsinfo.ds.Tables[0].Rows[ni]["rank"].ToString(), "", "");
                        if (trinfo.strException != null)
                            return trinfo;
                    }
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 查询验收申请
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo select_state(string strCategories, string strState)
        {
            dsinfo = pmcheckappDAO.select_state(strCategories, strState);
            if (dsinfo.strException != null)
                return dsinfo;
            // Rewrites the categories column from ids to names before returning.
            dsinfo = cagegoriesBLL.upCategories(dsinfo, "categories");
            return dsinfo;
        }

        public GARTATRO.Model.transitinfo updatecheck(string strIouid, string strChecker, string strCheckdecided, string strChecknote, string strRank)
        {
            // strIouid is the application id throughout this method, and every check call is
            // scoped to the 验收 type.
            trinfo = checkDAO.updateCheck(strIouid, strChecker, strCheckdecided, strChecknote, "", "验收");
            if (trinfo.strException != null)
                return trinfo;

            // Runs only after the decision is saved, and receives the reviewer's rank.
            trinfo = checkDAO.delCheck_notcheck(strIouid, strRank);
            if (trinfo.strException != null)
                return trinfo;

            // A rejection sets the application to 审核未通过 and calls delCheck_notcheck again, this
            // time passing 验收 where a rank went before.
            if (strCheckdecided == "审核未通过")
            {
                trinfo = pmcheckappDAO.updatepmcheckapp(strIouid, strCheckdecided);
                if (trinfo.strException != null)
                    return trinfo;
                trinfo = checkDAO.delCheck_notcheck(strIouid, "验收");
                if (trinfo.strException != null)
                    return trinfo;
            }
            else
            {
                dsinfo = checkDAO.selectCheck_iouid(strIouid, "验收");
                if (dsinfo.strException != null)
                {
                    trinfo.strException = dsinfo.strException;
                    return trinfo;
                }
                // For any other decision, the application takes it only when strChecker equals the
                // checker in the first row returned for 验收. A different reviewer leaves the
                // application at 待审核.
                if (dsinfo.ds.Tables[0].Rows[0]["checker"].ToString().Trim() == strChecker)
                    trinfo = pmcheckappDAO.updatepmcheckapp(strIouid, strCheckdecided);
                else
                    trinfo = pmcheckappDAO.updatepmcheckapp(strIouid, "待审核");
            }
            return trinfo;
        }
    }
}
