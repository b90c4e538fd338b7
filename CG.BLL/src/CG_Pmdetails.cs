/*
 * Forwards project-issue detail reads, inserts and deletes to cg_pmdetailsDAO and returns its
 * results unchanged, adding no checks of its own.
 */
using GARTATRO.Model;
using GARTATRO.DAL_SQL;
using CG.DAL_SQL;


namespace CG.BLL
{
    public class CG_Pmdetails
    {
        private datasetinfo dsinfo = new datasetinfo();
        private transitinfo trinfo = new transitinfo();
        private CG.DAL_SQL.cg_pmdetailsDAO pmdetailsDAO = new CG.DAL_SQL.cg_pmdetailsDAO();

        //根据ID查数据
        public datasetinfo selectPmdetails(string strIouid)
        { 
            // Queries by strIouid, while selectPmdetails_id below queries by strId instead.
            dsinfo = pmdetailsDAO.selectPmdetails(strIouid);
            return dsinfo;
        }
        public datasetinfo selectPmdetails_id(string strId)
        {
            dsinfo = pmdetailsDAO.selectPmdetails_id(strId);
            return dsinfo;
        }

        //插入项目问题详情表
        public transitinfo insPmdetails(string strConid, string strTitle, string strContents, string strAttachment, string strManagerid, string strManagername)
        {
            // Inserts an issue entry with title, contents and attachment against strConid,
            // attributed to the given manager.
            trinfo = pmdetailsDAO.insPmdetails(strConid, strTitle, strContents, strAttachment, strManagerid, strManagername);
            return trinfo;
        }

        public transitinfo delPmdetails(string Iouid)
        {
            return pmdetailsDAO.delPmdetails(Iouid);
        }
    }
}
