using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using CG.BLL;
using GARTATRO.BLL;
using Xunit;

namespace Web.Tests.CG
{
    /// <summary>
    /// The CG tables and people, made once per run behind the licence: CGInstall.CreateTableCG (as
    /// the install wizard's 采购管理系统 item would), a department of the run's own, an applicant,
    /// a buyer and a reviewer who holds every reviewing and approving role (the rows the admin
    /// permission pages write), and a unit. Each test brings its applications to the state it needs.
    /// </summary>
    public static class Cg
    {
        private static readonly object Gate = new object();
        private static bool made;
        public static string Dep, Applicant, Buyer, Reviewer;
        public const decimal SqglQuota = 5000;

        public static void Ensure()
        {
            lock (Gate)
            {
                if (made) return;
                Assert.Null(new CGInstall().CreateTableCG().StrException);
                Dep = Base.Unique("采购部");
                Assert.Null(new LSDepartment().Ins(Dep).StrException);
                Applicant = Base.NewStaff(department: Dep);
                Buyer = Base.NewStaff(department: Dep);
                Reviewer = Base.NewStaff(department: Dep);
                CGPermissioncCategories p = new CGPermissioncCategories();
                Assert.Null(p.Ins(Reviewer, "1", "申请", Dep, 0).StrException);
                Assert.Null(p.Ins(Reviewer, "0", "申请管理", "所有", (int)SqglQuota).StrException);
                Assert.Null(p.Ins(Reviewer, "1", "竞争性采购", Dep, 0).StrException);
                Assert.Null(p.Ins(Reviewer, "竞争性采购管理", "所有").StrException);
                Assert.Null(p.Ins(Reviewer, "1", "合同", Dep, 0).StrException);
                Assert.Null(p.Ins(Reviewer, "合同管理", "所有").StrException);
                Assert.Null(p.Ins(Buyer, "采购", Dep).StrException);
                Assert.Null(new LSPermission().Ins(Buyer, "采购", Dep).StrException);
                Assert.Null(new CGSystem().InsUnit("台").StrException);
                made = true;
            }
        }

        /// <summary>An application of the applicant's with one line (1 台 at <paramref name="budget"/>), submitted: routed to the reviewer.</summary>
        public static string Submitted(decimal budget)
        {
            Ensure();
            CGApplication app = new CGApplication();
            string id = app.GetCgId();
            Assert.Null(app.InsApplication(id, Applicant, "申请人", Dep, Base.Unique("项目"), DateTime.Now).StrException);
            Assert.Null(app.InsAppList(id, Base.Unique("物品"), 1, budget, "台", "使用人").StrException);
            Assert.Null(app.UpdateApplication(id, budget, "").StrException);
            Assert.Equal("待审核", app.GetState(id));
            return id;
        }

        /// <summary>An approved application taken by the buyer: 采购中 with the given method and contract flag.</summary>
        public static string Processing(string bid, string contract, decimal budget = 3000)
        {
            string id = Submitted(budget);
            Assert.Null(new CGApplication().UpdateApplicationIouid(id, "采购中", "货物", contract, bid, "否", Buyer, "常规支付").StrException);
            return id;
        }

        /// <summary>
        /// A direct purchase whose contract (the given acceptance and audit flags) is signed: 项目实施,
        /// on the buyer's PmList, as ContractEdit2 leaves it.
        /// </summary>
        public static string Signed(string maintenance = "否", string checkstate = "否", string audit = "否", decimal price = 3000, string funds = "常规支付")
        {
            string id = Submitted(price);
            Assert.Null(new CGApplication().UpdateApplicationIouid(id, "采购中", "货物", "是", "直采", maintenance, Buyer, funds).StrException);
            CGContract c = new CGContract();
            Assert.Null(c.InsContract(id, "合同" + id, 0, "", Buyer, "采购人", "编辑", Dep, "").StrException);
            Assert.Null(c.Up("合同" + id, Base.Unique("供应商"), "", "", "", "", "", "", checkstate, audit, price, Buyer, "采购人", "审批通过", id, Dep, "是").StrException);
            Assert.Null(c.Up("", "", "", "", "签约人", DateTime.Today.ToString("yyyy-MM-dd"), DateTime.Today.AddYears(1).ToString("yyyy-MM-dd"),
                Buyer, "采购人", "完成", id, "合同" + id, "signed.pdf").StrException);
            return id;
        }

        private static string finance;

        /// <summary>A finance clerk (财务) of the run's department who is also finance manager (财务管理) of all.</summary>
        public static string Finance()
        {
            Ensure();
            lock (Gate)
            {
                if (finance != null) return finance;
                string id = Base.NewStaff(department: Dep);
                CGPermissioncCategories p = new CGPermissioncCategories();
                Assert.Null(p.Ins(id, "财务", Dep).StrException);
                Assert.Null(p.Ins(id, "财务管理", "所有").StrException);
                return finance = id;
            }
        }

        public static DataRow App(string id)
        {
            return new CGApplication().SelectApplicationAppIouid(id).Ds.Tables[0].Rows[0];
        }

        /// <summary>The check rows of one flow (申请, 竞争性采购, 合同) as "checker decided" pairs.</summary>
        public static List<string> Checks(string id, string type)
        {
            return new CGCheck().Select(id, type).Rows.Cast<DataRow>()
                .Select(r => r["checker"] + " " + r["checkdecided"]).ToList();
        }

        /// <summary>Clicks the ButtonField (Select$n) of the grid row that holds <paramref name="text"/>.</summary>
        public static Page Select(this Site site, Page page, string grid, string text)
        {
            string row = page.Rows(grid).FirstOrDefault(r => r.Contains(text));
            Assert.True(row != null, grid + " lists no " + text + ": " + page.Html);
            Match m = Regex.Match(System.Net.WebUtility.HtmlDecode(row), @"__doPostBack\('([^']+)','(Select\$\d+)'\)");
            return site.ClickLink(page, m.Groups[1].Value, null, m.Groups[2].Value);
        }

        /// <summary>
        /// A check page (ApplicationCheck, ApplicationCheck2, BidCheck2, ContractCheck, ContractCheck2):
        /// opens the row, chooses <paramref name="decision"/> and submits.
        /// </summary>
        public static Page Decide(this Site site, string url, string id, string decision)
        {
            Page page = site.Select(site.Get(url), "GridView1", id);
            Assert.False(page.IsServerError, page.Html);
            Assert.True(page.Buttons.ContainsKey("btTijiao"), page.Html);
            page = site.Click(page, "btTijiao", new Dictionary<string, string> { { "rblAudited", decision } });
            Assert.False(page.IsServerError, page.Html);
            return page;
        }

        /// <summary>A browser logged in on the mobile login page (/m/Default.aspx, the LinkButton btSubmit).</summary>
        public static Site Mobile(string staffId)
        {
            Site site = new Site();
            Page page = site.ClickLink(site.Get("/m/Default.aspx"), "btSubmit",
                Values("tbUserName", staffId, "tbPassword", Site.LoginPassword(Base.Strong, staffId)));
            Assert.Equal("/m/Main.aspx", page.Url.AbsolutePath);
            return site;
        }

        /// <summary>
        /// An application, bid or contract (<paramref name="type"/> 申请 / 竞争性采购 / 合同) of the run's
        /// department in state <paramref name="state"/> (待审核 / 待审批), its one check row pending with <paramref name="checker"/>.
        /// </summary>
        public static string Waiting(string type, string checker, string state = "待审批")
        {
            Ensure();
            CGApplication app = new CGApplication();
            string id = app.GetCgId();
            Assert.Null(app.InsApplication(id, Applicant, "申请人", Dep, Base.Unique("项目"), DateTime.Now).StrException);
            Assert.Null(app.InsAppList(id, Base.Unique("物品"), 1, 8000, "台", "使用人").StrException);
            GARTATRO.Model.TransitInfo t = type == "申请" ? app.UpdateApplicationIouid(id, state)
                : type == "竞争性采购" ? new CGBidlist().InsBidList(id, "招标" + id, Buyer, "采购人", Dep, state)
                : new CGContract().InsContract(id, "合同" + id, 3000, "", Buyer, "采购人", state, Dep, "");
            Assert.Null(t.StrException);
            Assert.Null(new CGCheck().Ins(type, id, checker, "审批人" + checker, state == "待审核" ? "1" : "0", state, "").StrException);
            return id;
        }

        /// <summary>Sets the shared-approval switch cg_system.sharecheck (creating the settings row if none).</summary>
        public static void Share(string value)
        {
            CGSystem system = new CGSystem();
            if (system.SelectSystem().Ds.Tables[0].Rows.Count == 0) Assert.Null(system.InsSystem().StrException);
            Assert.Null(system.UpdateShareCheck(value).StrException);
            Assert.Equal(value, system.GetShareCheck());
        }

        /// <summary>A mobile check page: opens the item of the list dlShow, chooses <paramref name="decision"/> and submits.</summary>
        public static Page DecideMobile(this Site site, string url, string id, string decision)
        {
            Page page = site.Get(url);
            page = site.ClickLink(page, page.LinkIn("dlShow", id, "lbtShow"));
            Assert.True(page.Buttons.ContainsKey("btTijiao"), page.Html);
            page = site.Click(page, "btTijiao", Values("rblAudited", decision));
            Assert.False(page.IsServerError, page.Html);
            return page;
        }

        public static Dictionary<string, string> Values(params string[] pairs)
        {
            Dictionary<string, string> d = new Dictionary<string, string>();
            for (int i = 0; i + 1 < pairs.Length; i += 2) d[pairs[i]] = pairs[i + 1];
            return d;
        }
    }
}
