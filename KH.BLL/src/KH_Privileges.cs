/*
 * Keeps the privileges data in step with the department and post lists and reads project settings
 * per post. postPrivileges compares the two sides by the string in the first column. It inserts
 * departments and posts that are missing from the privileges data and deletes those that no longer
 * exist, with post value "无" skipped in both directions. It then returns the selectXiangmu result.
 * selectXiangmu(strPost) checks kh_postanddepartment for the post and runs postPrivileges first
 * when that check reports no columns. Errors from transitinfo calls are copied into the shared
 * dsinfo field, which is returned.
 */
using GARTATRO.Model;
using KH.DAL_SQL;
using GARTATRO.DAL_SQL;
using GARTATRO.BLL;
namespace KH.BLL
{
    /// <summary>
    /// 岗位和部门业务逻辑层。
    /// </summary>
    public class KH_Privileges
    {
        /// <summary>
        /// Shared DAO and result fields; trinfo and dsinfo are overwritten by each call.
        /// </summary>
        kh_privilegesDAO privilegesDAO = new kh_privilegesDAO();
        ls_publicclass publicclassDAO = new ls_publicclass();
        LS_Departmentandpost departmentBLL = new LS_Departmentandpost();
        transitinfo trinfo = new transitinfo();
        datasetinfo dsinfo = new datasetinfo();
        /// <summary>
        /// 设置部门和岗位。
        /// </summary>
        /// <returns></returns>
        public datasetinfo postPrivileges()
        {
            //先获取两个字段。
            datasetinfo dsDepartment_privileges = privilegesDAO.selectDepartment();
            datasetinfo dsDepartment_department = departmentBLL.selectdepartment();
            //检测是否有统计设置表（避免有新增部门）
            bool isCheck;
            // Two-way diff, first for departments. Example: department list {A, B} and privileges
            // {B, C}. The first loop inserts A, because B matches. The second loop deletes C.
            for (int i = 0; i < dsDepartment_department.ds.Tables[0].Rows.Count; i++)
            {
                isCheck = false;
                for (int j = 0; j < dsDepartment_privileges.ds.Tables[0].Rows.Count; j++)
                {
                    // The inner loop does not break after a match, so it always scans every row;
                    // the result is the same either way.
                    if (dsDepartment_department.ds.Tables[0].Rows[i][0].ToString() == dsDepartment_privileges.ds.Tables[0].Rows[j][0].ToString())
                        isCheck = true;
                }
                if (!isCheck)
                {
                    // The first insert error stops the method, so later departments and all posts
                    // are left unsynced.
                    trinfo = privilegesDAO.insDepartment(dsDepartment_department.ds.Tables[0].Rows[i][0].ToString());
                    if (trinfo.strException != null)
                    {
                        dsinfo.strException = trinfo.strException;
                        return dsinfo;
                    }
                }
            }
            //检测是否有部门表被清理。
            for (int i = 0; i < dsDepartment_privileges.ds.Tables[0].Rows.Count; i++)
            {
                isCheck = false;
                for (int j = 0; j <  dsDepartment_department.ds.Tables[0].Rows.Count; j++)
                {
                    if (dsDepartment_privileges.ds.Tables[0].Rows[i][0].ToString() ==  dsDepartment_department.ds.Tables[0].Rows[j][0].ToString())
                        isCheck = true;
                }
                if (!isCheck)
                {
                    trinfo = privilegesDAO.delDepartment(dsDepartment_privileges.ds.Tables[0].Rows[i][0].ToString());
                    if (trinfo.strException != null)
                    {
                        dsinfo.strException = trinfo.strException;
                        return dsinfo;
                    }
                }
            }
            //先获取两个字段。
            datasetinfo dsPost_department = privilegesDAO.selectPost();
            datasetinfo dsPost_post = departmentBLL.selectpost();
            //检测是否有统计设置表（避免有新增部门）
            for (int i = 0; i < dsPost_post.ds.Tables[0].Rows.Count; i++)
            {
                // Post rows equal to "无" are never inserted here, and the matching check below
                // never deletes them either.
                if (dsPost_post.ds.Tables[0].Rows[i][0].ToString() != "无")
                {
                    isCheck = false;
                    for (int j = 0; j < dsPost_department.ds.Tables[0].Rows.Count; j++)
                    {
                        if (dsPost_post.ds.Tables[0].Rows[i][0].ToString() == dsPost_department.ds.Tables[0].Rows[j][0].ToString())
                            isCheck = true;
                    }
                    if (!isCheck)
                    {
                        trinfo = privilegesDAO.insPost(dsPost_post.ds.Tables[0].Rows[i][0].ToString());
                        if (trinfo.strException != null)
                        {
                            dsinfo.strException = trinfo.strException;
                            return dsinfo;
                        }
                    }
                }
            }
            //检测是否有部门表被清理。
            for (int i = 0; i < dsPost_department.ds.Tables[0].Rows.Count; i++)
            {
                // Reverse direction for posts: a privileges post that is not "无" and not in the
                // post list is deleted.
                if (dsPost_department.ds.Tables[0].Rows[i][0].ToString() != "无")
                {
                    isCheck = false;
                    for (int j = 0; j < dsPost_post.ds.Tables[0].Rows.Count; j++)
                    {
                        if (dsPost_department.ds.Tables[0].Rows[i][0].ToString() == dsPost_post.ds.Tables[0].Rows[j][0].ToString())
                            isCheck = true;
                    }
                    if (!isCheck)
                    {
                        trinfo = privilegesDAO.delPost(dsPost_department.ds.Tables[0].Rows[i][0].ToString());
                        if (trinfo.strException != null)
                        {
                            dsinfo.strException = trinfo.strException;
                            return dsinfo;
                        }
                    }
                }
            }
            // The fresh project query is returned after syncing, so callers see data that already
            // includes the insertions and deletions above.
            dsinfo = privilegesDAO.selectXiangmu();
            return dsinfo;
        }
        /// <summary>
        /// 更新权限。
        /// </summary>
        /// <param name="strPost"></param>
        /// <param name="strDepartment"></param>
        /// <param name="strPrivileges"></param>
        /// <returns></returns>
        public transitinfo updataPrivileges(string strPost, string strDepartment, string strPrivileges)
        {
            trinfo = privilegesDAO.updataPrivileges(strPost, strDepartment, strPrivileges);
            return trinfo;
        }

        public datasetinfo selectXiangmu(string strPost)
        {
            // Asks publicclassDAO about the post in kh_postanddepartment; a columnscount below 1
            // triggers a full resync.
            trinfo=publicclassDAO.selectproject("kh_postanddepartment",strPost);
            if (trinfo.strException != null)
            {
                dsinfo.strException = trinfo.strException;
                return dsinfo;
            }
            if (trinfo.columnscount < 1)//没有设置，再重新设置下。
            {
                // The result of postPrivileges, including any error text, is discarded, and the
                // query below runs whether or not the sync succeeded.
                datasetinfo dsinfo1=postPrivileges(); dsinfo1=null;
            }
            dsinfo = privilegesDAO.selectXiangmu(strPost);
            return dsinfo;
        }
        public datasetinfo selectDepartment()
        {
            dsinfo = privilegesDAO.selectDepartment();
            return dsinfo;
        }

        public datasetinfo selectPost()
        {
            dsinfo = privilegesDAO.selectPost();
            return dsinfo;
        }
    }
}
