/*
 * Keeps the privilege tables in step with the organization's department and post lists, and passes
 * privilege reads and updates through to gz_privilegesDAO. postPrivileges compares the
 * first-column values of each pair of tables. It inserts privilege rows for entries that are new
 * and deletes rows whose entry no longer exists, handling departments first and posts second, then
 * returns the project data set. The other methods are single DAO calls whose results are stored in
 * the shared dsinfo or trinfo field before being returned.
 */
using GZ.DAL_SQL;

namespace GZ.BLL
{
    public class GZ_Privileges
    {
        GZ.DAL_SQL.gz_privilegesDAO privilegesDAO = new GZ.DAL_SQL.gz_privilegesDAO();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();


        /// <summary>
        /// 获得所有数据（部门，职务，权限）
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo postPrivileges()
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            // Both data sets are read once before the loops, so the inserts and deletes below are
            // decided against this snapshot and are not re-read after each change.
            GARTATRO.Model.datasetinfo department_info_all = privilegesDAO.selectDepartment();//部门权限表最新
            GARTATRO.BLL.LS_Departmentandpost departmentpost = new GARTATRO.BLL.LS_Departmentandpost();
            GARTATRO.Model.datasetinfo department_user = departmentpost.selectdepartment();//部门表最新


            //insert部门权限
            for (int i = 0; i < department_user.ds.Tables[0].Rows.Count; i++)
            {
                // Matching uses the string form of column 0 in a nested scan, so cost grows with
                // the product of the two row counts. Example: departments A and B against
                // privilege rows B and C insert A here and delete C in the next loop.
                bool is1 = false;
                for (int j = 0; j < department_info_all.ds.Tables[0].Rows.Count; j++)
                {
                    if (department_user.ds.Tables[0].Rows[i][0].ToString() == department_info_all.ds.Tables[0].Rows[j][0].ToString())
                    {
                        is1 = true;
                        break;
                    }
                }
                if (!is1)
                {
                    trinfo = privilegesDAO.insDepartment(department_user.ds.Tables[0].Rows[i][0].ToString());
                    if (trinfo.nException > 0)
                    {
                        // On failure only nException is copied into the fresh dsinfo and returned;
                        // changes made by earlier iterations stay in the database.
                        dsinfo.nException = trinfo.nException;
                        return dsinfo;
                    }
                }
            }

            //del部门权限
            for (int i = 0; i < department_info_all.ds.Tables[0].Rows.Count; i++)
            {
                bool is1 = false;
                for (int j = 0; j < department_user.ds.Tables[0].Rows.Count; j++)
                {
                    if (department_info_all.ds.Tables[0].Rows[i][0].ToString() == department_user.ds.Tables[0].Rows[j][0].ToString())
                    {
                        is1 = true;
                        break;
                    }
                }
                if (!is1)
                {
                    trinfo = privilegesDAO.delDepartment(department_info_all.ds.Tables[0].Rows[i][0].ToString());
                    if (trinfo.nException > 0)
                    {
                        dsinfo.nException = trinfo.nException;
                        return dsinfo;
                    }
                }
            }

            GARTATRO.Model.datasetinfo post_info_all = privilegesDAO.selectPost();//职务权限表最新
            GARTATRO.Model.datasetinfo post_user = departmentpost.selectpost();//职务表最新
            //insert职务权限
            for (int i = 0; i < post_user.ds.Tables[0].Rows.Count; i++)
            {
                // The post named 员工 is never given a privilege row; every other post is matched
                // the same way as departments.
                if (post_user.ds.Tables[0].Rows[i][0].ToString() != "员工")
                {

                    bool is1 = false;
                    for (int j = 0; j < post_info_all.ds.Tables[0].Rows.Count; j++)
                    {
                        if (post_user.ds.Tables[0].Rows[i][0].ToString() == post_info_all.ds.Tables[0].Rows[j][0].ToString())
                        {
                            is1 = true;
                            break;
                        }
                    }
                    if (!is1)
                    {
                        trinfo = privilegesDAO.insPost(post_user.ds.Tables[0].Rows[i][0].ToString());
                        if (trinfo.nException > 0)
                        {
                            dsinfo.nException = trinfo.nException;
                            return dsinfo;
                        }
                    }
                }
            }

            //del职务权限
            for (int i = 0; i < post_info_all.ds.Tables[0].Rows.Count; i++)
            {
                if (post_info_all.ds.Tables[0].Rows[i][0].ToString() != "员工")
                {
                    bool is1 = false;
                    for (int j = 0; j < post_user.ds.Tables[0].Rows.Count; j++)
                    {
                        if (post_info_all.ds.Tables[0].Rows[i][0].ToString() == post_user.ds.Tables[0].Rows[j][0].ToString())
                        {
                            is1 = true;
                            break;
                        }
                    }
                    if (!is1)
                    {
                        trinfo = privilegesDAO.delPost(post_info_all.ds.Tables[0].Rows[i][0].ToString());
                        if (trinfo.nException > 0)
                        {
                            dsinfo.nException = trinfo.nException;
                            return dsinfo;
                        }
                    }
                }
                else
                {
                    // Any privilege row for 员工 is deleted unconditionally, whether or not that
                    // post exists. Example: posts 经理 and 员工 against privilege rows 员工 and 主管
                    // insert 经理 and delete both 员工 and 主管.
                    trinfo = privilegesDAO.delPost(post_info_all.ds.Tables[0].Rows[i][0].ToString());
                    if (trinfo.nException > 0)
                    {
                        dsinfo.nException = trinfo.nException;
                        return dsinfo;
                    }
                }
            }

            //DataSet自定义表                
            dsinfo = privilegesDAO.selectXiangmu();
            // Only when every insert and delete succeeded does the caller get the result of the
            // parameterless selectXiangmu.
            return dsinfo;
        }

        /// <summary>
        /// 更新权限
        /// </summary>
        /// <param name="strPost"></param>
        /// <param name="strDepartment"></param>
        /// <param name="strPrivileges"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo updataPrivileges(string strPost,string strDepartment,string strPrivileges)
        {

            // Arguments go to the DAO unchanged, and no validation is done at this layer.
            trinfo = privilegesDAO.updataPrivileges(strPost, strDepartment, strPrivileges);
            return trinfo;
        }

        /// <summary>
        /// 获得项目
        /// </summary>
        /// <param name="strPost"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectXiangmu(string strPost)
        {
            // This overload takes a post name; postPrivileges uses the parameterless DAO form
            // instead.
            dsinfo = privilegesDAO.selectXiangmu(strPost);
            return dsinfo;
        }

        /// <summary>
        /// 部门权限表
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectDepartment()
        {
            // Returns the department privilege table straight from the DAO, the same source
            // postPrivileges syncs against.
            dsinfo = privilegesDAO.selectDepartment();
            return dsinfo;
        }

        /// <summary>
        /// 职务权限表
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectPost()
        {
            dsinfo = privilegesDAO.selectPost();
            return dsinfo;
        }

    }
}
