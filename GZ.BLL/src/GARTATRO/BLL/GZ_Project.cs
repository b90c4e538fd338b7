/*
 * Keeps wage project records and their per-project wage tables in step through gz_projectDAO, and
 * rewrites ASP.NET site map XML menus so that they show nodes for each project. Every method
 * writes its outcome into the shared trinfo field, where nException above 0 means failure and
 * rowsnum 1 means success, and returns that object. The three Update_ methods each read the
 * project list, add missing nodes through insSiteMapNode, and then remove children whose titles no
 * longer match a project through delSiteMapNode. Each of these helper calls loads the menu file,
 * edits it and saves it again.
 */
using System;

using System.Xml;

using GARTATRO.Model;
using GARTATRO.DAL_SQL;


namespace GARTATRO.BLL
{
    /// <summary>
    /// 存取工资项目(工资管理)
    /// </summary>
    public class GZ_Project
    {
        /// <summary>
        /// One DAO instance serves every database call this object makes.
        /// </summary>
        private gz_projectDAO projectDAO = new gz_projectDAO();
        /// <summary>
        /// Shared result object; most steps replace it with the DAO's own result, while the XML
        /// methods change fields on it in place, so rowsnum can carry over from an earlier call on
        /// the same instance.
        /// </summary>
        private transitinfo trinfo = new transitinfo();

        /// <summary>
        /// 增加项目.
        /// </summary>
        /// <param name="strProject">项目名称</param>
        /// <returns>1成功，0失败</returns>
        public transitinfo AddProject(string strProject)
        {
            // A duplicate name stops the method here, and the caller sees rowscount above 0 from
            // this lookup.
            trinfo = projectDAO.selectProjectRows(strProject);
            if (trinfo.nException > 0)
            {
                return trinfo;
            }
            if (trinfo.rowscount > 0)
            {
                return trinfo;
            }

            trinfo = null;
            trinfo = new transitinfo();
            // The DAO result's rowscount is read as the current highest project id.
            trinfo = projectDAO.selectProjectMaxId();
            if (trinfo.nException > 0)
            {
                return trinfo;
            }
            // The new id is one past the highest; for example, a highest id of 3 gives 4 and the
            // table name "gz_wage4".
            int nmax = trinfo.rowscount + 1;

            trinfo = null;
            string strTableName = "gz_wage" + nmax.ToString();
            trinfo = new transitinfo();
            // The project row is inserted before its table exists, and rowsnum records how many
            // rows the insert reported.
            trinfo = projectDAO.AddProjectA(nmax, strProject, strTableName);
            if (trinfo.nException > 0)
            {
                return trinfo;
            }
            int nrown1 = trinfo.rowsnum;

            trinfo = null;
            trinfo = new transitinfo();
            // A positive count here makes the method drop the table before AddTable, so a leftover
            // table with the generated name is replaced instead of reused.
            trinfo = projectDAO.selectTableRows(strTableName);
            if (trinfo.nException > 0)
            {
                return trinfo;
            }
            if (trinfo.rowscount > 0)
            {
                trinfo.rowscount = 0;

                trinfo = null;
                trinfo = new transitinfo();
                trinfo = projectDAO.delTable(strTableName);
                if (trinfo.nException > 0)
                {
                    return trinfo;
                }
            }
            
            trinfo = null;
            trinfo = new transitinfo();
            // Creates the wage table, and rowsnum holds the DAO's report of the creation.
            trinfo = projectDAO.AddTable(strTableName);
            if (trinfo.nException > 0)
            {
                return trinfo;
            }
            int nrows2 = trinfo.rowsnum;

            // Success is reported as rowsnum 1 only when both the row insert and the table
            // creation report a positive count. Otherwise the AddTable value stays, and a failed
            // insert is not undone.
            if ((nrown1 > 0) && (nrows2 > 0))
            {
                trinfo.rowsnum = 1;
            }

            return trinfo;
        }

        /// <summary>
        /// 删除项目
        /// </summary>
        /// <param name="strProject">项目名称</param>
        /// <returns>1成功，0失败</returns>
        public transitinfo DelProject(string strProject)
        {
            // The project row supplies the wage table name; an empty result returns rowsnum 0.
            datasetinfo dsinfo = projectDAO.selectProjectAll(strProject);
            // The error code is copied into the shared field object, which is then returned.
            if (dsinfo.nException > 0)
            {
                trinfo.nException = dsinfo.nException;
                return trinfo;
            }
            // An unknown project name gives a fresh result with rowsnum 0 and nException at its
            // default.
            if (dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                trinfo = new transitinfo();
                trinfo.rowsnum = 0;
                return trinfo;
            }

            // The wage table name comes from the project row's tablename column, and the table is
            // dropped only when this check finds it.
            trinfo = projectDAO.selectTableRows(dsinfo.ds.Tables[0].Rows[0]["tablename"].ToString());
            if (trinfo.nException > 0)
            {
                return trinfo;
            }
            if (trinfo.rowscount > 0)
            {
                trinfo = null;
                trinfo = new transitinfo();
                trinfo = projectDAO.delTable(dsinfo.ds.Tables[0].Rows[0]["tablename"].ToString());
                if (trinfo.nException > 0)
                {
                    return trinfo;
                }
            }

            trinfo = null;
            trinfo = new transitinfo();
            // The project row is deleted after its table, so the table name read above is still
            // valid at this point.
            trinfo = projectDAO.delProject(strProject);
            if (trinfo.nException > 0)
            {
                return trinfo;
            }

            trinfo = null;
            trinfo = new transitinfo();
            // Re-reads the project row to confirm the delete; if any row is still found, the
            // method returns with rowsnum 0.
            trinfo = projectDAO.selectProjectRows(strProject);
            if (trinfo.nException > 0)
            {
                return trinfo;
            }
            if (trinfo.rowscount > 0)
            {
                trinfo.rowsnum = 0;
                return trinfo;
            }

            trinfo = null;
            trinfo = new transitinfo();
            // The second table check confirms the drop; only when both the row and the table are
            // gone is rowsnum set to 1.
            trinfo = projectDAO.selectTableRows(dsinfo.ds.Tables[0].Rows[0]["tablename"].ToString());
            if (trinfo.nException > 0)
            {
                return trinfo;
            }
            if (trinfo.rowscount > 0)
            {
                trinfo.rowsnum = 0;
                return trinfo;
            }
            trinfo.rowsnum = 1;
            
            return trinfo;
        }

        /// <summary>
        /// 修改项目名，连同项目表一起修改
        /// </summary>
        /// <param name="oldProject">原项目名称</param>
        /// <param name="newProject">修改后项目名称</param>
        /// <returns></returns>
        public transitinfo EditProject(string oldProject, string newProject)
        {
            // Renames through the DAO, and then returns the row-count lookup for the new name, so
            // callers read rowscount to see whether the renamed project is found.
            trinfo = projectDAO.EditProject(oldProject, newProject);
            if (trinfo.nException > 0)
            {
                return trinfo;
            }

            trinfo=null;
            trinfo = new transitinfo();
            trinfo = projectDAO.selectProjectRows(newProject);
            return trinfo;
        }
        
        /// <summary>
        /// 选择项目树
        /// </summary>
        /// <returns></returns>
        public datasetinfo selecttree()
        {
            // Returns the full project list, the same source the menu updates iterate.
            datasetinfo trinfo = projectDAO.selectProject();

            return trinfo;
        }

        /// <summary>
        /// 动态添加工资项目到工资查询登陆菜单中
        /// </summary>
        /// <param name="path">登陆菜单xml所在的文件路径</param>
        /// <returns>nException=-1,操作成功; nException=1 发生错误.</returns>
        public transitinfo Update_gz_leftlogin_sitemap(string path)
        {
            // Starts as -1 (no error); any later step that fails replaces this object or sets 1.
            trinfo.nException = -1;

            XmlDocument doc;
            string strFilePath = path;
            // XPath of the menu branch that holds one node per project.
            string strParentNode = "/siteMap/siteMapNode[@title='工资查询管理']";
            // New project nodes are inserted before the sibling with this title. If that sibling
            // is absent, InsertBefore gets a null reference node and appends at the end.
            string strNextNode = "工资查询设置";
            string strNode = "";
            string strTitle;
            string strURL = "";
            string strC = "";

            // On a database error the code is copied and the method returns at once.
            GARTATRO.Model.datasetinfo dsinfo = projectDAO.selectProject();
            if (dsinfo.nException > 0)
            {
                trinfo.nException = dsinfo.nException;
                return trinfo;
            }

            doc = new XmlDocument();
            doc.XmlResolver = null;
            // This copy of the file is loaded before any additions and is only used to list the
            // existing children for the removal pass.
            doc.Load(strFilePath);
            XmlNode selectedNode = doc.SelectSingleNode(strParentNode);

            #region 如果项目表中增加数据，则在菜单中添加工资项目信息
            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
            {
                strURL = "";
                strNode = "";
                strTitle = "";
                strC = "";

                strTitle = dsinfo.ds.Tables[0].Rows[i]["project"].ToString();
                // Adds the project's parent node; a node with the same title is left as it is, so
                // rerunning does not create duplicates or update existing URLs.
                trinfo = insSiteMapNode(strTitle, strParentNode, strNextNode, strFilePath, strURL);
                if (trinfo.nException > 0)
                {
                    return trinfo;
                }

                // XPath of the project node just ensured, used as the parent for its three child
                // links.
                strC = strParentNode + "/siteMapNode[@title='" + strTitle + "']";

                // Titles of odd length get a trailing "^" in the query value. For example, "Bonus"
                // (5 characters) gives projectA=Bonus^, while a 4-character title gets no caret;
                // the same rule is used for every URL built in this class.
                if (strTitle.Length % 2 == 0)
                {
                    strURL = "~/gz/admin/login_wage.aspx?projectA=" + strTitle;
                }
                else
                {
                    strURL = "~/gz/admin/login_wage.aspx?projectA=" + strTitle + "^";
                }
                strNode = strTitle + "明细";
                // The four-argument overload appends the child at the end and sets target to
                // mainframe.
                trinfo = insSiteMapNode(strNode, strC, strFilePath, strURL);
                if (trinfo.nException > 0)
                {
                    return trinfo;
                }

                if (strTitle.Length % 2 == 0)
                {
                    strURL = "~/gz/admin/login_wagesum.aspx?projectA=" + strTitle;
                }
                else
                {
                    strURL = "~/gz/admin/login_wagesum.aspx?projectA=" + strTitle + "^";
                }
                strNode = strTitle + "数据统计";
                trinfo = insSiteMapNode(strNode, strC, strFilePath, strURL);
                if (trinfo.nException > 0)
                {
                    return trinfo;
                }

                if (strTitle.Length % 2 == 0)
                {
                    strURL = "~/gz/admin/login_wageupload.aspx?projectA=" + strTitle;
                }
                else
                {
                    strURL = "~/gz/admin/login_wageupload.aspx?projectA=" + strTitle + "^";
                }
                strNode = strTitle + "批量导入";
                trinfo = insSiteMapNode(strNode, strC, strFilePath, strURL);
                if (trinfo.nException > 0)
                {
                    return trinfo;
                }
            }

            #endregion

            #region 如果项目表中删除项目，则从菜单中删除对应工资项目的信息
            bool strFind;
            // Walks the children as loaded before the additions. Deletions happen in the file
            // through delSiteMapNode, not in this in-memory copy, so the index-based loop does not
            // skip nodes.
            for (int i = 0; i < selectedNode.ChildNodes.Count; i++)
            {
                strFind = false;

                for (int j = 0; j < dsinfo.ds.Tables[0].Rows.Count; j++)
                {
                    // Linear search over all projects; strFind ends true if any project title
                    // equals this child's title.
                    if (selectedNode.ChildNodes[i].Attributes["title"].Value == dsinfo.ds.Tables[0].Rows[j]["project"].ToString())
                    {
                        strFind = true;
                    }
                }
                // The settings node is never removed, even though it matches no project.
                if ((selectedNode.ChildNodes[i].Attributes["title"].Value != "工资查询设置") && (strFind == false))
                {
                    // Removing a project node also removes its three child links, since
                    // RemoveChild takes the whole subtree.
                    trinfo = delSiteMapNode(selectedNode.ChildNodes[i].Attributes["title"].Value, strParentNode, strFilePath);
                    if (trinfo.nException > 0)
                    {
                        return trinfo;
                    }
                }
            }

            #endregion

            // Reached only when no helper call returned an error.
            trinfo.rowsnum = 1;

            return trinfo;
        }

        /// <summary>
        /// 动态添加工资项目到工资查询默认菜单中
        /// </summary>
        /// <param name="path">默认菜单xml所在的文件路径</param>
        /// <returns>nException=-1,操作成功; nException=1 发生错误.</returns>
        public transitinfo Update_gz_leftDefault_sitemap(string path)
        {
            trinfo.nException = -1;

            string strFilePath = path;
            // Personal-wage menu branch; here each project is one leaf node directly under this
            // path.
            string strParentNode = "/siteMap/siteMapNode[@title='工资查询']/siteMapNode[@title='个人工资查询']";
            
            string strURL = "";
            string strTitle;

            //****创建选择语句****
            GARTATRO.Model.datasetinfo ds = projectDAO.selectProject();

            if (ds.nException > 0)
            {
                trinfo.nException = ds.nException;
                return trinfo;
            }

            XmlDocument doc;
            doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(strFilePath);
            XmlNode selectedNode = doc.SelectSingleNode(strParentNode);

            #region 如果项目表中增加数据，则在菜单中添加工资项目信息
            for (int i = 0; i < ds.ds.Tables[0].Rows.Count; i++)
            {
                strURL = "";
                strTitle = "";

                strTitle = ds.ds.Tables[0].Rows[i]["project"].ToString();

                if (strTitle.Length % 2 == 0)
                {
                    // Assigns strURL twice in one expression; the result is the same as a single
                    // assignment.
                    strURL = strURL = "~/gz/show/wage.aspx?projectA=" + strTitle;
                }
                else
                {
                    strURL = strURL = "~/gz/show/wage.aspx?projectA=" + strTitle + "^";
                }

                // Appended at the end with target mainframe; an existing node with this title is
                // skipped.
                trinfo = insSiteMapNode(strTitle, strParentNode, strFilePath, strURL);
                if (trinfo.nException > 0)
                {
                    return trinfo;
                }
            }

            #endregion

            #region 如果项目表中删除项目，则从菜单中删除对应工资项目的信息
            bool strFind;
            for (int i = 0; i < selectedNode.ChildNodes.Count; i++)
            {
                strFind = false;

                for (int j = 0; j < ds.ds.Tables[0].Rows.Count; j++)
                {
                    if (selectedNode.ChildNodes[i].Attributes["title"].Value == ds.ds.Tables[0].Rows[j]["project"].ToString())
                    {
                        strFind = true;
                    }
                }
                // Unlike the login menu, this branch has no protected node: every child whose
                // title matches no project is removed.
                if (strFind == false)
                {
                    trinfo = delSiteMapNode(selectedNode.ChildNodes[i].Attributes["title"].Value, strParentNode, strFilePath);
                    if (trinfo.nException > 0)
                    {
                        return trinfo;
                    }
                }
            }

            #endregion

            trinfo.rowsnum = 1;

            return trinfo;
        }

        /// <summary>
        /// 动态添加工资项目到部门工资查询默认菜单中
        /// </summary>
        /// <param name="path">默认菜单xml所在的文件路径</param>
        /// <returns>nException=-1,操作成功; nException=1 发生错误.</returns>
        public transitinfo Update_gz_leftDefault_department_sitemap(string path)
        {
            trinfo.nException = -1;

            string strFilePath = path;
            // Department menu branch, where each project gets two sibling leaves: its title and
            // its title followed by 数据统计.
            string strParentNode = "/siteMap/siteMapNode[@title='工资查询']/siteMapNode[@title='部门工资查询']";

            string strURL = "";
            string strTitle; 
            
            //****创建选择语句****
            GARTATRO.Model.datasetinfo ds = projectDAO.selectProject();

            if (ds.nException > 0)
            {
                trinfo.nException = ds.nException;
                return trinfo;
            }

            XmlDocument doc;
            doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(strFilePath);
            XmlNode selectedNode = doc.SelectSingleNode(strParentNode);

            #region 如果项目表中增加数据，则在菜单中添加工资项目信息
            for (int i = 0; i < ds.ds.Tables[0].Rows.Count; i++)
            {
                strURL = "";
                strTitle = "";

                strTitle = ds.ds.Tables[0].Rows[i]["project"].ToString();

                if (strTitle.Length % 2 == 0)
                {
                    strURL = "~/gz/show/departmentwage.aspx?projectA=" + strTitle;
                }
                else
                {
                    strURL = "~/gz/show/departmentwage.aspx?projectA=" + strTitle + "^";
                }

                // The detail leaf links to departmentwage.aspx, and the statistics leaf added
                // below links to departmentwagesum.aspx.
                trinfo = insSiteMapNode(strTitle, strParentNode, strFilePath, strURL);
                if (trinfo.nException > 0)
                {
                    return trinfo;
                }

                if (strTitle.Length % 2 == 0)
                {
                    strURL = "~/gz/show/departmentwagesum.aspx?projectA=" + strTitle;
                }
                else
                {
                    strURL = "~/gz/show/departmentwagesum.aspx?projectA=" + strTitle + "^";
                }

                // The statistics leaf sits beside the detail leaf, not under it, which is why the
                // removal check below tests both titles.
                trinfo = insSiteMapNode(strTitle+"数据统计", strParentNode, strFilePath, strURL);
                if (trinfo.nException > 0)
                {
                    return trinfo;
                }
            }

            #endregion

            #region 如果项目表中删除项目，则从菜单中删除对应工资项目的信息
            bool strFind;
            for (int i = 0; i < selectedNode.ChildNodes.Count; i++)
            {
                strFind = false;

                for (int j = 0; j < ds.ds.Tables[0].Rows.Count; j++)
                {
                    // A child is kept if it matches a project either by its bare title or by its
                    // title plus 数据统计.
                    if ((selectedNode.ChildNodes[i].Attributes["title"].Value == ds.ds.Tables[0].Rows[j]["project"].ToString())
                        || (selectedNode.ChildNodes[i].Attributes["title"].Value == ds.ds.Tables[0].Rows[j]["project"].ToString() + "数据统计"))
                    {
                        strFind = true;
                    }
                }
                if (strFind == false)
                {
                    trinfo = delSiteMapNode(selectedNode.ChildNodes[i].Attributes["title"].Value, strParentNode, strFilePath);
                    if (trinfo.nException > 0)
                    {
                        return trinfo;
                    }
                }
            }

            #endregion

            // Reached only when every insert and delete finished without an error code.
            trinfo.rowsnum = 1;

            return trinfo;
        }

        /// <summary>
        /// 中间层插入菜单节点
        /// </summary>
        /// <param name="strNode">插入的节点名</param>
        /// <param name="strParentNode">插入的父节点</param>
        /// <param name="strNextNode">插入到此节点之前</param>
        /// <param name="strFilePath">菜单文件路径</param>
        /// <param name="strURL">节点对应的连接地址</param>
        /// <returns></returns>
        public transitinfo insSiteMapNode(string strNode, string strParentNode, string strNextNode, string strFilePath, string strURL)
        {
            // Resets only the error code; rowsnum is not reset, so when no node is added the
            // returned value may still hold an earlier 1.
            trinfo.nException = -1;

            XmlDocument doc;
            doc = new XmlDocument();
            doc.XmlResolver = null;
            // The load runs outside the try block, so a missing or malformed file throws to the
            // caller instead of being logged.
            doc.Load(strFilePath);

            XmlNode selectedNode = doc.SelectSingleNode(strParentNode);
            XmlNode selectedNode1 = null;

            // May be null, in which case the new node is appended as the last child.
            XmlNode selectedNode2 = doc.SelectSingleNode(strParentNode + "/siteMapNode[@title='" + strNextNode + "']");

            XmlElement newUser = doc.CreateElement("siteMapNode");

            try
            {
                // An empty or null name leaves the file untouched and returns without an error.
                if ((strNode != "") && (strNode != null))
                {
                    selectedNode1 = doc.SelectSingleNode(strParentNode + "/siteMapNode[@title='" + strNode + "']");
                    // Inserts only when the parent has no child with this title, which makes
                    // repeated calls with the same title do nothing.
                    if (selectedNode1 == null)
                    {
                        newUser.SetAttribute("title", strNode);
                        if ((strURL != "") && (strURL != null))
                        {
                            newUser.SetAttribute("url", strURL);
                        }
                        selectedNode.InsertBefore(newUser, selectedNode2);
                        // Saves after each single insertion, so the next helper call, which
                        // reloads the file, sees this node.
                        doc.Save(strFilePath);
                        trinfo.rowsnum = 1;
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures inside the try are recorded through ls_exception with this location
                // text, and reported to the caller as nException 1.
                ls_exception lsexception = new ls_exception();
                lsexception.insexception("GZ_Project.cs insSiteMapNode", ex.Message);

                trinfo.nException = 1;
                return trinfo;
            }

            return trinfo;
        }

        /// <summary>
        /// 中间层插入菜单节点
        /// </summary>
        /// <param name="strNode">插入的节点名</param>
        /// <param name="strParentNode">插入的父节点</param>
        /// <param name="strFilePath">菜单文件路径</param>
        /// <param name="strURL">节点对应的连接地址</param>
        /// <returns></returns>
        public transitinfo insSiteMapNode(string strNode, string strParentNode, string strFilePath, string strURL)
        {
            trinfo.nException = -1;

            XmlDocument doc;
            doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(strFilePath);

            XmlNode selectedNode = doc.SelectSingleNode(strParentNode);
            XmlNode selectedNode1 = null;

            XmlElement newUser = doc.CreateElement("siteMapNode");

            try
            {
                if ((strNode != "") && (strNode != null))
                {
                    selectedNode1 = doc.SelectSingleNode(strParentNode + "/siteMapNode[@title='" + strNode + "']");
                    if (selectedNode1 == null)
                    {
                        newUser.SetAttribute("title", strNode);
                        if ((strURL != "") && (strURL != null))
                        {
                            newUser.SetAttribute("url", strURL);
                        }
                        newUser.SetAttribute("target", "mainframe");
                        // Differs from the five-argument overload in appending at the end and in
                        // adding target="mainframe".
                        selectedNode.AppendChild(newUser);
                        doc.Save(strFilePath);
                        trinfo.rowsnum = 1;
                    }
                }
            }
            catch (Exception ex)
            {
                ls_exception lsexception = new ls_exception();
                lsexception.insexception("GZ_Project.cs insSiteMapNode", ex.Message);

                // The same error convention as the other overload: the failure is logged and
                // nException is set to 1.
                trinfo.nException = 1;
                return trinfo;
            }

            return trinfo;
        }

        /// <summary>
        /// 中间层删除菜单节点，及子节点.
        /// </summary>
        /// <param name="strNode">删除的节点名</param>
        /// <param name="strParentNode">父节点名</param>
        /// <param name="strFilePath">菜单文件路径</param>
        /// <returns></returns>
        public transitinfo delSiteMapNode(string strNode, string strParentNode, string strFilePath)
        {
            trinfo.nException = -1;

            XmlDocument doc;
            doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(strFilePath);

            XmlNode selectedNode = doc.SelectSingleNode(strParentNode);
            XmlNode selectedNode1 = null;

            try
            {
                if ((strNode != "") && (strNode != null))
                {
                    // Finds the direct child with this title; a missing node is not an error and
                    // leaves rowsnum unchanged.
                    selectedNode1 = doc.SelectSingleNode(strParentNode + "/siteMapNode[@title='" + strNode + "']");
                    if (selectedNode1 != null)
                    {
                        // Removes the node together with all its descendants, then saves the file
                        // at once.
                        selectedNode.RemoveChild(selectedNode1);
                        doc.Save(strFilePath);
                        trinfo.rowsnum = 1;
                    }
                }
            }
            catch (Exception ex)
            {
                ls_exception lsexception = new ls_exception();
                lsexception.insexception("GZ_Project.cs delSiteMapNode", ex.Message);

                // Logged under the delSiteMapNode label, and reported as nException 1 so the
                // Update_ loops stop at this node.
                trinfo.nException = 1;
                return trinfo;
            }

            return trinfo;
        }
    }
}
