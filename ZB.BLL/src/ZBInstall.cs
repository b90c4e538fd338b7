/*
 * Installs the budget module's schema: drops the nine zb_ tables through LSPublic, then creates
 * them one by one through ZBInstallDAO. The first step whose TransitInfo carries StrException is
 * returned at once, leaving tables already created in place and later ones missing.
 */
using GARTATRO.BLL;
using GARTATRO.Model;
using ZB.DAL_SQL;



namespace ZB.BLL
{
    /// <summary>
    /// 预算安装
    /// </summary>
    public class ZBInstall
    {
        private TransitInfo trinfo = new TransitInfo();

        private readonly ZBInstallDAO ZBInstallDAO = new ZBInstallDAO();

        private readonly LSPublic LsPublicBLL = new LSPublic();

       
        /// <summary>
        /// 创建预算单位数据库表
        /// </summary>
        public  TransitInfo CreateTableZB()
        {
            // Dropping every table first lets a rerun start from empty tables, so any existing
            // budget data is lost.
            string[] tables = { "zb_agency", "zb_agencychecker", "zb_disbursetype", "zb_economiccategory", "zb_functionalcategory", "zb_fundcategory", "zb_quota", "zb_quotaproject", "zb_quotause" };

            LsPublicBLL.DelTable(tables);
            
            // Creation follows the order of this list, and each result is checked before the next
            // table is made.
            trinfo = ZBInstallDAO.CreateTableAgency();

            if (trinfo.StrException != null)
            {
                return trinfo;
            }


            trinfo = ZBInstallDAO.CreateTableAgencyChecker();

            if (trinfo.StrException != null)
            {
                return trinfo;
            }

            trinfo = ZBInstallDAO.CreateTableDisburseType();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }

            trinfo = ZBInstallDAO.CreateTableEconomicCategory();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }

            trinfo = ZBInstallDAO.CreateTableFunctionalCategory();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }

            trinfo = ZBInstallDAO.CreateTableFundCategory();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }

            trinfo = ZBInstallDAO.CreateTableQuota();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }

            trinfo = ZBInstallDAO.CreateTableQuotaProject();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }

            // The final result is returned unchecked, so the caller must read its StrException for
            // the last table.
            trinfo = ZBInstallDAO.CreateTableQuotaUse();
            return trinfo;
        }
    }
}
