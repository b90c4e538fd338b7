/*
 * Rebuilds the procurement module's database schema from scratch. Each createTable method runs the
 * same three steps against one fixed table name. First it asks publicDAO.selectTable whether the
 * table exists. It drops the table through LS_installDAO.delTable when rowsnum is above zero, then
 * has installDAO create it afresh. createTable_CG inserts a manager rank and then calls every
 * per-table method in a fixed order, stopping at the first result whose strException is set, so
 * errors travel as data rather than as exceptions.
 */
using GARTATRO.Model;
using GARTATRO.DAL_SQL;
using CG.DAL_SQL;


namespace CG.BLL
{
    /// <summary>
    /// Holds no table definitions itself: every schema lives in the cg_install DAO, and this class
    /// only chooses whether to drop first and in what order to build.
    /// </summary>
    public class CG_Install
    {
        /// <summary>
        /// Supplies delTable, which drops a table that already exists before it is recreated.
        /// </summary>
        private ls_install LS_installDAO = new ls_install();
        /// <summary>
        /// Has one create method per table, and each is called only after any old table of that
        /// name has been dropped.
        /// </summary>
        private CG.DAL_SQL.cg_install installDAO = new CG.DAL_SQL.cg_install();
        /// <summary>
        /// Every method overwrites this shared result slot with its latest DAO result and returns
        /// it, so after a call it holds only the last step's outcome.
        /// </summary>
        private GARTATRO.Model.transitinfo trinfo = new transitinfo();
        /// <summary>
        /// Supplies selectTable, the existence check whose rowsnum decides whether a drop is
        /// needed.
        /// </summary>
        private ls_publicclass publicDAO = new ls_publicclass();

        //创建采购项目的表
        public transitinfo createTable_Procurement()
        {
            // Example for cg_procurement: if selectTable reports rowsnum 1, the table is dropped
            // and rebuilt, and its existing rows are lost; with rowsnum 0 the drop is skipped and
            // only the create runs.
            string tablename = "cg_procurement";
            trinfo = publicDAO.selectTable(tablename);//判断有没有这张表在数据库中存在
            // A failed existence query ends the method before anything is dropped, leaving the
            // database unchanged.
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            // Any positive count is taken as table present; zero means it is missing and can be
            // created directly.
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(tablename);
                // If the drop fails, the create is not attempted and the drop's error is returned.
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            // Reached only when the table is absent or was just dropped; the DAO's result is
            // returned as is, whether it succeeded or failed.
            trinfo = installDAO.createTable_Procurement();
            return trinfo;
        }

        //创建合作厂商的表
        public transitinfo createTable_Unit()
        {
            // Same check, drop and create sequence as above, for cg_unit, third in the
            // createTable_CG order.
            string tablename = "cg_unit";
            trinfo = publicDAO.selectTable(tablename);//判断有没有这张表在数据库中存在
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(tablename);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            trinfo = installDAO.createTable_Unit();
            return trinfo;
        }

        //创建年度采购计划的表
        public transitinfo createTable_Years()
        {
            // cg_years follows the same sequence; if it already exists, its rows are discarded
            // when it is dropped and rebuilt.
            string tablename = "cg_years";
            trinfo = publicDAO.selectTable(tablename);//判断有没有这张表在数据库中存在
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(tablename);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            trinfo = installDAO.createTable_Years();
            return trinfo;
        }

        //创建采购申请的表
        public transitinfo createTable_Application(){
            // createTable_CG builds cg_application first, so a failure here stops the full install
            // before any other table is touched.
            string tablename = "cg_application";
            trinfo = publicDAO.selectTable(tablename);//判断有没有这张表在数据库中存在
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(tablename);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            trinfo = installDAO.createTable_Application();
            return trinfo;
        }

        //创建申请清单的表
        public transitinfo createTable_Applist()
        {
            // cg_applist, fifth in the install order; the create step runs only after the
            // existence check and any drop succeed.
            string tablename = "cg_applist";
            trinfo = publicDAO.selectTable(tablename);//判断有没有这张表在数据库中存在
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(tablename);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            trinfo = installDAO.createTable_Applist();
            return trinfo;
        }

        //创建投标代理机构的表
        public transitinfo createTable_Bidagent()
        {
            // For cg_bidagent, a failed selectTable or delTable returns that step's result, not
            // installDAO's.
            string tablename = "cg_bidagent";
            trinfo = publicDAO.selectTable(tablename);//判断有没有这张表在数据库中存在
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(tablename);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            trinfo = installDAO.createTable_Bidagent();
            return trinfo;
        }

        //创建投标清单的表
        public transitinfo createTable_Bidlist()
        {
            // cg_bidlist, seventh; rowsnum from the check decides whether delTable runs.
            string tablename = "cg_bidlist";
            trinfo = publicDAO.selectTable(tablename);//判断有没有这张表在数据库中存在
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(tablename);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            trinfo = installDAO.createTable_Bidlist();
            return trinfo;
        }

        //创建系统的表
        public transitinfo createTable_System()
        {
            // cg_system, eighth; same three steps, with the DAO result returned unchanged.
            string tablename = "cg_system";
            trinfo = publicDAO.selectTable(tablename);//判断有没有这张表在数据库中存在
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(tablename);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            trinfo = installDAO.createTable_System();
            return trinfo;
        }

        //创建供货验收表
        public transitinfo createTable_Check(){
            // cg_check, ninth; the drop is skipped when selectTable reports zero rows.
            string tablename = "cg_check";
            trinfo = publicDAO.selectTable(tablename);//判断有没有这张表在数据库中存在
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(tablename);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            trinfo = installDAO.createTable_Check();
            return trinfo;
        }

        //创建合同的表
        public transitinfo createTable_Contract()
        {
            // cg_contract, tenth in the install sequence.
            string tablename = "cg_contract";
            trinfo = publicDAO.selectTable(tablename);//判断有没有这张表在数据库中存在
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(tablename);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            trinfo = installDAO.createTable_Contract();
            return trinfo;
        }

        //创建售后维保的表
        public transitinfo createTable_Maintenance()
        {
            // cg_maintenance, eleventh; the full install rebuilds it just before
            // cg_maintenancedetails.
            string tablename = "cg_maintenance";
            trinfo = publicDAO.selectTable(tablename);//判断有没有这张表在数据库中存在
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(tablename);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            trinfo = installDAO.createTable_Maintenance();
            return trinfo;
        }

        //创建售后维保详情表
        public transitinfo createTable_Maintenancedetails()
        {
            // cg_maintenancedetails, twelfth; same check, drop and create steps.
            string tablename = "cg_maintenancedetails";
            trinfo = publicDAO.selectTable(tablename);//判断有没有这张表在数据库中存在
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(tablename);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            trinfo = installDAO.createTable_Maintenancedetails();
            return trinfo;
        }

        //创建付款的表
        public transitinfo createTable_Pay()
        {
            // cg_pay, thirteenth; an existing table is dropped along with its payment rows before
            // it is recreated.
            string tablename = "cg_pay";
            trinfo = publicDAO.selectTable(tablename);//判断有没有这张表在数据库中存在
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(tablename);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            trinfo = installDAO.createTable_Pay();
            return trinfo;
        }

        //创建付款计划的表
        public transitinfo CreateTablePayPlan()
        {
            // cg_payplan, fourteenth; this method and the next three use PascalCase names but run
            // the identical sequence.
            string tablename = "cg_payplan";
            trinfo = publicDAO.selectTable(tablename);//判断有没有这张表在数据库中存在
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(tablename);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            trinfo = installDAO.CreateTablePayPlan();
            return trinfo;
        }

        //创建更改额度的表
        public transitinfo CreateTableQuota()
        {
            // cg_quota, fifteenth in the install order.
            string tablename = "cg_quota";
            trinfo = publicDAO.selectTable(tablename);//判断有没有这张表在数据库中存在
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(tablename);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            trinfo = installDAO.CreateTableQuota();
            return trinfo;
        }

        //创建资金争取的表
        public transitinfo CreateTableFinanced()
        {
            // cg_financed, sixteenth; errors from any step come back in strException.
            string tablename = "cg_financed";
            trinfo = publicDAO.selectTable(tablename);//判断有没有这张表在数据库中存在
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(tablename);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            trinfo = installDAO.CreateTableFinanced();
            return trinfo;
        }

        //创建补充验收记录表
        public transitinfo CreateTableSupplementCheck()
        {
            // This table is checked and dropped under the mixed-case name cg_SupplementCheck; it
            // is seventeenth in the install order.
            string tablename = "cg_SupplementCheck";
            trinfo = publicDAO.selectTable(tablename);//判断有没有这张表在数据库中存在
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(tablename);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            trinfo = installDAO.CreateTableSupplementCheck();
            return trinfo;
        }

        //创建CG用户权限的表
        public transitinfo createTable_Permissioncategories()
        {
            // cg_permissioncategories, eighteenth; recreating it removes every stored permission
            // row.
            string tablename = "cg_permissioncategories";
            trinfo = publicDAO.selectTable(tablename);//判断有没有这张表在数据库中存在
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(tablename);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            trinfo = installDAO.createTable_Permissioncategories();
            return trinfo;
        }

        //创建项目验收表
        public transitinfo createTable_Pmcheck()
        {
            // cg_pmcheck, nineteenth in the install order.
            string tablename = "cg_pmcheck";
            trinfo = publicDAO.selectTable(tablename);//判断有没有这张表在数据库中存在
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(tablename);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            trinfo = installDAO.createTable_Pmcheck();
            return trinfo;
        }

        //创建项目问题详情表
        public transitinfo createTable_Pmdetails()
        {
            // cg_pmdetails, twentieth in the install order.
            string tablename = "cg_pmdetails";
            trinfo = publicDAO.selectTable(tablename);//判断有没有这张表在数据库中存在
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(tablename);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            trinfo = installDAO.createTable_Pmdetails();
            return trinfo;
        }

        //创建项目清单表
        public transitinfo createTable_Pmlist()
        {
            // cg_pmlist, twenty-first in the install order.
            string tablename = "cg_pmlist";
            trinfo = publicDAO.selectTable(tablename);//判断有没有这张表在数据库中存在
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(tablename);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            trinfo = installDAO.createTable_Pmlist();
            return trinfo;
        }

        //创建cg_t1表
        public transitinfo createTable_cgT1()
        {
            // cg_t1, twenty-second; built through installDAO.createTable_cgT1 like the others.
            string tablename = "cg_t1";
            trinfo = publicDAO.selectTable(tablename);//判断有没有这张表在数据库中存在
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(tablename);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            trinfo = installDAO.createTable_cgT1();
            return trinfo;
        }

        //创建cg_t2表
        public transitinfo createTable_cgT2()
        {
            // cg_t2 is the last table in the install order, and its result is what createTable_CG
            // returns.
            string tablename = "cg_t2";
            trinfo = publicDAO.selectTable(tablename);//判断有没有这张表在数据库中存在
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(tablename);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            trinfo = installDAO.createTable_cgT2();
            return trinfo;
        }

        //CG生成所有的数据表,用于第一次安装时使用
        public transitinfo createTable_CG()
        {
            ls_managersDAO managersDAO = new ls_managersDAO();
            // The rank is inserted before any table is built; if this insert fails, no table is
            // dropped or created.
            trinfo = managersDAO.ins_managerrank("采购管理员");
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            // Tables are built one at a time in this fixed order. The first failure returns at
            // once: every table already rebuilt stays as it is, and every later table is left
            // untouched, so an old version of it still exists because it has not yet been dropped.
            trinfo = createTable_Application();
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            trinfo = createTable_Procurement();
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            trinfo = createTable_Unit();
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            trinfo = createTable_Years();
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            trinfo = createTable_Applist();
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            trinfo = createTable_Bidagent();
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            trinfo = createTable_Bidlist();
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            trinfo = createTable_System();
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            trinfo = createTable_Check();
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            trinfo = createTable_Contract();
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            trinfo = createTable_Maintenance();
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            trinfo = createTable_Maintenancedetails();
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            trinfo = createTable_Pay();
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            trinfo = CreateTablePayPlan();
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            trinfo = CreateTableQuota();
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            trinfo = CreateTableFinanced();
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            trinfo = CreateTableSupplementCheck();
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            trinfo = createTable_Permissioncategories();
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            trinfo = createTable_Pmcheck();
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            trinfo = createTable_Pmdetails();
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            trinfo = createTable_Pmlist();
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            trinfo = createTable_cgT1();
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            // The final create's result is returned without a check, so callers must test
            // strException on the returned value to detect a failure at any step.
            trinfo = createTable_cgT2();
            
            return trinfo;
        }
    }
}
