/*
 * Business layer for the archival-data review table. Staff submit edits through
 * InsEditArchivalData, reviewers list and filter submissions by staff, department, project and
 * review state, and UpdateChecked records a decision. Most methods forward straight to
 * editarchivaldataDAO. The real logic is choosing which DAO query matches the filter values and,
 * on approval, pushing the change into the main archival table through rl_archivaldataDAO. Each
 * result is stored in the shared trinfo or dsinfo field before being returned.
 */
using System.Linq;
namespace RL.BLL
{
    public  class RLAchivalData
    {
        RL.DAL_SQL.RLEditArchivalDataDAO editarchivaldataDAO = new RL.DAL_SQL.RLEditArchivalDataDAO();
        RL.DAL_SQL.RlArchivalDataDAO rl_archivaldataDAO = new DAL_SQL.RlArchivalDataDAO();


        /// <summary>
        /// Shared result holders that every call overwrites, so they keep only the latest result;
        /// callers should use the returned object rather than read these later.
        /// </summary>
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
         
        public GARTATRO.Model.TransitInfo InsEditArchivalData(string staffnumber,string staffname,string department,string project,string projetid,string projectcontent,string projectcontentid,string picname,string strchecked)
        {
            trinfo = editarchivaldataDAO.Ins(staffnumber, staffname, department, project, projetid, projectcontent, projectcontentid, picname, strchecked);
            return trinfo;
        }
        public GARTATRO.Model.DataSetInfo SelectEditArchivalDataStaff(string staffnumber, string strChecked)
        {
            // The states "审核未通过" and "未审核" each have their own DAO query, which takes no state
            // argument. Every other value, including "审核通过", is passed through to SelectStaff as a
            // filter.
            switch (strChecked)
            {

                case "审核未通过":
                    dsinfo = editarchivaldataDAO.SelectStaffA(staffnumber);
                    break;
                case "未审核":
                    dsinfo = editarchivaldataDAO.SelectStaffB(staffnumber);
                    break;
                default:
                    dsinfo = editarchivaldataDAO.SelectStaff(staffnumber, strChecked);
                    break;
            }
            return dsinfo;
        }

        public GARTATRO.Model.DataSetInfo SelectEditArchivalDataStaff(string staffnumber, string strChecked,string strField)
        {
            
            // Unlike the two-argument overload, only "审核未通过" gets its own query here; "未审核" and
            // every other state go through the three-argument SelectStaffA along with strChecked.
            if (string.Equals(strChecked, "审核未通过"))
            {
               dsinfo = editarchivaldataDAO.SelectStaffA(staffnumber, strField);
            }
            else
            {
                dsinfo = editarchivaldataDAO.SelectStaffA(staffnumber, strChecked, strField);
            } 
            return dsinfo; 
        }
        public GARTATRO.Model.DataSetInfo SelectEditArchivalDataId(string strid)
        {
            dsinfo = editarchivaldataDAO.SelectEditArchivalDataId(strid);
            return dsinfo;
        }
        public GARTATRO.Model.TransitInfo DelEditArchivalData(string strid)
        {
            trinfo = editarchivaldataDAO.Del(strid);
            return trinfo;
        }
        public GARTATRO.Model.DataSetInfo SelectList(string strStaff, string strDepartment, string strProject, string strChecked)
        {
            // "所有" means no filter on project or department, and the two tests pick one of four
            // queries. The failed-review branch omits strChecked. Example: project "pica3a" with
            // department "所有" fails the first two tests and reaches SelectListAP.
            if (string.Equals(strChecked, "审核未通过"))
            {
                if (!string.Equals(strProject, "所有") && !string.Equals(strDepartment, "所有"))
                {
                    dsinfo = editarchivaldataDAO.SelectListA(strStaff, strDepartment, strProject);
                }
                else if (string.Equals(strProject, "所有") && string.Equals(strDepartment, "所有"))
                {
                    dsinfo = editarchivaldataDAO.SelectListA(strStaff);
                }
                else if (!string.Equals(strProject, "所有"))
                {
                    dsinfo = editarchivaldataDAO.SelectListAP(strStaff, strProject);
                }
                else
                {
                    dsinfo = editarchivaldataDAO.SelectListAD(strStaff, strDepartment);
                }
            }
            else
            {
                if (!string.Equals(strProject, "所有") && !string.Equals(strDepartment, "所有"))
                {
                    dsinfo = editarchivaldataDAO.SelectListCA(strStaff, strDepartment, strProject, strChecked);
                }
                else if (string.Equals(strProject, "所有") && string.Equals(strDepartment, "所有"))
                {
                    dsinfo = editarchivaldataDAO.SelectListCA(strStaff, strChecked);
                }
                else if (!string.Equals(strProject, "所有"))
                {
                    dsinfo = editarchivaldataDAO.SelectListCAP(strStaff, strProject, strChecked);
                }
                else
                {
                    dsinfo = editarchivaldataDAO.SelectListCAD(strStaff, strDepartment, strChecked);
                }
            }
            return dsinfo;
        }

        public GARTATRO.Model.TransitInfo UpdateChecked(string strId,string strManager,string strChecked,string strStaffnumber,string strProjetid,string strProjectcontentid)
        {

            // Project ids whose review update also passes the project-content id. Contains does an
            // exact, case-sensitive match, so "PIC" falls through to the shorter Up call.
            string[] sarray = { "pic", "pica3a", "pica3b", "pica20", "pica25", "pica35", "pica47","pica52","pica54" };

            if (sarray.Contains(strProjetid))
            {
                trinfo = editarchivaldataDAO.Up(strId, strManager, strChecked, strProjectcontentid);
            }
            else
            {
                trinfo = editarchivaldataDAO.Up(strId, strManager, strChecked);
            }
            // A failed review update returns at once, so the archival table is never touched when
            // the decision itself was not saved.
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            // Only an approval copies the submitted data into the main archival record; any other
            // decision changes just the review row.
            if (strChecked =="审核通过")
            {
                trinfo = rl_archivaldataDAO.UpdateStaff(strStaffnumber, strProjetid, strProjectcontentid);
            }
            return trinfo;
        }

    }
}
