/*
 * Thin business layer for contracts: each method forwards to RLContractDAO and stores the result
 * in the shared trinfo or dsinfo field before returning it.
 */
using System;


namespace RL.BLL
{
    public  class RLContract
    {

        RL.DAL_SQL.RLContractDAO contractDAO = new RL.DAL_SQL.RLContractDAO();

        /// <summary>
        /// Overwritten by each call, so these hold only the latest DAO result.
        /// </summary>
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        public GARTATRO.Model.DataSetInfo SelectContract(string strStaff, string strContractid, string strContractname,
            string strStar1, string strStar2, string strEnd1, string strEnd2, string strState)
        {
            // Both list methods first turn the eight filter values into one condition string
            // through contractDAO.Conditions, then pass it to different DAO queries; that query is
            // the only difference between them.
            string sCondition = contractDAO.Conditions(strStaff, strContractid, strContractname, strStar1, strStar2, strEnd1, strEnd2, strState);
            dsinfo = contractDAO.SelectContract(sCondition);
            return dsinfo;
        }
        public GARTATRO.Model.DataSetInfo SelectListTiaojian(string strStaff, string strContractid, string strContractname, string strStar1, string strStar2,string strEnd1,string strEnd2, string strState)
        {
            string sCondition = contractDAO.Conditions(strStaff, strContractid, strContractname, strStar1, strStar2, strEnd1, strEnd2, strState);
            dsinfo = contractDAO.SelectListTiaojian(sCondition);
            return dsinfo;
        }

        public GARTATRO.Model.TransitInfo DelDataId(string strId)
        {
            trinfo = contractDAO.DelDataId(strId);
            return trinfo;
        }
        public GARTATRO.Model.TransitInfo InsContract(string strStaffid, string strStaffname, string strContractname, string strContractid,
            DateTime dtStardate, DateTime dtEnddate, string strNote,string strYear,string strFilename)
        {
            trinfo = contractDAO.InsContract(strStaffid, strStaffname, strContractname, strContractid, dtStardate,
            dtEnddate, strNote, strYear, strFilename);
            return trinfo;
        }



        public GARTATRO.Model.DataSetInfo SelectListA1(string strA1)
        {
            dsinfo = contractDAO.SelectListA1(strA1);
            return dsinfo;
        }


        public GARTATRO.Model.DataSetInfo SelectList(string strContractid)
        {
            dsinfo = contractDAO.SelectList(strContractid);
            return dsinfo;
        }

    }
}
