/*
 * Rebuilds the data collection tables from scratch. Each CreateTable method checks through
 * publicDAO whether its table exists and, if it does, drops it with LS_installDAO. It then asks
 * installDAO to create the table and returns the TransitInfo of the step that ended the work.
 * CreateTableDC runs these ten steps in a fixed order and stops at the first result whose
 * StrException is set. Every method writes its result into the shared trinfo field, so that field
 * only reflects the most recent call on this instance.
 */
using GARTATRO.Model;
using GARTATRO.DAL_SQL;
using DC.DAL_SQL;

namespace DC.BLL
{
    /// <summary>
    /// Installation service of the Data collection domain
    /// </summary>
    public class DCInstall
    {
        #region//Variable definition

        #region//Instance of LS.DAL_SQL
        /// <summary>
        /// Drops tables by name; every CreateTable method calls its DelTable before creating the
        /// new table.
        /// </summary>
        private readonly LSInstallDAO LS_installDAO = new LSInstallDAO();
        /// <summary>
        /// Used here only to test whether a table exists, so that a drop is attempted only for
        /// tables that are present.
        /// </summary>
        private readonly LSPublicClassDAO publicDAO = new LSPublicClassDAO();
        #endregion

        #region//Instance of DAL_SQL
        /// <summary>
        /// Creates the tables; each CreateTable method calls one of its methods, and only after any
        /// old table of that name has been dropped.
        /// </summary>
        private readonly DcInstall installDAO = new DcInstall();
        #endregion

        /// <summary>
        /// A class for returning execution results.
        /// </summary>
        private GARTATRO.Model.TransitInfo trinfo = new TransitInfo();

        #endregion

        #region//Method definition

        #region//A method for creating a table

        /// <summary>
        /// Method for creating the data sheet list
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableList()
        {
            // The same name is used for the existence check and the drop, so this string decides
            // which table is removed before creation.
            string delTableName = "dc_list";
            // When the table is absent the drop is skipped, so a first install goes straight to
            // creation.
            if (this.publicDAO.ExistTable(delTableName) == true)
            {
                trinfo = this.LS_installDAO.DelTable(delTableName);
                // A failed drop returns here and the create is not attempted, so the old table and
                // its rows are left as they were.
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }
            // The create result is returned unchanged; any StrException it carries is left for the
            // caller to inspect.
            trinfo = this.installDAO.CreateTableList();
            return trinfo;
        }
        /// <summary>
        /// Method of the title list of the data sheet
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableTitle()
        {
            string delTableName = "dc_title";
            if (this.publicDAO.ExistTable(delTableName) == true)
            {
                trinfo = this.LS_installDAO.DelTable(delTableName);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }
            trinfo = this.installDAO.CreateTableTitle();
            return trinfo;
        }
        /// <summary>
        ///  A method for the columns of the data collection table
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableProjectItems()
        {
            // Creation for this table goes through InsProjectItems rather than a CreateTable
            // method, but the drop must still succeed first.
            string delTableName = "dc_projectitems";
            if (this.publicDAO.ExistTable(delTableName) == true)
            {
                trinfo = this.LS_installDAO.DelTable(delTableName);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }
            // The DAO result replaces trinfo, so a successful drop is not reported separately.
            trinfo = this.installDAO.InsProjectItems();
            return trinfo;
        }
        /// <summary>
        /// Method of the option table
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableItems()
        {
            string delTableName = "dc_items";
            if (this.publicDAO.ExistTable(delTableName) == true)
            {
                trinfo = this.LS_installDAO.DelTable(delTableName);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }
            trinfo = this.installDAO.InsItems();
            return trinfo;
        }
        /// <summary>
        /// Method of the range of the row variable
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableRange()
        {
            string delTableName = "dc_range";
            if (this.publicDAO.ExistTable(delTableName) == true)
            {
                trinfo = this.LS_installDAO.DelTable(delTableName);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }
            // After dc_range is dropped, InsRange builds it anew; a failure here is reported only
            // through StrException.
            trinfo = this.installDAO.InsRange();
            return trinfo;
        }
        /// <summary>
        /// Method of the execution time of the dc_runtime
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableRuntime()
        {
            string delTableName = "dc_runtime";
            if (this.publicDAO.ExistTable(delTableName) == true)
            {
                trinfo = this.LS_installDAO.DelTable(delTableName);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }

            // The runtime table follows the same drop-then-create order; its create call is
            // CreateTableRunTime.
            trinfo = this.installDAO.CreateTableRunTime();
            return trinfo;
        }
        /// <summary>
        /// Method of the item body of the dc_project
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableProject()
        {
            string delTableName = "dc_project";
            if (this.publicDAO.ExistTable(delTableName) == true)
            {
                trinfo = this.LS_installDAO.DelTable(delTableName);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }

            // dc_project is rebuilt through InsProject once any previous table is gone.
            trinfo = this.installDAO.InsProject();
            return trinfo;
        }
        /// <summary>
        /// Method of the project table of the investigation table
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableDcProject()
        {
            string delTableName = "dc_dcproject";
            if (this.publicDAO.ExistTable(delTableName) == true)
            {
                trinfo = this.LS_installDAO.DelTable(delTableName);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }
            trinfo = this.installDAO.InsDcProject();
            return trinfo;
        }
        /// <summary>
        /// Method of survey cell vertical axis table
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableDcT1()
        {
            string delTableName = "dc_t1";
            if (this.publicDAO.ExistTable(delTableName) == true)
            {
                trinfo = this.LS_installDAO.DelTable(delTableName);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }
            trinfo = this.installDAO.CreateTableDcT1();
            return trinfo;
        }
        /// <summary>
        /// Method of the survey cell transverse axis table
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableDcT2()
        {
            string delTableName = "dc_t2";
            if (this.publicDAO.ExistTable(delTableName) == true)
            {
                trinfo = this.LS_installDAO.DelTable(delTableName);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }
            trinfo = this.installDAO.CreateTableDcT2();
            return trinfo;
        }
        /// <summary>
        /// Method of the data collection table
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableDC()
        {
            //数据清单
            trinfo = this.CreateTableList();
            // Each step is checked before the next one begins. A failure therefore leaves the
            // tables of earlier steps freshly created and the tables of later steps untouched,
            // still holding any old data.
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            //清单标题
            trinfo = this.CreateTableTitle();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            //表格列
            trinfo = this.CreateTableProjectItems();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            //选项表
            trinfo = this.CreateTableItems();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            //行变量范围表
            trinfo = this.CreateTableRange();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            //时间设置 表
            trinfo = this.CreateTableRuntime();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }

            // The two survey cell axis tables are rebuilt in turn, dc_t1 before dc_t2, with the
            // same stop-on-failure check.
            trinfo = this.CreateTableDcT1();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo = this.CreateTableDcT2();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            //调查项目项
            trinfo = this.CreateTableDcProject();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            //问题表
            trinfo = this.CreateTableProject();
            // The last step has no check of its own, so the caller receives either the first
            // failure or this final result.
            return trinfo;
        }
        /// <summary>
        /// 调查系统示例数据
        /// </summary>
        /// <returns></returns>
        public TransitInfo InsExample()
        {
            return trinfo;
        }

        #endregion

        #endregion

    }
}
