using System.Data;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace GARTATRO.BLL
{
    /// <summary>
    /// 旧版名称：人员的模块管理权限，交给 LSPermission。
    /// </summary>
    public class LS_Permission : LSPermission
    {
        /// <summary>
        /// 某模块管理某机构的权限（机构为空或“所有”时该模块全部）
        /// </summary>
        public datasetinfo selectPermission(string strRole, string strDepartment)
        {
            return OlderInfo.Old(SelectPermission(strRole, strDepartment, string.Empty));
        }

        /// <summary>
        /// 人员在某模块（为空时任一模块）管理的机构，ds.Tables[0] 一列 managedepartment
        /// </summary>
        public datasetinfo selectPermission_staff(string strStaffId, string strRole)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("managedepartment");
            foreach (string department in GetDepartment(strStaffId, strRole))
            {
                dt.Rows.Add(department);
            }
            return OlderInfo.Old(dt);
        }

        /// <summary>
        /// 人员是否有某模块的权限："t" 或 "f"
        /// </summary>
        public string SelectPermissionStaff(string strStaffId, string strRole)
        {
            return ExistStaff(strStaffId, strRole) ? "t" : "f";
        }

        public transitinfo insPermission(string strStaffId, string strRole, string strDepartment)
        {
            return OlderInfo.Old(Ins(strStaffId, strRole, strDepartment));
        }

        public transitinfo delPermission(string strId)
        {
            return OlderInfo.Old(Del(strId));
        }
    }
}
