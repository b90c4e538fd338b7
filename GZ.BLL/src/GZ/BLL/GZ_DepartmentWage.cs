using Microsoft.Win32;

using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using GARTATRO.BLL;
using GZ.DAL_SQL;

//部 门 工 资

namespace GZ.BLL
{
    public class GZ_DepartmentWage
    {
        ls_staffDAO staffDAO = new ls_staffDAO();
        gz_privilegesDAO privilegesDAO = new gz_privilegesDAO();
        LS_Staff staffBLL = new LS_Staff();

        #region  项目及权限管理

        /// <summary>
        /// Looks up a staff member by strZhengjian, then returns the wage items allowed for their
        /// 岗位.
        /// </summary>
        public datasetinfo staff_departmentPermissions(string strZhengjian)
        {
            datasetinfo dsinfoStaff = staffDAO.selectstaff_zhengjian(strZhengjian);
            if (dsinfoStaff.nException > 0)
            {
                return dsinfoStaff;
            }
            // Records are decrypted before the job post is read; the first row is used, and an
            // empty result is returned as an error.
            dsinfoStaff = staffBLL.ds_decry(dsinfoStaff);
            if (dsinfoStaff.ds.Tables[0].Rows.Count == 0)
            {
                dsinfoStaff.nException = 1;
                return dsinfoStaff;
            }
            string strJob = dsinfoStaff.ds.Tables[0].Rows[0]["岗位"].ToString();
            datasetinfo dsinfo = privilegesDAO.selectXiangmu(strJob);
            return dsinfo;
        }
        #endregion
    }
}
