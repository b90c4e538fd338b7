/*
 * Business-layer wrapper over sy_classDAO for class records. Queries, delete and rename pass
 * straight through. insClass first runs sy_classDAO.selectconn, then asks the shared
 * ls_publicclass helper for a paixu value from sy_class, and inserts the new row one above it.
 * Every call reports failure through strException on the returned transitinfo or datasetinfo
 * rather than by throwing.
 */
using SY.DAL_SQL;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace SY.BLL
{
    public class SY_Class
    {
        /// <summary>
        /// Instance-level result holders: every method overwrites them with the DAO's result and
        /// returns that same object.
        /// </summary>
        transitinfo trinfo = new transitinfo();
        datasetinfo dsinfo = new datasetinfo();

        ls_publicclass publicDAO = new ls_publicclass();

        sy_classDAO sy_classDAO = new sy_classDAO();

        /// <summary>
        /// 添加班级信息
        /// </summary>
        /// <param name="strGrade"></param>
        /// <param name="strClassname"></param>
        /// <returns></returns>
        public transitinfo insClass(string strGrade, string strClassname, string strSemesterid)
        {
            // A non-null strException from the check for this grade and semester stops the insert
            // before any sort key is fetched; which conditions count as failures is decided in the
            // DAO.
            trinfo = sy_classDAO.selectconn(strGrade, strSemesterid);
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            trinfo = publicDAO.selectMaxId("paixu", "sy_class");
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            // The sort key is one above the value selectMaxId left in rowscount: if it reports 7,
            // the new class is inserted with paixu 8.
            trinfo = sy_classDAO.insClass(trinfo.rowscount+1, strGrade, strClassname, strSemesterid);

            return trinfo;
        }

        /// <summary>
        /// 获取班级信息
        /// </summary>
        /// <returns></returns>
        public datasetinfo selectClass(string strSemester, string strGrade)
        {
            dsinfo = sy_classDAO.selectClass(strSemester, strGrade);

            return dsinfo;
        }

        /// <summary>
        /// 获取班级信息
        /// </summary>
        /// <param name="strSemester"></param>
        /// <returns></returns>
        public datasetinfo selectClass_semester(string strSemester)
        {
            dsinfo = sy_classDAO.selectClass_semester(strSemester);

            return dsinfo;
        }

        /// <summary>
        /// 删除班级信息
        /// </summary>
        /// <param name="strId"></param>
        /// <returns></returns>
        public transitinfo delClass(string strId)
        {
            trinfo = sy_classDAO.delClass(strId);

            return trinfo;
        }

        /// <summary>
        /// 修改班级名称
        /// </summary>
        /// <param name="strId"></param>
        /// <param name="strClass"></param>
        /// <returns></returns>
        public transitinfo updateClass(string strId, string strClass, int nPaixu)
        {
            trinfo = sy_classDAO.updateClass(strId, strClass, nPaixu);

            return trinfo;
        }

    }
}
