/*
 * Reads and updates salary settings through gz_infoDAO and fills identity numbers into an imported
 * staff table. filecheck walks the table named all and looks up each named person through
 * ls_staffDAO. It writes each lookup's outcome back into the same DataSet, then returns that
 * DataSet with counts of unmatched and ambiguous rows.
 */
using System;
using System.Data;
using GZ.DAL_SQL;

namespace GZ.BLL
{
    public class GZ_System
    {
        GZ.DAL_SQL.gz_infoDAO infoDAO = new GZ.DAL_SQL.gz_infoDAO();
        GARTATRO.DAL_SQL.ls_staffDAO staffDAO = new GARTATRO.DAL_SQL.ls_staffDAO();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();

        /// <summary>
        /// 获得系统设置
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectgzinfo()
        {
            dsinfo = infoDAO.selectgzinfo();
            return dsinfo;
        }

        /// <summary>
        /// 获得证件号
        /// </summary>
        /// <param name="ds"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo filecheck(DataSet ds)
        {            
            int n1=0,n2=0;

            for (int i = 0; i < ds.Tables["all"].Rows.Count; i++)
            {
                // Rows with a blank 姓名 are skipped, and are neither counted nor changed.
                if (ds.Tables["all"].Rows[i]["姓名"].ToString().Trim() != "")
                {
                    if (ds.Tables["all"].Rows[i]["部门"].ToString().Trim() != "")
                    {
                        // With a department given, the lookup is by name and department. Exactly
                        // one match copies its 证件号; no match writes 新员工 and adds to n1; more than
                        // one writes a duplicate marker and adds to n2.
                        dsinfo = staffDAO.select_staff_name(ds.Tables["all"].Rows[i]["姓名"].ToString().Trim(), ds.Tables["all"].Rows[i]["部门"].ToString().Trim());
                        // A lookup failure returns at once with that lookup's result, leaving the
                        // rows already processed modified in the caller's DataSet.
                        if (dsinfo.nException > 0) { return dsinfo; }
                        if (dsinfo.ds.Tables[0].Rows.Count == 1)
                        {
                            ds.Tables["all"].Rows[i]["证件号"] = dsinfo.ds.Tables[0].Rows[0]["证件号"].ToString().Trim();
                        }
                        else if (dsinfo.ds.Tables[0].Rows.Count == 0)
                        {
                            ds.Tables["all"].Rows[i]["证件号"] = "新员工";
                            n1++;
                        }
                        else if (dsinfo.ds.Tables[0].Rows.Count > 1)
                        {
                            ds.Tables["all"].Rows[i]["证件号"] = "同部门有重名员工";
                            n2++;
                        }
                    }
                    else if (ds.Tables["all"].Rows[i]["部门"].ToString().Trim() == "")
                    {
                        // Without a department, the lookup is by name alone, and a single match
                        // also fills the 部门 column from the staff record.
                        dsinfo = staffDAO.select_staff_name(ds.Tables["all"].Rows[i]["姓名"].ToString().Trim());
                        if (dsinfo.nException > 0) { return dsinfo; }
                        if (dsinfo.ds.Tables[0].Rows.Count == 1)
                        {
                            ds.Tables["all"].Rows[i]["证件号"] = dsinfo.ds.Tables[0].Rows[0]["证件号"].ToString().Trim();
                            ds.Tables["all"].Rows[i]["部门"] = dsinfo.ds.Tables[0].Rows[0]["部门"].ToString().Trim();
                        }
                        else if (dsinfo.ds.Tables[0].Rows.Count == 0)
                        {
                            ds.Tables["all"].Rows[i]["证件号"] = "新员工";
                            n1++;
                        }
                        else if (dsinfo.ds.Tables[0].Rows.Count > 1)
                        {
                            ds.Tables["all"].Rows[i]["证件号"] = "有重名员工";
                            n2++;
                        }
                    }

                }
            }
            // The caller's own DataSet is handed back in dsinfo, so changes are made in place.
            // dsrowscount carries the 新员工 count and strstaffnum carries the duplicate count as
            // text: one new row and two ambiguous rows give 1 and "2".
            dsinfo.ds.Clear();
            dsinfo.ds = ds;
            dsinfo.dsrowscount = n1;
            dsinfo.strstaffnum = n2.ToString();
            return dsinfo;
        }

        /// <summary>
        /// 工资设置
        /// </summary>
        /// <param name="nViewNum"></param>
        /// <param name="nDaterangestaff"></param>
        /// <param name="nDaterangeadmin"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo updategzinfo(int nViewNum, int nDaterangestaff, int nDaterangeadmin)
        {
            // The three settings go to the DAO as given, with no range checks here.
            trinfo = infoDAO.updategzinfo(nViewNum, nDaterangestaff, nDaterangeadmin);
            return trinfo;
        }
    } 
}
