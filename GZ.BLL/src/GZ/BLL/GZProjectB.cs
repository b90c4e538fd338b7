/*
 * Keeps the field list in gz_project_b in step with departments, with categories, and with each
 * category's wage table. gz_project_b gets one int column per department, added with default 0 or
 * dropped as departments come and go, and holds field rows tagged with their category.
 * Per-category sync runs both ways: UpdateProjectBFieldAdd adds wage-table columns for listed
 * fields, and UpdateProjectBField drops columns no longer listed. Up renumbers fields and adds an
 * A-prefixed column per field to the category's wage table. Most other methods pass straight
 * through to GzProjectBDAO.
 */
using System.Data;
using System.Linq;
using GZ.DAL_SQL;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace GZ.BLL
{
    public class GZProjectB
    {
        private readonly GzProjectDAO ProjectADAO = new GzProjectDAO();
        private readonly LSDepartmentDAO DepartmentDAO = new LSDepartmentDAO();
        private readonly GzProjectBDAO ProjectBDAO = new GzProjectBDAO();
        private readonly LSPublicClassDAO LsPublicclassDAO = new LSPublicClassDAO();
        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly GZWage GzWageBLL = new GZWage();

        /// <summary>
        /// 更新，更新gz_project_b字段，管理机构添加添加，删除的机构删除对应字段
        /// </summary>
        public void UpdateProjectBDepartment()
        {
            // str1 holds the current department names, and str2 the column names GetIsNullField
            // returns for gz_project_b. The two loops make the second match the first.
            var str1 = DepartmentDAO.GetDepartment();
            var str2 = LsPublicclassDAO.GetIsNullField("gz_project_b");

            for (var i = 0; i < str1.Length; i++)
            {
                if (str2.Contains(str1[i]) == false)
                {
                    // The name is bracketed with any ']' doubled, e.g. A]B becomes [A]]B], so it
                    // stays one bracketed identifier. A null name becomes [].
                    trinfo = LsPublicclassDAO.InsField("[gz_project_b]", "[" + (str1[i] ?? "").Replace("]", "]]") + "]  int");
                    // The default of 0 is set only after the column was added without error and
                    // with a positive row count.
                    if (trinfo.StrException == null && trinfo.SuccessRows > 0)
                    {
                        LsPublicclassDAO.SetFieldDefault("gz_project_b", str1[i], "0");
                    }
                }
            }

            for (var i = 0; i < str2.Length; i++)
            {
                // Any name GetIsNullField returns that isn't a current department is dropped, so
                // that list has to be limited to department columns.
                if (str1.Contains(str2[i]) == false)
                {
                    //删除字段
                    LsPublicclassDAO.DelField("[gz_project_b]", "[" + (str2[i] ?? "").Replace("]", "]]") + "]");
                }
            }
        }

        /// <summary>
        /// 更新字段，同步gz_project_a字段至gz_project_b表，不再包含的字段删除
        /// </summary>
        public void UpdateProjectBProjectA()
        {
            // Rows in gz_project_b whose category is absent from gz_project_a are deleted; nothing
            // is added here.
            string[] str1 = ProjectADAO.GetProject();
            string[] str2 = ProjectBDAO.GetProject();

            //删除gz_project_b多余的字段
            for (var i = 0; i < str2.Length; i++)
            {
                if (str1.Contains(str2[i]) == false)
                {
                    ProjectBDAO.DelProjectA(str2[i]);
                }
            }
        }

        /// <summary>
        /// 更新某模块的字段，添加未包含的字段
        /// </summary>
        /// <param name="ProjectA"></param>
        public void UpdateProjectBFieldAdd(string ProjectA)
        {
            // str1 is the category's wage-table columns and str2 its listed fields. Each listed
            // field missing from the table is added through GZWage.InsProject.
            var str1 = LsPublicclassDAO.SelectIsNullField(ProjectADAO.GetTableName(ProjectA));
            var str2 = ProjectBDAO.SelectFieldList(ProjectA);

            for (var i = 0; i < str2.Length; i++)
            {
                if (str1.Contains(str2[i]) == false)
                {
                    GzWageBLL.InsProject(ProjectA, str2[i]);
                }
            }
        }

        /// <summary>
        /// 查某职工下所有项
        /// </summary>
        /// <param name="ProjectA"></param>
        /// <returns></returns>
        public string[] GetField(string ProjectA)
        {
            return ProjectBDAO.GetField(ProjectA);
        }

        /// <summary>
        /// 查某职工下所有可见字段，统计值为1的可以统计（字段名，统计）
        /// </summary>
        /// <param name="ProjectA"></param>
        /// <param name="Department"></param>
        /// <param name="Tongji"></param>
        /// <returns></returns>
        public DataTable GetField(string ProjectA, string Department, string Tongji)
        {
            return ProjectBDAO.GetField(ProjectA, Department, Tongji);
        }

        /// <summary>
        /// 添加字段
        /// </summary>
        /// <param name="ProjectA"></param>
        /// <param name="Field"></param>
        public void Ins(string ProjectA, string Field)
        {
            // Rows counts this category and field pair, so a name already present is not inserted
            // twice.
            if (ProjectBDAO.Rows(ProjectA, Field) == 0)
            {
                ProjectBDAO.InsField(ProjectA, Field);
            }
        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="Id"></param>
        /// <param name="NewField"></param>
        /// <param name="Tongji"></param>
        public TransitInfo Up(string Id, string NewField, string Tongji)
        {
            return ProjectBDAO.UpdateField(Id, NewField, Tongji);
        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="ProjectA"></param>
        /// <param name="Field"></param>
        /// <param name="Department"></param>
        /// <param name="Marker"></param>
        public void UpAndDepartment(string ProjectA, string Field, string Department, string Marker)
        {
            ProjectBDAO.UpdataFieldAndDepartment(ProjectA, Field, Department, Marker);
        }

        /// <summary>
        /// 查询
        /// </summary>
        public string[] SelectField()
        {
            return LsPublicclassDAO.SelectIsNullField("gz_project_b");
        }

        /// <summary>
        /// 查某职工下所有字段
        /// </summary>
        /// <param name="ProjectA"></param>
        /// <param name="Department"></param>
        /// <returns></returns>
        public DataSetInfo SelectFieldListView(string ProjectA, string Department)
        {
            dsinfo = ProjectBDAO.SelectFieldListView(ProjectA, Department);
            if (dsinfo.StrException != null) return dsinfo;
            // The fourth column is renamed for display, so the query must return at least four
            // columns. The rename runs only when no exception came back.
            dsinfo.Ds.Tables[0].Columns[3].ColumnName = "字段顺序";
            return dsinfo;
        }

        /// <summary>
        /// 修改模块中字段顺序，浏览页面自动使用
        /// </summary>
        /// <returns></returns>
        public TransitInfo Up()
        {
            // Each returned row supplies a value for UpdateField in its first column, its category
            // in 所属模块 and its number in 序号.
            dsinfo = ProjectBDAO.SelectFieldid();
            if (dsinfo.StrException != null)
            {
                trinfo.StrException = dsinfo.StrException;
                return trinfo;
            }

            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                for (var i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                {
                    // On the first failure the loop stops, and rows before it stay updated.
                    trinfo = ProjectBDAO.UpdateField(dsinfo.Ds.Tables[0].Rows[i][0].ToString().Trim());
                    if (trinfo.StrException != null)
                    {
                        return trinfo;
                    }

                    // The wage-table column name is A plus the number, e.g. 序号 7 gives column A7
                    // in that category's table.
                    GzWageBLL.InsProject(dsinfo.Ds.Tables[0].Rows[i]["所属模块"].ToString().Trim(), "A" + dsinfo.Ds.Tables[0].Rows[i]["序号"].ToString().Trim());
                }
            }

            // With no rows, the field's previous TransitInfo is returned unchanged.
            return trinfo;
        }

        /// <summary>
        /// 查某模块下所有字段
        /// </summary>
        /// <param name="ProjectA"></param>
        public DataSetInfo SelectFieldListView(string ProjectA)
        {
            dsinfo = ProjectBDAO.SelectFieldListView(ProjectA);
            return dsinfo;
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="Fielid"></param>
        public TransitInfo Del(string Fielid)
        {
            trinfo = ProjectBDAO.DelFieldId(Fielid);
            return trinfo;
        }

        /// <summary>
        /// 修改对应位置的字段为指定的位置
        /// </summary>
        /// <param name="Fieldid"></param>
        /// <param name="FieldidDepart"></param>
        /// <param name="Department"></param>
        public TransitInfo UpId(int Fieldid, int FieldidDepart, string Department)
        {
            trinfo = ProjectBDAO.UpdateFieldId(Fieldid, FieldidDepart, Department);
            return trinfo;
        }

        /// <summary>
        /// 更新模块数据表字段，删除多余的字段
        /// </summary>
        /// <param name="ProjectA"></param>
        /// <returns></returns>
        public TransitInfo UpdateProjectBField(string ProjectA)
        {
            // This runs in the opposite direction to UpdateProjectBFieldAdd: wage-table columns
            // not listed for the category are dropped.
            var str1 = LsPublicclassDAO.SelectIsNullField(ProjectADAO.GetTableName(ProjectA));
            var str2 = ProjectBDAO.SelectFieldList(ProjectA);

            //删除多余的字段
            for (var i = 0; i < str1.Length; i++)
            {
                if (str2.Contains(str1[i]) == false)
                {
                    LsPublicclassDAO.DelField(ProjectADAO.GetTableName(ProjectA), str1[i]);
                }
            }

            // trinfo isn't set in this method, so the value left by an earlier call on this
            // instance is returned.
            return trinfo;
        }

        /// <summary>
        /// 修改模块中所有字段为指定的机构,模块机构
        /// </summary>
        /// <param name="ProjectA"></param>
        /// <param name="Department"></param>
        /// <param name="Marker"></param>
        public void UpdataFieldAndDepartment(string ProjectA, string Department, string Marker)
        {
            ProjectBDAO.UpdataFieldAndDepartment(ProjectA, Department, Marker);
        }
    }
}
