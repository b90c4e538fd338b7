/*
 * Keeps a privileges store's department and post lists in step with the department and post-task
 * data read through LS_Departmentandpost, then serves the resulting privilege items. It also
 * serves the department and post lists, a privilege update and a per-staff lookup. postPrivileges
 * is the sync routine, and selectXiangmu runs it first when its project check reports fewer than
 * one column for the post. Each method stores its result in the instance field trinfo or dsinfo
 * and returns that field, so the returned object belongs to the instance.
 */
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using GARTATRO.BLL;
using KQ.DAL_SQL;

namespace KQ.BLL
{
    public class KQ_Privileges
    {
        #region 部门权限管理
        //与部门任务安排的数据保持同步                    
        public datasetinfo postPrivileges()
        {
            // A new result object is made for each call. On the first DAO failure its strException
            // carries the message and the method returns at once, keeping any inserts or deletes
            // already made.
            dsinfo = new datasetinfo();

            //权限部门表
            datasetinfo ds_privileges = privilegesDAO.selectDepartment();

            //岗位明细表
            LS_Departmentandpost departmentandpostBLL = new LS_Departmentandpost();
            datasetinfo ds_datasetinfo = departmentandpostBLL.selectdepartment();
            // Pass one inserts each source department (column 0, compared as text) that matches no
            // privilege department. Example: source {A, B} and privileges {A, C} inserts B, and
            // pass two then deletes C.
            for(int i=0;i<=ds_datasetinfo.ds.Tables[0].Rows.Count-1;i++)
            {
                bool isCon = false;
                for(int j=0;j<=ds_privileges.ds.Tables[0].Rows.Count-1;j++)
                {
                    if(ds_datasetinfo.ds.Tables[0].Rows[i][0].ToString()
                        ==ds_privileges.ds.Tables[0].Rows[j][0].ToString())
                    {
                        isCon = true;
                    }
                }
                if(isCon==false)
                {
                    //增加新部门到权限中
                    trinfo = privilegesDAO.insDepartment(ds_datasetinfo.ds.Tables[0].Rows[i][0].ToString());
                    if(trinfo.strException!=null)
                    {
                        dsinfo.strException = trinfo.strException;
                        return dsinfo;
                    }
                }
            }


            // Pass two walks the privilege list read before pass one, so departments just inserted
            // are not rechecked; they are in the source and would be kept anyway.
            for(int i=0;i<=ds_privileges.ds.Tables[0].Rows.Count-1;i++)//权限表
            {
                bool isCon = false;
                for(int j=0;j<=ds_datasetinfo.ds.Tables[0].Rows.Count-1;j++)
                {
                    if(ds_privileges.ds.Tables[0].Rows[i][0].ToString()==ds_datasetinfo.ds.Tables[0].Rows[j][0].ToString())
                    {
                        isCon = true;
                    }
                }
                if(isCon==false)
                {
                    //从权限表中删除多余的部门
                    trinfo = privilegesDAO.delDepartment(ds_privileges.ds.Tables[0].Rows[i][0].ToString());
                    if(trinfo.strException!=null)
                    {
                        dsinfo.strException = trinfo.strException;
                        return dsinfo;
                    }
                }
            }
           

            //与岗位任务安排的数据保持同步                    
            datasetinfo ds_PrivilegesPost = privilegesDAO.selectPost();
            datasetinfo ds_posttask = departmentandpostBLL.selectpost();
            for(int i=0;i<=ds_posttask.ds.Tables[0].Rows.Count-1;i++)
            {
                // Source posts named "无" are skipped here, so they are never added to the
                // privilege posts.
                if(ds_posttask.ds.Tables[0].Rows[i][0].ToString()!="无")
                {
                    bool isCon = false;
                    for(int j=0;j<=ds_PrivilegesPost.ds.Tables[0].Rows.Count-1;j++)
                    {
                        if(ds_posttask.ds.Tables[0].Rows[i][0].ToString()==ds_PrivilegesPost.ds.Tables[0].Rows[j][0].ToString())
                        {
                            isCon = true;
                        }
                    }
                    if(isCon==false)
                    {
                        //增加新岗位到权限中
                        trinfo = privilegesDAO.insPost(ds_posttask.ds.Tables[0].Rows[i][0].ToString());
                        if(trinfo.strException!=null)
                        {
                            dsinfo.strException = trinfo.strException;
                            return dsinfo;
                        }
                    }
                }
            }

                                
            for(int i=0;i<=ds_PrivilegesPost.ds.Tables[0].Rows.Count-1;i++)//权限表
            {
                // Privilege posts absent from the post-task source are deleted. The else branch
                // deletes any "无" entry unconditionally, so after a full run no "无" post is left
                // in the privilege list.
                if(ds_PrivilegesPost.ds.Tables[0].Rows[i][0].ToString()!="无")
                {
                    bool isCon = false;
                    for(int j=0;j<=ds_posttask.ds.Tables[0].Rows.Count-1;j++)
                    {
                        if(ds_PrivilegesPost.ds.Tables[0].Rows[i][0].ToString()==ds_posttask.ds.Tables[0].Rows[j][0].ToString())
                        {
                            isCon = true;
                        }
                    }
                    if(isCon==false)
                    {
                        //从权限表中删除多余的岗位
                        trinfo = privilegesDAO.delPost(ds_PrivilegesPost.ds.Tables[0].Rows[i][0].ToString());
                        if(trinfo.strException!=null)
                        {
                            dsinfo.strException = trinfo.strException;
                            return dsinfo;
                        }
                    }
                }
                else
                {
                    trinfo = privilegesDAO.delPost(ds_PrivilegesPost.ds.Tables[0].Rows[i][0].ToString());
                    if(trinfo.strException!=null)
                    {
                        dsinfo.strException = trinfo.strException;
                        return dsinfo;
                    }
                }
            }

            //查询新结果
            dsinfo = privilegesDAO.selectXiangmu();

            // The returned set is the full privilege item list, re-read after all four passes.
            return dsinfo;
        }


        /// <summary>
        /// Forwards the three strings unchanged; the DAO result also stays in trinfo.
        /// </summary>
        public transitinfo updataPrivileges(string strPost,string strDepartment,string strPrivileges)
        {
            trinfo = privilegesDAO.updataPrivileges(strPost,strDepartment,strPrivileges);
            return trinfo;
        }
        #endregion
        
        #region 岗位权限管理
        public datasetinfo selectXiangmu(string strPost)
        {
            trinfo = publicclassDAO.selectproject("kq_postanddepartment", strPost);
            if (trinfo.strException != null)
            {
                // The message is written onto the object dsinfo currently holds, which may still
                // carry data from an earlier call.
                dsinfo.strException = trinfo.strException;
                return dsinfo;
            }
            else
            {
                // If the project check on kq_postanddepartment reports fewer than one column for
                // this post, a full postPrivileges sync runs first. Its returned set is discarded,
                // and only its writes matter.
                if (trinfo.columnscount < 1)
                {
                    datasetinfo ds_xiangmu = postPrivileges();
                    ds_xiangmu = null;
                }
                dsinfo = privilegesDAO.selectXiangmu(strPost);
                return dsinfo;
            }
        }


        /// <summary>
        /// Plain pass-throughs to the privileges DAO, with the result kept in dsinfo.
        /// </summary>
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
        #endregion

        #region 获得工号对应的岗位权限
        /// <summary>
        /// Looks up a staff member by the given key and returns the permission list named in the
        /// first row's "权限" column. An empty result set is returned with an error message.
        /// </summary>
        public datasetinfo staff_departmentPermissions(string strZhengjian)
        {
            // A failed lookup returns the staff set itself, carrying the DAO's exception.
            datasetinfo ds_staff = staffDAO.selectstaff_zhengjian(strZhengjian);
            if (ds_staff.strException != null)
            {
                return ds_staff;
            }
            else
            {
                if (ds_staff.ds.Tables[0].Rows.Count == 0)
                {
                    ds_staff.strException = "未找到对应的员工信息";
                    return ds_staff;
                }
                // Only the first matching staff row is read. Its "权限" value is passed as the post
                // argument of selectXiangmu, so the result is the privilege items stored under
                // that value.
                string strPrivileges = ds_staff.ds.Tables[0].Rows[0]["权限"].ToString();
                //输出岗位权限列表
                dsinfo = privilegesDAO.selectXiangmu(strPrivileges);
                return dsinfo;
            }
           
        }
        #endregion

        /// <summary>
        /// Shared by all methods. privilegesDAO serves both the sync and the lookups,
        /// publicclassDAO is used only by selectXiangmu, and staffDAO only by
        /// staff_departmentPermissions.
        /// </summary>
        ls_publicclass publicclassDAO = new ls_publicclass();
        GARTATRO.Model.transitinfo trinfo = new transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new datasetinfo();
        kq_privilegesDAO privilegesDAO = new kq_privilegesDAO();

        ls_staffDAO staffDAO = new ls_staffDAO();
    }
}
