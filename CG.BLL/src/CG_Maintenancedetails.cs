/*
 * Passes maintenance-detail reads, inserts and deletes straight to cg_maintenancedetailsDAO and
 * returns its results unchanged, adding no checks of its own.
 */
using GARTATRO.Model;
using GARTATRO.DAL_SQL;
using CG.DAL_SQL;

namespace CG.BLL
{
    public class CG_Maintenancedetails
    {
        private datasetinfo dsinfo = new datasetinfo();
        private transitinfo trinfo = new transitinfo();
        private CG.DAL_SQL.cg_maintenancedetailsDAO maintenancedetailsDAO = new CG.DAL_SQL.cg_maintenancedetailsDAO();

        //根据ID查数据
        public datasetinfo selectMaintenancedetails(string strIouid)
        { 
            // This method looks up details by strIouid, while selectMaintenancedetails_id below
            // looks up by strId; the two keys go to different DAO queries.
            dsinfo = maintenancedetailsDAO.selectMaintenancedetails(strIouid);
            return dsinfo;
        }
        public datasetinfo selectMaintenancedetails_id(string strId)
        {
            dsinfo = maintenancedetailsDAO.selectMaintenancedetails_id(strId);
            return dsinfo;
        }

        //插入售后维保详情表
        public transitinfo insMaintenancedetails(string strConid, string strTitle, string strContents, string strAttachment, string strManagerid, string strManagername)
        {
            // No check that strConid exists is made here before the insert.
            trinfo = maintenancedetailsDAO.insMaintenancedetails(strConid, strTitle, strContents, strAttachment, strManagerid, strManagername);
            return trinfo;
        }

        public transitinfo delMaintenancedetails(string Iouid)
        {
            return maintenancedetailsDAO.delMaintenancedetails(Iouid);
        }
    }
}
