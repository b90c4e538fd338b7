/*
 * Sets up the storage for the repair (维修) module: it creates its tables, records a manager rank
 * and inserts sample rows. Each createTable_ method checks whether its table exists with
 * selectTable, drops it through ls_install when rowsnum is positive, and then creates it through
 * wx_install. createTable_WX runs the manager-rank insert and then every table builder in a fixed
 * order. Every step reports through a transitinfo whose non-null strException means failure, and
 * each caller returns as soon as it sees one. All steps share the trinfo field, so a method
 * returns whatever the last step it ran wrote there.
 */
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using WX.DAL_SQL;


namespace WX.BLL
{
    public class WX_Install
    {
        /// <summary>
        /// The data-access objects and the two business classes are created with each instance;
        /// trinfo is overwritten by every step and is never reset between calls.
        /// </summary>
        private ls_install LS_installDAO = new ls_install();
        private wx_install installDAO = new wx_install();
        private transitinfo trinfo = new transitinfo();
        private ls_publicclass publicDAO = new ls_publicclass();
        private WX_System WX_SystemBLL = new WX_System();
        private WX_Repair WX_RepairBLL = new WX_Repair();

        /// <summary>
        /// 修维(wx_repair)
        /// </summary>
        /// <returns></returns>
        public transitinfo createTable_repair()
        {
            string strTable = "wx_repair";

            // rowsnum from selectTable decides the branch: a positive count means the table exists
            // and is dropped; zero goes straight to create. A failed lookup or a failed drop
            // returns before any create, so the existing table stays as it was.
            trinfo = publicDAO.selectTable(strTable);//判断表是否存在
            if (trinfo.strException != null) return trinfo;
            if (trinfo.rowsnum > 0)
            {
                // Dropping before creating means running this again throws away every row already
                // stored in wx_repair.
                trinfo = LS_installDAO.delTable(strTable);
                if (trinfo.strException != null) return trinfo;
            }
            trinfo = installDAO.createTable_repair();

            return trinfo;
        }

        /// <summary>
        /// 报修详单(wx_repairdetails)
        /// </summary>
        /// <returns></returns>
        public transitinfo createTable_repairdetails()
        {
            string strTable = "wx_repairdetails";

            trinfo = publicDAO.selectTable(strTable);//判断表是否存在
            if (trinfo.strException != null) return trinfo;
            if (trinfo.rowsnum > 0)
            {
                // The same drop-then-create sequence as createTable_repair, here for
                // wx_repairdetails.
                trinfo = LS_installDAO.delTable(strTable);
                if (trinfo.strException != null) return trinfo;
            }
            trinfo = installDAO.createTable_repairdetails();

            return trinfo;
        }

        /// <summary>
        /// 修维人(wx_repairman)
        /// </summary>
        /// <returns></returns>
        public transitinfo createTable_repairman()
        {
            string strTable = "wx_repairman";

            trinfo = publicDAO.selectTable(strTable);//判断表是否存在
            if (trinfo.strException != null) return trinfo;
            if (trinfo.rowsnum > 0)
            {
                // The same drop-then-create sequence, for wx_repairman.
                trinfo = LS_installDAO.delTable(strTable);
                if (trinfo.strException != null) return trinfo;
            }
            trinfo = installDAO.createTable_repairman();

            return trinfo;
        }

        /// <summary>
        /// 修维信息(wx_info)
        /// </summary>
        /// <returns></returns>
        public transitinfo createTable_info()
        {
            string strTable = "wx_info";

            trinfo = publicDAO.selectTable(strTable);//判断表是否存在
            if (trinfo.strException != null) return trinfo;
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(strTable);
                if (trinfo.strException != null) return trinfo;
            }
            // Only wx_info is seeded: into_info runs only after the create succeeds, so seed rows
            // go into the freshly built table and never into one that failed to build.
            trinfo = installDAO.createTable_info();
            if (trinfo.strException != null) return trinfo;
            trinfo = installDAO.into_info();

            return trinfo;
        }

        /// <summary>
        /// 微信T1(wx_t1)
        /// </summary>
        /// <returns></returns>
        public transitinfo createTable_wxT1()
        {
            string strTable = "wx_t1";

            trinfo = publicDAO.selectTable(strTable);//判断表是否存在
            if (trinfo.strException != null) return trinfo;
            if (trinfo.rowsnum > 0)
            {
                // The same drop-then-create sequence, for wx_t1.
                trinfo = LS_installDAO.delTable(strTable);
                if (trinfo.strException != null) return trinfo;
            }
            trinfo = installDAO.createTable_wxT1();

            return trinfo;
        }

        /// <summary>
        /// 微信T2(wx_t2)
        /// </summary>
        /// <returns></returns>
        public transitinfo createTable_wxT2()
        {
            string strTable = "wx_t2";

            trinfo = publicDAO.selectTable(strTable);//判断表是否存在
            if (trinfo.strException != null) return trinfo;
            if (trinfo.rowsnum > 0)
            {
                // The same drop-then-create sequence, for wx_t2.
                trinfo = LS_installDAO.delTable(strTable);
                if (trinfo.strException != null) return trinfo;
            }
            trinfo = installDAO.createTable_wxT2();

            return trinfo;
        }

        /// <summary>
        /// 维修 Install Table
        /// </summary>
        /// <returns></returns>
        public transitinfo createTable_WX()
        {
            GARTATRO.DAL_SQL.ls_managersDAO ls_managersDAO = new GARTATRO.DAL_SQL.ls_managersDAO();
            // The manager rank is inserted before any table is touched; if that insert fails, no
            // table is dropped or created.
            trinfo = ls_managersDAO.ins_managerrank("维修管理员");   //业务管理员
            if (trinfo.strException != null) return trinfo;
            // Order of building: repair, repairdetails, info, T1, T2, repairman. The chain stops
            // at the first strException, so the tables after the failing one keep their previous
            // state and the failing step's trinfo is returned.
            trinfo = createTable_repair();  //修维
            if (trinfo.strException != null) return trinfo;
            trinfo = createTable_repairdetails();
            if (trinfo.strException != null) return trinfo;
            trinfo = createTable_info();  //修维信息
            if (trinfo.strException != null) return trinfo;
            trinfo = createTable_wxT1();  //微信T1
            if (trinfo.strException != null) return trinfo;
            trinfo = createTable_wxT2();  //微信T2
            if (trinfo.strException != null) return trinfo;
            trinfo = createTable_repairman();  //修维人
            
            return trinfo;
        }

        /// <summary>
        /// Inserts one staff-category entry through WX_System and one trouble report through
        /// WX_Repair. If the first insert fails, the report is not attempted.
        /// </summary>
        public transitinfo insexample()
        {
            trinfo = WX_SystemBLL.insStaffcategory("999","刘备","维修人员");
            if (trinfo.strException != null) return trinfo;

            // Folder and attachment are passed as empty strings, so the sample report carries no
            // attachment.
            trinfo = WX_RepairBLL.insTouble("101办公室打印机夹纸。", "123","张飞", "办公室","", "");
            if (trinfo.strException != null) return trinfo;
            
            return trinfo;
        }
    }
}
