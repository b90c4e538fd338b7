/*
 * Wraps the categories DAO. Inserts and updates first run selectconn and stop with its error if
 * strException is set; only then do they write. upCategories replaces category id codes in one
 * column of a caller's table with the category names. Results travel in transitinfo or datasetinfo
 * objects, and a non-null strException is returned unchanged as the failure.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace CG.BLL
{
    public class CG_Categories
    {
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        CG.DAL_SQL.cg_categoriesDAO categoriesDAO = new CG.DAL_SQL.cg_categoriesDAO();

        public GARTATRO.Model.transitinfo insCategories(string strCategories, string strNumber)
        {
            trinfo = categoriesDAO.selectconn(strCategories, strNumber);
            if (trinfo.strException != null)
                return trinfo;
            trinfo = categoriesDAO.insCategories(strCategories, strNumber);
            return trinfo;
        }

        public GARTATRO.Model.transitinfo delCategories(Int32 nId)
        {
            trinfo = categoriesDAO.delCategories(nId);
            return trinfo;
        }

        public GARTATRO.Model.transitinfo updateCategories(Int32 nId, string strCategories, string strNumber)
        {
            // Unlike insCategories, this check also receives nId through the three-argument
            // selectconn overload.
            trinfo = categoriesDAO.selectconn(strCategories, strNumber, nId);
            if (trinfo.strException != null)
                return trinfo;
            trinfo = categoriesDAO.updateCategories(nId, strCategories, strNumber);
            return trinfo;
        }

        public GARTATRO.Model.datasetinfo selectCategories()
        {
            dsinfo = categoriesDAO.selectCategories();           
            return dsinfo;
        }

        /// <summary>
        /// 更新文件类型
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo upCategories(GARTATRO.Model.datasetinfo dsinfo,string lieming)
        {
            // The caller's DataSet is kept in dss because the dsinfo parameter is overwritten by
            // the category lookup on the next line. dss is the table that is rewritten and
            // returned.
            System.Data.DataSet dss = dsinfo.ds;
            dsinfo = categoriesDAO.selectCategories();
            if (dsinfo.strException != null)
                return dsinfo;
            // With no categories, no cells are converted, and the caller's rows come back
            // unchanged.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // The two arrays are parallel: index i holds the name (strlist) and the id
                // (strlist2) of the same category row.
                string[] strlist = new string[dsinfo.ds.Tables[0].Rows.Count];
                string[] strlist2 = new string[dsinfo.ds.Tables[0].Rows.Count];
                for (Int32 ni = 0; ni < dsinfo.ds.Tables[0].Rows.Count; ni++)
                {
                    strlist[ni] = dsinfo.ds.Tables[0].Rows[ni]["categories"].ToString();
                    strlist2[ni] = dsinfo.ds.Tables[0].Rows[ni]["categoriesid"].ToString();
                }
                for (Int32 ni = 0; ni < dss.Tables[0].Rows.Count; ni++)
                {
                    // Example: a cell holding "all" becomes "所有". A cell equal to some
                    // categoriesid such as "3" becomes that row's categories name. A cell matching
                    // no id stays as it is. The first matching id wins because of the break.
                    if (dss.Tables[0].Rows[ni][lieming].ToString() == "all")
                        dss.Tables[0].Rows[ni][lieming] = "所有";
                    else
                        for (Int32 mj = 0; mj < strlist.Length; mj++)
                        {
                            if (dss.Tables[0].Rows[ni][lieming].ToString() == strlist2[mj])
                            {
                                dss.Tables[0].Rows[ni][lieming] = strlist[mj];
                                break;
                            }
                        }
                }
            }
            // Clearing the lookup set before swapping in dss means the returned datasetinfo
            // carries the caller's converted table, not the category list.
            dsinfo.ds.Clear();
            dsinfo.ds = dss;
            return dsinfo;
        }
    }
}
