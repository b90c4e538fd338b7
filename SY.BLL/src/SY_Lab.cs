/*
 * Handles lab records through sy_labDAO. inslab runs selectconn on the lab name before inserting.
 * Updates, deletes and the filtered queries pass straight through. The parameterless selectlab
 * rewrites each row's days column from English weekday tokens into Chinese weekday names before
 * returning the table.
 */
using System;
using System.Text;
using System.Linq;

using GARTATRO.Model;
using SY.DAL_SQL;


namespace SY.BLL
{
    public class SY_Lab
    {
        datasetinfo dsinfo = new datasetinfo();
        transitinfo trinfo = new transitinfo();

        sy_labDAO sy_labDAO = new sy_labDAO();

        /// <summary>
        /// 添加备课室
        /// </summary>
        /// <param name="strLabname"></param>
        /// <param name="strLabmanagerid"></param>
        /// <param name="strLabmanagername"></param>
        /// <param name="strDays"></param>
        /// <param name="strLabclassnum"></param>
        /// <returns></returns>
        public transitinfo inslab(string strLabname, string strLabmanagerid, string strLabmanagername, string strDays, string strLabclassnum,  string strCategories)
        {
            // Any non-null strException from the name check ends the call before the insert; which
            // results count as failures is decided in the DAO.
            trinfo = sy_labDAO.selectconn(strLabname);   //根据备课室
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            // strDays is stored as given. selectlab() reads the days column as lowercase English
            // weekday names joined by 、, so values in another form show up blank there.
            trinfo = sy_labDAO.inslab(strLabname, strLabmanagerid, strLabmanagername, strDays, strLabclassnum, strCategories);

            return trinfo;
        }

        /// <summary>
        /// 获取备课室
        /// </summary>
        /// <returns></returns>
        public datasetinfo selectlab()
        {
            // The translation below edits the returned DataSet in place, so callers see Chinese
            // day names, not the stored tokens.
            dsinfo = sy_labDAO.selectlab();
            //对显示结果做处理：把英文的days改为星期几
            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
            {
                // Example: "monday、friday" splits into two tokens. Each appends its Chinese name
                // plus 、, giving "星期一、星期五、", and the trailing 、 is trimmed before the cell is
                // overwritten.
                string[] days = dsinfo.ds.Tables[0].Rows[i]["days"].ToString().Split('、');
                StringBuilder sb = new StringBuilder();
                for (int j = 0; j < days.Count(); j++)
                {
                    // Matching is exact and case-sensitive, so "Monday" or a token with
                    // surrounding spaces falls to the default branch.
                    switch (days[j])
                    {
                        case "sunday":
                            sb.Append("星期日、");
                            break;
                        case "monday":
                            sb.Append("星期一、");
                            break;
                        case "tuesday":
                            sb.Append("星期二、");
                            break;
                        case "wednesday":
                            sb.Append("星期三、");
                            break;
                        case "thursday":
                            sb.Append("星期四、");
                            break;
                        case "friday":
                            sb.Append("星期五、");
                            break;
                        case "saturday":
                            sb.Append("星期六、");
                            break;
                        // Unrecognised tokens are dropped silently; a row whose tokens all miss
                        // ends with an empty days value.
                        default:
                            break;
                    }
                }
                //替换
                dsinfo.ds.Tables[0].Rows[i]["days"] = sb.ToString().TrimEnd('、');
            }
            return dsinfo;
        }

        /// <summary>
        /// 根据学科获取备课室
        /// </summary>
        /// <param name="strCategories"></param>
        /// <returns></returns>
        public datasetinfo selectlab(string strCategories)
        {
            // Unlike the parameterless overload, this overload and the one below return the days
            // column untranslated.
            dsinfo = sy_labDAO.selectlab(strCategories);

            return dsinfo;
        }

        /// <summary>
        /// 根据学科和管理员获取备课室
        /// </summary>
        /// <param name="strManagerid"></param>
        /// <param name="strCategories"></param>
        /// <returns></returns>
        public datasetinfo selectlab(string strManagerid, string strCategories)
        {
            dsinfo = sy_labDAO.selectlab(strManagerid, strCategories);

            return dsinfo;
        }

        /// <summary>
        /// 按备课室查询备课室信息
        /// </summary>
        /// <param name="strlab"></param>
        /// <returns></returns>
        public datasetinfo selectlab_lab(string strlab)
        {
            dsinfo = sy_labDAO.selectlab_lab(strlab);

            return dsinfo;
        }

        /// <summary>
        /// 根据id删除备课室
        /// </summary>
        /// <param name="strid"></param>
        /// <returns></returns>
        public transitinfo dellab(string strid)
        {
            trinfo = sy_labDAO.dellab(strid);

            return trinfo;
        }

        /// <summary>
        /// 根据ID修改备课室
        /// </summary>
        /// <param name="strLabmanagerid"></param>
        /// <param name="strLabmanagername"></param>
        /// <param name="strDays"></param>
        /// <param name="strLabclassnum"></param>
        /// <param name="strId"></param>
        /// <returns></returns>
        public transitinfo updatelab(string strLabmanagerid, string strLabmanagername, string strDays, string strLabclassnum,  string strId)
        {
            // The lab name is not passed, so this call cannot change it, and no selectconn check
            // runs as it does in inslab.
            trinfo = sy_labDAO.updatelab(strLabmanagerid, strLabmanagername, strDays, strLabclassnum, strId);

            return trinfo;
        }
        
    }
}
