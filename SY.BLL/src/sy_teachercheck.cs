/*
 * Business-layer methods that insert, update, list and delete teacher check records through
 * sy_teachercheckDAO. The five-argument list query also reshapes its result. It replaces the
 * checkdate column with a checkdate1 column that holds each date as yyyy-MM-dd text.
 */
using GARTATRO.Model;
using SY.DAL_SQL;
using System;

namespace SY.BLL
{
    public class SY_Teachercheck
    {
        /// <summary>
        /// The value returned by its cu() is passed as the format provider when checkdate text is
        /// parsed.
        /// </summary>
        mg mg = new mg();
        datasetinfo dsinfo = new datasetinfo();
        transitinfo trinfo = new transitinfo();
        sy_teachercheckDAO sy_teachercheckDAO = new sy_teachercheckDAO();
        //新增查课记录   (学期、课程、教师编号、教师姓名、类别、分数、检查内容、过程评价、检查人编号、姓名)
        public transitinfo insteacherchecked(string strSemester, string strCourse, string strTeacherid, string strTeachername, string strCategories, double dScore, string strChecknote, string strProcess, string strCheckerid, string strCheckername)
        {
            trinfo = sy_teachercheckDAO.insteacherchecked(strSemester, strCourse, strTeacherid, strTeachername, strCategories, dScore, strChecknote, strProcess, strCheckerid, strCheckername);
            return trinfo;
        }
        //修改查课记录   (分数、检查内容、过程评价、检查人编号、姓名、ID)
        public transitinfo updateteacherchecked(double dScore, string strChecknote, string strProcess, string strCheckerid, string strCheckername, string strid)
        {
            trinfo = sy_teachercheckDAO.updateteacherchecked(dScore, strChecknote, strProcess, strCheckerid, strCheckername, strid);
            return trinfo;
        }
        //条件查询查课记录
        public datasetinfo selectchecklist(string strSemester, string strCourse, string strTeacherid, string strCategories)
        {
            // Returns the DAO rows unchanged, unlike the five-argument overload, which reformats
            // checkdate.
            dsinfo = sy_teachercheckDAO.selectchecklist(strSemester, strCourse, strTeacherid, strCategories);
            return dsinfo;
        }

        //条件查询查课记录
        public datasetinfo selectchecklist(string strSemester, string strCourse, string strTeacherid, string strCategories, string strDate)
        {
            // The exact text 所有 for the date calls selectchecklistA, which takes no date argument.
            if (String.Equals(strDate, "所有", StringComparison.Ordinal))
                dsinfo = sy_teachercheckDAO.selectchecklistA(strSemester, strCourse, strTeacherid, strCategories);
            else
                dsinfo = sy_teachercheckDAO.selectchecklist(strSemester, strCourse, strTeacherid, strCategories, strDate);

            // Returns before the reshaping, so the table is never accessed on failure.
            if (dsinfo.strException != null)
            {
                return dsinfo;
            }
            // The column is added without a type, so it holds strings. Each row's checkdate text
            // is parsed and written back as the date only, with any time part dropped. A value
            // that Convert.ToDateTime cannot parse, such as the empty text of a DBNull, throws out
            // of this method instead of being reported in strException.
            dsinfo.ds.Tables[0].Columns.Add("checkdate1");
            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
            {
                dsinfo.ds.Tables[0].Rows[i]["checkdate1"] = Convert.ToDateTime(dsinfo.ds.Tables[0].Rows[i]["checkdate"].ToString(), mg.cu()).ToString("yyyy-MM-dd");
            }
            // Removed after the copy, so callers see checkdate1 but no checkdate column.
            dsinfo.ds.Tables[0].Columns.Remove("checkdate");
            return dsinfo;
        }

        //查课记录按Id删除
        public transitinfo delcheck(string strId)
        {
            trinfo = sy_teachercheckDAO.delcheck(strId);
            return trinfo;
        }
    }
}
