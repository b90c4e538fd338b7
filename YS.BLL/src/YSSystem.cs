/*
 * Thin pass-through layer for the lookup lists (places, departments with their checkers, workers
 * and categories): each method forwards its arguments to the matching DAO and returns its result
 * unchanged. Two counting helpers pass a fixed table and column name to a shared Rows query.
 */
using GARTATRO.Model;

namespace YS.BLL
{
    public class YSSystem
    {
        /// <summary>
        /// Overwritten on every insert or delete call; the returned object is the result of that
        /// call.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly YS.DAL_SQL.YSPlaceDAO ys_placeDAO = new YS.DAL_SQL.YSPlaceDAO();
        private readonly YS.DAL_SQL.YsDepartmentDAO ys_departmentDAO = new YS.DAL_SQL.YsDepartmentDAO();
        private readonly YS.DAL_SQL.YSWorkerDAO ys_workerDAO = new YS.DAL_SQL.YSWorkerDAO();
        private readonly YS.DAL_SQL.YsCategoriesDAO ys_categoriesDAO = new YS.DAL_SQL.YsCategoriesDAO();
        private readonly GARTATRO.DAL_SQL.LSPublicClassDAO lSPublicClassDAO = new GARTATRO.DAL_SQL.LSPublicClassDAO();

        public TransitInfo InsPlace(string place)
        {
            trinfo = ys_placeDAO.Ins(place);
            return trinfo;
        }

        public DataSetInfo SelectPlace()
        {
            dsinfo = ys_placeDAO.Select();
            return dsinfo;
        }

        public TransitInfo InsDepartment(string department, string checkerid, string checkername)
        {
            trinfo = ys_departmentDAO.InsDepartment(department, checkerid, checkername);
            return trinfo;
        }

        public DataSetInfo SelectDepartment()
        {
            dsinfo = ys_departmentDAO.SelectDepartment();
            return dsinfo;
        }

        public DataSetInfo SelectDepartment(string checkerid)
        {
            dsinfo = ys_departmentDAO.SelectDepartment(checkerid);
            return dsinfo;
        }

        /// <summary>
        /// Passes table ys_department and column checkerid with the given value, and returns the
        /// int from Rows as it is.
        /// </summary>
        public int RowsCheckerid(string checkerid)
        {
            return lSPublicClassDAO.Rows("ys_department", "checkerid", checkerid);
        }

        /// <summary>
        /// Same pattern as RowsCheckerid, on table ys_worker and column workerid.
        /// </summary>
        public int RowsWorker(string strWorkerid)
        {
            return lSPublicClassDAO.Rows("ys_worker", "workerid", strWorkerid);
        }

        /// <summary>
        /// The checker id and name arguments are stored as a worker through the worker DAO, not the
        /// department DAO.
        /// </summary>
        public TransitInfo InsWorker(string checkerid, string checkername)
        {
            trinfo = ys_workerDAO.Ins(checkerid, checkername);
            return trinfo;
        }

        public DataSetInfo SelectWorker()
        {
            dsinfo = ys_workerDAO.Select();
            return dsinfo;
        }

        public DataSetInfo SelectWorker(string strWorkerid)
        {
            dsinfo = ys_workerDAO.Select(strWorkerid);
            return dsinfo;
        }

        public TransitInfo InsCategories(string categories)
        {
            trinfo = ys_categoriesDAO.InsCategories(categories);
            return trinfo;
        }

        public DataSetInfo SelectCategories()
        {
            dsinfo = ys_categoriesDAO.SelectCategories();
            return dsinfo;
        }

        /// <summary>
        /// The staff id is passed to the worker DAO's delete, so this removes a worker entry.
        /// </summary>
        public TransitInfo DelWorkid(string Staffid)
        {
            trinfo = ys_workerDAO.Del(Staffid);
            return trinfo;
        }

        public TransitInfo DelDepartment(string department)
        {
            trinfo = ys_departmentDAO.DelDepartment(department);
            return trinfo;
        }

        public TransitInfo DelPlace(string place)
        {
            trinfo = ys_placeDAO.Del(place);
            return trinfo;
        }

        public TransitInfo DelCategories(string categories)
        {
            trinfo = ys_categoriesDAO.DelCategories(categories);
            return trinfo;
        }
    }
}
