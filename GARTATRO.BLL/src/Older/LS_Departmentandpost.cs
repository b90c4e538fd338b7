using System.Data;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace GARTATRO.BLL
{
    /// <summary>
    /// 旧版名称：机构与岗位（新版岗位即人员的“权限”列），交给 LSDepartment / LSStaff。
    /// </summary>
    public class LS_Departmentandpost : LSDepartment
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

        /// <summary>
        /// 人员中出现的全部岗位（权限），ds.Tables[0] 一列 权限
        /// </summary>
        public datasetinfo selectpost()
        {
            datasetinfo dsinfo = new datasetinfo();
            DataSetInfo staff = new LSStaff().GetStaff();
            if (staff.StrException != null)
            {
                dsinfo.strException = staff.StrException;
                dsinfo.nException = 1;
                return dsinfo;
            }
            DataSet ds = new DataSet();
            ds.Tables.Add(new DataView(staff.Ds.Tables[0]).ToTable(true, "权限"));
            dsinfo.ds = ds;
            dsinfo.dsrowscount = ds.Tables[0].Rows.Count;
            return dsinfo;
        }

        /// <summary>
        /// 全部机构；旧版的单位类别（industry）新版没有，不用
        /// </summary>
        public datasetinfo selectdepartment(string strIndustry)
        {
            return selectdepartment();
        }

        /// <summary>
        /// 检查导入的人员数据，见 LSDepartment.SelectDepartment(DataSetInfo)
        /// </summary>
        public datasetinfo SelectDepartment(datasetinfo dsinfo)
        {
            return OlderInfo.Old(SelectDepartment(new DataSetInfo { Ds = dsinfo.ds, DsRowsCount = dsinfo.dsrowscount, StrStaffNum = dsinfo.strstaffnum, StrException = dsinfo.strException }));
        }

        public transitinfo insdepartment(string strDepartment)
        {
            return OlderInfo.Old(Ins(strDepartment));
        }

        public transitinfo updatedepartment(string strOld, string strNew)
        {
            return OlderInfo.Old(Up(strOld, strNew));
        }

        public transitinfo deldepartment(string strDepartment)
        {
            return OlderInfo.Old(Del(strDepartment));
        }
    }
}
