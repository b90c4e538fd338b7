/*
 * Business-layer wrapper that links courses to grades per semester, plus queries of courses by
 * grade, category and supervising staff id. Most methods forward straight to sy_coursegradeDAO.
 * inscoursegrade instead chains three steps: a check through selectconn, a course lookup by code
 * through a fresh sy_courseDAO, and the insert, which takes its categories value from the found
 * course row. Each step reports failure in strException, and a failing step ends the chain.
 */
using SY.DAL_SQL;
using GARTATRO.Model;

namespace SY.BLL
{
    public class SY_Coursegrade
    {
        transitinfo trinfo = new transitinfo();
        datasetinfo dsinfo = new datasetinfo();

        sy_coursegradeDAO sy_coursegradeDAO = new sy_coursegradeDAO();

        /// <summary>
        /// 添加课程年级信息
        /// </summary>
        /// <param name="strSsemestername"></param>
        /// <param name="strCode"></param>
        /// <param name="strGrade"></param>
        /// <param name="strCategories0"></param>
        /// <returns></returns>
        public transitinfo inscoursegrade(string strSsemestername, string strCode, string strGrade,  string strCategories0)
        {
            // A non-null strException from the semester-and-code check returns at once; the same
            // transitinfo object is reused below if the later lookup fails.
            trinfo=sy_coursegradeDAO.selectconn(strSsemestername, strCode);
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            //获取课程名
            sy_courseDAO sy_courseDAO = new sy_courseDAO();
            // dsinfo is the shared field, so this lookup result replaces whatever an earlier query
            // on this object left there.
            dsinfo = sy_courseDAO.selectCode(strCode);
            if (dsinfo.strException != null) //执行失败
            {
                // The lookup error is copied onto the transitinfo from selectconn, because this
                // method must return a transitinfo, not a datasetinfo.
                trinfo.strException = dsinfo.strException;
                return trinfo;
            }
            // If no course has this code, nothing is inserted. The method then returns the
            // transitinfo from selectconn with strException still null, so a caller cannot tell
            // this case from success by strException alone.
            if (dsinfo.ds.Tables[0].Rows.Count > 0) //找到课程
            {
                // Only the first matching row is used: its categories column is stored with the
                // link, while strCategories0 from the caller is passed alongside it.
                trinfo = sy_coursegradeDAO.inscoursegrade(strSsemestername, strCode, strGrade, dsinfo.ds.Tables[0].Rows[0]["categories"].ToString(),strCategories0);
            }
            return trinfo;
        }

        /// <summary>
        /// 根据年级、学期查询课程信息
        /// </summary>
        /// <param name="strSsemestername"></param>
        /// <param name="strGrade"></param>
        /// <returns></returns>
        public datasetinfo select_Grade(string strSsemestername, string strGrade)
        {
            dsinfo = sy_coursegradeDAO.select_Grade(strSsemestername, strGrade);

            return dsinfo;
        }

        /// <summary>
        /// 按物理、化学、生物课程分类查找
        /// </summary>
        /// <param name="strSsemestername"></param>
        /// <returns></returns>
        public datasetinfo selectCourse(string strSsemestername, string strCategories0)
        {
            dsinfo = sy_coursegradeDAO.selectCourse(strSsemestername, strCategories0);

            return dsinfo;
        }

        /// <summary>
        /// 修改指导教师
        /// </summary>
        /// <param name="strid"></param>
        /// <param name="strManagerid"></param>
        /// <param name="strManagername"></param>
        /// <returns></returns>
        public transitinfo updatemanager(string strid, string strManagerid, string strManagername, string strLabname, string strGrade)
        {
            trinfo = sy_coursegradeDAO.updatemanager(strid, strManagerid, strManagername, strLabname, strGrade);

            return trinfo;
        }

        /// <summary>
        /// 根据学期的课程，查询课程和年级的对应
        /// </summary>
        /// <param name="strSsemestername"></param>
        /// <returns></returns>
        public datasetinfo selectCoursegrade(string strSsemestername, string strCourse)
        {
            dsinfo = sy_coursegradeDAO.selectCoursegrade(strSsemestername, strCourse);

            return dsinfo;
        }

        #region " --班级负责教师--"

        /// <summary>
        /// 根据工号，查找他指导的课程
        /// </summary>
        /// <param name="strStaffid"></param>
        /// <returns></returns>
        public datasetinfo select_staffid(string strSsemestername, string strStaffid, string strCategories0)
        {
            dsinfo = sy_coursegradeDAO.select_staffid(strSsemestername, strStaffid, strCategories0);

            return dsinfo;
        }

        /// <summary>
        /// 根据工号，查找他指导的课程，不包括实验
        /// </summary>
        /// <param name="strSsemestername"></param>
        /// <param name="strStaffid"></param>
        /// <returns></returns>
        public datasetinfo select_noshiyan_staffid(string strSsemestername, string strStaffid, string strCategories0)
        {
            dsinfo = sy_coursegradeDAO.select_noshiyan_staffid(strSsemestername, strStaffid, strCategories0);

            return dsinfo;
        }
        #endregion

        public transitinfo delCoursegrade(string strId)
        {
            trinfo = sy_coursegradeDAO.delCoursegrade(strId);

            return trinfo;
        }
    }
}
