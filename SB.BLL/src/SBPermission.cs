/*
 * Maintains which categories each staff member is granted, keyed by staff id, and answers lookups
 * for all grants, by staff, or by staff and type. Adding a grant first counts existing rows and
 * calls the DAO insert only when none is found.
 */
using GARTATRO.Model;
using SB.DAL_SQL;

namespace SB.BLL
{
    public class SBPermission
    {
        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        #region 权限类
        readonly SBPermissionDAO permissionDAO = new SBPermissionDAO();
        public TransitInfo InsCategories(string strCategories, string strStaffid, string strStaff)
        {
            // A category already granted to the same staff id is not inserted again. The trinfo
            // field is then returned as it stands, with no message added.
            if (permissionDAO.Rows(strCategories, strStaffid) == 0)
            {
                trinfo = permissionDAO.InsCategories(strCategories, strStaffid, strStaff);
            }
            return trinfo;
        }
        public TransitInfo DelCategories(string Id)
        {
            return permissionDAO.DelCategories(Id);
        }
        public DataSetInfo SelectCategories()
        {
            dsinfo = permissionDAO.SelectCategories();
            return dsinfo;
        }
        public DataSetInfo SelectCategories(string strStaffid)
        {
            return permissionDAO.SelectCategories(strStaffid);
        }
        public int TypeRows(string strStaffid, string Type)
        {
            return permissionDAO.TypeRows(strStaffid, Type);
        }
        public DataSetInfo SelectCategories(string strStaffid, string strType)
        {
            return permissionDAO.SelectCategories(strStaffid, strType);
        }
        #endregion
    }
}
