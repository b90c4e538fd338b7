/*
 * Passes a category name to the data-access object and returns its dataset result unchanged. The
 * result is kept in the dsinfo field, and each later call overwrites it.
 */
namespace SB.BLL
{
    public class SB_Categories
    {
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();

        private SB.DAL_SQL.sb_categoriesDAO categoriesDAO = new SB.DAL_SQL.sb_categoriesDAO();

        /// <summary>
        /// 查询设备的相关信息（即分类名，性能，单位）
        /// </summary>
        /// <param name="strCategories">分类名</param>
        /// <returns>ds返回数据</returns>
        public GARTATRO.Model.datasetinfo selectCategories(string strCategories)
        {
            dsinfo = categoriesDAO.selectCategories(strCategories);

            //传回数据
            return dsinfo;
        }
    }
}
