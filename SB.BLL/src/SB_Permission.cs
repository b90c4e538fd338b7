/*
 * Assigns equipment categories to managing staff and reads those assignments back through
 * sb_permissionDAO. Only insCategories adds logic: it checks the category and staff pair first and
 * inserts only when the check returns no exception and no rows, so an existing pair is not
 * inserted again. The delete and the three selectCategories overloads pass straight through to the
 * DAO.
 */
using GARTATRO.BLL;
using GARTATRO.Model;
using SB.DAL_SQL;

namespace SB.BLL
{
    public class SB_Permission
    {
        //设备管理员定义设备类别范围：
        //1.插入一个人负责的一个类别范围
        //2.删除一个人负责的一个类别范围
        //3.查询某个设备管理员管理的类别范围
        //4.查询所有设备管理员的类别范围分配
        transitinfo trinfo = new transitinfo();
        datasetinfo dsinfo = new datasetinfo();
        sb_permissionDAO permissionDAO = new sb_permissionDAO();
        /// <summary>
        /// 授权设备类别管理员
        /// </summary>
        /// <param name="strCategories"></param>
        /// <param name="strStaffid"></param>
        /// <param name="strStaff"></param>
        /// <returns></returns>
        public transitinfo insCategories(string strCategories, string strStaffid,string strStaff)
        {
            trinfo = permissionDAO.selectconn(strCategories, strStaffid);
            // On a duplicate the returned trinfo has no exception but a rowscount above zero, so
            // callers must test rowscount to tell a skipped insert from a successful one.
            if (trinfo.strException != null || trinfo.rowscount >0)
            {
                return trinfo;
            }
            trinfo = permissionDAO.insCategories(strCategories, strStaffid, strStaff);
            return trinfo;
        }
        /// <summary>
        /// 删除设备类别管理员
        /// </summary>
        /// <param name="strCategories"></param>
        /// <param name="strStaffid"></param>
        /// <returns></returns>
        public transitinfo delCategories(string strCategories, string strStaffid)
        {
            // Removes the pair without a prior existence check; the DAO's result is returned as
            // is.
            trinfo = permissionDAO.delCategories(strCategories, strStaffid);
            return trinfo;
        }
        /// <summary>
        /// 查询所有已经被授权的设备类别
        /// </summary>
        /// <returns></returns>
        public datasetinfo selectCategories()
        {
            dsinfo = permissionDAO.selectCategories();
            return dsinfo;
        }
        /// <summary>
        /// 查询设备多个设备管理员的全部类别
        /// </summary>
        /// <param name="strStaffid"></param>
        /// <returns></returns>
        public datasetinfo selectCategories(string strStaffid)
        {
            dsinfo = permissionDAO.selectCategories(strStaffid);
            return dsinfo;
        }
        /// <summary>
        /// 查询某个管理员的某个类型
        /// </summary>
        /// <param name="strStaffid"></param>
        /// <param name="strType"></param>
        /// <returns></returns>
        public datasetinfo selectCategories(string strStaffid,string strType)
        {
            dsinfo = permissionDAO.selectCategories(strStaffid, strType);
            return dsinfo;
        }
    }
}
