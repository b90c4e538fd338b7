/*
 * Rebuilds the procurement schema. CreateTableCG first hands 24 table names to the LSPublic
 * DelTable helper, then calls one CgInstallDAO creator per table in a fixed order. The sequence
 * stops at the first creator that reports an exception and returns that TransitInfo. Tables
 * created before the failure remain, and later ones are not attempted. On full success, the result
 * of the final enterprise-table creator is returned.
 */
using GARTATRO.Model;
using CG.DAL_SQL;
using GARTATRO.BLL;

namespace CG.BLL
{
    public class CGInstall
    {
        
        private readonly CgInstallDAO CgInstallDAO = new CgInstallDAO();
        /// <summary>
        /// Each creator step reassigns this field, and it holds the result returned to the caller.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Used only for the table-deletion step.
        /// </summary>
        private readonly LSPublic LSPublicBLL = new LSPublic();

        /// <summary>
        /// DelTable runs before any create call, and its outcome is not read, so creation proceeds
        /// regardless of what it did.
        /// </summary>
        public TransitInfo CreateTableCG()
        {

            // The list holds 24 names, one per creator below, but in a different order:
            // cg_application is the first table created yet fourth in this list.
            string[] strTable = { "cg_procurement", "cg_unit", "cg_years", "cg_application", "cg_applist", "cg_bidagent", "cg_bidlist", "cg_bidagent_d",
                "cg_system", "cg_check", "cg_contract", "cg_maintenance", "cg_maintenancedetails", "cg_pay", "cg_payplan", "cg_quota", "cg_financed", "cg_SupplementCheck"
            ,"cg_permissioncategories","cg_pmcheck","cg_audit","cg_pmdetails","cg_pmlist", "cg_enterprise"};
            LSPublicBLL.DelTable(strTable);
            // Every creator follows the same pattern: its TransitInfo replaces trinfo, and a
            // non-null StrException returns at once. A new table needs both a name in strTable and
            // a creator step in this sequence.
            trinfo= CgInstallDAO.CreateTableApplication();
            if(trinfo.StrException!=null)
            {
                return trinfo;
            }
            trinfo = CgInstallDAO.CreateTableProcurement();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }

            trinfo = CgInstallDAO.CreateTableUnit();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo = CgInstallDAO.CreateTableYears();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }

            trinfo = CgInstallDAO.CreateTableApplist();
            if(trinfo.StrException!=null)
            {
                return trinfo;
            }

            trinfo = CgInstallDAO.CreateTableBidAgent();
            if(trinfo.StrException!=null)
            {
                return trinfo;
            }
            trinfo = CgInstallDAO.CreateTableBidAgentD();
            if(trinfo.StrException!=null)
            {
                return trinfo;
            }
            trinfo = CgInstallDAO.CreateTableBidList();
            if(trinfo.StrException!=null)
            {
                return trinfo;
            }
            trinfo = CgInstallDAO.CreateTableSystem();
            if(trinfo.StrException!=null)
            {
                return trinfo;
            }
            trinfo = CgInstallDAO.CreateTableCheck();
            if(trinfo.StrException!=null)
            {
                return trinfo;
            }
            trinfo = CgInstallDAO.CreateTableContract();
            if(trinfo.StrException!=null)
            {
                return trinfo;
            }
            trinfo = CgInstallDAO.CreateTableMaintenance();
            if(trinfo.StrException!=null)
            {
                return trinfo;
            }
            trinfo = CgInstallDAO.CreateTableMaintenanceDetails();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo = CgInstallDAO.CreateTablePay();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo = CgInstallDAO.CreateTablePayPlan();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo = CgInstallDAO.CreateTableQuota();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo = CgInstallDAO.CreateTableFinanced();
            if(trinfo.StrException!=null)
            {
                return trinfo;
            }
            trinfo = CgInstallDAO.CreateTableSupplementCheck();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }

            trinfo = CgInstallDAO.CreateTablePermissionCategories();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }

            trinfo = CgInstallDAO.CreateTablePmCheck();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo = CgInstallDAO.CreateTableAudit();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo = CgInstallDAO.CreateTablePmDetails();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo = CgInstallDAO.CreateTablePmList();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            // The last creator's result is returned without a check, so any error it carries
            // reaches the caller the same way earlier ones do.
            trinfo = CgInstallDAO.CreateTableEnterprise();
            return trinfo;
        }
    }
}
