/*
 * Keeps a list of custom fields, held through RLProjectBDAO, in step with varchar(50) columns of
 * the rl_otherinfo table. Ins adds a list entry, sets its column name to "B" plus its id, and
 * recreates that table column. Del drops the table column before removing the list entry. Up
 * changes an entry's field text after a duplicate-name check, and UpdateProjectBField re-syncs the
 * table by adding missing columns and dropping extra ones. Each method stops at the first
 * StrException and returns it through the shared trinfo field.
 */
using System.Linq;
using GARTATRO.Model;
using RL.DAL_SQL;
using GARTATRO.DAL_SQL;

namespace RL.BLL
{
    public class RLProjectB
    {
        private readonly RLProjectBDAO projectB_DAO = new RLProjectBDAO();
        private readonly LSPublicClassDAO publicclassDAO = new LSPublicClassDAO();

        /// <summary>
        /// Read failures copy their StrException onto this existing object, which is then returned.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();

        #region UpdateProjectBField 更新自定义字段
        /// <summary>
        /// 更新自定义字段
        /// </summary>
        /// <returns></returns>
        public TransitInfo UpdateProjectBField()
        {
            dsinfo = projectB_DAO.SelectFieldList();
            if (null != dsinfo.StrException)
            {
                trinfo.StrException = dsinfo.StrException;
                return trinfo;
            }
            // Holds the column name of each list entry; the table's columns are compared against
            // these names.
            string[] arrFieldProject = new string[dsinfo.Ds.Tables[0].Rows.Count];
            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                arrFieldProject[i] = dsinfo.Ds.Tables[0].Rows[i]["columnname"].ToString();
            }
            string[] arrField = publicclassDAO.SelectIsNullField("rl_otherinfo");  //查询其他人员信息表是否存在除了--[A1] [A2]--的字段
            //插入没有的字段
            for (int i = 0; i < arrFieldProject.Length; i++)
            {
                // Adds each list column the table lacks, always as varchar(50).
                if (!arrField.Contains(arrFieldProject[i]))
                {
                    trinfo = publicclassDAO.InsField("rl_otherinfo", "[" + arrFieldProject[i] + "] varchar(50)");
                    if (null != trinfo.StrException)
                    {
                        return trinfo;
                    }
                }
            }
            //删除多余的字段
            for (int i = 0; i < arrField.Length; i++)
            {
                // Drops table columns that are no longer in the list, which also discards their
                // data.
                if (!arrFieldProject.Contains(arrField[i]))
                {
                    trinfo = publicclassDAO.DelField("rl_otherinfo", arrField[i]);
                    if (null != trinfo.StrException)
                    {
                        return trinfo;
                    }
                }
            }
            // If nothing was added or dropped, the returned trinfo is whatever the field already
            // held.
            return trinfo;
        }
        #endregion

        #region Select 查找自定义表设置
        /// <summary>
        /// 查找自定义表设置
        /// </summary>
        /// <returns></returns>
        public DataSetInfo Select()
        {
            dsinfo = projectB_DAO.SelectFieldList();
            return dsinfo;
        }
        #endregion

        #region Ins 插入自定义字段
        /// <summary>
        /// 插入自定义字段
        /// </summary>
        /// <param name="strField"></param>
        /// <returns></returns>
        public TransitInfo Ins(string strField)
        {
            // Any existing entry with the same field text rejects the insert as a duplicate.
            dsinfo = projectB_DAO.SelectFieldList(strField);
            if (null != dsinfo.StrException)
            {
                trinfo.StrException = dsinfo.StrException;
                return trinfo;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                trinfo.StrException = "字段重复。";
                return trinfo;
            }
            trinfo = projectB_DAO.Ins(strField);
            if (null != trinfo.StrException)
            {
                return trinfo;
            }
            // Reads the new entry back to get its id.
            dsinfo = projectB_DAO.SelectFieldList(strField);
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                string ColumnName = dsinfo.Ds.Tables[0].Rows[0]["id"].ToString();
                // For example, id 7 gives the column name B7.
                string strcolumnName = "B" + dsinfo.Ds.Tables[0].Rows[0]["id"].ToString();
                //修改自定义字段名
                trinfo = projectB_DAO.UpdateColumnName(ColumnName, strcolumnName);
                if (null != trinfo.StrException)
                {
                    return trinfo;
                }
                // An existing column with that name is dropped before the add, so InsField never
                // meets a column that is already there, and its old values are discarded.
                if (publicclassDAO.ExistProject("rl_otherinfo", strcolumnName))
                {
                    //检查其他人员信息表是否存在需要添加自定义字段，如果存在则删除
                    trinfo = publicclassDAO.DelField("rl_otherinfo", strcolumnName);
                    if (null != trinfo.StrException)
                    {
                        return trinfo;
                    }
                }
                //检查其他人员信息表是否存在需要添加自定义字段，如果不存在则添加
                trinfo = publicclassDAO.InsField("rl_otherinfo", "[" + strcolumnName + "] varchar(50)");
            }
            // If the read-back finds no row, the insert result is returned and the table is not
            // changed.
            return trinfo;
        }
        #endregion

        #region Up 修改自定义字段
        /// <summary>
        /// 修改自定义字段
        /// </summary>
        /// <returns></returns>
        public TransitInfo Up(string strId, string strField)
        {
            // Fetches the entries that already have the new field text.
            dsinfo = projectB_DAO.SelectFieldList(strField);
            if (null != dsinfo.StrException)
            {
                trinfo.StrException = dsinfo.StrException;
                return trinfo;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                {
                    // Ids are compared as strings. Any match with a different id means another
                    // entry has the name, while renaming an entry to its own current name passes.
                    if (dsinfo.Ds.Tables[0].Rows[i]["id"].ToString() != strId)
                    {
                        trinfo.StrException = "已存在同名字段。";
                        return trinfo;
                    }
                }
            }
            trinfo = projectB_DAO.Up(strId, strField);
            return trinfo;
        }
        #endregion

        #region Del 删除自定义字段
        /// <summary>
        /// 删除自定义字段
        /// </summary>
        /// <returns></returns>
        public TransitInfo Del(string strField)
        {
            dsinfo = projectB_DAO.SelectFieldList(strField);
            if (null != dsinfo.StrException)
            {
                trinfo.StrException = dsinfo.StrException;
                return trinfo;
            }

            // Only the first matching row's columnname is dropped from the table.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                //检查其他人员信息表是否存在需要删除的字段，如果存在则删除
                trinfo = publicclassDAO.DelField("rl_otherinfo", dsinfo.Ds.Tables[0].Rows[0]["columnname"].ToString());
                if (null != trinfo.StrException)
                {
                    return trinfo;
                }
                //删除字段设置
                trinfo = projectB_DAO.Del(strField);
            }
            // Unknown field text leaves both the table and the list unchanged and returns the
            // current trinfo.
            return trinfo;
        }
        #endregion

        #region SelectId 通过id查询自定义
        /// <summary>
        /// 通过id查询自定义
        /// </summary>
        /// <param name="strFieldid"></param>
        /// <returns></returns>
        public DataSetInfo SelectId(string strFieldid)
        {
            // Looks up by field id, whereas the other lookups here match on field text.
            dsinfo = projectB_DAO.SelectFieldListFieldId(strFieldid);
            return dsinfo;
        }
        #endregion
    }
}
