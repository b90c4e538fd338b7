/*
 * Manages wage categories: each row in gz_project_a pairs a category name with its own wage table,
 * named gz_wage plus the row's id. Adding a category inserts the row and then creates that table.
 * Deleting one drops the table first and then the row. Renaming also rewrites the category name in
 * gz_project_b. Results come back in TransitInfo, with StrException set on failure and SuccessRows
 * giving the affected count. The instance's trinfo field holds the latest one, so calls on one
 * instance share it.
 */
using GZ.DAL_SQL;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace GZ.BLL
{
    public class GZProject
    {
        private readonly Mg mg = new Mg();
        private readonly GzProjectDAO projectDAO = new GzProjectDAO();
        private readonly GzProjectBDAO projectBDAO = new GzProjectBDAO();
        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly LSPublicClassDAO PublicClassDAO = new LSPublicClassDAO();

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="Project"></param>
        /// <param name="View0"></param>
        /// <param name="Managers"></param>
        /// <returns></returns>
        public TransitInfo AddProject(string Project, string View0, string Managers)
        {
            // An existing name is skipped without error: nothing is written, and whatever
            // TransitInfo the field already holds is returned.
            if (PublicClassDAO.ExistValue("gz_project_a", "project", Project) == false)
            {
                // The new id is one past the current maximum, e.g. with max id 4 the category gets
                // id 5 and table gz_wage5.
                var nId = PublicClassDAO.GetMaxField("id", "gz_project_a") + 1;
                var strWages = "gz_wage" + nId.ToString(mg.Cu());

                trinfo = projectDAO.AddProjectA(nId, Project, strWages, View0, Managers);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }

                if (trinfo.SuccessRows > 0)
                {
                    // A leftover table with the same name is dropped so that AddTable starts from
                    // a fresh table.
                    if (PublicClassDAO.ExistTable(strWages) == true)
                    {
                        trinfo = PublicClassDAO.DelTable(strWages);
                        if (trinfo.StrException != null)
                        {
                            return trinfo;
                        }
                    }

                    trinfo = projectDAO.AddTable(strWages);
                }
                else
                {
                    // A zero-row insert is turned into an error, so callers that check only
                    // StrException still see the failure.
                    trinfo.StrException = "添加失败";
                }
            }

            return trinfo;
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="Project"></param>
        /// <returns></returns>
        public TransitInfo DelProject(string Project)
        {
            // The table name is read before the row is deleted, since it comes from that row.
            var strTableName = projectDAO.GetTableName(Project);
            //删除数据表
            if (PublicClassDAO.ExistTable(strTableName) == true)
            {
                trinfo = PublicClassDAO.DelTable(strTableName);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }

            //删除
            trinfo = projectDAO.DelProject(Project);
            if (trinfo.StrException != null)
            {
                return trinfo;
            }

            // After deletion both the row and the table are checked again. SuccessRows is 1 only
            // when neither remains; otherwise it is 0 with no exception set.
            if (PublicClassDAO.ExistValue("gz_project_a", "project", Project) == true)
            {
                trinfo.SuccessRows = 0;
                return trinfo;
            }

            if (PublicClassDAO.ExistTable(strTableName) == true)
            {
                trinfo.SuccessRows = 0;
                return trinfo;
            }

            trinfo.SuccessRows = 1;
            return trinfo;
        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="OldProject"></param>
        /// <param name="NewProject"></param>
        /// <param name="View0"></param>
        /// <param name="Managers"></param>
        /// <returns></returns>
        public TransitInfo EditProject(string OldProject, string NewProject, string View0, string Managers)
        {
            // If the category row update fails, gz_project_b is left untouched.
            trinfo = projectDAO.EditProject(OldProject, NewProject, View0, Managers);
            if (trinfo.StrException != null)
            {
                return trinfo;
            }

            // References in gz_project_b are renamed to match the new category name. The result is
            // the category's own update: a category may have no fields yet.
            TransitInfo fields = projectBDAO.UpdateProjectA(OldProject, NewProject);

            return fields.StrException != null ? fields : trinfo;
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <returns></returns>
        public DataSetInfo SelectTree()
        {
            dsinfo = projectDAO.SelectProject();
            return dsinfo;
        }

        /// <summary>
        /// 查单位可见项目
        /// </summary>
        /// <param name="Project"></param>
        /// <returns></returns>
        public string SelectView0(string Project)
        {
            return projectDAO.SelectView0(Project);
        }
    }
}
