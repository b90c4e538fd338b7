/*
 * Manages per-staff procurement permission rows through cgPermissionDAO. Both insPermission
 * overloads look up matching rows first, insert only when none exist and report 重复设置 otherwise.
 * The read overloads choose a DAO query based on whether the role is blank or the department is
 * the sentinel 所有.
 */
using GARTATRO.Model;
using GARTATRO.DAL_SQL;
using CG.DAL_SQL;
namespace CG.BLL
{
    public class CG_Permissioncategories
    {
        private datasetinfo dsinfo = new datasetinfo();
        private transitinfo trinfo = new transitinfo();
        private cgPermissionDAO cgPermissionDAO = new cgPermissionDAO();
        /// <summary>
        /// 查询所有的角色
        /// </summary>
        /// <param name="strRole"></param>
        /// <returns></returns>
        public datasetinfo selectPermission(string strRole)
        {
            dsinfo = cgPermissionDAO.selectPermission(strRole);
            return dsinfo;
        }
        public datasetinfo selectPermission_staff(string strStaffid, string strRole)
        {
            // Null, empty and whitespace-only roles all take the staff-only query.
            if (string.IsNullOrWhiteSpace(strRole))
            {
                dsinfo = cgPermissionDAO.selectPermissionStaff(strStaffid);
            }
            else
            {
                dsinfo = cgPermissionDAO.selectPermissionStaff(strStaffid, strRole);
            }

            return dsinfo;
        }
       
        public datasetinfo selectPermission_staff(string strStaffid)
        {
            // Calls the DAO's selectPermission_staff, a different method from the
            // selectPermissionStaff used by the two-argument overload.
            dsinfo = cgPermissionDAO.selectPermission_staff(strStaffid);
            return dsinfo;
        }

        public datasetinfo selectPermissionAllStaff(string strStaffid,string Department)
        {
            dsinfo = cgPermissionDAO.selectPermissionAllStaff(strStaffid, Department);
            return dsinfo;
        }
        public datasetinfo selectPermission(string strRole,string strDepartment)
        {
            // 所有 switches to selectPermissionA, which takes the role alone.
            if (strDepartment == "所有") {
                dsinfo = cgPermissionDAO.selectPermissionA(strRole); 
            }
            else
            {
                dsinfo = cgPermissionDAO.selectPermission(strRole, strDepartment); 
            }
            return dsinfo;
        }

        //插入CG用户权限表
        public transitinfo insPermission(string strStaffid, string strRank, string strRole, string strDepartment, int nQuota,string strStaffName)
        {

            // The lookup matches staff, role, rank and department together, so the same staff
            // member with a different rank counts as a new row.
            trinfo = cgPermissionDAO.SelectStaffConn(strStaffid, strRole, strRank, strDepartment);
            if (trinfo.strException != null)
            {
                return trinfo;
            }


            // Reads rowscount here, not the rowsnum field used by the install checks.
            if (trinfo.rowscount == 0)
            {
                trinfo = cgPermissionDAO.insPermissioncategories(strStaffid, strStaffName, strRank, strRole, strDepartment, nQuota);
            }
            else
            {
                trinfo.strException = "重复设置";
                return trinfo;
            }
            return trinfo;
        }

        /// <summary>
        /// 分配普通员工权限
        /// </summary>
        /// <param name="strStaffid"></param>
        /// <param name="strRole"></param>
        /// <param name="strDepartment"></param>
        /// <param name="strStaffName"></param>
        /// <returns></returns>
        public transitinfo insPermission(string strStaffid,  string strRole, string strDepartment, string strStaffName)
        {
            // With a blank role, the duplicate check ignores role and matches on staff and
            // department only, so any existing row for that pair blocks the insert.
            if (string.IsNullOrWhiteSpace(strRole))
            {
                dsinfo = cgPermissionDAO.selectPermissionStaffA(strStaffid, strDepartment);
            }
            else
            {
                dsinfo = cgPermissionDAO.selectPermissionStaff(strStaffid, strRole, strDepartment);
            }
            if (dsinfo.strException != null)
            {
                trinfo.strException = dsinfo.strException;
                return trinfo;
            }
            if (dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                // Ordinary staff are inserted with rank 0 and quota 0; strRole is stored as given,
                // even when blank.
                trinfo = cgPermissionDAO.insPermissioncategories(strStaffid, strStaffName, "0", strRole, strDepartment, 0);
            }
            else
            {
                trinfo.strException = "重复设置";
                return trinfo;
            }
            return trinfo;
        }
        public transitinfo delPermission(string strId)
        {
            trinfo = cgPermissionDAO.delPermissioncategories(strId);
            return trinfo;
        }
        //更改额度 
        public transitinfo updateQuota(string strRole, int nQuota)
        {
            // The quota is keyed by role rather than by staff member.
            trinfo = cgPermissionDAO.updateQuota(strRole, nQuota);
            return trinfo;
        }
    }
}
