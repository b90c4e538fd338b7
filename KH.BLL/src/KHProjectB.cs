/*
 * Keeps the weight table kh_project_b, the evaluation table kh_evaluation and the department list
 * in step with each other. Department names are compared against the columns of kh_project_b,
 * while weight field names come back as rows whose 列名 value is compared against the kh_evaluation
 * columns. The Update methods match the two sides by exact string comparison in nested loops, then
 * add or remove whatever is missing. The remaining methods pass queries and edits through to
 * KHProjectBDAO. Results flow back in the shared trinfo and dsinfo fields, and every loop stops at
 * the first result that carries StrException.
 */
using GARTATRO.Model;
using System;
using System.Data;
using KH.DAL_SQL;
using GARTATRO.DAL_SQL;

namespace KH.BLL
{
    public class KHProjectB
    {
        LSDepartmentDAO departmentDAO = new LSDepartmentDAO();
        KHProjectBDAO projectB_DAO = new KHProjectBDAO();
        LSPublicClassDAO publicclassDAO = new LSPublicClassDAO();
        TransitInfo trinfo = new TransitInfo();
        DataSetInfo dsinfo = new DataSetInfo();
        KHEvaluation khevaluation_BLL = new KHEvaluation();
        public TransitInfo UpdateProjectBDepartment()
        {            
            //先查询所有部门
            DataTable dtdept = departmentDAO.SelectDepartment();//员工资料部门
            //再查询projectb表的部门-列名
            string[] columns = publicclassDAO.SelectIsNullField("kh_project_b");//劳动考核表内已存在权重字段
            bool bl;
            // First pass: a department whose name (column 0) matches no column gets a new column
            // through InsDepartment, and that column's default is then set to "0".
            for (int i = 0; i < dtdept.Rows.Count; i++)//进行员工资料部门表循环
            {
                bl = false;
                for (int j = 0; j < columns.Length; j++)
                {
                    if (dtdept.Rows[i][0].ToString() == columns[j])
                    {
                        bl = true;
                        break;
                    }
                }
                if (!bl)//新增了部门
                {
                    trinfo = projectB_DAO.InsDepartment(dtdept.Rows[i][0].ToString());
                    if (trinfo.StrException != null)
                    {
                        return trinfo;
                    }
                    trinfo = publicclassDAO.SetFieldDefault("kh_project_b",dtdept.Rows[i][0].ToString(),"0");
                    if (trinfo.StrException != null)
                    {
                        return trinfo;
                    }

                }
            }
            // Second pass: a column whose name matches no department is removed through Del. The
            // columns array was read before the first pass, so columns added there are not
            // revisited.
            for (int i = 0; i < columns.Length; i++)//进行projectb循环
            {
                bl = false;
                for (int j = 0; j < dtdept.Rows.Count; j++)
                {
                    if (columns[i] == dtdept.Rows[j][0].ToString())
                    {
                        bl = true;
                        break;
                    }
                }
                if (!bl)//部门已删除
                {
                    trinfo = projectB_DAO.Del(columns[i]);
                    if (trinfo.StrException != null)
                    {
                        return trinfo;
                    }
                }
            }
            // If nothing was added or removed, this returns whatever trinfo held from the previous
            // call on this instance.
            return trinfo;

        }
        /// <summary>
        /// Removes from kh_evaluation every field that no 列名 row of kh_project_b names, through
        /// KHEvaluation.DelProject. UpdateProjectBFieldAdd works in the reverse direction.
        /// </summary>
        public TransitInfo UpdateProjectBField()
        {
            string[] s1 = publicclassDAO.SelectIsNullField("kh_evaluation");//kh_evaluation表字段
            dsinfo = projectB_DAO.SelectList();//权重字段
            if (dsinfo.StrException != null)
            {
                // Only the exception is copied into the shared trinfo; its other values remain
                // from the last call.
                trinfo.StrException = dsinfo.StrException;
                return trinfo;
            }
            // Rows of this table carry the 列名 column that the comparison below reads.
            DataTable dt1 = dsinfo.Ds.Tables[0];


            //删除不在kh_project_b表中的字段
            bool bl;
            for (int i = 0; i < s1.Length; i++)//进行字段
            {
                bl = false;
                for (int j = 0; j < dt1.Rows.Count; j++)
                {
                    if (dt1.Rows[j]["列名"].ToString() == s1[i])
                    {
                        bl = true;
                        break;
                    }
                }
                if (!bl)//不在kh_project_b表中的字段删除
                {
                    trinfo = khevaluation_BLL.DelProject(s1[i]);
                    if (trinfo.StrException != null)
                    {
                        return trinfo;
                    }

                }
            }
            return trinfo;
        }
        /// <summary>
        /// For each kh_project_b row whose 列名 has no kh_evaluation column of that name, InsProject
        /// adds the column. For example, 列名 A3 with no A3 field adds A3.
        /// </summary>
        public TransitInfo UpdateProjectBFieldAdd()
        {
            string[] s1 = publicclassDAO.SelectIsNullField("kh_evaluation");
            dsinfo = projectB_DAO.SelectList();
            if (dsinfo.StrException != null)
            {
                trinfo.StrException = dsinfo.StrException;
                return trinfo;
            }
            DataTable dt1 = dsinfo.Ds.Tables[0];
            //增加kh_project_b表中不在kh_evaluation表中的字段
            for (int i = 0; i < dt1.Rows.Count; i++)//进行projectb
            {
                bool bl = false;
                for (int j = 0; j < s1.Length; j++)//进行字段
                {
                    if (dt1.Rows[i]["列名"].ToString() == s1[j])
                    {
                        bl = true;
                        break;
                    }
                }
                if (!bl)//kh_project_b表中的字段没在kh_evaluation中
                {
                    trinfo = khevaluation_BLL.InsProject(dt1.Rows[i]["列名"].ToString());
                    if (trinfo.StrException != null)
                    {
                        return trinfo;
                    }
                }
            }
            return trinfo;
        }
        public DataSetInfo SelectFieldAndDepartment(string strDepartment)
        {
            dsinfo = projectB_DAO.Select(strDepartment);
            return dsinfo;
        }
        /// <summary>
        /// Prevents duplicates: an existing field yields a fresh result with RowsCount set and
        /// StrException null, which callers treat as success. Only a missing field reaches Ins.
        /// </summary>
        public TransitInfo InsField(string strField)
        {
            trinfo = new TransitInfo();
            //先查询kh_project_b表中是否有该字段
            TransitInfo trclass = projectB_DAO.SelectRows(strField);
            if (trclass.StrException != null)
            {
                return trclass;
            }
            if (trclass.RowsCount > 0)
            {
                trinfo.RowsCount = trclass.RowsCount;
                return trinfo;
            }
            trinfo = projectB_DAO.Ins(strField);
            return trinfo;
        }
        /// <summary>
        /// For each row from SelectId, Up is called with column 0 trimmed, then an evaluation
        /// column named "A" plus the row's 序号 is added; 序号 3, for example, gives A3. An empty
        /// result returns trinfo unchanged.
        /// </summary>
        public TransitInfo UpField()
        {
            dsinfo = projectB_DAO.SelectId();
            if (dsinfo.StrException != null)
            {
                trinfo.StrException = dsinfo.StrException;
                return trinfo;
            }

            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                {
                    trinfo = projectB_DAO.Up(dsinfo.Ds.Tables[0].Rows[i][0].ToString().Trim());
                    if (trinfo.StrException != null)
                    {
                        return trinfo;
                    }
                    trinfo = khevaluation_BLL.InsProject("A" + dsinfo.Ds.Tables[0].Rows[i]["序号"].ToString().Trim());
                    if (trinfo.StrException != null)
                    {
                        return trinfo;
                    }
                }

            }
            return trinfo;
        }

        public TransitInfo UpdateFieldId(int nFieldid, int nFieldid_Depart, string strDepartment)
        {
            trinfo = projectB_DAO.UpId(nFieldid, nFieldid_Depart, strDepartment);
            return trinfo;
        }
        public TransitInfo UpdateField(string strId, string strNewField, string strLevel)
        {
            trinfo = projectB_DAO.Up(strId, strNewField, strLevel);
            return trinfo;
        }
        public TransitInfo DelField(string strFielid)
        {
            trinfo = projectB_DAO.DelId(strFielid);
            return trinfo;
        }

        public TransitInfo UpdataFieldAndDepartment(string strField,string strDepartment,string strMarker)
        {
            trinfo = projectB_DAO.UpdataFieldAndDepartment(strField,strDepartment,strMarker);
            return trinfo;
        }
        public string[] SelectField()
        {
            //执行劳动考核的数据库
            return publicclassDAO.SelectIsNullField("kh_project_b");
        }
        public DataSetInfo SelectFieldListView(string strDepartment)
        {
            dsinfo = projectB_DAO.SelectListView(strDepartment);
            if (dsinfo.StrException != null) return dsinfo;
            // Renames the third column (index 2) to 权重 for display. This needs at least three
            // columns and runs only when the query reported no exception.
            dsinfo.Ds.Tables[0].Columns[2].ColumnName = "权重";
            return dsinfo;
        }
        public DataSetInfo SelectFieldListView()
        {
            dsinfo = projectB_DAO.SelectView();
            return dsinfo;
        }
    }
}
