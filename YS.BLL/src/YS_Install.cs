/*
 * Installs the print system's database tables by dropping and recreating each one. Each
 * createTable_ method asks publicDAO.selectTable whether its table exists (rowsnum > 0), drops it
 * with LS_installDAO.delTable if so, then calls the matching ys_install create method. Any
 * strException stops the method and is returned. createTable_YS first registers the '文印管理员' (print
 * administrator) manager rank, then runs the eight table methods in a fixed order and stops at the
 * first failure. Running the install again therefore discards the rows already in these tables.
 */
using System.Security.Cryptography;

namespace YS.BLL
{
    public class YS_Install
    {
        /// <summary>
        /// The existence check, drop and create go through three different DAOs; trinfo holds
        /// whichever step ran last.
        /// </summary>
        private GARTATRO.DAL_SQL.ls_install LS_installDAO = new GARTATRO.DAL_SQL.ls_install();
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        private GARTATRO.DAL_SQL.ls_publicclass publicDAO = new GARTATRO.DAL_SQL.ls_publicclass();
        private YS.DAL_SQL.ys_install installDAO = new YS.DAL_SQL.ys_install();

        /// <summary>
        /// 创建申请单表
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo createTable_application()
        {
            // This name must match the table that installDAO.createTable_application creates, or
            // an existing table would not be dropped before the create.
            string strTB = "ys_application";
            trinfo = publicDAO.selectTable(strTB);
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            // A positive rowsnum means the table exists; it is dropped along with its data before
            // being created again.
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(strTB);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            // On success the caller receives the create result, not the drop result.
            trinfo = installDAO.createTable_application();
            return trinfo;
        }
        /// <summary>
        /// 创建类别表
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo createTable_categories()
        {
            // The same check, drop and create sequence as createTable_application, applied to
            // ys_categories.
            string strTB = "ys_categories";
            trinfo = publicDAO.selectTable(strTB);
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(strTB);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            trinfo = installDAO.createTable_categories();
            return trinfo;
        }
        /// <summary>
        /// 创建机构表
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo createTable_department()
        {
            // The same sequence, for the department table that holds each department's checker.
            string strTB = "ys_department";
            trinfo = publicDAO.selectTable(strTB);
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(strTB);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            trinfo = installDAO.createTable_department();
            return trinfo;
        }
        /// <summary>
        /// 创建操作记录表
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo createTable_operation()
        {
            // The same sequence; dropping ys_operation removes every logged action for all
            // applications.
            string strTB = "ys_operation";
            trinfo = publicDAO.selectTable(strTB);
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(strTB);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            trinfo = installDAO.createTable_operation();
            return trinfo;
        }
        /// <summary>
        /// 创建存放位置表
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo createTable_place()
        {
            // The same sequence, for the table of storage places.
            string strTB = "ys_place";
            trinfo = publicDAO.selectTable(strTB);
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(strTB);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            trinfo = installDAO.createTable_place();
            return trinfo;
        }
        /// <summary>
        /// 创建印刷人员表
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo createTable_worker()
        {
            // The same sequence, for the table of print workers.
            string strTB = "ys_worker";
            trinfo = publicDAO.selectTable(strTB);
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(strTB);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            trinfo = installDAO.createTable_worker();
            return trinfo;
        }
        public GARTATRO.Model.transitinfo createTable_ysT1()
        {
            // The same sequence, for ys_t1.
            string strTB = "ys_t1";
            trinfo = publicDAO.selectTable(strTB);
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(strTB);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            trinfo = installDAO.createTable_ysT1();
            return trinfo;
        }
        public GARTATRO.Model.transitinfo createTable_ysT2()
        {
            // The same sequence, for ys_t2, the last table createTable_YS builds.
            string strTB = "ys_t2";
            trinfo = publicDAO.selectTable(strTB);
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(strTB);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            trinfo = installDAO.createTable_ysT2();
            return trinfo;
        }
        /// <summary>
        /// 印刷系统
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo createTable_YS()
        {
           // The rank is inserted before any table is touched, so a failure here leaves the schema
           // as it was. Each run of the install calls ins_managerrank again with the same name.
           GARTATRO.DAL_SQL.ls_managersDAO ls_managersDAO = new GARTATRO.DAL_SQL.ls_managersDAO();
            trinfo = ls_managersDAO.ins_managerrank("文印管理员");
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            // Tables are created one by one with no rollback: if a later step fails, the earlier
            // tables stay in their newly created state.
            trinfo = createTable_application();
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            trinfo = createTable_categories();
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            trinfo = createTable_department();
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            trinfo = createTable_operation();
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            trinfo = createTable_place();
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            trinfo = createTable_worker();
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            trinfo = createTable_ysT1();
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            // The last step's result is returned whether or not it failed, so callers still need
            // to check strException.
            trinfo = createTable_ysT2();
            return trinfo;
        }
    }

}
