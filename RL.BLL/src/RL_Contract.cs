/*
 * Serves contract records by handing searches, inserts and deletes to rl_contractDAO, to the
 * paging helper in LS_Public or to the newer RLContract, and passing their results back. The paged
 * select_Contract and the unpaged selectList_tiaojian both build their filter with the same
 * contractDAO.strConditions call over the eight filter strings, so the same inputs give both
 * queries the same condition string. Methods that store their result in trinfo or dsinfo replace
 * whatever the previous call on the instance left there.
 */
using System;
using System.Data.SqlClient;
using GARTATRO.DAL_SQL;
using RL.DAL_SQL;
namespace RL.BLL
{   
    public class RL_Contract
    {
        /// <summary>
        /// Result holders for the whole instance: trinfo takes the outcome of insert and delete
        /// calls and dsinfo the data sets of queries, each overwritten by the next call that uses
        /// it.
        /// </summary>
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();  
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private GARTATRO.DAL_SQL.ls_exception exlog = new GARTATRO.DAL_SQL.ls_exception();
        private RL.DAL_SQL.rl_contractDAO contractDAO= new RL.DAL_SQL.rl_contractDAO();
        private GARTATRO.DAL_SQL.ls_publicclass publicclassDAO = new GARTATRO.DAL_SQL.ls_publicclass();
        private GARTATRO.Model.allowpaging Allowpage = new GARTATRO.Model.allowpaging();                  //分页
        private GARTATRO.BLL.LS_Allowpaging Allowpages = new GARTATRO.BLL.LS_Allowpaging();          //分页
        private GARTATRO.BLL.LS_Public publicBLL = new GARTATRO.BLL.LS_Public();
        public GARTATRO.Model.datasetinfo select_Contract(string strStaff, string strContractid, string strContractname, string strStar1, string strStar2, string strEnd1, string strEnd2, string strState, int nPage)
        {
            string condition = contractDAO.strConditions(strStaff, strContractid, strContractname, strStar1, strStar2, strEnd1, strEnd2, strState);

            // Asks LS_Public.selectData_Page for page nPage of the rl_contract table under the
            // condition built above, with 20 as the page size and "id" and "*" as the remaining
            // arguments; the caller cannot change the page size.
            dsinfo = publicBLL.selectData_Page(nPage, 20, condition, "rl_contract", "id", "*");
            return dsinfo;
        }
        /// <summary>
        /// 查询 合同信息
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectList_tiaojian(string strStaff, string strContractid, string strContractname,string strStar1,string strStar2,string strEnd1,string strEnd2,string strState)
        {
            string condition = contractDAO.strConditions(strStaff, strContractid, strContractname, strStar1, strStar2, strEnd1, strEnd2, strState);
            // Same condition as the paged search, but it runs through the DAO's own query instead
            // of the paging helper, and nothing here limits how many rows come back.
            dsinfo = contractDAO.selectList_tiaojian(condition);
            return dsinfo;
        }
        public GARTATRO.Model.transitinfo delDataId(string strId)
        {
            trinfo = contractDAO.delDataId( strId);
            return trinfo;
        }
        public GARTATRO.Model.transitinfo insContract(string strStaffid,string strStaffname,string strContractname,string strContractid, System.DateTime dtStardate, System.DateTime dtEnddate, string strNote, string strYear, string strPicurl)
        {
            trinfo = contractDAO.insContract(strStaffid, strStaffname, strContractname, strContractid, dtStardate, dtEnddate, strNote, strYear, strPicurl);
            return trinfo;
        }
        /// <summary>
        /// 查一个申请人的合同记录
        /// </summary>
        /// <param name="strA1"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectListA1(string strA1)
        {
            dsinfo = contractDAO.selectList_A1(strA1);
            return dsinfo;
        }

        /// <summary>
        /// 按条件查询合同（同新版 RLContract.SelectContract）
        /// </summary>
        public GARTATRO.Model.datasetinfo select_Contract(string strStaff, string strContractid, string strContractname, string strStar1, string strStar2, string strEnd1, string strEnd2, string strState)
        {
            // Takes the same eight filters without a page number; the query runs in
            // RLContract.SelectContract and its result goes through OlderInfo.Old, so dsinfo is
            // left untouched.
            return OlderInfo.Old(new RLContract().SelectContract(strStaff, strContractid, strContractname, strStar1, strStar2, strEnd1, strEnd2, strState));
        }

        /// <summary>
        /// 按合同编号查询
        /// </summary>
        public GARTATRO.Model.datasetinfo selectList(string strContractid)
        {
            return contractDAO.selectList(strContractid);
        }
    }
}
