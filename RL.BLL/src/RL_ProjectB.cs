/*
 * Manages a list of user-defined fields kept by rl_projectB_DAO and mirrors each field as a
 * varchar(50) column on the rl_otherinfo table. Adding a field inserts it, renames its column to
 * "B" plus its new id, and then adds that column to rl_otherinfo after dropping any leftover
 * column of the same name. Deleting a field removes its column first and then the field itself.
 * UpdateProjectB_Field reconciles the whole rl_otherinfo column set against the field list. Errors
 * from datasetinfo results are copied into the shared trinfo field, which every method also uses
 * as its return value.
 */
using System;
using System.Linq;
using System.Data;

using GARTATRO.Model;
using RL.DAL_SQL;

namespace RL.BLL
{
    /// <summary>
    /// 修改字段
    /// </summary>
    public class RL_ProjectB
    {
        /// <summary>
        /// Source of the field list. The rows read below supply at least id and columnname values.
        /// </summary>
        private rl_projectB_DAO projectB_DAO = new rl_projectB_DAO();
        private GARTATRO.DAL_SQL.ls_departmentDAO departmentDAO = new GARTATRO.DAL_SQL.ls_departmentDAO();
        //底层方法
        private GARTATRO.DAL_SQL.ls_publicclass publicclassDAO = new GARTATRO.DAL_SQL.ls_publicclass();

        //一条记录 增加列表
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        //多条记录 增加列表
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();

        /// <summary>
        /// 修改字段 确认按钮
        /// </summary>
        /// <returns></returns>
        public transitinfo UpdateProjectB_Field()
        {
            // An error here is copied onto the shared trinfo instance, which is returned without
            // creating a new result.
            dsinfo = projectB_DAO.selectFieldList();
            if (dsinfo.strException != null)
            {
                trinfo.strException = dsinfo.strException;
                return trinfo;
            }
            //获取列名
            string[] columnname = new string[dsinfo.ds.Tables[0].Rows.Count];
            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
            {
                columnname[i] = dsinfo.ds.Tables[0].Rows[i]["columnname"].ToString();
            }

            // The names compared against come from the first column of selectIsnullfield's result
            // for rl_otherinfo.
            dsinfo = publicclassDAO.selectIsnullfield("rl_otherinfo");
            if (dsinfo.strException != null)
            {
                trinfo.strException = dsinfo.strException;
                return trinfo;
            }
            DataTable dt = dsinfo.ds.Tables[0];

            //获取列名
            string[] columnname_other = new string[dsinfo.ds.Tables[0].Rows.Count];
            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
            {
                columnname_other[i] = dsinfo.ds.Tables[0].Rows[i][0].ToString();
            }


            //判断列名是否在columnname_other中
            for (int i = 0; i < columnname.Length; i++)
            {
                //不存在则添加
                if (!columnname_other.Contains(columnname[i]))
                {
                    // Field columns missing from rl_otherinfo are added here. For example, with
                    // fields {B1, B2} and rl_otherinfo names {B2, B3}, B1 is added here, B3 is
                    // dropped in the next loop, and B2 is kept.
                    trinfo = publicclassDAO.insField("rl_otherinfo", "[" + columnname[i] + "] varchar(50)");
                    if (trinfo.strException != null) return trinfo;
                }
            }

            //判断columnname_other中的列名是否与columnname一致
            for (int i = 0; i < columnname_other.Length; i++)
            {
                //不存在则删除
                if (!columnname.Contains(columnname_other[i]))
                {
                    // Any name from the rl_otherinfo result that is not in the field list is
                    // dropped, together with its data.
                    trinfo = publicclassDAO.delField("rl_otherinfo", columnname_other[i]);
                    if (trinfo.strException != null) return trinfo;
                }
            }

            // Returns the last add or drop result. If no column changed, this is the shared trinfo
            // as it stood before the call.
            return trinfo;
        }

        /// <summary>
        /// 查询结构
        /// </summary>
        /// <returns>查询结果集</returns>
        public datasetinfo selectFieldList()
        {
            dsinfo = projectB_DAO.selectFieldList();
            return dsinfo;
        }

        /// <summary>
        /// 增加栏目
        /// </summary>
        /// <param name="strField">字段</param>
        /// <returns></returns>
        public transitinfo insField(string strField)
        {
            dsinfo = projectB_DAO.selectFieldList(strField);
            if (dsinfo.strException != null)
            {
                trinfo.strException = dsinfo.strException;
                return trinfo;
            }
            // Any rows returned for this name mean it already exists, so the duplicate is rejected
            // before anything is inserted.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                trinfo.strException = "字段重复。";
                return trinfo;
            }

            trinfo = projectB_DAO.insField(strField);
            if (trinfo.strException != null) return trinfo;

            // Re-reads the field by name to get the id the insert assigned. For example, id 7
            // gives the column name B7.
            dsinfo = projectB_DAO.selectFieldList(strField);
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                string strid = dsinfo.ds.Tables[0].Rows[0]["id"].ToString();
                string strcolumnname = "B" + dsinfo.ds.Tables[0].Rows[0]["id"].ToString();

                //更改字段列名
                trinfo = projectB_DAO.updateColumnname(strid, strcolumnname);
                if (trinfo.strException != null) return trinfo;

                //查询rl_otherinfo是否具有此字段
                trinfo = publicclassDAO.selectproject("rl_otherinfo", strcolumnname);
                if (trinfo.strException != null) return trinfo;
                // A columnscount above zero means rl_otherinfo already has a column of that name.
                // Dropping it first lets the add below create the column fresh and empty.
                if (trinfo.columnscount > 0)
                {
                    trinfo = publicclassDAO.delField("rl_otherinfo", strcolumnname);
                    if (trinfo.strException != null) return trinfo;
                }

                //给其他信息表添加字段
                trinfo = publicclassDAO.insField("rl_otherinfo", "[" + strcolumnname + "] varchar(50)");

            }
            // Returns the result of adding the column, or the insert's result if the re-read found
            // no row.
            return trinfo;
        }

        /// <summary>
        /// 修改栏目
        /// </summary>
        /// <param name="strId">栏目Id</param>
        /// <param name="strField">字段</param>
        /// <returns></returns>
        public transitinfo updateField(string strId, string strField)
        {
            dsinfo = projectB_DAO.selectFieldList(strField);
            if (dsinfo.strException != null)
            {
                trinfo.strException = dsinfo.strException;
                return trinfo;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                for (int nRow = 0; nRow < dsinfo.ds.Tables[0].Rows.Count; nRow++)
                {
                    // A name match is a conflict only when it belongs to a different id, so
                    // renaming a field to its current name passes.
                    if (dsinfo.ds.Tables[0].Rows[nRow]["id"].ToString() != strId)
                    {
                        trinfo.strException = "已存在同名字段。";
                        return trinfo;
                    }
                }
            }

            // Only the field record is passed to updateField here. The rl_otherinfo column is not
            // touched by this method.
            trinfo = projectB_DAO.updateField(strId, strField);
            return trinfo;
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="strField">字段</param>
        /// <returns></returns>
        public transitinfo delField(string strField)
        {
            dsinfo = projectB_DAO.selectFieldList(strField);
            if (dsinfo.strException != null)
            {
                trinfo.strException = dsinfo.strException;
                return trinfo;
            }
            // The rl_otherinfo column named by the first match is dropped first, and the field row
            // is deleted only if that drop succeeded. If no row matches, nothing is deleted and
            // the shared trinfo is returned as it is.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                //删除其他信息数据表中字段
                trinfo = publicclassDAO.delField("rl_otherinfo", dsinfo.ds.Tables[0].Rows[0]["columnname"].ToString());
                if (trinfo.strException != null) return trinfo;
                trinfo = projectB_DAO.delField(strField);
            }
            return trinfo;
        }

        /// <summary>
        /// Passes the id straight to the DAO and keeps the result in the shared dsinfo field.
        /// </summary>
        public datasetinfo selectFieldListFieldid(string strFieldid)
        {
            dsinfo = projectB_DAO.selectFieldListFieldid(strFieldid);
            return dsinfo;
        }
    }
}
