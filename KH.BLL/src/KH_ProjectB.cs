/*
 * Maintains the indicator library kh_project_b and keeps the kh_evaluation columns in line with
 * it. UpdateProjectB_Department diffs the department list against the library's department rows,
 * adding missing ones with a default of "0" and deleting stale ones. UpdateProjectB_Field removes
 * evaluation entries whose names are absent from the field list's 列名 column, and
 * UpdateProjectB_FieldAdd adds the reverse, so running both gives a two-way sync. upField and
 * insField support the install sample import, while the remaining methods pass straight through to
 * kh_projectB_DAO. All methods share the trinfo and dsinfo fields.
 */
using System;
using System.Data;
using GARTATRO.DAL_SQL;
using KH.DAL_SQL;
using GARTATRO.Model;
namespace KH.BLL
{
    /// <summary>
    /// 指标库维护业务逻辑层。
    /// </summary>
    public class KH_ProjectB
    {
        ls_departmentDAO departmentDAO = new ls_departmentDAO();
        kh_projectB_DAO projectB_DAO = new kh_projectB_DAO();
        ls_publicclass publicclassDAO = new ls_publicclass();
        transitinfo trinfo = new transitinfo();
        datasetinfo dsinfo = new datasetinfo();
        /// <summary>
        /// Used to add and delete the evaluation projects that mirror library fields.
        /// </summary>
        KH_Evaluation khevaluation_BLL = new KH_Evaluation();
        /// <summary>
        /// 更新指标库部门-设置部门。
        /// </summary>
        public transitinfo UpdateProjectB_Department()
        {
            dsinfo = departmentDAO.selectdepartment();
            if (dsinfo.strException != null)
            {
                trinfo.strException = dsinfo.strException;
                return trinfo;
            }
            // Row column 0 holds the department name used for matching in both tables.
            DataTable dtDepartment= dsinfo.ds.Tables[0];

            dsinfo = projectB_DAO.selectField();
            if (dsinfo.strException != null)
            {
                trinfo.strException = dsinfo.strException;
                return trinfo;
            }
            DataTable dtProjectB = dsinfo.ds.Tables[0];

            // Example: departments {X, Y} and library rows {Y, Z}. X is inserted and then given
            // default "0", and Z is removed through delField.
            bool b = false;
            for (int i = 0; i < dtDepartment.Rows.Count; i++)
            {
                b = false;
                //循环进行判断。
                for (int j = 0; j < dtProjectB.Rows.Count; j++)
                {
                    if (dtDepartment.Rows[i][0].ToString() == dtProjectB.Rows[j][0].ToString())
                    {
                        b = true;
                        break;
                    }

                }
                if (b == false)
                {
                    // Insert and default are separate calls, so a failing editAdddefault leaves
                    // the department inserted without its default.
                    trinfo = projectB_DAO.insDepartment(dtDepartment.Rows[i][0].ToString());
                    if (trinfo.strException != null)
                        return trinfo;
                    //设置默认数据。
                    trinfo = publicclassDAO.editAdddefault("kh_project_b", dtDepartment.Rows[i][0].ToString(), "0");
                    if (trinfo.strException != null) return trinfo;
                }
            }
            // Reverse pass: library rows whose name matches no current department are deleted.
            for (int i = 0; i < dtProjectB.Rows.Count; i++)
            {
                b = false;
                //循环进行判断。
                for (int j = 0; j < dtDepartment.Rows.Count; j++)
                {
                    if (dtProjectB.Rows[i][0].ToString() == dtDepartment.Rows[j][0].ToString())
                    {
                        b = true;
                        break;
                    }

                }
                if (b == false)
                {
                    trinfo = projectB_DAO.delField(dtProjectB.Rows[i][0].ToString());
                    if (trinfo.strException != null)
                        return trinfo;
                }
            }
            return trinfo;
        }
        #region 更新指标库字段。
        /// <summary>
        /// 更新指标库字段
        /// 完善考核文件。
        /// </summary>
        public transitinfo UpdateProjectB_Field()
        {
            // Rows here come from kh_evaluation through selectIsnullfield, and their first column
            // is compared against the 列名 column of the field list.
            dsinfo = publicclassDAO.selectIsnullfield("kh_evaluation");
            if (dsinfo.strException != null)
            {
                trinfo.strException = dsinfo.strException;
                return trinfo;
            }
            DataTable dtProjectB = dsinfo.ds.Tables[0];

            dsinfo = projectB_DAO.selectFieldList();
            if (dsinfo.strException != null)
            {
                trinfo.strException = dsinfo.strException;
                return trinfo;
            }
            DataTable dtField = dsinfo.ds.Tables[0];

            bool b = false;
            for (int i = 0; i < dtProjectB.Rows.Count; i++)
            {
                b = false;
                //循环进行判断。
                for (int j = 0; j < dtField.Rows.Count; j++)
                {
                    if (dtField.Rows[j]["列名"].ToString() == dtProjectB.Rows[i][0].ToString())
                    {
                        b = true;
                        break;
                    }

                }
                // An evaluation entry whose name is absent from the field list is deleted through
                // KH_Evaluation.delproject.
                if (b == false)
                {
                    trinfo = khevaluation_BLL.delproject(dtProjectB.Rows[i][0].ToString());
                    if (trinfo.strException != null)
                        return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 更新指标库字段
        /// 增加考核文件。
        /// </summary>
        /// <returns></returns>
        public transitinfo UpdateProjectB_FieldAdd()
        {
            // Mirror of UpdateProjectB_Field: it iterates over the field list and adds each name
            // that is missing from kh_evaluation.
            dsinfo = publicclassDAO.selectIsnullfield("kh_evaluation");
            if (dsinfo.strException != null)
            {
                trinfo.strException = dsinfo.strException;
                return trinfo;
            }
            DataTable dtProjectB = dsinfo.ds.Tables[0];

            dsinfo = projectB_DAO.selectFieldList();
            if (dsinfo.strException != null)
            {
                trinfo.strException = dsinfo.strException;
                return trinfo;
            }
            DataTable dtField = dsinfo.ds.Tables[0];

            bool b = false;
            for (int i = 0; i < dtField.Rows.Count; i++)
            {
                b = false;
                //循环进行判断。
                for (int j = 0; j < dtProjectB.Rows.Count; j++)
                {
                    if (dtField.Rows[i]["列名"].ToString() == dtProjectB.Rows[j][0].ToString())
                    {
                        b = true;
                        break;
                    }

                }
                if (b == false)
                {
                    // The 列名 value is used as is for the new evaluation project, with no prefix.
                    trinfo = khevaluation_BLL.insproject(dtField.Rows[i]["列名"].ToString());
                    if (trinfo.strException != null)
                        return trinfo;
                }
            }
            return trinfo;
        }
        #endregion
        public datasetinfo selectFieldAndDepartment(string strDepartment)
        {
            dsinfo = projectB_DAO.selectField(strDepartment);
            return dsinfo;
        }
        /// <summary>
        /// 增加指标项。
        /// </summary>
        /// <param name="strField"></param>
        /// <returns></returns>
        public transitinfo insField(string strField)
        {
            // A fresh transitinfo keeps a stale error or count from the shared field from being
            // returned.
            trinfo = new transitinfo();
            transitinfo trRows = projectB_DAO.selectFieldrows(strField);
            if (trRows.strException != null) return trRows;
            // When the name exists, nothing is inserted and only rowscount is returned, so a
            // caller can detect a duplicate through rowscount > 0 with a null strException.
            if (trRows.rowscount > 0)
            {
                trinfo.rowscount = trRows.rowscount;
                return trinfo;
            }
            trinfo = projectB_DAO.insField(strField);
            return trinfo;
        }
        /// <summary>
        /// 更新全部权重为空项，为0（针对字段问题，增加处理）。
        /// </summary>
        /// <returns></returns>
        public transitinfo upField()
        {
            // Each row supplies column 0, trimmed, to updateField and its 序号 value to the
            // evaluation project name. For example, 序号 3 gives "A3".
            dsinfo = projectB_DAO.selectFieldid();
            if (dsinfo.strException != null)
            {
                trinfo.strException = dsinfo.strException;
                return trinfo;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                {
                    // The update and project add run per row; the first failure stops the loop,
                    // leaving earlier rows already processed.
                    trinfo = projectB_DAO.updateField(dsinfo.ds.Tables[0].Rows[i][0].ToString().Trim());
                    if (trinfo.strException != null)
                    {
                        return trinfo;
                    }
                    trinfo = khevaluation_BLL.insproject("A" + dsinfo.ds.Tables[0].Rows[i]["序号"].ToString().Trim());
                    if (trinfo.strException != null)
                    {
                        return trinfo;
                    }
                }
            }

            return trinfo;
        }
        /// <summary>
        /// Passes a field id, a department-specific id and the department name straight to the DAO.
        /// </summary>
        public transitinfo updateFieldId(int nFieldid, int nFieldid_Depart, string strDepartment)
        {
            trinfo = projectB_DAO.updateFieldId(nFieldid, nFieldid_Depart, strDepartment);
            return trinfo;
        }
        /// <summary>
        /// 调整指标
        /// </summary>
        /// <param name="strId"></param>
        /// <param name="strNewField"></param>
        /// <returns></returns>
        public transitinfo updateField(string strId, string strNewField, string strLevel)
        {
            trinfo = projectB_DAO.updateField(strId, strNewField, strLevel);
            return trinfo;
        }
        /// <summary>
        /// 删除指标。
        /// </summary>
        /// <param name="strFielid"></param>
        /// <returns></returns>
        public transitinfo delField(string strFielid)
        {
            trinfo = projectB_DAO.delFieldid(strFielid);
            return trinfo;
        }

        /// <summary>
        /// Two overloads: one with a field name, and one that only passes department and marker.
        /// </summary>
        public transitinfo updataFieldAndDepartment(string strField, string strDepartment, string strMarker)
        {
            trinfo = projectB_DAO.updataFieldAndDepartment(strField, strDepartment, strMarker);
            return trinfo;
        }
        public transitinfo updataFieldAndDepartment(string strDepartment, string strMarker)
        {
            trinfo = projectB_DAO.updataFieldAndDepartment(strDepartment, strMarker);
            return trinfo;
        }
        public datasetinfo selectField()
        {
            dsinfo = projectB_DAO.selectField();
            return dsinfo;
        }
        public datasetinfo selectFieldList_view(string strDepartment)
        {
            dsinfo = projectB_DAO.selectFieldList_view(strDepartment);
            if (dsinfo.strException != null) return dsinfo;
            // The third column is renamed to "权重" only when the query succeeded. The rename
            // requires the view to return at least three columns.
            dsinfo.ds.Tables[0].Columns[2].ColumnName = "权重";
            return dsinfo;
        }
        public datasetinfo selectFieldList_view()
        {
            dsinfo = projectB_DAO.selectFieldList_view();
            return dsinfo;
        }
    }
}
