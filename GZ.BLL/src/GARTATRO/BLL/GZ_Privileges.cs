/*
 * Keeps the privilege table's departments and posts in step with the department and post lists
 * from LS_Departmentandpost, then returns the base privilege result set. postPrivileges reads both
 * sides, compares the first-column values as strings, inserts the values that are missing and
 * deletes the orphaned ones. It handles departments fully before posts. The other methods pass
 * straight through to the single gz_privilegesDAO held by each instance.
 */
using System;
using GARTATRO.DAL_SQL;

namespace GARTATRO.BLL
{
    /// <summary>
    /// 人事权限设置信息类 
    /// </summary>
    public class GZ_Privileges
    {
        /// <summary>
        /// One DAO object is created with each GZ_Privileges instance, and every method shares it,
        /// so the sync and the later queries run through the same object.
        /// </summary>
        gz_privilegesDAO privilegesDAO = new gz_privilegesDAO();

        #region 人事权限设置

        /// <summary>
        /// 同步权限表中的部门与岗位，并查询权限结果集
        /// </summary>
        /// <returns>执行权限结果集</returns>
        public Model.datasetinfo postPrivileges()
        {
            // The returned dataset only carries an error code until the final query replaces it.
            Model.datasetinfo _ds = new Model.datasetinfo();
            //执行查询
            Model.datasetinfo _dsD = privilegesDAO.selectDepartment();
            // Built locally as the source of the master department and post lists that the
            // privilege table is compared against.
            LS_Departmentandpost ls_departmentandpostDAO = new LS_Departmentandpost();
            //查询部门信息
            Model.datasetinfo _info = ls_departmentandpostDAO.selectdepartment();

            // Rows are matched only on column 0, compared as strings. The inner scan does not stop
            // at the first match, so 3 master departments against 2 privilege rows always make 6
            // comparisons.
            int i = 0;
            // Departments are synced both ways before posts: missing ones are inserted, then
            // privilege rows whose department is gone are deleted.
            while (i < _info.ds.Tables[0].Rows.Count)
            {
                // Reset for each master row, so a match on an earlier row never carries over.
                bool _bl = false;
                int z = 0;
                while (z < _dsD.ds.Tables[0].Rows.Count)
                {
                    //比较部门是否存在于权限表中,若存在则_bl为真
                    if (_info.ds.Tables[0].Rows[i][0].ToString() == _dsD.ds.Tables[0].Rows[z][0].ToString())
                    {
                        _bl = true;
                    }
                    z++;
                }
                //仅未存在则进行新建操作
                if (_bl == false)
                {//向权限表插入部门
                    // The first positive error code stops the whole sync and returns; rows already
                    // inserted or deleted stay changed.
                    Model.transitinfo _ti = privilegesDAO.insDepartment(_info.ds.Tables[0].Rows[i][0].ToString());
                    // Only a positive nException counts as failure; zero or a negative value lets
                    // the loop go on.
                    if (_ti.nException > 0)
                    {
                        _ds.nException = _ti.nException;
                        return _ds;
                    }
                }
                i++;
            }


            int j = 0;
            // This delete pass walks the snapshot taken before the inserts, so departments
            // inserted just now are not rechecked.
            while (j < _dsD.ds.Tables[0].Rows.Count)
            {
                // Reset for each privilege-table row; it stays false only when no master
                // department has the same column-0 string.
                bool _bl = false;
                int y = 0;
                while (y < _info.ds.Tables[0].Rows.Count)
                {
                    //比较权限表中的部门是否存在于部门信息中，若不存在则删除权限表中的该部门
                    if (_dsD.ds.Tables[0].Rows[j][0].ToString() == _info.ds.Tables[0].Rows[y][0].ToString())
                    {
                        _bl = true;
                    }
                    y++;
                }

                if (_bl == false)
                {//执行删除部门
                    // The department value comes from the pre-sync privilege snapshot, so only
                    // rows that were already in the table can be deleted here.
                    Model.transitinfo _ti = privilegesDAO.delDepartment(_dsD.ds.Tables[0].Rows[j][0].ToString());
                    if (_ti.nException > 0)
                    {
                        _ds.nException = _ti.nException;
                        return _ds;
                    }
                }
                j++;

            }

            //执行查询
            _dsD = privilegesDAO.selectPost();
            //查询岗位信息
            _info = ls_departmentandpostDAO.selectpost();

            // Both snapshots are re-read here, after the department changes, so the post
            // comparison starts from fresh data. It repeats the department logic on the posts.
            int k = 0;
            //循环增加岗位
            while (k < _info.ds.Tables[0].Rows.Count)
            {
                bool _bl = false;
                int w = 0;
                while (w < _dsD.ds.Tables[0].Rows.Count)
                {
                    //存在不新增，反之新增
                    if (_info.ds.Tables[0].Rows[k][0].ToString() == _dsD.ds.Tables[0].Rows[w][0].ToString())
                    {
                        _bl = true;
                    }
                    w++;
                }
                //仅未存在则进行新建操作
                if (_bl == false)
                {//向权限表插入岗位
                    // As with departments, an insert failure ends the whole call, and the posts
                    // already handled stay changed.
                    Model.transitinfo _ti = privilegesDAO.insPost(_info.ds.Tables[0].Rows[k][0].ToString());
                    if (_ti.nException > 0)
                    {
                        _ds.nException = _ti.nException;
                        return _ds;
                    }
                }
                k++;
            }

            //循环删除对应的岗位
            int l = 0;
            // Like the department delete pass, this walks the post snapshot taken before the post
            // inserts.
            while (l < _dsD.ds.Tables[0].Rows.Count)
            {
                bool _bl = false;
                int g = 0;
                while (g < _info.ds.Tables[0].Rows.Count)
                {
                    //比较权限表中的岗位是否存在于岗位信息中，若不存在则删除权限表中的该岗位
                    if (_dsD.ds.Tables[0].Rows[l][0].ToString() == _info.ds.Tables[0].Rows[g][0].ToString())
                    {
                        _bl = true;
                    }
                    g++;
                }

                if (_bl == false)
                {//执行删除岗位
                    Model.transitinfo _ti = privilegesDAO.delPost(_dsD.ds.Tables[0].Rows[l][0].ToString());
                    if (_ti.nException > 0)
                    {
                        _ds.nException = _ti.nException;
                        return _ds;
                    }
                }
                l++;

            }
            //重新查询最基本的结果集

            _ds = privilegesDAO.selectXiangmu();
            // The dataset returned here comes from selectXiangmu with no argument, so on success
            // the caller gets whatever that query reports rather than the error-only object built
            // at the start.
            return _ds;
        }

        /// <summary>
        /// 更新部门岗位权限
        /// </summary>
        /// <param name="strPost">岗位</param>
        /// <param name="strDepartment">部门</param>
        /// <param name="strPrivileges">权限</param>
        /// <returns>执行权限结果集</returns>
        public Model.transitinfo updataPrivileges(string strPost, string strDepartment, string strPrivileges)
        {
            // A direct pass-through that keeps the post, department and privileges argument order;
            // no sync runs first.
            return privilegesDAO.updataPrivileges(strPost, strDepartment, strPrivileges);
        }
        #endregion


        #region 查询

        /// <summary>
        /// 查询对应岗位的权限结果集
        /// </summary>
        /// <param name="strPost">岗位</param>
        /// <returns>执行权限结果集</returns>
        public Model.datasetinfo selectXiangmu(string strPost)
        {
            // This overload filters by post, unlike the parameterless selectXiangmu that
            // postPrivileges uses for its final result.
            return privilegesDAO.selectXiangmu(strPost);
        }

        /// <summary>
        /// 查询部门
        /// </summary>
        /// <returns>部门结果集</returns>
        public Model.datasetinfo selectDepartment()
        {
            // Returns the privilege table's departments as they stand, without the reconciliation
            // that postPrivileges performs.
            return privilegesDAO.selectDepartment();
        }

        /// <summary>
        /// 查询岗位
        /// </summary>
        /// <returns>岗位结果集</returns>
        public Model.datasetinfo selectPost()
        {
            // Returns the privilege table's posts as they stand; no insert or delete against the
            // post list happens here.
            return privilegesDAO.selectPost();
        }
        #endregion
    }
}
