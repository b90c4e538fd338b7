using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using GARTATRO.DAL_SQL;
using SY.BLL;
using Xunit;

namespace Web.Tests.SY
{
    /// <summary>
    /// The SY tables and people, made once per run behind the licence: SYInstall.CreateTableSY (as the
    /// install wizard's 授课管理系统 item would), a teacher and a subject lead of the run's own.
    /// </summary>
    public static class Sy
    {
        private static readonly object Gate = new object();
        private static bool made;
        public static string Teacher, TeacherName, Lead, LeadName;

        public static void Ensure()
        {
            lock (Gate)
            {
                if (made) return;
                Assert.Null(new SYInstall().CreateTableSY().StrException);
                Teacher = Base.NewStaff();
                TeacherName = Base.StaffField(Teacher, "姓名");
                Lead = Base.NewStaff();
                LeadName = Base.StaffField(Lead, "姓名");
                made = true;
            }
        }

        /// <summary>One value of a query on the site's database (parameters @p0, @p1 …).</summary>
        public static string Value(string sql, params object[] args)
        {
            using (SqlConnection conn = new SqlConnection(new LSConfigStringDAO().DecryptLsString()))
            using (SqlCommand cmd = new SqlCommand(sql, conn))
            {
                for (int i = 0; i < args.Length; i++) cmd.Parameters.AddWithValue("@p" + i, args[i]);
                conn.Open();
                object o = cmd.ExecuteScalar();
                return o == null || o is DBNull ? null : Convert.ToString(o, CultureInfo.InvariantCulture);
            }
        }

        public static int Count(string sql, params object[] args)
        {
            return int.Parse(Value(sql, args), CultureInfo.InvariantCulture);
        }

        /// <summary>The name of the check box or radio button of list <paramref name="list"/> whose value is <paramref name="value"/>.</summary>
        public static string Item(Page page, string list, string value)
        {
            foreach (Match m in Regex.Matches(page.Html, @"<input\b[^>]*>"))
            {
                string name = Regex.Match(m.Value, "name=\"([^\"]*)\"").Groups[1].Value;
                string v = System.Net.WebUtility.HtmlDecode(Regex.Match(m.Value, "value=\"([^\"]*)\"").Groups[1].Value);
                if ((name == list || name.StartsWith(list + "$", StringComparison.Ordinal)) && v == value) return name;
            }
            throw new InvalidOperationException(list + " has no item " + value);
        }

        public static Dictionary<string, string> Values(params string[] pairs)
        {
            Dictionary<string, string> d = new Dictionary<string, string>();
            for (int i = 0; i < pairs.Length; i += 2) d[pairs[i]] = pairs[i + 1];
            return d;
        }

        /// <summary>Posts a GridView command (Select$n, Edit$n, Update$n, Delete$n).</summary>
        public static Page Grid(Site site, Page page, string grid, string argument, Dictionary<string, string> values = null)
        {
            return site.ClickLink(page, grid, values, argument);
        }
    }

    /// <summary>
    /// A current semester of the test's own (8 lessons a day) with one grade of two classes, a
    /// subject of the given kind led by Sy.Lead and taught in that grade, and a lab of that kind
    /// run by Sy.Lead (open every day, periods 1 and 2), allowed to the subject.
    /// </summary>
    public sealed class Term
    {
        public readonly string Semester = Base.Unique("学期");
        public readonly string Grade = Base.Unique("G");
        public readonly string Course = Base.Unique("学科");
        public readonly string Code = Base.Unique("C");
        public readonly string Lab = Base.Unique("实验室");

        public Term(string categories = "实验", bool subject = true)
        {
            Sy.Ensure();
            Assert.Null(new SYSemester().Ins(Semester, 8, "是").StrException);
            Assert.Null(new SYClass().InsClass(Grade, "1、2", Semester).StrException);
            Assert.Null(new SYCourse().InsCourse(Course, Code, categories, "常规").StrException);
            Assert.Null(new SYLab().Ins(Lab, Sy.Lead, Sy.LeadName,
                "monday、tuesday、wednesday、thursday、friday、saturday、sunday", "1、2", categories == "专业" ? "专业" : "实验").StrException);
            if (!subject) return;
            Assert.Null(new SYCoursegrade().Ins(Semester, Code, Grade, "常规").StrException);
            string id = Sy.Value("SELECT id FROM sy_coursegrade WHERE semestername=@p0 AND coursecode=@p1", Semester, Code);
            Assert.Null(new SYCoursegrade().UpdateManager(id, Sy.Lead, Sy.LeadName, Lab, Grade).StrException);
            foreach (string c in new[] { "1", "2" })
            {
                Assert.Null(new SYTeacherClass().InsTeacher(Semester, Code, Grade, c, "", "").StrException);
            }
        }

        /// <summary>Sy.Teacher takes class <paramref name="cls"/>.</summary>
        public Term Claim(string cls = "1")
        {
            Assert.Null(new SYTeacherClass().UpdateTeacherClass(Semester, Code, Grade, cls, Sy.Teacher, Sy.TeacherName).StrException);
            return this;
        }

        /// <summary>A lesson of Sy.Teacher's in class <paramref name="cls"/> in the given state; its id.</summary>
        public string Plan(string state, string cls = "1")
        {
            string title = Base.Unique("课题");
            Assert.Null(new SYPlan().Ins(1, Semester, Code, Grade, cls, Sy.Teacher, Sy.TeacherName, title, state).StrException);
            return Sy.Value("SELECT id FROM sy_plan WHERE planname=@p0", title);
        }

        public readonly string ClubCode = Base.Unique("S");
        public readonly string Club = Base.Unique("社团");

        /// <summary>A club category (普通) of the semester led by Sy.Lead, its room the term's lab; with <paramref name="club"/> a club of it that <paramref name="teacher"/> runs.</summary>
        public Term Clubs(bool club = true, string teacher = null)
        {
            Assert.Null(new SYCourse().InsCourse(ClubCode + "类", ClubCode, "普通", "社团").StrException);
            Assert.Null(new SYCoursegrade().Ins(Semester, ClubCode, "", "社团").StrException);
            string id = Sy.Value("SELECT id FROM sy_coursegrade WHERE semestername=@p0 AND coursecode=@p1", Semester, ClubCode);
            Assert.Null(new SYCoursegrade().UpdateManager(id, Sy.Lead, Sy.LeadName, Lab, "").StrException);
            if (club) Assert.Null(new SYTeacherClass().InsTeacher(Semester, ClubCode, Club, "0", teacher ?? Sy.Teacher, teacher == "" ? "" : Sy.TeacherName).StrException);
            return this;
        }

        /// <summary>A lesson of the club's in the given state; its id.</summary>
        public string ClubPlan(string state)
        {
            string title = Base.Unique("活动");
            Assert.Null(new SYPlan().Ins(1, Semester, ClubCode, Club, "0", Sy.Teacher, Sy.TeacherName, title, state).StrException);
            return Sy.Value("SELECT id FROM sy_plan WHERE planname=@p0", title);
        }

        public string State(string planId)
        {
            return Sy.Value("SELECT state FROM sy_plan WHERE id=@p0", int.Parse(planId, CultureInfo.InvariantCulture));
        }
    }
}
