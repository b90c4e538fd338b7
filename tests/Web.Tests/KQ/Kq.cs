using System;
using System.Data;
using System.Globalization;
using GARTATRO.Model;
using KQ.BLL;
using Xunit;

namespace Web.Tests
{
    /// <summary>What the KQ (attendance) tests share: the KQ tables, the network-attendance switch, punches and day rows.</summary>
    internal static class Kq
    {
        private static readonly object Gate = new object();
        private static bool made;
        public static TransitInfo Created;

        /// <summary>The KQ tables, once a run: KQInstall, as the install wizard's 网络考勤系统 item.</summary>
        public static void Ready()
        {
            lock (Gate)
            {
                if (made) return;
                Created = new KQInstall().CreateTableKQ();
                made = true;
            }
        }

        /// <summary>Network attendance on (T) or off (F), as LSystem's 保存 stores it.</summary>
        public static void Net(bool on)
        {
            Hr.Ok(new KQSystem().UpNetAtt(on ? "T" : "F"));
        }

        public static string Yesterday
        {
            get { return DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture); }
        }

        /// <summary>A sheet-shaped table ("all") with the given columns and rows.</summary>
        public static DataSet Table(string[] columns, params object[][] rows)
        {
            DataTable table = new DataTable("all");
            foreach (string c in columns) table.Columns.Add(c);
            foreach (object[] r in rows) table.Rows.Add(r);
            DataSet ds = new DataSet();
            ds.Tables.Add(table);
            return ds;
        }

        /// <summary>Punches for a staff member of 办公室, imported as LoginAttendanceUpload does.</summary>
        public static void Punches(string id, params string[] times)
        {
            object[][] rows = Array.ConvertAll(times, t => new object[] { id, "员工" + id, "办公室", t, "" });
            DataSetInfo d = new KQAttendanceDetails().InsAttendanceDetails(Table(new[] { "人员编号", "姓名", "所属机构", "考勤记录", "备注" }, rows));
            Assert.Equal(times.Length, d.DsRowsCount);
        }

        /// <summary>A new statistic item (a kq_attendancelist column), as LProjectB's 添加 makes it.</summary>
        public static string Item()
        {
            string item = "出勤" + Guid.NewGuid().ToString("N").Substring(0, 6);
            Hr.Ok(new KQProjectB().InsField(item));
            Hr.Ok(new KQAttendanceList().InsProject(item));
            return item;
        }

        /// <summary>A period's statistics row (other items 0), imported as LoginAttendanceListUpload does.</summary>
        public static void Period(string id, int start, int end, string item, decimal value)
        {
            DataTable items = new KQProjectB().SelectFieldList().Ds.Tables[0];
            string[] columns = new string[6 + items.Rows.Count];
            object[] row = new object[columns.Length];
            Array.Copy(new[] { "人员编号", "姓名", "所属机构", "起始日期", "终止日期", "摘要" }, columns, 6);
            Array.Copy(new object[] { id, "员工" + id, "办公室", start, end, "" }, row, 6);
            for (int i = 0; i < items.Rows.Count; i++)
            {
                columns[6 + i] = items.Rows[i]["字段名称"].ToString();
                row[6 + i] = columns[6 + i] == item ? value : 0;
            }
            Assert.Equal(1, new KQAttendanceList().Upload(Table(columns, row)).DsRowsCount);
        }

        /// <summary>A day row as the network recompute writes it for an absent day (network attendance on).</summary>
        public static void AbsentDay(string id, int day)
        {
            Net(true);
            Hr.Ok(new KQ.DAL_SQL.KqAttendanceListDAO().InsAtendanceList(id, "员工" + id, "办公室", day, day, "自动计算", 1, 0, 1, 0, 0));
        }

        public static int Int(DateTime day)
        {
            return int.Parse(day.ToString("yyyyMMdd", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
        }

        /// <summary>The text inputs of the grid's edit row, in order.</summary>
        public static string[] EditBoxes(Page page)
        {
            System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
            foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(page.Html, "<input[^>]*name=\"(GridView1\\$ctl\\d+\\$ctl\\d+)\"[^>]*type=\"text\"|<input[^>]*type=\"text\"[^>]*name=\"(GridView1\\$ctl\\d+\\$ctl\\d+)\""))
            {
                names.Add(m.Groups[1].Success && m.Groups[1].Value.Length > 0 ? m.Groups[1].Value : m.Groups[2].Value);
            }
            return names.ToArray();
        }
    }
}
