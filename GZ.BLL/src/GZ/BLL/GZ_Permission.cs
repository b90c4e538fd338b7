/*
 * Wraps a permission data-access object and hands its results back to callers. inspermission is
 * the only method with its own logic: it inserts a permission only when no row already matches the
 * staff, industry and project. Every other method forwards its arguments to the same-named
 * data-access method. Each result is stored in a field before it is returned, so a reused instance
 * overwrites the previous result.
 */
namespace GZ.BLL
{
    public class GZ_Permission
    {
        /// <summary>
        /// Placeholder results that each call replaces with the data-access object's returned
        /// result.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();

        GZ.DAL_SQL.gz_permissionDAO gz_permissionDAO = new DAL_SQL.gz_permissionDAO();

        public GARTATRO.Model.transitinfo inspermission(string strStaffId, string strStaffName, string strIndustry, string strProjectA, string strPermission)
        { 
            // Looks for an existing staff, industry and project match before inserting, so the
            // same grant is not added twice.
            trinfo=gz_permissionDAO.selectconn(strStaffId, strIndustry, strProjectA);
            // A failed lookup is returned as is and no insert is tried.
            if (trinfo.strException!=null)
            {
                return trinfo;
            }
            // A match exists, so the caller gets the lookup result (row count above zero) instead
            // of an insert result.
            if (trinfo.rowscount>0)
            {
                return trinfo;
            }
            trinfo =gz_permissionDAO.inspermission(strStaffId, strStaffName, strIndustry, strProjectA, strPermission);
            return trinfo;
        }
        public GARTATRO.Model.transitinfo selectconn(string strStaffId, string strProjectA)
        {
            trinfo = gz_permissionDAO.selectconn(strStaffId,  strProjectA);
            return trinfo; 
        }
        public GARTATRO.Model.transitinfo selectconn(string strStaffId )
        {
            trinfo = gz_permissionDAO.selectconn(strStaffId );
            return trinfo; 
        } 
        public GARTATRO.Model.datasetinfo selectpermission()
        {
            dsinfo = gz_permissionDAO.selectpermission();
            return dsinfo;
        }
        public GARTATRO.Model.datasetinfo selectpermission_Industry(string strStaffId)
        {
            dsinfo = gz_permissionDAO.selectpermission_Industry(strStaffId);
            return dsinfo;
        }
        public GARTATRO.Model.datasetinfo selectpermission(string strStaffId,string strProjectA)
        {
            dsinfo = gz_permissionDAO.selectpermission(strStaffId,strProjectA);
            return dsinfo;
        }
        public GARTATRO.Model.datasetinfo selectpermission(string strStaffId)
        {
            dsinfo = gz_permissionDAO.selectpermission(strStaffId);
            return dsinfo;
        }
        public GARTATRO.Model.transitinfo delPermission(string strId)
        {
            trinfo = gz_permissionDAO.delPermission(strId);
            return trinfo;
        }
    }
}
