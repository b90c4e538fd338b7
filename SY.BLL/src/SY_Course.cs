/*
 * Business-layer pass-through for course records: every method forwards its arguments to one
 * sy_courseDAO call and returns that call's transitinfo or datasetinfo unchanged, with failures
 * carried in strException. The existence checks selectconn and selectconn_course are separate
 * public calls. inscourse and updatecourse do not run them, so a caller that wants those checks
 * must call them first.
 */
using SY.DAL_SQL;
using GARTATRO.Model;


namespace SY.BLL
{
    public class SY_Course
    {
        transitinfo trinfo = new transitinfo();
        datasetinfo dsinfo = new datasetinfo();

        sy_courseDAO sy_courseDAO = new sy_courseDAO();

        /// <summary>
        /// 添加课程名
        /// </summary>
        /// <param name="strCoursename"></param>
        /// <param name="strCode"></param>
        /// <returns></returns>
        public transitinfo inscourse(string strCoursename, string strCode, string strCategories, string strCategories0)
        {
            // strCategories and strCategories0 are both handed to the DAO exactly as given; no
            // check or lookup happens at this layer.
            trinfo = sy_courseDAO.inscourse(strCoursename, strCode, strCategories, strCategories0);

            return trinfo;
        }

        /// <summary>
        /// 获取课程名
        /// </summary>
        /// <returns></returns>
        public datasetinfo selectCourse(string strCategories0)
        {
            dsinfo = sy_courseDAO.selectCourse(strCategories0);

            return dsinfo;
        }

        /// <summary>
        /// 根据课程编号查询课程信息
        /// </summary>
        /// <param name="strCode"></param>
        /// <returns></returns>
        public datasetinfo selectCode(string strCode)
        {
            dsinfo = sy_courseDAO.selectCode(strCode);

            return dsinfo;
        }

        /// <summary>
        /// Deletes by the id string exactly as received; no existence or dependency check runs here
        /// before the DAO call.
        /// </summary>
        public transitinfo delCourse(string strId)
        {
            trinfo = sy_courseDAO.delCourse(strId);

            return trinfo;
        }

        /// <summary>
        /// 修改course
        /// </summary>
        /// <param name="strid"></param>
        /// <param name="strCourse"></param>
        /// <returns></returns>
        public transitinfo updatecourse(string strid, string strCourse)
        {
            trinfo = sy_courseDAO.updatecourse(strid, strCourse);

            return trinfo;
        }

        #region 课程编号
        /// <summary>
        /// 查询课程编号有无
        /// </summary>
        /// <param name="strCode"></param>
        /// <returns></returns>
        public transitinfo selectconn(string strCode)
        {
            trinfo = sy_courseDAO.selectconn(strCode);

            return trinfo;
        }

        /// <summary>
        /// 查询课程名连接表中有无
        /// </summary>
        /// <param name="strCourse"></param>
        /// <param name="strId"></param>
        /// <returns></returns>
        public transitinfo selectconn_course(string strCourse,string strId)
        {
            // Result fields and failure reporting are whatever sy_courseDAO.selectconn_course
            // sets; nothing here interprets them.
            trinfo = sy_courseDAO.selectconn_course(strCourse,strId);

            return trinfo;
        }
        #endregion
    }
}
