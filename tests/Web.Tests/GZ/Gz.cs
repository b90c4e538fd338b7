using System;
using System.Data;
using GARTATRO.Model;
using GZ.BLL;
using Xunit;

namespace Web.Tests
{
    /// <summary>What the GZ (salary) tests share: the GZ tables, salary categories of the test's own with fields shown to 办公室, and salary rows.</summary>
    internal static class Gz
    {
        private static readonly object Gate = new object();
        private static bool made;
        public static TransitInfo Created;
        public static TransitInfo Example;

        /// <summary>The GZ tables and example data, once a run: GZInstall, as the install wizard's 工资查询系统 item.</summary>
        public static void Ready()
        {
            lock (Gate)
            {
                if (made) return;
                Created = new GZInstall().CreateTableGZ();
                Example = new GZInstall().InsExample();
                made = true;
            }
        }

        /// <summary>A new category (its own gz_wageN table) with the fields, shown to 办公室 in this order, as LProjectA and LProjectB make them.</summary>
        public static string Category(params string[] fields)
        {
            string name = "类" + Guid.NewGuid().ToString("N").Substring(0, 6);
            Hr.Ok(new GZProject().AddProject(name, "否", ""));
            GZProjectB b = new GZProjectB();
            b.UpdateProjectBDepartment();
            foreach (string f in fields) b.Ins(name, f);
            Hr.Ok(b.Up());
            for (int i = 0; i < fields.Length; i++) b.UpAndDepartment(name, fields[i], "办公室", (i + 1).ToString());
            return name;
        }

        public static string Table(string category)
        {
            return (string)Hr.Scalar("SELECT tablename FROM gz_project_a WHERE project=@p0", category);
        }

        /// <summary>A salary row of 办公室 for a staff member on a day (yyyyMMdd), values in the category's field order, as an import stores it (encrypted).</summary>
        public static void Wage(string category, string id, int day, params int[] values)
        {
            DataTable shown = new GZProjectB().GetField(category, "办公室", "所有");
            string[] fields = new string[shown.Rows.Count];
            for (int i = 0; i < fields.Length; i++) fields[i] = shown.Rows[i]["字段名称"].ToString();
            DataTable t = new DataTable("all");
            t.Columns.Add("人员编号");
            foreach (string f in fields) t.Columns.Add(f);
            t.Columns.Add("姓名");
            t.Columns.Add("所属机构");
            t.Columns.Add("日期");
            DataRow row = t.NewRow();
            row["人员编号"] = id;
            for (int i = 0; i < fields.Length; i++) row[fields[i]] = values[i].ToString();
            row["姓名"] = "员工" + id;
            row["所属机构"] = "办公室";
            row["日期"] = day.ToString();
            t.Rows.Add(row);
            DataSet ds = new DataSet();
            ds.Tables.Add(t);
            DataSetInfo d = new GZWage().Upload(ds, "办公室", category);
            Hr.Ok(new TransitInfo { StrException = d.StrException });
            Assert.Equal(1, d.DsRowsCount);
        }

        /// <summary>The staff member's salary rows in a category (decrypted), as the pages read them.</summary>
        public static DataTable Wages(string category, string id)
        {
            return new GZWage().SelectWage(id, 19000101, 29991231, category);
        }
    }
}
