/*
 * Business-layer wrappers for questionnaire options and their links to questions; each method
 * hands its arguments to one or more item DAOs. There are two parallel sets of methods. The
 * PascalCase ones return TransitInfo or DataSetInfo from DcItemsDAO and DcProjectItemsDAO. The
 * lowercase ones return transitinfo or datasetinfo from dcItemsDAO, dc_listDAO and
 * dcprojectitemsDAO. Multi-step deletes run in a fixed order and stop at the first result whose
 * exception text is set.
 */
using GARTATRO.Model;

namespace DC.BLL
{
    public class DCItems
    {
        /// <summary>
        /// These fields hold the result of the last lowercase call, so each such call overwrites
        /// what the previous one left.
        /// </summary>
        private transitinfo trinfo = new transitinfo();
        private datasetinfo dsinfo = new datasetinfo();

        private DC.DAL_SQL.dcItemsDAO dcItemsDAO = new DC.DAL_SQL.dcItemsDAO();
        private DAL_SQL.dc_listDAO listDAO = new DAL_SQL.dc_listDAO();
        private DAL_SQL.dcprojectitemsDAO dcprojectitemsDAO = new DAL_SQL.dcprojectitemsDAO();
        private DAL_SQL.DcItemsDAO itemsDAO = new DAL_SQL.DcItemsDAO();
        private DAL_SQL.DcProjectItemsDAO projectItemsDAO = new DAL_SQL.DcProjectItemsDAO();

        /// <summary>
        /// 添加一个选项，RowId 为新选项的 id
        /// </summary>
        public TransitInfo AddItems(string itemcontent)
        {
            return itemsDAO.AddItems(itemcontent);
        }
        /// <summary>
        /// 删除选项：先删答卷中的该选项，再删题目与选项的关联，最后删选项；出错即停
        /// </summary>
        public TransitInfo DelItem(string id)
        {
            TransitInfo info = new DAL_SQL.DcListDAO().DelItem(id);
            if (info.StrException != null) { return info; }
            info = projectItemsDAO.DelProjectItems(id);
            if (info.StrException != null) { return info; }
            return itemsDAO.DelItem(id);
        }
        public TransitInfo UpdateItem(string id, string itemcontent)
        {
            return itemsDAO.UpdateItem(id, itemcontent);
        }
        public DataSetInfo SelectProjectItems(string projectid, string dimensional)
        {
            return projectItemsDAO.SelectProjectItems(projectid, dimensional);
        }
        public DataSetInfo SelectProjectItems(string projectid)
        {
            return projectItemsDAO.SelectProjectItems(projectid);
        }
        /// <summary>
        /// Lowercase counterpart of DelItem. It runs the same three steps in the same order through
        /// the lowercase DAOs and returns the first result with strException set, or else the
        /// dcItemsDAO.delItem result.
        /// </summary>
        public transitinfo delItem(string id)
        {
            trinfo = listDAO.delItem(id);
            if (trinfo.strException != null) { return trinfo; }
            trinfo = dcprojectitemsDAO.delprojectitems(id);
            if (trinfo.strException != null) { return trinfo; }
            trinfo = dcItemsDAO.delItem(id);
            return trinfo;
        }
        public transitinfo updateItem(string id, string itemcontent)
        {
            trinfo = dcItemsDAO.updateItem(id, itemcontent);
            return trinfo;
        }
        /// <summary>
        /// Links an option to a question only when SelectItemCount reports zero existing links for
        /// that projectid, dimensional and itemid. Otherwise nothing is written and a new default
        /// TransitInfo is returned, so a duplicate request does not produce an error.
        /// </summary>
        public TransitInfo AddProjectItems(string projectid, string dimensional, string itemid)
        {
            TransitInfo info = new TransitInfo();
            if (projectItemsDAO.SelectItemCount(projectid, dimensional, itemid) == 0)
            {
                info = projectItemsDAO.AddProjectItems(projectid, dimensional, itemid);
            }
            return info;
        }
        public datasetinfo selectProjectItems(string projectid, string dimensional)
        {
            dsinfo = dcprojectitemsDAO.selectProjectItems(projectid, dimensional);
            return dsinfo;
        }
        public datasetinfo selectProjectItems(string projectid)
        {
            dsinfo = dcprojectitemsDAO.selectProjectItems(projectid);
            return dsinfo;
        }
    }
}
