/*
 * Builds the database tables for the system and fills them with one set of sample records. Each
 * table builder first checks through the public DAO whether its table exists, drops it through the
 * LS install DAO if so, then creates it through the SB install DAO. CreateTableSB runs every
 * builder in a fixed sequence and stops at the first error. InsExample then inserts sample rows
 * through the system, location and warehousing business classes, so it needs the tables to exist
 * first. All methods share the trinfo field, and each step overwrites it, so the returned object
 * is always the one from the last step that ran.
 */
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using SB.DAL_SQL;
using System;
using TransitInfo = GARTATRO.Model.TransitInfo;

namespace SB.BLL
{
    /// <summary>
    /// 系统安装类
    /// </summary>
    public class SBInstall
    {

        #region CreateTable

        /// <summary>
        /// 创建分类表
        /// </summary>
        /// <returns></returns>
        public TransitInfo CcreateTableCategories()
        {
            // Each create method drops an existing table of the same name first, so running
            // install again wipes its data.
            string strTablename = "sb_categories";
            // Three data-access objects take part in one rebuild: the public DAO checks for the
            // table, the LS install DAO drops it, and the SB install DAO creates it.
            if (publicDAO.ExistTable(strTablename))
            {
                // A successful drop is overwritten by the create result below, so the caller only
                // sees the drop's outcome when it fails.
                trinfo = LS_installDAO.DelTable(strTablename);
                // Stops before creating when the drop fails, so a create is never attempted over a
                // table that still exists.
                if (trinfo.StrException != null) { return trinfo; }
            }

            // When the table did not exist, no drop runs and this create result is the only thing
            // returned.
            trinfo = installDAO.CreateTableCategories();
            return trinfo;
        }

        /// <summary>
        /// 创建仓库表
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableLocation()
        {
            // Same drop-then-create sequence as the categories table; only the table name and the
            // DAO create call differ.
            string strTablename = "sb_location";
            if (publicDAO.ExistTable(strTablename))
            {
                trinfo = LS_installDAO.DelTable(strTablename);
                if (trinfo.StrException != null) { return trinfo; }
            }

            // The create runs only after the existence check and any drop, so a second run
            // replaces the table rather than failing on a duplicate.
            trinfo = installDAO.CreateTableLocation();
            return trinfo;
        }

        /// <summary>
        /// 创建用户管理仓库表
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableLocationUser()
        {
            string strTablename = "sb_locationuser";
            if (publicDAO.ExistTable(strTablename))
            {
                trinfo = LS_installDAO.DelTable(strTablename);
                if (trinfo.StrException != null) { return trinfo; }
            }

            trinfo = installDAO.CreateTableLocationUser();
            return trinfo;
        }

        /// <summary>
        /// 创建损耗原因表
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableLossCause()
        {
            string strTablename = "sb_losscause";
            if (publicDAO.ExistTable(strTablename))
            {
                trinfo = LS_installDAO.DelTable(strTablename);
                if (trinfo.StrException != null) { return trinfo; }
            }

            trinfo = installDAO.CreateTableLossCause();
            return trinfo;
        }

        /// <summary>
        /// 创建单位表
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableUnit()
        {
            string strTablename = "sb_unit";
            if (publicDAO.ExistTable(strTablename))
            {
                trinfo = LS_installDAO.DelTable(strTablename);
                if (trinfo.StrException != null) { return trinfo; }
            }

            trinfo = installDAO.CreateTableUnit();
            return trinfo;
        }

        /// <summary>
        /// 创建系统表
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableSystem()
        {
            // Along with CreateTableLoss, this is one of two builders that make a second DAO call
            // after the create.
            string strTablename = "sb_system";
            if (publicDAO.ExistTable(strTablename))
            {
                trinfo = LS_installDAO.DelTable(strTablename);
                if (trinfo.StrException != null) { return trinfo; }
            }

            // If the create fails, InsSystem is skipped and the create error is returned.
            trinfo = installDAO.CreateTableSystem();
            // Default system rows are inserted only after the system table has been created.
            if (trinfo.StrException != null) { return trinfo; }

            // The result of the insert becomes the method's result, so a failed insert is reported
            // even though the table exists.
            trinfo = installDAO.InsSystem();

            // Because the drop, create and seed all happen here, running this method alone resets
            // the system table to its seeded rows.
            return trinfo;
        }

        /// <summary>
        /// 创建审核人员表
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableCheckerGrade()
        {
            string strTablename = "sb_checkergrade";
            if (publicDAO.ExistTable(strTablename))
            {
                trinfo = LS_installDAO.DelTable(strTablename);
                if (trinfo.StrException != null) { return trinfo; }
            }

            trinfo = installDAO.CreateTableCheckerGrade();
            return trinfo;
        }

        /// <summary>
        /// 创建借用表
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableLend()
        {
            string strTablename = "sb_lend";
            if (publicDAO.ExistTable(strTablename))
            {
                trinfo = LS_installDAO.DelTable(strTablename);
                if (trinfo.StrException != null) { return trinfo; }
            }

            trinfo = installDAO.CreateTableLend();
            return trinfo;
        }

        /// <summary>
        /// 创建借用日期变动表
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableLendDateChange()
        {
            string strTablename = "sb_lenddatechange";
            if (publicDAO.ExistTable(strTablename))
            {
                trinfo = LS_installDAO.DelTable(strTablename);
                if (trinfo.StrException != null) { return trinfo; }
            }

            trinfo = installDAO.CreateTableLendDateChange();
            return trinfo;
        }

        /// <summary>
        /// 创建库存数量修改记录表
        /// </summary>
        /// <returns></returns>
        public TransitInfo CcreateTableStorageEdit()
        {
            string strTablename = "sb_storageedit";
            if (publicDAO.ExistTable(strTablename))
            {
                trinfo = LS_installDAO.DelTable(strTablename);
                if (trinfo.StrException != null) { return trinfo; }
            }

            trinfo = installDAO.CreateTableStorageEdit();
            return trinfo;
        }

        /// <summary>
        /// 创建领用表
        /// </summary>
        /// <returns></returns>
        public TransitInfo CcreateTableGet()
        {
            string strTablename = "sb_get";
            if (publicDAO.ExistTable(strTablename))
            {
                trinfo = LS_installDAO.DelTable(strTablename);
                if (trinfo.StrException != null) { return trinfo; }
            }

            trinfo = installDAO.CreateTableGet();
            return trinfo;
        }

        /// <summary>
        /// 创建损耗表
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableLoss()
        {
            // The loss table is the other builder with a follow-up call after the create.
            string strTablename = "sb_loss";
            if (publicDAO.ExistTable(strTablename))
            {
                trinfo = LS_installDAO.DelTable(strTablename);
                if (trinfo.StrException != null) { return trinfo; }
            }

            trinfo = installDAO.CreateTableLoss();
            // When the create fails, AddLossFinalchecker is skipped, so it never runs against a
            // table that was not created here.
            if (trinfo.StrException != null) { return trinfo; }
            // finalchecker/finalchecktime are read by the loss search (审批人 filter).
            trinfo = installDAO.AddLossFinalchecker();
            // The returned result is that of AddLossFinalchecker, so a successful create followed
            // by a failed alteration is reported as a failure.
            return trinfo;
        }

        /// <summary>
        /// 创建归还表
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableReturn()
        {
            string strTablename = "sb_return";
            if (publicDAO.ExistTable(strTablename))
            {
                trinfo = LS_installDAO.DelTable(strTablename);
                if (trinfo.StrException != null) { return trinfo; }
            }

            trinfo = installDAO.CreateTableReturn();
            return trinfo;
        }

        /// <summary>
        /// 创建库存表
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableStorage()
        {
            string strTablename = "sb_storage";
            if (publicDAO.ExistTable(strTablename))
            {
                trinfo = LS_installDAO.DelTable(strTablename);
                if (trinfo.StrException != null) { return trinfo; }
            }

            trinfo = installDAO.CreateTableStorage();
            return trinfo;
        }

        /// <summary>
        /// 创建核验表
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableTesting()
        {
            string strTablename = "sb_testing";
            if (publicDAO.ExistTable(strTablename))
            {
                trinfo = LS_installDAO.DelTable(strTablename);
                if (trinfo.StrException != null) { return trinfo; }
            }

            trinfo = installDAO.CreateTableTesting();
            return trinfo;
        }

        /// <summary>
        /// 创建入库表
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableWarehousing()
        {
            string strTablename = "sb_warehousing";
            if (publicDAO.ExistTable(strTablename))
            {
                trinfo = LS_installDAO.DelTable(strTablename);
                if (trinfo.StrException != null) { return trinfo; }
            }

            trinfo = installDAO.CreateTableWarehousing();
            return trinfo;
        }

        /// <summary>
        /// 创建用户操作权限表
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTablePermission()
        {
            string strTablename = "sb_permission";
            if (publicDAO.ExistTable(strTablename))
            {
                trinfo = LS_installDAO.DelTable(strTablename);
                if (trinfo.StrException != null) { return trinfo; }
            }

            trinfo = installDAO.CreateTablePermission();
            return trinfo;
        }

        /// <summary>
        /// 创建盘库表
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableInventory()
        {
            string strTablename = "sb_inventory";
            if (publicDAO.ExistTable(strTablename))
            {
                trinfo = LS_installDAO.DelTable(strTablename);
                if (trinfo.StrException != null) { return trinfo; }
            }

            trinfo = installDAO.CreateTableInventory();
            return trinfo;
        }

        /// <summary>
        /// 创建T1表
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableT1()
        {
            string strTablename = "sb_t1";
            if (publicDAO.ExistTable(strTablename))
            {
                trinfo = LS_installDAO.DelTable(strTablename);
                if (trinfo.StrException != null) { return trinfo; }
            }

            trinfo = installDAO.CreateTableT1();
            return trinfo;
        }

        /// <summary>
        /// 创建T2表
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableT2()
        {
            string strTablename = "sb_t2";
            if (publicDAO.ExistTable(strTablename))
            {
                trinfo = LS_installDAO.DelTable(strTablename);
                if (trinfo.StrException != null) { return trinfo; }
            }

            trinfo = installDAO.CreateTableT2();
            return trinfo;
        }

        #endregion
        #region SB system

        /// <summary>
        /// 创建系统
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableSB()
        {
            // Tables are built in a fixed order and the first error stops the rest, leaving
            // earlier tables rebuilt and later ones untouched.
            trinfo = CcreateTableCategories();
            // Each check looks only at StrException, so a step that returns no error message
            // counts as success whatever else its result holds.
            if (trinfo.StrException != null) { return trinfo; }

            trinfo = CreateTableLocation();
            if (trinfo.StrException != null) { return trinfo; }

            trinfo = CreateTableLocationUser();
            if (trinfo.StrException != null) { return trinfo; }

            trinfo = CreateTableLossCause();
            if (trinfo.StrException != null) { return trinfo; }

            trinfo = CreateTableUnit();
            if (trinfo.StrException != null) { return trinfo; }

            // This step also inserts the default system rows, so a run that fails at a later table
            // can still leave seeded system data behind.
            trinfo = CreateTableSystem();
            if (trinfo.StrException != null) { return trinfo; }

            trinfo = CreateTableCheckerGrade();
            if (trinfo.StrException != null) { return trinfo; }

            trinfo = CreateTableLend();
            if (trinfo.StrException != null) { return trinfo; }

            trinfo = CreateTableLendDateChange();
            if (trinfo.StrException != null) { return trinfo; }

            trinfo = CcreateTableStorageEdit();
            if (trinfo.StrException != null) { return trinfo; }

            trinfo = CcreateTableGet();
            if (trinfo.StrException != null) { return trinfo; }

            // This step also alters the loss table, so an error here may come from the column
            // addition rather than from the create.
            trinfo = CreateTableLoss();
            if (trinfo.StrException != null) { return trinfo; }

            trinfo = CreateTableReturn();
            if (trinfo.StrException != null) { return trinfo; }

            // Storage is built after the lend, get, loss and return tables, and warehousing is
            // left for the very end of the sequence.
            trinfo = CreateTableStorage();
            if (trinfo.StrException != null) { return trinfo; }

            trinfo = CreateTableTesting();
            if (trinfo.StrException != null) { return trinfo; }

            trinfo = CreateTablePermission();
            if (trinfo.StrException != null) { return trinfo; }

            trinfo = CreateTableInventory();
            if (trinfo.StrException != null) { return trinfo; }

            trinfo = CreateTableT1();
            if (trinfo.StrException != null) { return trinfo; }

            // T2 is the second-to-last step; any error here means warehousing is not rebuilt at
            // all.
            trinfo = CreateTableT2();
            if (trinfo.StrException != null) { return trinfo; }

            // The last step's result is returned as is, with no further check after it.
            trinfo = CreateTableWarehousing();

            return trinfo;
        }
        #endregion

        #region Fill the table
        /// <summary>
        /// 填充示例数据
        /// </summary>
        /// <returns></returns>
        public TransitInfo InsExample()
        {
            // Sample data is inserted in order: category, loss cause, unit, storeroom and checker
            // come before the stock entry that uses the category code and unit.
            trinfo = SB_SystemBLL.InsCategories("笔记本电脑", "711702", "借用");
            // Each sample insert stops the sequence on error, and nothing here removes rows
            // already inserted, so a failed run leaves partial sample data.
            if (trinfo.StrException != null) { return trinfo; }

            // Runs only if the sample category was inserted without error.
            trinfo = SB_SystemBLL.InsLosscause("正常损坏");
            if (trinfo.StrException != null) { return trinfo; }

            // The unit inserted here matches the "台" unit that the sample stock entry uses below.
            trinfo = SB_SystemBLL.InsUnit("台");
            if (trinfo.StrException != null) { return trinfo; }

            // Goes through SBLocation, not the storeroom-user class, so it fills the storeroom
            // table.
            trinfo = locationBLL.InsLocation("1号仓库");
            // The storeroom name inserted here is separate from the "L0" value passed to the
            // warehousing entry below.
            if (trinfo.StrException != null) { return trinfo; }

            // The checker row is added before the warehousing entry, so it is in place before the
            // approval at the end of this method.
            trinfo = SB_SystemBLL.InsCheckerGrade("999", "刘备", "审核人");
            if (trinfo.StrException != null) { return trinfo; }

            // Adds one sample laptop with quantity 1 and price 4200, valid for three years from
            // today, formatted with mg.Cu().
            trinfo = SB_warehousingBLL.InsWarehousing("71170200001", "711702", "示例笔记本电脑", "PH151", "I5 4610U 4G 500G AMD R7M260 14寸LED", 0, "", 1, "台", "s8009001200", 4200, "示例科技股份有限公司南京办事处", "张三", "示例科技股份有限公司", "60000000", "20151201001", DateTime.Now.AddYears(3).ToString(mg.Cu()), "管理员", "L0", "", "正常");
            // The device number "71170200001" begins with the category code "711702" inserted
            // above, followed by "00001".
            if (trinfo.StrException != null) { return trinfo; }

            // Approves warehousing record "1", which assumes the sample row just inserted gets id
            // 1 in a freshly created table.
            trinfo = SB_warehousingBLL.UpdateWarehousing("1", "admin", "管理员", "通过");

            // The approval's result is returned; if the approval fails after a successful insert,
            // the inserted sample entry is not removed here.
            return trinfo;
        }
        #endregion
        #region 用于SBInstallDAO类
        /// <summary>
        /// SB_SystemBLL对象的实例化
        /// </summary>
        private readonly SBSystem SB_SystemBLL = new SBSystem();
        /// <summary>
        /// SB_warehousingBLL对象的实例化
        /// </summary>
        private readonly SBWarehousing SB_warehousingBLL = new SBWarehousing();
        /// <summary>
        /// mg对象的实例化
        /// </summary>
        private readonly Mg mg = new Mg();
        /// <summary>
        /// LS_installDAO对象的实例化
        /// </summary>
        private readonly LSInstallDAO LS_installDAO = new LSInstallDAO();
        /// <summary>
        /// installDAO对象的实例化
        /// </summary>
        private readonly SBInstallDAO installDAO = new SBInstallDAO();
        /// <summary>
        /// trinfo对象的实例化
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// publicDAO 对象的实例化
        /// </summary>
        private readonly LSPublicClassDAO publicDAO = new LSPublicClassDAO();
        /// <summary>
        /// locationBLL 对象的实例化
        /// </summary>
        private readonly SBLocation locationBLL = new SBLocation();
        #endregion

    }
}
