/*
 * Rebuilds the repair module's database tables and can add sample data. Each CreateTable method
 * checks whether its table exists, drops it if it does, and then asks WxInstallDAO to create it
 * again. CreateTableInfo also seeds the new table. CreateTableWX runs the six builders in a fixed
 * order and stops at the first result whose StrException is set, returning that result. InsExample
 * adds one sample staff record through WXSystem and then one sample repair ticket through
 * WXRepair. Every method reports through the shared trinfo field, which each step overwrites.
 */
using GARTATRO.BLL;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using WX.DAL_SQL;

namespace WX.BLL
{
    public class WXInstall
    {
        readonly LSInstallDAO LS_installDAO = new LSInstallDAO();
        readonly WxInstallDAO installDAO = new WxInstallDAO();
        /// <summary>
        /// Shared result holder. Each method replaces it with the latest DAO or BLL result, so its
        /// value only reflects the most recent step.
        /// </summary>
        TransitInfo trinfo = new TransitInfo();
        readonly LSPublicClassDAO publicDAO = new LSPublicClassDAO();

        //刪除維修單表
        public TransitInfo CreateTableRepair()
        {
            string strName = "wx_repair";
            // The existence check lets this run on a database where the table was never created.
            // An existing table is dropped first, so all of its rows are lost.
            if (publicDAO.ExistTable(strName))
            {
                trinfo = LS_installDAO.DelTable(strName);
                // A non-null StrException marks a failed drop. Creation is then skipped and the
                // failure goes back to the caller.
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }
            // The create result is returned whether or not it failed. CreateTableWX checks it
            // before going on.
            trinfo = installDAO.CreateTableRepair();

            return trinfo;
        }

        /// <summary>
        /// 刪除維修單詳情表
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableRepairDetails()
        {
            string strName = "wx_repairdetails";
            if (publicDAO.ExistTable(strName))
            {
                trinfo = LS_installDAO.DelTable(strName);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }
            trinfo = installDAO.CreateTableRepairDetails();

            return trinfo;
        }
        public TransitInfo CreateTableRepairMan()
        {
            string strName = "wx_repairman";
            if (publicDAO.ExistTable(strName))
            {
                trinfo = LS_installDAO.DelTable(strName);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }
            trinfo = installDAO.CreateTableRepairMan();
            return trinfo;
        }

        public TransitInfo CreateTableInfo()
        {
            string strName = "wx_info";
            if (publicDAO.ExistTable(strName))
            {
                trinfo = LS_installDAO.DelTable(strName);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }
            trinfo = installDAO.CreateTableInfo();
            // The seed insert runs only after the table was created without error, because
            // IntoInfo writes into the table just made.
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            // Unlike the other builders, this one makes two DAO calls. The caller sees only the
            // result of the seed insert once creation succeeded.
            trinfo = installDAO.IntoInfo();

            return trinfo;
        }

        /// <summary>
        /// 刪除專用簡體字表
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableXxT1()
        {
            string strName = "wx_t1";
            if (publicDAO.ExistTable(strName))
            {
                trinfo = LS_installDAO.DelTable(strName);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }
            trinfo = installDAO.CreateTableWxT1();

            return trinfo;
        }

        /// <summary>
        /// 刪除專用繁體字表
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableWxT2()
        {
            string strName = "wx_t2";
            if (publicDAO.ExistTable(strName))
            {
                trinfo = LS_installDAO.DelTable(strName);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }
            trinfo = installDAO.CreateTableWxT2();

            return trinfo;
        }

        public TransitInfo CreateTableWX()
        {
            // Builds the tables in this order: repair, repair details, info, wx_t1, wx_t2, repair
            // man. A failure leaves the tables before it rebuilt and the ones after it untouched.
            trinfo = CreateTableRepair();
            if (trinfo.StrException != null) { return trinfo; }
            trinfo = CreateTableRepairDetails();
            if (trinfo.StrException != null) { return trinfo; }
            trinfo = CreateTableInfo();
            if (trinfo.StrException != null) { return trinfo; }
            trinfo = CreateTableXxT1();
            if (trinfo.StrException != null) { return trinfo; }
            trinfo = CreateTableWxT2();
            if (trinfo.StrException != null) { return trinfo; }
            // The last builder's result is returned as is, whether or not it failed.
            trinfo = CreateTableRepairMan();
            
            return trinfo;
        }

        readonly WXSystem WX_SystemBLL = new WXSystem();
        readonly WXRepair WX_RepairBLL = new WXRepair();
        public TransitInfo InsExample()
        {
            // InsStaffCategory refuses a staff id that already exists. Running this a second time
            // therefore returns that error, and the sample ticket is not added.
            trinfo = WX_SystemBLL.InsStaffCategory("999", "刘备", "维修人员");
            if (trinfo.StrException != null)
            {
                return trinfo;
            }

            // Inserts a sample ticket with empty folder and attachment strings.
            trinfo = WX_RepairBLL.InsTouble("101办公室打印机夹纸。", "123", "张飞", "办公室", "", "");

            return trinfo;
        }
    }
}
