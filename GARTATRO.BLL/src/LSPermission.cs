using System.Data;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace GARTATRO.BLL
{
    /// <summary>
    /// 人员的模块管理权限（模块 × 机构）
    /// </summary>
    public class LSPermission
    {
        private readonly LSPermissionDAO permissionDAO = new LSPermissionDAO();
        private readonly LSStaffDAO staffDAO = new LSStaffDAO();

        /// <summary>
        /// 某模块的权限（列 id、staffid、staff、role、managedepartment）；机构为空或“所有”时列出该模块全部权限。出错时为 null。
        /// </summary>
        public DataSet SelectPermission(string strRole, string strDepartment)
        {
            DataSetInfo dsinfo = permissionDAO.SelectPermission(strRole, strDepartment, string.Empty);
            return dsinfo.StrException == null ? dsinfo.Ds : null;
        }

        /// <summary>
        /// 同上，strKey 非空时按人员编号或姓名筛选。
        /// </summary>
        public DataSetInfo SelectPermission(string strRole, string strDepartment, string strKey)
        {
            return permissionDAO.SelectPermission(strRole, strDepartment, strKey);
        }

        /// <summary>
        /// 给人员（人员编号）添加某模块管理某机构的权限。人员不存在或权限已存在时给出提示，不添加。
        /// </summary>
        public TransitInfo Ins(string strStaffId, string strRole, string strDepartment)
        {
            string staffid = (strStaffId ?? string.Empty).Trim();
            if (staffid.Length == 0 || staffDAO.GetStaffStaffId(staffid).DsRowsCount == 0)
            {
                return new TransitInfo { StrException = "没有此人员编号。" };
            }
            if (string.IsNullOrWhiteSpace(strDepartment))
            {
                return new TransitInfo { StrException = "请选择机构。" };
            }
            if (permissionDAO.Rows(staffid, strRole, strDepartment) > 0)
            {
                return new TransitInfo { RowsCount = 1, StrException = "此人员已有该权限。" };
            }
            return permissionDAO.Ins(staffid, staffDAO.GetStaffName(staffid), strRole, strDepartment);
        }

        /// <summary>
        /// 删除一条权限（按 id）。
        /// </summary>
        public TransitInfo Del(string strId)
        {
            return permissionDAO.Del(strId);
        }

        /// <summary>
        /// 人员是否有某模块的权限；模块为空时看任一模块。
        /// </summary>
        public bool ExistStaff(string strStaffId, string strRole)
        {
            return permissionDAO.ExistStaff(strStaffId, strRole, null);
        }

        /// <summary>
        /// 人员是否有某模块管理某机构（如“所有”）的权限。
        /// </summary>
        public bool ExistStaff(string strStaffId, string strRole, string strDepartment)
        {
            return permissionDAO.ExistStaff(strStaffId, strRole, strDepartment ?? string.Empty);
        }

        /// <summary>
        /// 人员在某模块（为空时任一模块）管理的机构；含“所有”表示全部机构，没有权限时为空数组。
        /// </summary>
        public string[] GetDepartment(string strStaffId, string strRole)
        {
            return permissionDAO.GetDepartment(strStaffId, strRole);
        }
    }
}
