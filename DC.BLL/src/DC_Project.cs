/*
 * Business logic for the questions of a questionnaire. Reads go straight to dcdcprojectDAO,
 * insProject creates a question with a generated column name, and delProject removes a question
 * along with its answers, options and links. Multi-step operations stop at the first result whose
 * strException is set.
 */
using System;
using System.Data;
using GARTATRO.Model;
using DC.DAL_SQL;
namespace DC.BLL
{
    public class DC_Project
    {
        private DC.DAL_SQL.dcItemsDAO itemsDAO = new DAL_SQL.dcItemsDAO();
        private DC.DAL_SQL.dcprojectitemsDAO dcprojectitemsDAO = new DAL_SQL.dcprojectitemsDAO();

        private transitinfo trinfo = new transitinfo();
        private datasetinfo dsinfo = new datasetinfo();

        private dc_projectDAO projectDAO = new dc_projectDAO();
        private dc_listDAO listDAO = new dc_listDAO();
        private dcdcprojectDAO dcdcprojectDAO = new dcdcprojectDAO();
        
        public datasetinfo selectProject(string strDcid)
        {
            dsinfo = dcdcprojectDAO.selectProject(strDcid);
            return dsinfo;
        }
        public datasetinfo selectProjectContent(string projectid)
        {
            dsinfo = dcdcprojectDAO.selectProjectContent(projectid);
            return dsinfo;
        }
        public datasetinfo selectProjectChoice(string strDcid)
        {
            dsinfo = dcdcprojectDAO.selectProjectChoice(strDcid);
            return dsinfo;
        }
        /// <summary>
        /// Adds the question text through AddProjectname, then registers it on the questionnaire
        /// under a column name made of A, a yyyyMMddhhmmss timestamp and a random suffix. Returns
        /// the name from AddProjectname, or an empty string when dcdcprojectDAO.insProject returns
        /// any non-blank text, which is treated as an error.
        /// </summary>
        public string insProject(string strDcid, string strProject, string strNecessary, string strRepeat, string strColumntype,string strRemarks,int nColumnorder)
        {
            string projectname = projectDAO.AddProjectname(strProject);
            // Next(9999) gives 0 to 9998. A one-digit value such as 7 is padded to 07, while 42 or
            // 1234 stay as they are, so the suffix has two to four digits.
            string runsort = new Random().Next(9999).ToString();
            if (runsort.Length == 1)
            {
                runsort = "0" + runsort;
            }
            string strColumnname = "A" + DateTime.Now.ToString("yyyyMMddhhmmss") + runsort;
            if (!string.IsNullOrWhiteSpace(dcdcprojectDAO.insProject(strDcid, projectname,strColumnname, nColumnorder,strNecessary,strRepeat,strColumntype,strRemarks)))
            {
                return "";
            }
            else
            {
                return projectname;
            }
        }
        /// <summary>
        /// Deletes in this order: answers through delProject0, then each option listed for the
        /// question by itemid, then the question-option links, the question text and finally its
        /// questionnaire entry. If the option lookup fails, its strException is copied into trinfo
        /// before returning.
        /// </summary>
        public transitinfo delProject(string dcid, string projectid)
        {
            trinfo = listDAO.delProject0(dcid, projectid);
            if (trinfo.strException != null) { return trinfo; }
            dsinfo = dcprojectitemsDAO.selectProject(projectid);
            if (dsinfo.strException != null) { trinfo.strException = dsinfo.strException; return trinfo; }
            System.Data.DataTable dt=dsinfo.ds.Tables[0];
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                trinfo = itemsDAO.delItem(dt.Rows[i]["itemid"].ToString());
                if (trinfo.strException != null) { return trinfo; }
            }
            trinfo = dcprojectitemsDAO.delproject(projectid);
            if (trinfo.strException != null) { return trinfo; }
            trinfo = projectDAO.delProject(projectid);
            if (trinfo.strException != null) { return trinfo; }
            trinfo = dcdcprojectDAO.delProject(projectid);
            if (trinfo.strException != null) { return trinfo; }
            trinfo = dcdcprojectDAO.delProject(projectid);
            return trinfo;
        }
        public transitinfo updateItem(string id,string itemid)
        {
            return dcprojectitemsDAO.updateItem(id, itemid);
        }
        /// <summary>
        /// Updates the question settings first and its name second; if the settings update fails,
        /// the name is left unchanged.
        /// </summary>
        public transitinfo updateField(string projectid, string strNecessary, string strRepeat, string strColumntype, string strRemarks,string projectname)
        {
            trinfo = dcdcprojectDAO.updateField(projectid,strNecessary,strRepeat,strColumntype,strRemarks);
            if (trinfo.strException != null) { return trinfo; }
            trinfo = projectDAO.updateField(projectid,projectname);
            return trinfo;
        }
        public transitinfo updateField(int nOrderid, string strId)
        {
            trinfo = dcdcprojectDAO.updateField(nOrderid,strId);
            return trinfo;
        }
 

    }
}
