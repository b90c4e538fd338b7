/*
 * Installs the questionnaire module's database tables. Each createTable_ method looks up one named
 * table through ls_publicclass.selectTable, calls ls_install.delTable on it when the lookup
 * reports rows, and then has dc_install create it. createTable_DC chains the whole install: it
 * first adds a manager rank and then runs the ten table steps in a fixed order. Every step stores
 * its result in the shared trinfo field, and a non-null strException ends the chain while earlier
 * steps stay in place.
 */
using DC.DAL_SQL;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace DC.BLL
{
    public class DC_Install
    {
        private ls_install LS_installDAO = new ls_install();
        private dc_install installDAO = new dc_install();
        /// <summary>
        /// Shared result of the most recent step. Each method overwrites and returns it, so it
        /// never combines results from several steps.
        /// </summary>
        private transitinfo trinfo = new transitinfo();
        private ls_publicclass publicDAO = new ls_publicclass();
        /// <summary>
        /// Rebuilds dc_list. A failed lookup returns before anything is deleted, and a failed
        /// delTable returns before creation; otherwise the result of createTable_list is returned.
        /// </summary>
        public transitinfo createTable_list()
        {
            string tableName = "dc_list";
            trinfo=publicDAO.selectTable(tableName);
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            // A rowsnum above zero is taken to mean the table is present. At zero the delete is
            // skipped and creation runs straight away.
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(tableName);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            trinfo = installDAO.createTable_list();
            return trinfo;
        }
        /// <summary>
        /// Uses the same check, delete and create steps as createTable_list, here for dc_title.
        /// </summary>
        public transitinfo createTable_title()
        {
            string tableName = "dc_title";
            trinfo = publicDAO.selectTable(tableName);
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(tableName);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            trinfo = installDAO.createTable_title();
            return trinfo;
        }
        /// <summary>
        /// Handles dc_projectitems; its create step is ins_projectitems rather than a createTable_
        /// call.
        /// </summary>
        public transitinfo createTable_projectitems()
        {
            string tableName = "dc_projectitems";
            trinfo = publicDAO.selectTable(tableName);
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(tableName);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            trinfo = installDAO.ins_projectitems();
            return trinfo;
        }
        /// <summary>
        /// Handles dc_items, created through ins_items.
        /// </summary>
        public transitinfo createTable_items()
        {
            string tableName = "dc_items";
            trinfo = publicDAO.selectTable(tableName);
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(tableName);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            trinfo = installDAO.ins_items();
            return trinfo;
        }
        /// <summary>
        /// Handles dc_range, created through ins_range.
        /// </summary>
        public transitinfo createTable_range()
        {
            string tableName = "dc_range";
            trinfo = publicDAO.selectTable(tableName);
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(tableName);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            trinfo = installDAO.ins_range();
            return trinfo;
        }
        /// <summary>
        /// Handles dc_runtime, created through createTable_runtime.
        /// </summary>
        public transitinfo createTable_runtime()
        {
            string tableName = "dc_runtime";
            trinfo = publicDAO.selectTable(tableName);
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(tableName);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            trinfo = installDAO.createTable_runtime();
            return trinfo;
        }
        /// <summary>
        /// Handles dc_project, created through ins_project; createTable_DC runs this as its last
        /// step.
        /// </summary>
        public transitinfo createTable_project()
        {
            string tableName = "dc_project";
            trinfo = publicDAO.selectTable(tableName);
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(tableName);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            trinfo = installDAO.ins_project();
            return trinfo;
        }
        /// <summary>
        /// Handles dc_dcproject, created through ins_dcproject.
        /// </summary>
        public transitinfo createTable_dcproject()
        {
            string tableName = "dc_dcproject";
            trinfo = publicDAO.selectTable(tableName);
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(tableName);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            trinfo = installDAO.ins_dcproject();
            return trinfo;
        }
        /// <summary>
        /// Handles dc_t1; the next method does the same for dc_t2, and each uses its own dc_install
        /// call.
        /// </summary>
        public transitinfo createTable_dcT1()
        {
            string tableName = "dc_t1";
            trinfo = publicDAO.selectTable(tableName);
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(tableName);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            trinfo = installDAO.createTable_dcT1();
            return trinfo;
        }
        public transitinfo createTable_dcT2()
        {
            string tableName = "dc_t2";
            trinfo = publicDAO.selectTable(tableName);
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(tableName);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            trinfo = installDAO.createTable_dcT2();
            return trinfo;
        }
        /// <summary>
        /// Runs the full install. The rank is added before any table is touched, so if that step
        /// fails no table changes. The tables then go in this order: list, title, projectitems,
        /// items, range, runtime, t1, t2, dcproject, project. For example, if createTable_range
        /// fails, the first four tables have already been rebuilt and the failing result is
        /// returned.
        /// </summary>
        public transitinfo createTable_DC()
        {
            ls_managersDAO ls_managersDAO = new ls_managersDAO();
            // Registers the 问卷管理员 (questionnaire administrator) manager rank through
            // ls_managersDAO.
            trinfo = ls_managersDAO.ins_managerrank("问卷管理员");
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            trinfo = createTable_list();
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            trinfo = createTable_title();
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            trinfo = createTable_projectitems();
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            trinfo = createTable_items();
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            trinfo = createTable_range();
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            trinfo = createTable_runtime();
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            trinfo = createTable_dcT1();
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            trinfo = createTable_dcT2();
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            trinfo = createTable_dcproject();
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            // Last step; its result is returned as it is, whether or not strException is set.
            trinfo = createTable_project();
            return trinfo;
        }
        /// <summary>
        /// Returns the shared trinfo without calling any DAO. The value is whatever the last step
        /// on this instance left, or the initial new transitinfo if no step has run.
        /// </summary>
        public transitinfo insexample()
        {
            return trinfo;
        }
    }
}
