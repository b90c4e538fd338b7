using GARTATRO.Model;
using GARTATRO.DAL_SQL;

namespace GARTATRO.BLL
{
    public class GZ_DepartmentWage
    {

        ls_staffDAO staffDAO = new ls_staffDAO();
        gz_privilegesDAO privilegesDAO = new gz_privilegesDAO();

        /// <summary>
        /// 项目权限管理,通过证号查询该职工有权限的工资项目
        /// </summary>
        /// <param name="strZhengjian">证号</param>
        /// <returns>datasetinfo</returns>
        public datasetinfo staff_departmentPermissions(string strZhengjian)
        {
            datasetinfo staffinfo = new datasetinfo();

            // The staff row is looked up by certificate number; the empty lookup result is returned
            // when none exists.
            staffinfo = staffDAO.selectstaff_zhengjian(strZhengjian);
            if (staffinfo.nException > 0 || staffinfo.ds.Tables[0].Rows.Count == 0)
            {
                return staffinfo;
            }
            string strGangwei;
            strGangwei = staffinfo.ds.Tables[0].Rows[0]["岗位"].ToString();

            // Visible wage projects depend only on the person's post, not on the person.
            datasetinfo projectinfo = privilegesDAO.selectXiangmu(strGangwei);
            return projectinfo;
        }
    }
}
