/*
 * Business layer for the module's settings and lookup lists: the sb_system settings row,
 * categories, loss causes, units and checker grades. Setters for the settings row count its rows
 * first, then update when any exist or insert when none do, acting as an upsert. Insert and update
 * methods for the lists run a duplicate lookup before writing and skip the write when it finds a
 * match, while deletes and reads pass straight to the DAOs. Results travel back in transitinfo or
 * datasetinfo objects, where nException above zero means failure.
 */
using System;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using SB.DAL_SQL;

namespace SB.BLL
{
    public class SB_System
    {
        private ls_publicclass publicclassDAO = new ls_publicclass();
        /// <summary>
        /// Shared result slots reassigned by most methods; ins_checkergrade writes flags onto the
        /// object trinfo already holds instead of a new one.
        /// </summary>
        private transitinfo trinfo = new transitinfo();
        private datasetinfo dsinfo = new datasetinfo();
        private sb_systemDAO sb_systemDAO = new sb_systemDAO();
        private sb_categoriesDAO sb_categoriesDAO = new sb_categoriesDAO();
        private sb_losscauseDAO sb_losscauseDAO = new sb_losscauseDAO();
        private sb_unitDAO sb_unitDAO = new sb_unitDAO();
        private sb_stateDAO sb_stateDAO = new sb_stateDAO();
        private sb_checkergradeDAO sb_checkergradeDAO = new sb_checkergradeDAO();

        public datasetinfo select_sb_System()
        {
            dsinfo = sb_systemDAO.select_sb_System();
            return dsinfo;
        }
        /// <summary>
        /// Upsert of the pre-date setting. rowscount on sb_system is read first: with, for example,
        /// 1 row the update runs, and with 0 rows the insert creates the row.
        /// </summary>
        public transitinfo setPredate(int nPredate)
        {
            trinfo = publicclassDAO.rowscount("sb_system");
            if (trinfo.nException > 0)
            {
                return trinfo;
            }
            int isCount = trinfo.rowscount;
            trinfo = null;
            trinfo = new transitinfo();
            if (isCount > 0)
            {
                trinfo = sb_systemDAO.updatePredate(nPredate);
                if (trinfo.nException > 0)
                {
                    return trinfo;
                }
            }
            else
            {
                trinfo = sb_systemDAO.insPredate(nPredate);
                if (trinfo.nException > 0)
                {
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// Same count-then-update-or-insert as setPredate, for the lend days value; the write's
        /// result is returned unchecked.
        /// </summary>
        public transitinfo setLenddays(int nLendDays)
        {
            trinfo = publicclassDAO.rowscount("sb_system");
            if (trinfo.nException > 0)
            {
                return trinfo;
            }
            int isCount = trinfo.rowscount;
            trinfo = null;
            trinfo = new transitinfo();
            if (isCount > 0)
            {
                trinfo = sb_systemDAO.updateLendDays(nLendDays);
            }
            else
            {
                trinfo = sb_systemDAO.insLendDays(nLendDays);
            }
            return trinfo;
        }
        /// <summary>
        /// Same upsert pattern, for the return date setting.
        /// </summary>
        public transitinfo setRetrundate(DateTime dtRetrundate)
        {
            trinfo = publicclassDAO.rowscount("sb_system");
            if (trinfo.nException > 0)
            {
                return trinfo;
            }
            int isCount = trinfo.rowscount;
            trinfo = null;
            trinfo = new transitinfo();
            if (isCount > 0)
            {
                trinfo = sb_systemDAO.updateRetrundate(dtRetrundate);
            }
            else
            {
                trinfo = sb_systemDAO.insRetrundate(dtRetrundate);
            }
            return trinfo;
        }
        /// <summary>
        /// A lookup on both the category and the number runs first. When it reports rows, strFail
        /// is set to "repeat" and nothing is inserted, so callers tell a duplicate from a database
        /// error by strFail versus nException.
        /// </summary>
        public transitinfo insCategories(string strCategories, string strNumber)
        {
            trinfo = sb_categoriesDAO.selectconn(strCategories, strNumber);
            if (trinfo.nException > 0)
            {
                return trinfo;
            }
            if (trinfo.rowscount > 0)
            {
                trinfo.strFail = "repeat";
                return trinfo;
            }
            trinfo = sb_categoriesDAO.insCategories(strCategories, strNumber);
            return trinfo;
        }
        public transitinfo delCategories(int nId)
        {
            trinfo = sb_categoriesDAO.delCategories(nId);
            return trinfo;
        }
        public transitinfo updateCategories(int nId, string strCategories, string strNumber)
        {
            // The lookup here also receives nId; a reported match again yields strFail "repeat"
            // with no update.
            trinfo = sb_categoriesDAO.selectconn(strCategories, strNumber, nId);
            if (trinfo.nException > 0)
            {
                return trinfo;
            }
            if (trinfo.rowscount > 0)
            {
                trinfo.strFail = "repeat";
                return trinfo;
            }
            trinfo = sb_categoriesDAO.updateCategories(nId, strCategories, strNumber);
            return trinfo;
        }
        public datasetinfo selectCategories()
        {
            dsinfo = sb_categoriesDAO.selectCategories();
            return dsinfo;
        }
        public datasetinfo selectCategories(string strCategories)
        {
            dsinfo = sb_categoriesDAO.selectCategories(strCategories);
            return dsinfo;
        }
        
        public transitinfo insLosscause(string strLosscause)
        {
            trinfo = sb_losscauseDAO.selectconn(strLosscause);
            // Error and duplicate share one early return and no strFail is set. The caller reads
            // nException for an error and rowscount above zero for an existing cause.
            if (trinfo.nException > 0 || trinfo.rowscount > 0)
            {
                return trinfo;
            }
            trinfo = sb_losscauseDAO.insLosscause(strLosscause);
            return trinfo;
        }
        public transitinfo delLosscause(string strLosscause)
        {
            trinfo = sb_losscauseDAO.delLosscause(strLosscause);
            return trinfo;
        }
        public transitinfo updateLosscause(string oldstrLosscause,string newstrLosscause)
        {
            // Only the new name goes through the duplicate lookup; the old name is passed only to
            // the update.
            trinfo = sb_losscauseDAO.selectconn(newstrLosscause);
            if (trinfo.nException > 0 || trinfo.rowscount > 0)
            {
                return trinfo;
            }
            trinfo = sb_losscauseDAO.updateLosscause(oldstrLosscause,newstrLosscause);
            return trinfo;
        }
        public datasetinfo selectLosscause()
        {
            dsinfo = sb_losscauseDAO.selectLosscause();
            return dsinfo;
        }
        
        /// <summary>
        /// Same duplicate-then-insert pattern as insLosscause, for units.
        /// </summary>
        public transitinfo insUnit(string strUnit)
        {
            trinfo = sb_unitDAO.selectconn(strUnit);
            if (trinfo.nException > 0 || trinfo.rowscount > 0)
            {
                return trinfo;
            }
            trinfo = sb_unitDAO.insUnit(strUnit);
            return trinfo;
        }
        public transitinfo delUnit(string strUnit)
        {
            trinfo = sb_unitDAO.delUnit(strUnit);
            return trinfo;
        }
        public transitinfo updateUnit(string oldstrUnit, string newstrUnit)
        {
            // As with loss causes, only the new unit name is looked up before the update.
            trinfo = sb_unitDAO.selectconn(newstrUnit);
            if (trinfo.nException > 0 || trinfo.rowscount > 0)
            {
                return trinfo;
            }
            trinfo = sb_unitDAO.updateUnit(oldstrUnit, newstrUnit);
            return trinfo;
        }
        public datasetinfo selectUnit()
        {
            dsinfo = sb_unitDAO.selectUnit();
            return dsinfo;
        }

        /// <summary>
        /// The staff lookup returns a dataset, so its outcome is mapped onto the transitinfo
        /// convention. A lookup error sets nException to 1, an existing staff number sets rowscount
        /// to 1, and in both cases no insert is made.
        /// </summary>
        public transitinfo ins_checkergrade(string strStaffnumber, string strStaffname, string strCheckergrade)
        {
            dsinfo = sb_checkergradeDAO.select_checkergrade(strStaffnumber);
            if (dsinfo.nException > 0)
            {
                trinfo.nException = 1;
                return trinfo;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                trinfo.rowscount = 1;
                return trinfo;
            }
            trinfo = sb_checkergradeDAO.ins_checkergrade(strStaffnumber, strStaffname, strCheckergrade);
            return trinfo;
        }
        /// <summary>
        /// Update and delete go straight to the DAO with no existence or duplicate check.
        /// </summary>
        public transitinfo update_checkergrade(string strStaffnumber, string strCheckergrade)
        {
            trinfo = sb_checkergradeDAO.update_checkergrade(strStaffnumber, strCheckergrade);
            return trinfo;
        }
        public transitinfo del_checkergrade(string strStaffnumber)
        {
            trinfo = sb_checkergradeDAO.del_checkergrade(strStaffnumber);
            return trinfo;
        }
        public datasetinfo select_checkergrade()
        {
            dsinfo = sb_checkergradeDAO.select_checkergrade();
            return dsinfo;
        }
        public datasetinfo select_checkergrade(string strStaffnumber)
        {
            dsinfo = sb_checkergradeDAO.select_checkergrade(strStaffnumber);
            return dsinfo;
        }

        /// <summary>
        /// Unlike the other settings setters, this skips the row count and calls the DAO directly.
        /// </summary>
        public transitinfo setDevicecharnumber(int nDevicecharnumber)
        {
            trinfo = sb_systemDAO.setDevicecharnumber(nDevicecharnumber);
            return trinfo;
        }
    }
}
