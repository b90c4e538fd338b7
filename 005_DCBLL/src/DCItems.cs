using GARTATRO.Model;

namespace DC.BLL
{
    /// <summary>
    /// Business wrapper over the option DAOs. Every call replaces the shared trinfo or dsinfo
    /// field, so one instance should not be used from two threads at once.
    /// </summary>
    public class DCItems
    {
        private transitinfo trinfo = new transitinfo();
        private datasetinfo dsinfo = new datasetinfo();

        private DC.DAL_SQL.dcItemsDAO dcItemsDAO = new DC.DAL_SQL.dcItemsDAO();
        private DAL_SQL.dc_listDAO listDAO = new DAL_SQL.dc_listDAO();
        private DAL_SQL.dcprojectitemsDAO dcprojectitemsDAO = new DAL_SQL.dcprojectitemsDAO();

        public transitinfo AddItems(string itemcontent)
        {
            trinfo = dcItemsDAO.AddItems(itemcontent);
            return trinfo;
        }
        /// <summary>
        /// Deletes answers first, then project links, then the option itself; the first failure
        /// stops the chain and leaves later rows in place.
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
        /// Adds the link only when none exists for this project, dimension and option. A duplicate
        /// returns an empty transitinfo with no exception, so callers cannot tell it from a
        /// successful insert.
        /// </summary>
        public transitinfo AddProjectItems(string projectid, string dimensional, string itemid)
        {
            trinfo = new transitinfo();
            if (dcprojectitemsDAO.selectItemCount(projectid, dimensional, itemid) == 0)
            {
                trinfo = dcprojectitemsDAO.AddProjectItems(projectid, dimensional, itemid);
            }
            return trinfo;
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
