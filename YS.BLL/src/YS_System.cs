/*
 * Maintenance facade for the print system's lookup lists: storage places, departments with their
 * checker, print workers and categories. Each method makes one DAO call, stores the result in the
 * shared trinfo or dsinfo field and returns it unchanged. No validation or logging is done here;
 * inputs reach the DAOs exactly as given, so empty or repeated values are handled, or not, by the
 * DAO.
 */
using System.Security.Cryptography;

namespace YS.BLL
{
    public class YS_System 
    {
        /// <summary>
        /// Reassigned by every call, so these fields hold only the most recent DAO result.
        /// </summary>
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private YS.DAL_SQL.ys_placeDAO ys_placeDAO = new YS.DAL_SQL.ys_placeDAO();
        private YS.DAL_SQL.ys_departmentDAO ys_departmentDAO = new YS.DAL_SQL.ys_departmentDAO();
        private YS.DAL_SQL.ys_workerDAO ys_workerDAO = new YS.DAL_SQL.ys_workerDAO();
        private YS.DAL_SQL.ys_categoriesDAO ys_categoriesDAO = new YS.DAL_SQL.ys_categoriesDAO();
        /// <summary>
        /// 录入印刷操作用的位置
        /// </summary>
        /// <param name="place"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo insplace(string place)
        {
            // Each place is stored as a single string, and delplace removes a place by that same
            // string.
            trinfo = ys_placeDAO.insplace(place);
            return trinfo;
        }
        /// <summary>
        /// 查询位置
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectplace()
        {
            dsinfo = ys_placeDAO.selectplace();
            return dsinfo;
        }

        /// <summary>
        /// 录入机构
        /// </summary>
        /// <param name="department"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo insdepartment(string department, string checkerid, string checkername)
        {
            // Each department is stored with the id and name of its checker;
            // selectdepartment(checkerid) filters by that id.
            trinfo = ys_departmentDAO.insdepartment(department, checkerid, checkername);
            return trinfo;
        }
        /// <summary>
        /// 查询机构
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectdepartment()
        {
            dsinfo = ys_departmentDAO.selectdepartment();
            return dsinfo;
        }
        /// <summary>
        /// 按照审核人查询机构
        /// </summary>
        /// <param name="checkerid"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectdepartment(string checkerid)
        {
            // Overload that filters departments by the checker id given to insdepartment.
            dsinfo = ys_departmentDAO.selectdepartment(checkerid);
            return dsinfo;

        }
        /// <summary>
        /// 录入印刷人员
        /// </summary>
        /// <param name="checkerid"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo insworker(string checkerid, string checkername)
        {
            // Workers are added by staff id and name, and delWorkid removes them by the same staff
            // id.
            trinfo = ys_workerDAO.insworker(checkerid, checkername);
            return trinfo;
        }
        /// <summary>
        /// 查询印刷人员
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectworker()
        {
            dsinfo = ys_workerDAO.selectworker();
            return dsinfo;
        }
        /// <summary>
        /// 按照工号查询印刷人员
        /// </summary>
        /// <param name="strWorkerid"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectworker(string strWorkerid)
        {
            // Looks up one worker by staff id; an empty result comes back as a dataset with no
            // rows rather than an error, if the DAO reports it that way.
            dsinfo = ys_workerDAO.selectworker(strWorkerid);
            return dsinfo;

        }
        /// <summary>
        /// 录入类别
        /// </summary>
        /// <param name="categories"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo inscategories(string categories)
        {
            // Each category is stored as a single string and is removed by the same string in
            // delcategories.
            trinfo = ys_categoriesDAO.inscategories(categories);
            return trinfo;
        }
        /// <summary>
        /// 查询类别
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectcategories()
        {
            dsinfo = ys_categoriesDAO.selectcategories();
            return dsinfo;
        }
        /// <summary>
        /// 删除印刷人员
        /// </summary>
        /// <param name="Staffid"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo delWorkid(string Staffid)
        {
            // Deletes by staff id; the result is whatever the DAO reports, including a rowsnum of
            // 0 if nothing matched.
            trinfo = ys_workerDAO.delWorkid(Staffid);
            return trinfo;
        }
        /// <summary>
        /// 删除机构
        /// </summary>
        /// <param name="department"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo delDepartment(string department)
        {
            // Deletes by department name, the same key used by insdepartment.
            trinfo = ys_departmentDAO.delDepartment(department);
            return trinfo;
        }
        /// <summary>
        /// 删除位置
        /// </summary>
        /// <param name="place"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo delplace(string place)
        {
            trinfo = ys_placeDAO.delplace(place);
            return trinfo;
        }
        /// <summary>
        /// 删除类别
        /// </summary>
        /// <param name="categories"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo delcategories(string categories)
        {
            // Deletes by category text; this method does not check whether an application still
            // uses that category.
            trinfo = ys_categoriesDAO.delcategories(categories);
            return trinfo;
        }
    }
}
