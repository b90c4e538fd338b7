using System;
using System.Collections;
using System.IO;
using System.Reflection;
using Xunit;

namespace Web.Tests
{
    /// <summary>The nightly recompute that the site schedules (Global.asax's Kqup).</summary>
    [Collection("Site")]
    public class KqNightlyTests
    {
        public KqNightlyTests()
        {
            Kq.Ready();
        }

        private static object Field(object target, string name)
        {
            return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }

        /// <summary>
        /// The site runs the recompute every day at 01:10; its job asks the licence for the kq component first, so under
        /// the licence stand-in it recomputes nothing even while network attendance is on (the recompute itself is tested through the desk's 更新).
        /// </summary>
        [Fact]
        public void NightlyRecomputeScheduledAndGatedByLicence()
        {
            Type kqup = Assembly.LoadFrom(Path.Combine(Base.RepoRoot, "Web", "src", "bin", "Web.dll")).GetType("Web.Kqup", true);
            object job = ((IList)Field(Activator.CreateInstance(kqup, true), "Schedules"))[0];
            Assert.Equal(new object[] { 1, 10 }, new[] { Field(job, "Hour"), Field(job, "Minute") });
            string since = DateTime.Now.AddDays(-3).ToString("yyyy-MM-dd");
            try
            {
                Kq.Net(true);
                Hr.Ok(new KQ.DAL_SQL.KqInfoDAO().UpDate(since));
                ((Action)Field(job, "Job"))();
                Assert.Equal(since, Hr.Scalar("SELECT updatetime FROM kq_info").ToString());
            }
            finally
            {
                Kq.Net(false);
            }
        }
    }
}
