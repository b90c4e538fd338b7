/*
 * Records a project acceptance check and, when it passes, carries the result through the other
 * procurement tables. insPmcheckapp replaces any earlier check for the same appiouid and inserts
 * the new one. On state 合格 it marks the application, contract and project list as 验收完成, then opens
 * a maintenance record if the application asks for one. Each step stops on the first strException
 * and leaves earlier writes in place; the other methods forward single updates, reads and deletes
 * to cg_pmcheckDAO.
 */
using System;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;
using CG.DAL_SQL;
namespace CG.BLL
{
    public class CG_Pmcheck
    {
        private datasetinfo dsinfo = new datasetinfo();
        private transitinfo trinfo = new transitinfo();
        private CG.DAL_SQL.cg_pmcheckDAO pmcheckDAO = new CG.DAL_SQL.cg_pmcheckDAO();
        private CG.DAL_SQL.cg_applicationDAO applicationDAO = new CG.DAL_SQL.cg_applicationDAO();
        private CG.DAL_SQL.cg_contractDAO contractDAO = new CG.DAL_SQL.cg_contractDAO();
        private CG.DAL_SQL.cg_pmlistDAO pmlistDAO = new CG.DAL_SQL.cg_pmlistDAO();
        private CG.DAL_SQL.cg_maintenanceDAO cg_maintenanceDAO = new CG.DAL_SQL.cg_maintenanceDAO();

        //插入项目验收表  
        public transitinfo insPmcheckapp(string appiouid, string strConname, string attachment, string projectchange, double finalprice, DateTime checkdate, string strState,DateTime dtContractEndDate, string strManagerid, string strManagername)
        {

            //查询有没有pmcheck为该采购的项目，如果存在删除
            dsinfo = pmcheckDAO.selectPmcheckapp_conid(appiouid);
            if (dsinfo.strException != null)
            {
                trinfo.strException = dsinfo.strException;
                return trinfo;
            }
            // Existing check rows for this appiouid are deleted first, so the new check replaces
            // earlier ones instead of sitting beside them.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                trinfo = pmcheckDAO.delPmcheckIouid(appiouid);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            //项目验收表上传验收结果
            trinfo = pmcheckDAO.insPmcheckapp(appiouid, strConname, attachment, projectchange, finalprice, checkdate, strState,  strManagerid, strManagername);
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            else
            {
                // Only the exact state 合格 cascades; any other state stores the check and returns
                // the insert's result.
                if (strState == "合格")
                {
                    //采购清单表上传验收结果
                    trinfo = applicationDAO.updateapplication_iouid(appiouid, "验收完成");
                    if (trinfo.strException != null)
                    {
                        return trinfo;
                    }
                  
                    //合同表上传验收结果
                    trinfo = contractDAO.updatecontract(appiouid, "验收完成", dtContractEndDate);
                    if (trinfo.strException != null)
                    {
                        return trinfo;
                    }
                    //项目清单表上传验收结果
                    trinfo = pmlistDAO.updatecontract(appiouid, "验收完成");
                    if (trinfo.strException != null)
                    {
                        return trinfo;
                    }

                    //判断有无售后维保服务
                    dsinfo = applicationDAO.selectapplication_appiouid(appiouid);
                    if (dsinfo.strException != null)
                    {
                        trinfo.strException = dsinfo.strException;
                        return trinfo;
                    }
                    //插入到售后维保表
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        // Only the first application row is read. A maintenance value of 是 creates
                        // a row with state 维保中, title strConname, empty company, contact and
                        // phone, and the contract end date as the maintenance end date.
                        if (dsinfo.ds.Tables[0].Rows[0]["maintenance"].ToString() == "是")
                        {
                            trinfo = cg_maintenanceDAO.insMaintenance(appiouid, strConname, "",dtContractEndDate, "", "", "维保中", strManagerid, strManagername);
                        }
                    }

                }
            }
            // On the 合格 path this is the maintenance insert's result when one ran, and otherwise
            // the project list update's result.
            return trinfo;
        }

        //根据合同编号查询是否有数据
        public datasetinfo selectpmcheck_iouid(string iouid)
        {
            dsinfo = pmcheckDAO.selectpmcheck_iouid(iouid);
            return dsinfo;
        }
        /// <summary>
        /// 修改验收状态
        /// </summary>
        /// <param name="strAttachment"></param>
        /// <param name="strState"></param>
        /// <param name="dtCheckdate"></param>
        /// <param name="strId"></param>
        /// <param name="strConid"></param>
        /// <param name="finalprice"></param>
        /// <returns></returns>
        public transitinfo updatepmcheckBL(string strAttachment, string strState, DateTime dtCheckdate, string strId, string strConid, double finalprice)
        {
            // Changes the attachment, state, check date and final price of the check row
            // identified by strId, without the cascade that insPmcheckapp performs.
            trinfo = pmcheckDAO.updatepmcheck(strAttachment, strState, dtCheckdate, strId, finalprice);
            return trinfo;
        }

        /// <summary>
        /// 修改验收
        /// </summary>
        /// <param name="strAttachment"></param>
        /// <param name="strId"></param>
        /// <returns></returns>
        public transitinfo updatepmcheck(string strAttachment, string strId)
        {
            trinfo = pmcheckDAO.updatepmcheck(strAttachment, strId);
            return trinfo;
        }

        public transitinfo UpdatePmcheckState(string state, string appiouid)
        {
            return pmcheckDAO.UpdatePmcheckState( state,  appiouid);
          
        }


        //根据编号删除验收数据
        public transitinfo delPmcheckIouid(string Iouid)
        {
            trinfo = pmcheckDAO.delPmcheckIouid(Iouid);

            return trinfo;
        }
    }
}
