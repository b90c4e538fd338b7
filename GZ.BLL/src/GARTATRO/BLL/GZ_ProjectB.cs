/*
 * Business layer that keeps the salary edit settings in step with the department list, the salary
 * project list and each project's table fields. The three UpdateProjectB_ methods each load two
 * DataSets through the DAOs, compare their key columns by string equality, and add or delete
 * edit-setting rows to close the gaps. The other methods pass calls straight through to
 * gz_projectB_DAO. All methods share the trinfo and dsinfo fields, so each call overwrites what
 * the previous one left there. An nException above zero counts as a failure and stops the method
 * at once.
 */
using System;
using GARTATRO.DAL_SQL;

namespace GARTATRO.BLL
{
    /// <summary>
    /// 工资参数设置信息类
    /// </summary>
    public class GZ_ProjectB
    {
        /// <summary>
        /// Each DAO is created once per GZ_ProjectB instance and reused by every method below.
        /// </summary>
        gz_projectDAO projectDAO = new gz_projectDAO();//工资项目设置信息类
        ls_departmentDAO departmentDAO = new ls_departmentDAO();//工资_部门信息类
        gz_projectB_DAO projectB_DAO = new gz_projectB_DAO();//工资编辑设置信息类
        ls_publicclass publicclassDAO = new ls_publicclass();//公共类
        
        /// <summary>
        /// Shared status object returned by the update methods. Several methods replace it with the
        /// DAO's own result object, so a caller's earlier reference may not be the one later calls
        /// change.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new Model.transitinfo();
        /// <summary>
        /// Shared holder for the last DataSet result; every select wrapper overwrites it before
        /// returning it.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new Model.datasetinfo();

        /// <summary>
        /// 修改工资管理模式_编辑设置部门模块
        /// </summary>
        /// <returns>Model.transitinfo</returns>
        public Model.transitinfo UpdateProjectB_Department()
        {
            // Set to -1 at the start so it stays -1 if no step fails; any DAO result above zero is
            // copied here and returned at once.
            trinfo.nException = -1;

            //查询工资管理部门信息
            Model.datasetinfo _ds_department = departmentDAO.selectdepartment();
            if (_ds_department.nException > 0)
            {
                trinfo.nException = _ds_department.nException;
                return trinfo;
            }

            //查询编辑设置中工资项目信息
            Model.datasetinfo _ds_Projecta = projectB_DAO.selectField();
            if (_ds_Projecta.nException > 0)
            { 
                trinfo.nException = _ds_Projecta.nException;
                return trinfo;
            }

            // i and j serve both passes. The first pass uses i over departments, and the second
            // swaps the roles.
            int i,j;
            bool bl_is;
            Model.transitinfo _trinfo;

            //循环部门判断部门是否在编辑设置中存在
            for (i = 0; i < _ds_department.ds.Tables[0].Rows.Count; i++)
            {
                // Reset for each department. The inner loop has no break, so it scans every
                // edit-setting row even after a match.
                bl_is = false;
                for (j = 0; j < _ds_Projecta.ds.Tables[0].Rows.Count; j++)
                {
                    //部门在项目中存在
                    if (_ds_department.ds.Tables[0].Rows[i][0].ToString() == _ds_Projecta.ds.Tables[0].Rows[j][0].ToString())
                    {
                        bl_is = true;
                    }
                }

                //部门不存在新建项目部门模块
                if (bl_is == false)
                {
                    // Adds the department the edit settings lack. For example, departments {A, B}
                    // and edit settings {B, C} insert A here and delete C in the second pass.
                    _trinfo = projectB_DAO.insDepartment(_ds_department.ds.Tables[0].Rows[i][0].ToString());
                    if (_trinfo.nException > 0)
                    {
                        trinfo.nException = _trinfo.nException;
                        return trinfo;
                    }
                }
            }

            // The second pass runs on the edit-setting DataSet loaded before the inserts, so rows
            // just inserted are not seen here. Those rows match a department anyway, so none of
            // them is deleted.
            bool bl_is2;

            //循环工资设置判断工资是否在部门信息中存在
            for (j = 0; j < _ds_Projecta.ds.Tables[0].Rows.Count; j++)
            {
                bl_is2 = false;
                for (i = 0; i < _ds_department.ds.Tables[0].Rows.Count; i++)
                {
                    //部门存在
                    if (_ds_Projecta.ds.Tables[0].Rows[j][0].ToString() == _ds_department.ds.Tables[0].Rows[i][0].ToString())
                    {
                        // A match on column 0 keeps the entry. Comparison uses exact ToString
                        // equality, so case or trailing spaces make values differ.
                        bl_is2 = true;
                    }
                }

                //部门不存在删除项目部门模块
                if (bl_is2 == false)
                {
                    // Removes the edit-setting entry whose column 0 value matches no current
                    // department, using the one-argument delField overload.
                    _trinfo = projectB_DAO.delField(_ds_Projecta.ds.Tables[0].Rows[j][0].ToString());
                    if (_trinfo.nException > 0)
                    {
                        trinfo.nException = _trinfo.nException;
                        return trinfo;
                    }
                }
            }
            // Reached only when every insert and delete succeeded, so nException is still -1.
            return trinfo;
        }

        /// <summary>
        /// 修改工资管理模式_工资编辑设置
        /// </summary>
        /// <returns>Model.transitinfo</returns>
        public Model.transitinfo UpdateProjectB_ProjectA()
        {
            // Unlike the department sync, this method only deletes. Salary projects that have no
            // edit settings yet are not added here.
            trinfo.nException = -1;

            //查询工资管理项目信息
            Model.datasetinfo _ds_Project = projectDAO.selectProject();
            if (_ds_Project.nException > 0)
            {
                trinfo.nException = _ds_Project.nException;
                return trinfo;
            }

            //查询编辑设置中工资项目信息
            Model.datasetinfo _ds_ProjectA = projectB_DAO.selectProjectA();
            if (_ds_ProjectA.nException > 0)
            {
                trinfo.nException = _ds_ProjectA.nException;
                return trinfo;
            }

            int i, j;
            bool bl_is;
            Model.transitinfo _trinfo;

            //循环编辑设置判断项目是否在工资项目中存在
            for (i = 0; i < _ds_ProjectA.ds.Tables[0].Rows.Count; i++)
            {
                bl_is = false;
                for (j = 0; j < _ds_Project.ds.Tables[0].Rows.Count; j++)
                {
                    //项目在工资项目中存在
                    if (_ds_ProjectA.ds.Tables[0].Rows[i]["所属模块"].ToString() == _ds_Project.ds.Tables[0].Rows[j]["project"].ToString())
                    {
                        // The edit-setting column "所属模块" is compared with the project table's
                        // "project" column.
                        bl_is = true;
                    }
                }

                //项目不存在删除编辑设置中项目模块
                if (bl_is == false)
                {
                    // Deletes the edit settings of a module that no longer appears in the project
                    // list, keyed by its "所属模块" value.
                    _trinfo = projectB_DAO.delProjectA(_ds_ProjectA.ds.Tables[0].Rows[i]["所属模块"].ToString());
                    if (_trinfo.nException > 0)
                    {
                        trinfo.nException = _trinfo.nException;
                        return trinfo;
                    }
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 修改工资管理模式_工资编辑设置项目字段
        /// </summary>
        /// <param name="strProjectA">工资项目表名称</param>
        /// <returns>Model.transitinfo</returns>
        public Model.transitinfo UpdateProjectB_Field(string strProjectA)
        {
            // Syncs in two passes. It first deletes edit-setting fields the project's table no
            // longer has, then adds table fields the edit settings lack.
            trinfo.nException = -1;

            //查询工资项目对应的表名
            Model.transitinfo _trinfo = projectDAO.selectTableName(strProjectA);
            if (_trinfo.nException > 0)
            {
                trinfo.nException = _trinfo.nException;
                return trinfo;
            }

            //查询工资管理项目字段信息
            Model.datasetinfo _ds_Field = publicclassDAO.selectIsnullfield(_trinfo.strTable);

            if (_ds_Field.nException > 0)
            {
                trinfo.nException = _ds_Field.nException;
                return trinfo;
            }

            //查询编辑设置中工资项目字段信息
            Model.datasetinfo _ds_FieldA = projectB_DAO.selectFieldList(strProjectA);
            if (_ds_FieldA.nException > 0)
            {
                trinfo.nException = _ds_FieldA.nException;
                return trinfo;
            }

            // bl_is is reused by both passes and reset for each outer row.
            int i, j;
            bool bl_is;
            Model.transitinfo _trinfoField;

            //循环编辑设置字段判断字段是否在工资项目中存在
            for (i = 0; i < _ds_FieldA.ds.Tables[0].Rows.Count; i++)
            {
                bl_is = false;
                for (j = 0; j < _ds_Field.ds.Tables[0].Rows.Count; j++)
                {
                    //字段在工资项目中存在
                    if (_ds_FieldA.ds.Tables[0].Rows[i]["字段名称"].ToString() == _ds_Field.ds.Tables[0].Rows[j][0].ToString())
                    {
                        bl_is = true;
                    }
                }

                //字段不存在删除编辑设置中字段
                if (bl_is == false)
                {
                    // Deletes the field from this project's edit settings only, using the
                    // two-argument overload.
                    _trinfoField = projectB_DAO.delField(strProjectA, _ds_FieldA.ds.Tables[0].Rows[i]["字段名称"].ToString());
                    if (_trinfoField.nException > 0)
                    {
                        trinfo.nException = _trinfoField.nException;
                        return trinfo;
                    }
                }
            }

            //循环工资项目字段判断字段是否在编辑设置中存在
            for (j = 0; j < _ds_Field.ds.Tables[0].Rows.Count; j++)
            {
                // The second pass checks each table field against the same edit-setting DataSet
                // loaded earlier. Rows deleted in the first pass matched no table field, so they
                // cannot hide a missing field.
                bl_is = false;
                for (i = 0; i < _ds_FieldA.ds.Tables[0].Rows.Count; i++)
                {
                    //字段在编辑设置中存在
                    if (_ds_FieldA.ds.Tables[0].Rows[i]["字段名称"].ToString() == _ds_Field.ds.Tables[0].Rows[j][0].ToString())
                    {
                        bl_is = true;
                    }
                }

                //字段不存在新建编辑设置中字段
                if (bl_is == false)
                {
                    // Goes through insField rather than the DAO so the new row gets the next
                    // sequence number and the duplicate check. insField can also replace the
                    // shared trinfo.
                    _trinfoField = insField(strProjectA, _ds_Field.ds.Tables[0].Rows[j][0].ToString());
                    if (_trinfoField.nException > 0)
                    {
                        trinfo.nException = _trinfoField.nException;
                        return trinfo;
                    }
                }
            }
            // Because insField may have swapped trinfo for the DAO insert result, the object
            // returned can be that of the last insert rather than the one set to -1 above.
            return trinfo;
        }

        /// <summary>
        /// 选择工资管理_工资编辑设置中的字段
        /// </summary>
        /// <param name="strProjectA">项目</param>
        /// <returns>Model.datasetinfo</returns>
        public Model.datasetinfo selectFieldList(string strProjectA)
        {
            // Passes through unchanged; the DataSet is also left in the shared dsinfo field.
            dsinfo = projectB_DAO.selectFieldList(strProjectA);
            return dsinfo;
        }

        /// <summary>
        /// 选择工资管理_工资编辑设置中的字段
        /// </summary>
        /// <param name="strProjectA">项目</param>
        /// <returns>Model.datasetinfo</returns>
        public Model.datasetinfo selectFieldAndDepartment(string strProjectA, string strDepartment)
        {
            // Returns the fields of strProjectA together with their settings for strDepartment, as
            // supplied by the DAO.
            dsinfo = projectB_DAO.selectFieldAndDepartment(strProjectA, strDepartment);
            return dsinfo;
        }

        /// <summary>
        /// 插入工资管理_工资编辑设置中的字段
        /// </summary>
        /// <param name="strProjectA">项目</param>
        /// <param name="strField">编辑设置中字段</param>
        /// <returns>Model.transitinfo</returns>
        public Model.transitinfo insField(string strProjectA, string strField)
        {
            // Reset so a duplicate field returns nException -1 with only rowscount set.
            trinfo.nException = -1;

            //获得最大序号
            Model.transitinfo _trinfo = publicclassDAO.selectMaxId("[序号]", "[gz_project_b]", "[所属模块]='" + (strProjectA ?? string.Empty).Replace("'", "''") + "'");
            int nMaxId;
            if (_trinfo.nException > 0)
            {
                trinfo.nException = _trinfo.nException;
                return trinfo;
            }
            // The new field goes 10 past the value selectMaxId reports in rowscount. For example,
            // a reported 30 gives sequence number 40.
            nMaxId = _trinfo.rowscount + 10;

            //查询是否存在重复字段
            _trinfo = projectB_DAO.selectFieldrows(strProjectA, strField);

            if (_trinfo.nException > 0)
            {
                trinfo.nException = _trinfo.nException;
                return trinfo;
            }

            // An existing row with this project and field name means nothing is inserted. The
            // caller sees rowscount above zero and nException still -1.
            if (_trinfo.rowscount > 0)
            {
                trinfo.rowscount = _trinfo.rowscount;
                return trinfo;
            }

            //插入编辑设置中字段
            trinfo = projectB_DAO.insField(nMaxId, strProjectA, strField);
              
            return trinfo;
        }

        /// <summary>
        /// 更新工资管理_工资编辑设置中的序号
        /// </summary>
        /// <param name="strProjectA">项目</param>
        /// <param name="strField">编辑设置中字段</param>
        /// <param name="nFieldId">序号</param>
        /// <returns>Model.transitinfo</returns>
        public Model.transitinfo updateFieldId(string strProjectA, string strField, int nFieldId)
        {
            // Sets the sequence number that insField first assigned, replacing the shared trinfo
            // with the DAO result.
            trinfo = projectB_DAO.updateFieldId(strProjectA, strField, nFieldId);
            return trinfo;
        }

        /// <summary>
        /// 更新工资管理_工资编辑设置中的字段
        /// </summary>
        /// <param name="strProjectA">项目</param>
        /// <param name="strOldField">原字段</param>
        /// <param name="strNewField">新字段</param>
        /// <returns>Model.transitinfo</returns>
        public Model.transitinfo updateField(string strProjectA, string strOldField,string strNewField)
        {
            // Renames a field in one project's edit settings from strOldField to strNewField; the
            // DAO result replaces trinfo.
            trinfo = projectB_DAO.updateField(strProjectA, strOldField, strNewField);
            return trinfo;
        }

        /// <summary>
        /// 删除工资管理_工资编辑设置中的字段
        /// </summary>
        /// <param name="strField">编辑设置中字段</param>
        /// <returns>Model.transitinfo</returns>
        public Model.transitinfo delField(string strProjectA, string strField)
        {
            // Calls the two-argument overload, limited to the given project. The department sync
            // uses the one-argument form instead.
            trinfo = projectB_DAO.delField(strProjectA, strField);
            return trinfo;
        }

        /// <summary>
        /// 更新工资管理_工资编辑设置中字段对应部门的标记
        /// </summary>
        /// <param name="strProjectA">项目</param>
        /// <param name="strField">字段</param>
        /// <param name="strDepartment">部门</param>
        /// <param name="strMarker">标记</param>
        /// <returns>Model.transitinfo</returns>
        public Model.transitinfo updataFieldAndDepartment(string strProjectA, string strField, string strDepartment, string strMarker)
        {
            // Stores strMarker for one project, field and department combination, as passed to the
            // DAO.
            trinfo = projectB_DAO.updataFieldAndDepartment(strProjectA, strField, strDepartment, strMarker);
            return trinfo;
        }

        /// <summary>
        /// 查询工资管理_工资编辑设置中的字段
        /// </summary>
        /// <returns>Model.datasetinfo</returns>
        public Model.datasetinfo selectField()
        {
            // With no arguments it returns the same edit-setting list that
            // UpdateProjectB_Department reads column 0 from.
            dsinfo = projectB_DAO.selectField();
            return dsinfo;
        }

        /// <summary>
        /// 查询工资管理_工资编辑设置中的字段
        /// </summary>
        /// <param name="strProjectA">项目</param>
        /// <returns>Model.datasetinfo</returns>
        public Model.datasetinfo selectFieldList_view(string strProjectA, string strDepartment)
        {
            // Uses the DAO's view query for one project and department. The select wrapper below
            // takes the same two arguments but calls a different query.
            dsinfo = projectB_DAO.selectFieldList_view(strProjectA, strDepartment);
            return dsinfo;
        }

        /// <summary>
        /// 查询工资管理_工资编辑设置中的字段
        /// </summary>
        /// <param name="strProjectA">项目</param>
        /// <returns>Model.datasetinfo</returns>
        public Model.datasetinfo selectField(string strProjectA, string strDepartment)
        {
            // This overload narrows the parameterless selectField by project and department; the
            // result is also kept in dsinfo.
            dsinfo = projectB_DAO.selectField(strProjectA,strDepartment);
            return dsinfo;
        }
    }
}
