/*
 * Coordinates after-sales maintenance records with their parent purchase application. Writes go
 * through both cg_applicationDAO and cg_maintenanceDAO, and the application is updated first, so a
 * failed application update blocks any maintenance write. Reads and deletes go straight to the
 * maintenance DAO, and errors come back as strException on the returned object.
 */
using System;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;
using CG.DAL_SQL;

namespace CG.BLL
{
    public class CG_Maintenance
    {
        private datasetinfo dsinfo = new datasetinfo();
        /// <summary>
        /// This result slot is reused across calls, and updatemaintenance writes an error string
        /// straight into it, so it may still carry fields from an earlier call.
        /// </summary>
        private transitinfo trinfo = new transitinfo();
        private CG.DAL_SQL.cg_maintenanceDAO maintenanceDAO = new CG.DAL_SQL.cg_maintenanceDAO();
        private CG.DAL_SQL.cg_applicationDAO applicationDAO = new CG.DAL_SQL.cg_applicationDAO();

        //插入售后维保表
        public transitinfo insMaintenance(string appiouid, string title, string maintenancecom, DateTime maintenanceenddate, string maintenancecontacts, string maintenancetel, string state, string strManagerid, string strManagername)
        {
            // The application's maintenance state is set before the maintenance row is inserted;
            // if the insert then fails, nothing here undoes that update.
            trinfo = applicationDAO.updateapplication_maintenance(appiouid, state);
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            trinfo = maintenanceDAO.insMaintenance(appiouid, title, maintenancecom, maintenanceenddate, maintenancecontacts, maintenancetel, state, strManagerid, strManagername);

            return trinfo;
        }

        //根据项目经理以及状态查售后维保数据集
        public datasetinfo selectMaintenance(string strManatger, string state)
        {
            dsinfo = maintenanceDAO.selectMaintenance(strManatger, state);
            return dsinfo;
        }

        public datasetinfo selectMaintenance(string strManatger, string state, DateTime strDate)
        {
            dsinfo = maintenanceDAO.selectMaintenance(strManatger, state, strDate);
            return dsinfo;
        }

        //根据ID查资料
        public datasetinfo selectMaintenance(string appiouid)
        {
            dsinfo = maintenanceDAO.selectMaintenance(appiouid);
            return dsinfo;
        }

        public transitinfo updatemaintenance(string appiouid, string maintenancecom, DateTime maintenanceenddate, string maintenancecontacts, string maintenancetel, string state)
        {
            // Only the exact string 完成 triggers the application updates below; any other state
            // just updates the maintenance row.
            if (state == "完成")
            {
                dsinfo = applicationDAO.selectapplication_appiouid(appiouid);
                if (dsinfo.strException != null)
                {
                    trinfo.strException = dsinfo.strException;
                    return trinfo;
                }
                // Exactly one matching application is required; zero or several rows return 数据更新异常
                // without touching the maintenance row.
                if (dsinfo.ds.Tables[0].Rows.Count == 1)
                {
                    trinfo = applicationDAO.updateapplication_maintenance(appiouid, state);
                    if (trinfo.strException != null)
                    {
                        return trinfo;
                    }
                    // The pay value is compared as text: a stored 100 passes, while 100.0 or 99
                    // does not, and in that case only the application's maintenance state changes.
                    if (dsinfo.ds.Tables[0].Rows[0]["pay"].ToString() == "100")
                    {
                        trinfo = applicationDAO.updateapplication_iouid(appiouid, state);
                        if (trinfo.strException != null)
                        {
                            return trinfo;
                        }
                    }
                }
                else
                {
                    trinfo.strException = "数据更新异常";
                    return trinfo;
                }
                
            }
            // Reached for every state other than 完成, and for 完成 once the application updates
            // succeed.
            trinfo = maintenanceDAO.updatemaintenance(appiouid, maintenancecom, maintenanceenddate, maintenancecontacts, maintenancetel,state);
            return trinfo;
        }
        

        public transitinfo delMaintenance(string Iouid)
        {
            return maintenanceDAO.delMaintenance(Iouid);
        }
    }
}
