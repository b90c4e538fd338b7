using System;
using System.Data;
using System.Globalization;
using System.Threading;
using GARTATRO.Model;
using KH.BLL;
using Xunit;

namespace Web.Tests
{
    /// <summary>
    /// What the KH (appraisal) tests share: the KH tables with their example items (办公室 is scored on
    /// four weighted items), the grades it seeds (优秀 ≥ 85, 良好 ≥ 70, 合格 ≥ 60, 不合格), and periods of the test's own.
    /// </summary>
    internal static class Kh
    {
        private static readonly object Gate = new object();
        private static bool made;
        private static int months;
        public static TransitInfo Created;
        public static TransitInfo Example;

        /// <summary>The KH tables and example data, once a run: KHInstall, as the install wizard's 考核查询系统 item.</summary>
        public static void Ready()
        {
            lock (Gate)
            {
                if (made) return;
                Created = new KHInstall().CreateTableKH();
                Hr.Ok(Created);
                Example = new KHInstall().InsExample();
                Hr.Ok(Example);
                LockAll();
                made = true;
            }
        }

        /// <summary>A new open (未锁) period of this run, yyyyMM, as LKhSetdate's 添加周期 makes it.</summary>
        public static string Period(int ratio = 50, string scope = "所有")
        {
            while (true)
            {
                string period = DateTime.Now.AddMonths(-Interlocked.Increment(ref months)).ToString("yyyyMM", CultureInfo.InvariantCulture);
                TransitInfo t = new KHEvaluation().AddEvaluationDate(period, scope, ratio);
                Hr.Ok(t);
                if (t.SuccessRows == 1) return period;
            }
        }

        /// <summary>Locks a period as LKhSetdate's 锁定 does (computing the final scores).</summary>
        public static void Lock(string period)
        {
            Hr.Ok(new KHEvaluation().LockEvaluationDate(int.Parse(period, CultureInfo.InvariantCulture), "锁"));
        }

        /// <summary>Locks every open period (items and grades can be edited only then).</summary>
        public static void LockAll()
        {
            foreach (DataRow row in new KHEvaluation().SelectEvaluationDateLock("未锁").Ds.Tables[0].Rows)
            {
                Lock(row["evaluationdate"].ToString());
            }
        }

        /// <summary>The department's items (字段名称, 列名, weight).</summary>
        public static DataTable Items(string department = "办公室")
        {
            return new KHProjectB().SelectFieldAndDepartment(department).Ds.Tables[0];
        }

        /// <summary>Scores on every item of 办公室 for a staff member, by an evaluator ("1" = the department), as an import or evaluation stores them.</summary>
        public static void Score(string id, string period, string leveler, decimal value, string sum, string level)
        {
            DataTable items = Items();
            string[] columns = new string[items.Rows.Count];
            decimal[] values = new decimal[items.Rows.Count];
            for (int i = 0; i < columns.Length; i++)
            {
                columns[i] = items.Rows[i]["列名"].ToString();
                values[i] = value;
            }
            TransitInfo t = new KHEvaluation().Addlevaluation(columns, values, id, period, leveler, sum, level);
            Hr.Ok(t);
            Assert.Equal(1, t.SuccessRows);
        }

        /// <summary>A staff member's row of a period by an evaluator ("0" final, "1" department, "2" staff average).</summary>
        public static object Result(string id, string period, string leveler, string column)
        {
            return Hr.Scalar("SELECT [" + column + "] FROM kh_evaluation WHERE [人员编号]=@p0 AND [考核周期]=@p1 AND [评价人]=@p2", id, period, leveler);
        }
    }
}
