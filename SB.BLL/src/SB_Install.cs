/*
 * Builds the module's database tables during installation. createTable_SB is the entry point: it
 * checks that the installed component list includes "sb", inserts rank data, then calls the
 * per-table methods in a fixed order and stops at the first result whose nException is above zero.
 * Each per-table method looks its table up by name through the generic install DAO, drops it when
 * the lookup reports rows, and then runs the module DAO's create call, so every run rebuilds the
 * tables. All methods write into one shared trinfo field and return the object it holds last.
 */
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using System;
using System.Linq;
using SB.DAL_SQL;

namespace SB.BLL
{
    public class SB_Install
    {
        /// <summary>
        /// Generic install DAO, used here only with a table name string for the lookup and the
        /// drop.
        /// </summary>
        private ls_install LS_installDAO = new ls_install();
        /// <summary>
        /// Module DAO with one create method per table, plus the rank and system-row inserts.
        /// </summary>
        private SB.DAL_SQL.sb_install installDAO = new SB.DAL_SQL.sb_install();
        /// <summary>
        /// Shared result slot; every public method reassigns it, so after any call it holds that
        /// call's last DAO result.
        /// </summary>
        private transitinfo trinfo = new transitinfo();
        
        /// <summary>
        /// Drop-and-recreate for sb_categories. The name string must match the table the create
        /// call builds, because only the name drives the lookup and the drop; if they diverged, the
        /// create would run against a table that was never dropped. Throughout this class,
        /// nException above zero means failure, and zero or below counts as success.
        /// </summary>
        public transitinfo createTable_categories()
        {
            trinfo=new transitinfo();
            string name = "sb_categories";
            trinfo.nException = -1;
            trinfo = LS_installDAO.selectTable(name);
            // A failed lookup returns before anything is dropped or created.
            if (trinfo.nException > 0)
            {
                return trinfo;
            }
            // A row count above zero is taken to mean the table is present; with zero rows the
            // drop is skipped and the create runs directly.
            if (trinfo.rowsnum > 0)
            {
                trinfo = null;
                // If the drop fails, the create is not attempted and the caller gets the drop's
                // result.
                trinfo = LS_installDAO.delTable(name);
                if (trinfo.nException > 0)
                {
                    return trinfo;
                }
            }
            trinfo = null;
            // The create result is returned as is; its nException decides whether createTable_SB
            // continues.
            trinfo = installDAO.createTable_categories();
            return trinfo;
        }
        /// <summary>
        /// Same sequence as createTable_categories, keyed on sb_losscause.
        /// </summary>
        public transitinfo createTable_losscause()
        {
            trinfo = new transitinfo();
            string name = "sb_losscause";
            trinfo.nException = -1;
            trinfo = LS_installDAO.selectTable(name);
            if (trinfo.nException > 0)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = null;
                trinfo = LS_installDAO.delTable(name);
                if (trinfo.nException > 0)
                {
                    return trinfo;
                }
            }
            trinfo = null;
            trinfo = installDAO.createTable_losscause();
            return trinfo;
        }
        /// <summary>
        /// Same sequence, keyed on sb_unit.
        /// </summary>
        public transitinfo createTable_unit()
        {
            trinfo = new transitinfo();
            string name = "sb_unit";
            trinfo.nException = -1;
            trinfo = LS_installDAO.selectTable(name);
            if (trinfo.nException > 0)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = null;
                trinfo = LS_installDAO.delTable(name);
                if (trinfo.nException > 0)
                {
                    return trinfo;
                }
            }
            trinfo = null;
            trinfo = installDAO.createTable_unit();
            return trinfo;
        }
        /// <summary>
        /// Like the other table methods, but a successful create of sb_system is followed by
        /// ins_sbsystem. A failed create returns before the insert, and otherwise the insert's
        /// result becomes the return value.
        /// </summary>
        public transitinfo createTable_system()
        {
            trinfo = new transitinfo();
            string name = "sb_system";
            trinfo.nException = -1;
            trinfo = LS_installDAO.selectTable(name);
            if (trinfo.nException > 0)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = null;
                trinfo = LS_installDAO.delTable(name);
                if (trinfo.nException > 0)
                {
                    return trinfo;
                }
            }
            trinfo = null;
            trinfo = installDAO.createTable_system();
            if (trinfo.nException > 0)
            {
                return trinfo;
            }
            trinfo = null;
            trinfo = installDAO.ins_sbsystem();
            return trinfo;
        }
        /// <summary>
        /// Same sequence, keyed on sb_checkergrade.
        /// </summary>
        public transitinfo createTable_checkergrade()
        {
            trinfo = new transitinfo();
            string name = "sb_checkergrade";
            trinfo.nException = -1;
            trinfo = LS_installDAO.selectTable(name);
            if (trinfo.nException > 0)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = null;
                trinfo = LS_installDAO.delTable(name);
                if (trinfo.nException > 0)
                {
                    return trinfo;
                }
            }
            trinfo = null;
            trinfo = installDAO.createTable_checkergrade();
            return trinfo;
        }
        /// <summary>
        /// Same sequence, keyed on sb_lend.
        /// </summary>
        public transitinfo createTable_lend()
        {
            trinfo = new transitinfo();
            string name = "sb_lend";
            trinfo.nException = -1;
            trinfo = LS_installDAO.selectTable(name);
            if (trinfo.nException > 0)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = null;
                trinfo = LS_installDAO.delTable(name);
                if (trinfo.nException > 0)
                {
                    return trinfo;
                }
            }
            trinfo = null;
            trinfo = installDAO.createTable_lend();
            return trinfo;
        }
        /// <summary>
        /// Same sequence, keyed on sb_get.
        /// </summary>
        public transitinfo createTable_get()
        {
            trinfo = new transitinfo();
            string name = "sb_get";
            trinfo.nException = -1;
            trinfo = LS_installDAO.selectTable(name);
            if (trinfo.nException > 0)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = null;
                trinfo = LS_installDAO.delTable(name);
                if (trinfo.nException > 0)
                {
                    return trinfo;
                }
            }
            trinfo = null;
            trinfo = installDAO.createTable_get();
            return trinfo;
        }
        /// <summary>
        /// Same sequence, keyed on sb_loss.
        /// </summary>
        public transitinfo createTable_loss()
        {
            trinfo = new transitinfo();
            string name = "sb_loss";
            trinfo.nException = -1;
            trinfo = LS_installDAO.selectTable(name);
            if (trinfo.nException > 0)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = null;
                trinfo = LS_installDAO.delTable(name);
                if (trinfo.nException > 0)
                {
                    return trinfo;
                }
            }
            trinfo = null;
            trinfo = installDAO.createTable_loss();
            return trinfo;
        }
        /// <summary>
        /// Same sequence, keyed on sb_return.
        /// </summary>
        public transitinfo createTable_return()
        {
            trinfo = new transitinfo();
            string name = "sb_return";
            trinfo.nException = -1;
            trinfo = LS_installDAO.selectTable(name);
            if (trinfo.nException > 0)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = null;
                trinfo = LS_installDAO.delTable(name);
                if (trinfo.nException > 0)
                {
                    return trinfo;
                }
            }
            trinfo = null;
            trinfo = installDAO.createTable_return();
            return trinfo;
        }
        /// <summary>
        /// Same sequence, keyed on sb_storage.
        /// </summary>
        public transitinfo createTable_storage()
        {
            trinfo = new transitinfo();
            string name = "sb_storage";
            trinfo.nException = -1;
            trinfo = LS_installDAO.selectTable(name);
            if (trinfo.nException > 0)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = null;
                trinfo = LS_installDAO.delTable(name);
                if (trinfo.nException > 0)
                {
                    return trinfo;
                }
            }
            trinfo = null;
            trinfo = installDAO.createTable_storage();
            return trinfo;
        }
        /// <summary>
        /// Same sequence, keyed on sb_testing.
        /// </summary>
        public transitinfo createTable_testing()
        {
            trinfo = new transitinfo();
            string name = "sb_testing";
            trinfo.nException = -1;
            trinfo = LS_installDAO.selectTable(name);
            if (trinfo.nException > 0)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = null;
                trinfo = LS_installDAO.delTable(name);
                if (trinfo.nException > 0)
                {
                    return trinfo;
                }
            }
            trinfo = null;
            trinfo = installDAO.createTable_testing();
            return trinfo;
        }
        /// <summary>
        /// Same sequence, keyed on sb_warehousing.
        /// </summary>
        public transitinfo createTable_warehousing()
        {
            trinfo = new transitinfo();
            string name = "sb_warehousing";
            trinfo.nException = -1;
            trinfo = LS_installDAO.selectTable(name);
            if (trinfo.nException > 0)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = null;
                trinfo = LS_installDAO.delTable(name);
                if (trinfo.nException > 0)
                {
                    return trinfo;
                }
            }
            trinfo = null;
            trinfo = installDAO.createTable_warehousing();
            return trinfo;
        }
        /// <summary>
        /// Install entry point. It runs ins_sbrank first, then the twelve table methods in this
        /// order: categories, losscause, unit, system, checkergrade, lend, get, loss, return,
        /// storage, testing, warehousing. Each step's nException is checked before the next starts.
        /// For example, a failure in createTable_unit leaves categories and losscause rebuilt,
        /// leaves the later tables untouched, and returns the unit result.
        /// </summary>
        public transitinfo createTable_SB()
        {
            GARTATRO.BLL.LS_OA01 LSbllOA01 = new GARTATRO.BLL.LS_OA01();
            string[] components = LSbllOA01.componentsBL();
            // Component gate: when "sb" is absent, nothing is created and the current trinfo field
            // comes back with strFail set to a fixed message. nException is left as the field
            // already held it, so strFail is what marks the skip.
            if (!components.Contains("sb"))
            {
                trinfo.strFail = "不用安装";
                return trinfo;
            }
            // The rank insert runs before any table is rebuilt and has no drop step in front of
            // it.
            trinfo = installDAO.ins_sbrank();
            if (trinfo.nException > 0)
            {
                return trinfo;
            }

            trinfo = null;
            trinfo = createTable_categories();
            if (trinfo.nException > 0)
            {
                return trinfo;
            }
            trinfo = null;
            trinfo = createTable_losscause();
            if (trinfo.nException > 0)
            {
                return trinfo;
            }
            trinfo = null;
            trinfo = createTable_unit();
            if (trinfo.nException > 0)
            {
                return trinfo;
            }
            trinfo = null;
            trinfo = createTable_system();
            if (trinfo.nException > 0)
            {
                return trinfo;
            }
            trinfo = null;
            trinfo = createTable_checkergrade();
            if (trinfo.nException > 0)
            {
                return trinfo;
            }
            trinfo = null;
            trinfo = createTable_lend();
            if (trinfo.nException > 0)
            {
                return trinfo;
            }
            trinfo = null;
            trinfo = createTable_get();
            if (trinfo.nException > 0)
            {
                return trinfo;
            }
            trinfo = null;
            trinfo = createTable_loss();
            if (trinfo.nException > 0)
            {
                return trinfo;
            }
            trinfo = null;
            trinfo = createTable_return();
            if (trinfo.nException > 0)
            {
                return trinfo;
            }
            trinfo = null;
            trinfo = createTable_storage();
            if (trinfo.nException > 0)
            {
                return trinfo;
            }
            trinfo = null;
            trinfo = createTable_testing();
            if (trinfo.nException > 0)
            {
                return trinfo;
            }
            trinfo = null;
            // The last step's result is returned without a check, so its nException reaches the
            // caller directly.
            trinfo = createTable_warehousing();
            return trinfo;
        }
    }
}
