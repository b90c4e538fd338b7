using System;
using System.Data;
using GARTATRO.Model;

namespace GARTATRO.DAL_SQL
{
    /// <summary>
    /// 旧版名称：人员查询，交给 LSStaffDAO，结果为旧版 datasetinfo。
    /// </summary>
    public class ls_staffDAO : LSStaffDAO
    {
        /// <summary>
        /// 按人员编号查询一个人员
        /// </summary>
        public datasetinfo select_login(string strStaffId)
        {
            return OlderInfo.Old(GetLogin(strStaffId));
        }

        /// <summary>
        /// 按人员编号（旧版称证件号）查询一个人员的全部信息
        /// </summary>
        public datasetinfo selectstaff_zhengjian(string strStaffId)
        {
            return OlderInfo.Old(GetStaffStaffId(strStaffId));
        }

        /// <summary>
        /// 全部人员
        /// </summary>
        public datasetinfo selectstaff()
        {
            return OlderInfo.Old(GetStaff());
        }

        /// <summary>
        /// 全部人员；旧版调用方只传 "1=1"（不加条件）
        /// </summary>
        public datasetinfo select_staff_conditions(string strConditions)
        {
            return OlderInfo.Old(GetStaff());
        }

        /// <summary>
        /// 某机构的全部人员
        /// </summary>
        public datasetinfo selectstaff_Department(string strDepartment)
        {
            return OlderInfo.Old(GetStaffDepartment(strDepartment));
        }

        /// <summary>
        /// 姓名相同的人员
        /// </summary>
        public datasetinfo select_staff_name(string strName)
        {
            return select_staff_name(strName, null);
        }

        /// <summary>
        /// 某机构中姓名相同的人员（机构为 null 时不限机构）
        /// </summary>
        public datasetinfo select_staff_name(string strName, string strDepartment)
        {
            datasetinfo dsinfo = OlderInfo.Old(GetStaffA(strName));
            if (dsinfo.strException != null) return dsinfo;
            DataTable dt = dsinfo.ds.Tables[0];
            for (int i = dt.Rows.Count - 1; i >= 0; i--)
            {
                if (dt.Rows[i]["姓名"].ToString() != (strName ?? string.Empty).Trim()
                    || (strDepartment != null && dt.Rows[i]["所属机构"].ToString() != strDepartment))
                {
                    dt.Rows.RemoveAt(i);
                }
            }
            dsinfo.dsrowscount = dt.Rows.Count;
            return dsinfo;
        }
    }
}
