using SY.DAL_SQL;
using GARTATRO.Model;

namespace SY.BLL
{
    /// <summary>
    /// Business wrapper for plan approvals; each call forwards to sy_checkDAO and keeps the result
    /// in a field, so one instance is not meant to serve concurrent callers.
    /// </summary>
    public class SY_Check
    {
        sy_checkDAO sy_checkDAO = new sy_checkDAO();
        transitinfo trinfo = new transitinfo();
        datasetinfo dsinfo = new datasetinfo();

        /// <summary>
        /// 添加计划批准信息
        /// </summary>
        /// <param name="strCategories"></param>
        /// <param name="strSemestername"></param>
        /// <param name="strCoursecode"></param>
        /// <param name="strGrade"></param>
        /// <param name="strClassname"></param>
        /// <param name="strChecked"></param>
        /// <param name="strChecknote"></param>
        /// <param name="strManagerid"></param>
        /// <param name="strManagername"></param>
        /// <returns></returns>
        public transitinfo insPlancheck(string strCategories, string strSemestername, string strCoursecode, string strGrade, string strClassname,
            string strChecked, string strChecknote, string strManagerid, string strManagername)
        {
            // The DAO result replaces the field outright, so any status from an earlier call on
            // this instance is lost.
            trinfo = sy_checkDAO.insPlancheck(strCategories, strSemestername, strCoursecode, strGrade, strClassname, strChecked, strChecknote,
                 strManagerid, strManagername);

            return trinfo;
        }

        /// <summary>
        /// 获取计划批准信息
        /// </summary>
        /// <param name="strSemester"></param>
        /// <param name="strCourse"></param>
        /// <param name="strGrade"></param>
        /// <param name="strState"></param>
        /// <returns></returns>
        public datasetinfo selectCheck(string strSemester, string strCourse, string strGrade,string strState, string strCategories)
        {
            // strState and strCategories are passed through unchanged; any filtering by them
            // happens in the DAO.
            dsinfo = sy_checkDAO.selectCheck(strSemester, strCourse, strGrade, strState,strCategories );

            return dsinfo;
        }

        /// <summary>
        /// 获取计划批准信息，只列出备课时段符合计划批准开放的
        /// </summary>
        /// <param name="strSemester"></param>
        /// <param name="strCourse"></param>
        /// <param name="strGrade"></param>
        /// <returns></returns>
        public datasetinfo selectCheck1(string strSemester, string strCourse,string strGrade,string strCategories)
        {
            // This overload takes no class, so results are narrowed only by semester, course,
            // grade and categories.
            dsinfo = sy_checkDAO.selectCheck1(strSemester, strCourse, strGrade,strCategories);

            return dsinfo;
        }
        /// <summary>
        /// 获取计划批准信息,只列出备课时段符合计划批准开放的，多获取是否被实验中心对应备课室批准的信息
        /// </summary>
        /// <param name="strSemester"></param>
        /// <param name="strCourse"></param>
        /// <param name="strGrade"></param>
        /// <param name="strClass"></param>
        /// <returns></returns>
        public datasetinfo selectCheck1(string strSemester, string strCourse,string strGrade,string strClass,string strCategories)
        {
            // Same as the four-argument overload but also narrows by class; the call is chosen by
            // argument count, so argument order matters.
            dsinfo = sy_checkDAO.selectCheck1(strSemester, strCourse, strGrade, strClass,strCategories);

            return dsinfo;
        }
    }
}
