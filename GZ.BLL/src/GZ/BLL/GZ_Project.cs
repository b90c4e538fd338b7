/*
 * Manages salary projects, each of which is a record plus its own wage table named gz_wage
 * followed by a number. AddProject and DelProject chain several gz_projectDAO calls, stop at the
 * first result with nException greater than zero, and report overall success by setting rowsnum to
 * 1. EditProject and the select methods are thin passes to the DAO. Results travel through the
 * shared trinfo and dsinfo fields, which each call overwrites.
 */
using GZ.DAL_SQL;

namespace GZ.BLL
{
    public class GZ_Project
    {
        GZ.DAL_SQL.gz_projectDAO projectDAO = new GZ.DAL_SQL.gz_projectDAO();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();

        /// <summary>
        /// 增加工资项目
        /// </summary>
        /// <param name="strProject"></param>
        /// <param name="strView0"></param>
        /// <param name="strManagers"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo AddProject(string strProject,string strView0, string strManagers)
        {
            //确保项目名唯一
            trinfo = projectDAO.selectProjectRows(strProject);
            if (trinfo.nException > 0) { return trinfo; }
            else
            {
                // A name already in use returns the lookup result itself, so callers see rowscount
                // above zero and no project is added.
                if (trinfo.rowscount > 0) { return trinfo; }
            }

            trinfo = null;
            trinfo = new GARTATRO.Model.transitinfo();
            trinfo = projectDAO.selectProjectMaxId();
            if (trinfo.nException > 0) { return trinfo; }


            //增加projectrow
            int nprow = trinfo.rowscount+1;
            
            trinfo = null;
            // The new number is the current maximum plus one: a maximum of 3 gives 4 and the table
            // gz_wage4. The same number is passed to AddProjectA as the project's row.
            string strTablename = "gz_wage" + nprow.ToString();
            trinfo = new GARTATRO.Model.transitinfo();
            // The project record is written before its wage table exists, so a failure in the
            // table steps below returns with the record already in place.
            trinfo = projectDAO.AddProjectA(nprow, strProject,strTablename, strView0,strManagers);
            if (trinfo.nException > 0) { return trinfo; }
            int nrow = trinfo.rowsnum ;


            trinfo = null;
            trinfo = new GARTATRO.Model.transitinfo();
            trinfo = projectDAO.selectTableRows(strTablename);
            if (trinfo.nException > 0) { return trinfo; }
            // A leftover table with the same name is dropped first, so AddTable starts from an
            // empty table.
            if (trinfo.rowscount > 0)
            {
                trinfo.rowscount = 0;
                trinfo = null;
                trinfo = new GARTATRO.Model.transitinfo();
                trinfo = projectDAO.delTable(strTablename);
                if (trinfo.nException > 0) { return trinfo; }
            }


            trinfo = null;
            trinfo = new GARTATRO.Model.transitinfo();
            trinfo = projectDAO.AddTable(strTablename);
            if (trinfo.nException > 0) { return trinfo; }
            int nrow1 = trinfo.rowsnum;
            // rowsnum becomes 1 only when both the record insert and the table create reported
            // affected rows; otherwise AddTable's own rowsnum is returned.
            if (nrow > 0 && nrow1 > 0) { trinfo.rowsnum = 1; }
            
            return trinfo;
        }

        /// <summary>
        /// 删除工资项目
        /// </summary>
        /// <param name="strProject"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo DelProject(string strProject)
        {
            dsinfo = projectDAO.selectProjectAll(strProject);
            if (dsinfo.nException > 0)
            {
                // The error code is copied into whatever transitinfo the trinfo field holds at
                // this point.
                trinfo.nException = dsinfo.nException;
                return trinfo;
            }
            // An item that does not exist (e.g. already deleted) returns rowsnum 0.
            if (dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                trinfo = new GARTATRO.Model.transitinfo();
                return trinfo;
            }

            // The wage table name is read from the tablename column of the first matching project
            // row, and the table is dropped before the record is.
            trinfo = projectDAO.selectTableRows(dsinfo.ds.Tables[0].Rows[0]["tablename"].ToString());
            if (trinfo.nException > 0) { return trinfo; }
            if (trinfo.rowscount > 0)
            {
                trinfo = null;
                trinfo = new GARTATRO.Model.transitinfo();
                trinfo = projectDAO.delTable(dsinfo.ds.Tables[0].Rows[0]["tablename"].ToString());
                if (trinfo.nException > 0) { return trinfo; }
            }
            trinfo = null;
            trinfo = new GARTATRO.Model.transitinfo();
            trinfo = projectDAO.delProject(strProject);
            if (trinfo.nException > 0) { return trinfo; }

            trinfo = null;
            trinfo = new GARTATRO.Model.transitinfo();
            trinfo = projectDAO.selectProjectRows(strProject);
            if (trinfo.nException > 0) { return trinfo; }

            // Both deletions are re-checked: rowsnum 0 means the record or the table is still
            // there, and rowsnum 1 at the end means both are gone.
            if (trinfo.rowscount > 0)
            {
                trinfo.rowsnum = 0; 
                return trinfo;
            }

            trinfo = null;
            trinfo = new GARTATRO.Model.transitinfo();
            trinfo = projectDAO.selectTableRows(dsinfo.ds.Tables[0].Rows[0]["tablename"].ToString());
            if (trinfo.nException > 0) { return trinfo; }
            if (trinfo.rowscount > 0)
            {
                trinfo.rowsnum = 0; 
                return trinfo;
            }

            trinfo.rowsnum = 1; 
            return trinfo;
        }


        /// <summary>
        /// 修改工资项目
        /// </summary>
        /// <param name="oldProject"></param>
        /// <param name="newProject"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo EditProject(string oldProject, string newProject, string strView0, string strManagers)
        {

            trinfo = projectDAO.EditProject(oldProject, newProject, strView0, strManagers);
            if (trinfo.nException > 0) { return trinfo; }
            else
            {
                trinfo = null;
                trinfo = new GARTATRO.Model.transitinfo();
                // After a successful edit the new name is looked up, so a positive rowscount
                // confirms the rename took effect; an edit failure is returned without this
                // lookup.
                trinfo = projectDAO.selectProjectRows(newProject);
                return trinfo;
            }
        }


        /// <summary>
        /// 工资项目查询
        /// </summary>
        /// <returns>工资项目集</returns>
        public GARTATRO.Model.datasetinfo selecttree()
        {
            dsinfo = projectDAO.selectProject();
            return dsinfo;
        }

        /// <summary>
        /// 工资项目管理者查询
        /// </summary>
        /// <returns>工资项目管理者集</returns>
        public GARTATRO.Model.datasetinfo selectManagers()
        {
            dsinfo = projectDAO.selectManagers();
            return dsinfo;
        }

        /// <summary>
        /// 工资项目信息查询
        /// </summary>
        /// <param name="strProject"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectProjectAll(string strProject)
        {
            dsinfo = projectDAO.selectProjectAll(strProject);
            return dsinfo;
        }
    }
}
