/*
 * Keeps the department, project and field permission records in gz_projectB_DAO matched to the
 * department list, the project list and the columns of each project's table, and passes simple
 * reads and updates of those records through. Each sync method loads two tables, compares their
 * values as strings in nested loops, inserts or deletes whatever one side lacks, and stops at the
 * first result whose nException is above zero, returning that result. Most methods write their
 * result into the instance fields trinfo and dsinfo, so each call overwrites the previous call's
 * result object. Column changes to project tables go through GZ_Wage.insproject and delproject.
 */
using System;
using Microsoft.Win32;
using System.Data;

using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using GARTATRO.BLL;
using GZ.DAL_SQL;
using GZ.BLL;

// Authority Department <===> All Project
// Authority Employees  <===> Project  <===> Department Field

namespace GZ.BLL
{
    /// <summary>
    /// ProjectA <=> configstring --> Filed , gz_projectDAO  gz_project_fieldDAO configstringDAO  主要与GZ_Wage耦合 bllProject
    /// 
    /// ProjectB <=> project_filed <--> Department , projectB_DAO
    /// 
    /// select  All = 1 or Marker = 1 display List_Fieldpermission is 列名；
    /// 
    /// </summary>
    public class GZ_ProjectB
    {
        private gz_projectDAO projectDAO = new gz_projectDAO();
        private ls_departmentDAO departmentDAO = new ls_departmentDAO();
        private gz_projectB_DAO projectB_DAO = new gz_projectB_DAO();
        private ls_configstring configstringDAO = new ls_configstring();
        private ls_publicclass publicclassDAO = new ls_publicclass();
        /// <summary>
        /// Shared result holder: an nException above zero means failure, and -1 is set at the start
        /// of a method to mean nothing has failed yet. If a method makes no DAO write, it returns
        /// this object with that -1 still in it.
        /// </summary>
        private transitinfo trinfo = new transitinfo();
        /// <summary>
        /// Shared dataset holder that is reassigned by most methods, so a caller that keeps a
        /// returned datasetinfo may see it replaced by a later call on the same instance.
        /// </summary>
        private datasetinfo dsinfo = new datasetinfo();
        /// <summary>
        /// Column additions and removals on project tables are delegated to this instance rather
        /// than done here.
        /// </summary>
        GZ_Wage gzwage_BLL = new GZ_Wage();


        #region 用户权限模块
        //---(Project_Field*Department)---//
        public transitinfo UpdateProjectB_Department()
        {
            // Resets the flag so that a run with nothing to insert or delete still returns a
            // non-failure result.
            trinfo.nException = -1;
            dsinfo = departmentDAO.selectdepartment();
            if (dsinfo.nException > 0)
            {
                trinfo.nException = 1;
                return trinfo;
            }
            // The table is taken before dsinfo is reused, because the next DAO call replaces
            // dsinfo.
            DataTable dtDepartment = dsinfo.ds.Tables[0];
            dsinfo.ds = null;

            dsinfo = projectB_DAO.selectField();
            if (dsinfo.nException > 0)
            {
                trinfo.nException = 1;
                return trinfo;
            }

            DataTable dtProjectBField = dsinfo.ds.Tables[0];
            bool bExist = false;
            // Adds a field row for each department whose first column has no match in the first
            // column of the field rows. For example, departments {A, B} against field rows {B, C}
            // inserts A here and deletes C in the second loop.
            for (int i = 0; i < dtDepartment.Rows.Count; i++)//--增加操作
            {
                bExist = false;
                for (int j = 0; j < dtProjectBField.Rows.Count; j++)
                {
                    if (dtDepartment.Rows[i][0].ToString() == dtProjectBField.Rows[j][0].ToString())
                    {
                        bExist = true; break;
                    }
                }
                if (!bExist)
                {
                     //--insert project_filed
                    trinfo = projectB_DAO.insDepartment(dtDepartment.Rows[i][0].ToString());
                    // A failed insert returns at once, so the departments already handled keep
                    // their new rows and no deletions run.
                    if (trinfo.nException > 0)
                    { return trinfo; }
                  //--update 4 table --> project_filed
                    trinfo = publicclassDAO.editAdddefault("gz_project_b", dtDepartment.Rows[i][0].ToString(), "0");
                    // Sets a default of "0" for the new department's value in gz_project_b
                    // straight after its row is inserted, before the next department is checked.
                    if (trinfo.nException > 0)
                    { return trinfo; }
                }
            }
            // The reverse check: removes field rows whose department no longer appears in the
            // department list.
            for (int i = 0; i < dtProjectBField.Rows.Count; i++)//--删除操作
            {
                bExist = false;
                for (int j = 0; j < dtDepartment.Rows.Count; j++)
                {
                    if (dtProjectBField.Rows[i][0].ToString() == dtDepartment.Rows[j][0].ToString())
                    { bExist = true; break; }
                }
                if (!bExist)
                {
                    trinfo = projectB_DAO.delField(dtProjectBField.Rows[i][0].ToString());
                    if (trinfo.nException > 0)
                    { return trinfo; }
                }
            }

            return trinfo;
        }
        /// <summary>
        /// Only removes rows and never adds any. Each projectB row whose 所属模块 value does not equal
        /// any project value from selectProject is deleted, and the first failed delete stops the
        /// loop.
        /// </summary>
        public transitinfo UpdateProjectB_ProjectA()
        {
            trinfo.nException = -1;
            dsinfo.ds = null;
            dsinfo = projectDAO.selectProject();
            if (dsinfo.nException > 0)
            {
                trinfo.nException = 1;
                return trinfo;
            }
            DataTable dtProject = dsinfo.ds.Tables[0];
            dsinfo.ds = null;

            dsinfo = projectB_DAO.selectProjectA();
            if (dsinfo.nException > 0)
            {
                trinfo.nException = 1;
                return trinfo;
            }
            DataTable dtProjectB = dsinfo.ds.Tables[0];
            bool bExist = false;
            for (int i = 0; i < dtProjectB.Rows.Count; i++)
            {
                bExist = false;
                for (int j = 0; j < dtProject.Rows.Count; j++)
                {
                    if (dtProjectB.Rows[i]["所属模块"].ToString() == dtProject.Rows[j]["project"].ToString())
                    {
                        bExist = true; break;
                    }

                }
                if (!bExist)
                {
                    trinfo = projectB_DAO.delProjectA(dtProjectB.Rows[i]["所属模块"].ToString());
                    if (trinfo.nException > 0)
                    { return trinfo; }
                }
            }

            return trinfo;
        }
        //---(Project_Field) * Field---//
        public transitinfo UpdateProjectB_FieldAdd(string strProjectA)
        {
            trinfo.nException = -1;
            trinfo.strTable = "";
            // The table name comes back in strTable of the returned object, which replaces the
            // blank value set above.
            trinfo = projectDAO.selectTableName(strProjectA);
            if (trinfo.nException > 0)
            {
                return trinfo;
            }

            dsinfo.ds = null;
            // The first column of each returned row is treated as a column name of the project's
            // table and compared with the 列名 values below.
            dsinfo =publicclassDAO.selectIsnullfield(trinfo.strTable);
            if (dsinfo.nException > 0)
            {
                trinfo.nException = 1;
                return trinfo;
            }
            DataTable dtWage = dsinfo.ds.Tables[0];
            dsinfo.ds = null;
            dsinfo = projectB_DAO.selectFieldList(strProjectA);
            if (dsinfo.nException > 0)
            {
                trinfo.nException = 1;
                return trinfo;
            }
            DataTable dtProjectB = dsinfo.ds.Tables[0];
            bool bExist = false;
            // Each listed 列名 that has no matching table column is handed to GZ_Wage.insproject.
            // For example, a list {A1, A2} against columns {A1} passes only A2.
            for (int j = 0; j < dtProjectB.Rows.Count; j++)
            {
                bExist = false;
                for (int i = 0; i < dtWage.Rows.Count; i++)
                {
                    if (dtProjectB.Rows[j]["列名"].ToString() == dtWage.Rows[i][0].ToString())
                    {
                        bExist = true; break;
                    }
                }
                if (!bExist)
                {
                    trinfo   = gzwage_BLL.insproject(strProjectA, dtProjectB.Rows[j]["列名"].ToString());
                    if (trinfo.nException > 0) { return trinfo; }
                }
            }

            return trinfo;
        }
        public datasetinfo selectFieldList(string strProjectA)
        {
            dsinfo = projectB_DAO.selectFieldList(strProjectA);
            return dsinfo;
        }
        public datasetinfo selectFieldAndDepartment(string strProjectA,string strDepartment)
        {
            dsinfo = projectB_DAO.selectFieldAndDepartment(strProjectA, strDepartment);
            return dsinfo;
        }
        /// <summary>
        ///  写 <see cref="GZ.Model.gz_projectB_FieldPermission"/>
        ///  insProjectB_FieldAdd     主要是用于新建模块后 数据库表的新增列的增加   
        /// </summary>
        /// <param name="strProjectA"></param>
        /// <param name="strField"></param> 
        /// <returns> </returns>
        public transitinfo insField(string strProjectA, string strField)
        {
            trinfo.nException = -1;
            // Duplicate check: a positive rowscount means the project and field pair already
            // exists.
            transitinfo t = projectB_DAO.selectFieldrows(strProjectA, strField);
            if (t.nException > 0)
            {
                return t;
            }
            if (t.rowscount > 0)
            {
                // Returns without inserting. nException is left at -1, so the caller can tell this
                // case apart only by rowscount.
                trinfo.rowscount = t.rowscount;
                return trinfo; 
            }
            trinfo = projectB_DAO.insField(strProjectA, strField);

            return trinfo;
        }
        public transitinfo updateField(string strId,string strNewField)
        {
            trinfo = projectB_DAO.updateField(strId, strNewField);

            return trinfo;
        }
        /// <summary>
        /// 根据<see cref="GZ.Model.gz_projectB_FieldPermission"/>
        /// upprivileges_field   主要是用于修改用户权限， 插入 else 部分
        /// </summary>
        /// <param name="strProjectA"></param>
        /// <param name="strField"></param>
        /// <param name="strDepartment"></param>
        /// <param name="strMarker"></param>
        /// <returns></returns>
        public transitinfo updataFieldAndDepartment(string strProjectA, string strField, string strDepartment,string strMarker)
        {
            trinfo = projectB_DAO.updataFieldAndDepartment(strProjectA, strField, strDepartment, strMarker);

            return trinfo;
        }
        #endregion
        public datasetinfo selectField()
        {
            dsinfo = projectB_DAO.selectField();
            return dsinfo;
        }
        #region 以项目为主查询相关信息
        public datasetinfo selectFieldList_view(string strProjectA,string strDepartment)  
        {   
            dsinfo = projectB_DAO.selectFieldList_view(strProjectA, strDepartment);
            if (dsinfo.nException > 0)
            {
                return dsinfo;
            }
            // Renames the fourth column of the result, so the view must return at least four
            // columns. The rename is skipped when the view call fails.
            dsinfo.ds.Tables[0].Columns[3].ColumnName = "字段顺序";
            return dsinfo;
        }

        /// <summary>
        /// Works through each row returned by selectFieldid: the field row is updated by its id,
        /// then a column named "A" plus the row's 序号 is added to the project in 所属模块. For example,
        /// 序号 7 gives column "A7". With no rows, the flag keeps its -1.
        /// </summary>
        public transitinfo upField()
        {
            trinfo.nException = -1;
            dsinfo.ds = null;
            dsinfo = projectB_DAO.selectFieldid();
            if (dsinfo.nException > 0)
            {
                trinfo.nException = 1;
                return trinfo;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            { 
                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                {
                    // Uses the one-argument DAO update, which takes only the id from the first
                    // column.
                    trinfo = projectB_DAO.updateField(dsinfo.ds.Tables[0].Rows[i][0].ToString().Trim());
                    if (trinfo.nException > 0)
                    {
                        return trinfo;
                    }
                    // Runs only after the row update succeeds. Rows already handled before a
                    // failure stay changed.
                    trinfo = gzwage_BLL.insproject(dsinfo.ds.Tables[0].Rows[i]["所属模块"].ToString().Trim(), "A" + dsinfo.ds.Tables[0].Rows[i]["序号"].ToString().Trim()); 
                        if (trinfo.nException > 0)
                        {
                            return trinfo;
                        }
                }
            }
            return trinfo;
        }
        public datasetinfo selectFieldList_view(string strProjectA) 
        {
            dsinfo = projectB_DAO.selectFieldList_view(strProjectA);
            return dsinfo;
        }
        /// <summary> 
        /// delProjectB_FieldAdd        删除新增列 
        /// </summary>
        /// <param name="strFielid"></param>
        /// <returns></returns>
        public transitinfo delField(string strFielid)
        {
            trinfo = projectB_DAO.delFieldid(strFielid);
            return trinfo;
        }
        /// <summary>
        /// upProjectB_FieldAdd          主要用于修改项目字段属性 ，包含在新增列时修改部分
        /// ， strDepartment是 “ 用于增加 “
        /// </summary>
        /// <param name="nFieldid"></param>
        /// <param name="nFieldid_Depart"></param> 
        /// <param name="strDepartment"></param>
        /// <returns></returns>
        public transitinfo updateFieldId(int nFieldid, int nFieldid_Depart, string strDepartment)
        {
            trinfo = projectB_DAO.updateFieldId(nFieldid,  nFieldid_Depart, strDepartment);
            return trinfo;
        }
        /// <summary>
        /// Mirror of UpdateProjectB_FieldAdd: here the outer loop runs over the table's columns,
        /// and any column with no matching 列名 in the field list is removed through
        /// GZ_Wage.delproject.
        /// </summary>
        public transitinfo UpdateProjectB_Field(string strProjectA)
        {
            trinfo.nException = -1;
            trinfo.strTable = "";
            trinfo = projectDAO.selectTableName(strProjectA);
            if (trinfo.nException > 0)
            {
                return trinfo;
            }

            dsinfo.ds = null;
            dsinfo = publicclassDAO.selectIsnullfield(trinfo.strTable);
            if (dsinfo.nException > 0)
            {
                trinfo.nException = 1;
                return trinfo;
            }
            DataTable dtWage = dsinfo.ds.Tables[0];
            dsinfo.ds = null;
            dsinfo = projectB_DAO.selectFieldList(strProjectA);
            if (dsinfo.nException > 0)
            {
                trinfo.nException = 1;
                return trinfo;
            }
            DataTable dtProjectB = dsinfo.ds.Tables[0];
            bool bExist = false;
            for (int j = 0; j < dtWage.Rows.Count; j++)
            {
                bExist = false;
                for (int i = 0; i < dtProjectB.Rows.Count; i++)
                {
                    if (dtProjectB.Rows[i]["列名"].ToString() == dtWage.Rows[j][0].ToString())
                    {
                        bExist = true; break;
                    }
                }
                if (!bExist)
                {
                    trinfo = gzwage_BLL.delproject(strProjectA, dtWage.Rows[j][0].ToString());
                    if (trinfo.nException > 0) { return trinfo; }
                }
            }

            return trinfo;
        }
        public transitinfo updataFieldAndDepartment(string strProjectA, string strDepartment, string strMarker)
        {
            trinfo = projectB_DAO.updataFieldAndDepartment(strProjectA, strDepartment, strMarker);

            return trinfo;
        }
        #endregion

        /// <summary>
        /// 修改字段名称和“统计”标记（同新版 GZProjectB.Up）
        /// </summary>
        public transitinfo updateField(string strId, string strNewField, string strTongji)
        {
            // Delegates to GZProjectB.Up and passes its result through OlderInfo.Old to return a
            // transitinfo. The shared trinfo field is left untouched.
            return OlderInfo.Old(new GZProjectB().Up(strId, strNewField, strTongji));
        }
    }
}
