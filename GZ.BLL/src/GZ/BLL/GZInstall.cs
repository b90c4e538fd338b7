/*
 * Builds the wage module's schema and then seeds it with a demo setup. CreateTableGZ drops the
 * three gz tables, creates the info table and fills it, then creates the two category tables. It
 * stops at the first step whose TransitInfo carries an exception. InsExample runs against that
 * schema: it adds two categories, syncs and fills the field list of the first one, numbers the
 * fields, and uploads two sample wage rows through GZWage. Both methods keep their latest result
 * in the shared trinfo field and return it.
 */
using System;
using System.Data;
using GZ.DAL_SQL;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace GZ.BLL
{
    public class GZInstall
    {
        private readonly LSPublic LsPublicBLL = new LSPublic();
        private readonly GZProject GZProjectBLL = new GZProject();
        private readonly GZProjectB GZProjectB_BLL = new GZProjectB();
        private readonly GZWage GZWageBLL = new GZWage();
        private readonly Mg mg = new Mg();
        private readonly GzInstall installDAO = new GzInstall();
        private TransitInfo trinfo = new TransitInfo();

        /// <summary>
        /// 创建数据表gz
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableGZ()
        {
            var strTableName = new[] { "gz_info", "gz_project_a", "gz_project_b" };
            // Dropping first means the creates below start from an empty schema when run over an
            // earlier install.
            LsPublicBLL.DelTable(strTableName);

            trinfo = installDAO.CreateTableInfo();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }

            // The info table has to exist before InsInfo writes to it, so these two steps can't be
            // swapped.
            trinfo = installDAO.InsInfo();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }

            trinfo = installDAO.CreateTableProjectA();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }

            // The last step's result is returned as is, whether or not it failed.
            trinfo = installDAO.CreateTableProjectB();

            return trinfo;
        }

        /// <summary>
        /// 添加示例数据
        /// </summary>
        /// <returns></returns>
        public TransitInfo InsExample()
        {
            trinfo = GZProjectBLL.AddProject("工资", "否", "");
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo = GZProjectBLL.AddProject("奖金", "否", "");
            if (trinfo.StrException != null)
            {
                return trinfo;
            }

            // Ten field names for the 工资 category. The sample data table below uses the same order
            // for its first ten columns.
            var str = new[] { "级别工资", "薪级工资", "绩效工资", "补贴", "津贴", "应发工资", "扣养老保险", "扣医疗保险", "扣住房公积金", "实发工资" };
            // Department columns and orphaned category rows are synced before any field is
            // inserted.
            GZProjectB_BLL.UpdateProjectBDepartment();
            GZProjectB_BLL.UpdateProjectBProjectA();
            for (var i = 0; i < str.Length; i++)
            {
                // Ins skips any name already listed under 工资.
                GZProjectB_BLL.Ins("工资", str[i]);
            }

            trinfo = GZProjectB_BLL.Up();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            for (var i = 0; i < str.Length; i++)
            {
                // Field i gets marker i+1 for the 办公室 department, e.g. 级别工资 gets "1" and 实发工资 gets
                // "10".
                GZProjectB_BLL.UpAndDepartment("工资", str[i], "办公室", (i + 1).ToString(mg.Cu()));
            }

            #region  上传数据

            var dt = new DataTable();
            for (var i = 0; i < str.Length; i++)
            {
                dt.Columns.Add(str[i]);
            }

            dt.Columns.Add("人员编号");
            dt.Columns.Add("所属机构");
            dt.Columns.Add("姓名");
            dt.Columns.Add("日期");

            DataRow da1;
            // Each row is added to the table before it is filled, so it can be reached as Rows[0]
            // or Rows[1]. Values go in by column index, so the 14 values must follow the column
            // order set above.
            da1 = dt.NewRow();
            dt.Rows.Add(da1);
            // The amounts add up: 5000+2400+2800+800+4300 = 15300 gross, and 15300−1220−306−1377 =
            // 12397 net. The last four values are employee number, department, name and today's
            // date as yyyyMMdd.
            var str1 = new[] { "5000", "2400", "2800", "800", "4300", "15300", "1220", "306", "1377", "12397", "123", "办公室", "张飞", DateTime.Now.ToString("yyyyMMdd") };
            for (var i = 0; i < str1.Length; i++)
            {
                dt.Rows[0][i] = str1[i];
            }

            DataRow da2;
            da2 = dt.NewRow();
            dt.Rows.Add(da2);
            // Same layout: 19500 gross and 19500−1560−390−1755 = 15795 net.
            var str2 = new[] { "8000", "3500", "2800", "900", "4300", "19500", "1560", "390", "1755", "15795", "999", "办公室", "刘备", DateTime.Now.ToString("yyyyMMdd") };
            for (var i = 0; i < str2.Length; i++)
            {
                dt.Rows[1][i] = str2[i];
            }

            var ds = new DataSet();
            ds.Tables.Add(dt);

            // The upload's outcome isn't captured, so the method returns the numbering result from
            // Up.
            GZWageBLL.Upload(ds, "办公室", "工资");

            #endregion

            return trinfo;
        }
    }
}
