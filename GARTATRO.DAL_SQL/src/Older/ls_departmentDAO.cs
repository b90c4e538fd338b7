using System.Data;
using GARTATRO.Model;

namespace GARTATRO.DAL_SQL
{
    /// <summary>
    /// 旧版名称：机构列表，交给 LSDepartmentDAO。
    /// </summary>
    public class ls_departmentDAO : LSDepartmentDAO
    {
        /// <summary>
        /// 全部机构，ds.Tables[0] 一列 department
        /// </summary>
        public datasetinfo selectdepartment()
        {
            datasetinfo dsinfo = new datasetinfo();
            DataSet ds = new DataSet();
            ds.Tables.Add(SelectDepartment());
            dsinfo.ds = ds;
            dsinfo.dsrowscount = ds.Tables[0].Rows.Count;
            return dsinfo;
        }
    }
}
