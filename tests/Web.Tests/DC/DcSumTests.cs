using System;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using DC.BLL;
using Xunit;

namespace Web.Tests
{
    /// <summary>Statistics (LDcSum): LDcSum ends the request at its licence check, so the totals are read
    /// through DCProject.SelectChoice / DCList.SelectListSum / SelectListMatrixSum as the page calls them.</summary>
    [Collection("Site")]
    public class DcSumTests
    {
        public DcSumTests()
        {
            Dc.Ready();
        }

        /// <summary>Two staff answer a single choice (both 满意) and a matrix (食堂: 好/好, 宿舍: 差/好) over HTTP; the statistics count them.</summary>
        [Fact]
        public void StatisticsCountTheAnswersGiven()
        {
            string dcid = Dc.Title(Base.Unique("统计调查"));
            DCItems items = new DCItems();
            Func<string, string, string, string> item = (projectid, dimension, text) =>
            {
                string id = items.AddItems(text).RowId;
                Mod.Ok(items.AddProjectItems(projectid, dimension, id));
                return id;
            };
            string choice = new DCProject().Ins(dcid, "满意吗", "是", "是", "单选", "", 1);
            string yes = item(choice, "", "满意");
            item(choice, "", "不满意");
            string matrix = new DCProject().Ins(dcid, "各处评价", "是", "是", "矩阵单选", "", 2);
            item(matrix, "Row", "食堂");
            item(matrix, "Row", "宿舍");
            string good = item(matrix, "Column", "好");
            string bad = item(matrix, "Column", "差");
            Mod.Ok(new DCTitle().EditTitle("开启", dcid));

            foreach (string second in new[] { bad, good })
            {
                using (Site site = Base.Staff(Base.NewStaff()))
                {
                    Page page = Mod.Open(site, "/dc/show/Dc.aspx");
                    if (page.Field("ddlProject") != null && page.Field("ddlProject") != dcid)
                        page = Mod.Fine(site.ClickLink(page, "ddlProject", Mod.Values("ddlProject", dcid)));
                    string[] radios = Regex.Matches(page.Html, "name=\"(DataList1\\$ctl\\d+\\$[^\"]*)\" value=\"" + good + "\"").Cast<Match>().Select(m => m.Groups[1].Value).Distinct().ToArray();
                    Assert.Equal(2, radios.Length);
                    Mod.Fine(site.Click(page, "btSave", Mod.Values("DataList1$ctl00$rbItem", yes, radios[0], good, radios[1], second)));
                }
            }

            DataTable title = new DCTitle().SelectTitleId(dcid).Ds.Tables[0];
            DateTime from = Convert.ToDateTime(title.Rows[0]["datestart"]).Date, to = Convert.ToDateTime(title.Rows[0]["dateend"]).Date.AddDays(1);
            DCList list = new DCList();
            Assert.Equal(2, new DCProject().SelectChoice(dcid).Ds.Tables[0].Rows.Count);
            Func<DataTable, string> sum = t => string.Join(",", t.Rows.Cast<DataRow>().Select(r => r["选项"] + ":" + r["数量"]));
            Assert.Equal("满意:2,不满意:0", sum(list.SelectListSum(dcid, choice, from, to)));
            Assert.Equal("食堂:,好:2,差:0,宿舍:,好:1,差:1", sum(list.SelectListMatrixSum(dcid, matrix, from, to)));
        }
    }
}
