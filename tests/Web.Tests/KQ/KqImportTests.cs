using System;
using System.Collections.Generic;
using System.Data;
using KQ.BLL;
using Xunit;

namespace Web.Tests
{
    /// <summary>Punch import, statistics import (both only while network attendance is off).</summary>
    [Collection("Site")]
    public class KqImportTests
    {
        public KqImportTests()
        {
            Kq.Ready();
        }

        /// <summary>
        /// Punches imported on LoginAttendanceUpload; a row whose time cannot be read is
        /// returned as an error row; the same punches again are flagged as already there and cannot be imported.
        /// </summary>
        [Fact]
        public void PunchesImportedBadRowReturnedDuplicatesFlagged()
        {
            Kq.Net(false);
            string id = Base.NewStaff();
            string[] head = { "人员编号", "姓名", "所属机构", "考勤记录", "备注" };
            object[] am = { id, "员工" + id, "办公室", "2023-06-05 08:55:00", "" }, pm = { id, "员工" + id, "办公室", "2023-06-05 18:05:00", "" };
            using (Site site = Base.Admin())
            {
                Page form = Hr.Open(site, "/kq/admin/LoginAttendanceUpload.aspx");
                Page page = Hr.Fine(site.Upload(form, "btLoad1", "FileUpload1", "a.xlsx", Hr.Xlsx(head, am, pm, new object[] { id, "员工" + id, "办公室", "昨天", "" })));
                page = Hr.Fine(site.Click(page, "btLoad2"));
                Assert.Contains("共成功导入 2 行。", Hr.Said(page));
                Assert.Contains("导入错误 1 行", page.Html);
                Assert.Equal(2, Hr.Count("SELECT COUNT(*) FROM kq_attendancedetails WHERE staffid=@p0", id));

                page = Hr.Fine(site.Upload(form, "btLoad1", "FileUpload1", "a.xlsx", Hr.Xlsx(head, am, pm)));
                Assert.Contains("其中 2 行数据有重复", page.Html);
                Assert.DoesNotContain("btLoad2", page.Buttons.Keys);
            }
        }

        /// <summary>
        /// Period statistics imported on LoginAttendanceListUpload with a column for every item;
        /// a sheet with a row whose period is not a date is refused; a period already there is flagged.
        /// </summary>
        [Fact]
        public void StatisticsImportedBadPeriodRefusedPeriodFlagged()
        {
            Kq.Net(false);
            string id = Base.NewStaff(), other = Base.NewStaff(), item = "出勤" + Guid.NewGuid().ToString("N").Substring(0, 6);
            Hr.Ok(new KQProjectB().InsField(item));
            Hr.Ok(new KQAttendanceList().InsProject(item));
            List<string> head = new List<string> { "人员编号", "姓名", "所属机构", "起始日期", "终止日期", "摘要" };
            foreach (DataRow r in new KQProjectB().SelectFieldList().Ds.Tables[0].Rows) head.Add(r["字段名称"].ToString());
            Func<string, object, object[]> row = (who, start) =>
            {
                List<object> cells = new List<object> { who, "员工" + who, "办公室", start, 20230630, "6月" };
                while (cells.Count < head.Count) cells.Add(2);
                return cells.ToArray();
            };
            using (Site site = Base.Admin())
            {
                Page form = Hr.Open(site, "/kq/admin/LoginAttendanceListUpload.aspx");
                Page page = Hr.Fine(site.Upload(form, "btLoad1", "FileUpload1", "s.xlsx", Hr.Xlsx(head.ToArray(), row(other, 20230601), row(other, "六月"))));
                Assert.Contains("查询异常。", page.Alerts);
                Assert.DoesNotContain("btLoad2", page.Buttons.Keys);

                page = Hr.Fine(site.Upload(form, "btLoad1", "FileUpload1", "s.xlsx", Hr.Xlsx(head.ToArray(), row(id, 20230601))));
                page = Hr.Fine(site.Click(page, "btLoad2"));
                Assert.Contains("共成功导入 1 行。", Hr.Said(page));
                Assert.Equal(2m, Convert.ToDecimal(Hr.Scalar("SELECT [" + item + "] FROM kq_attendancelist WHERE [人员编号]=@p0 AND [起始日期]=20230601", id)));
                Assert.Equal(0, Hr.Count("SELECT COUNT(*) FROM kq_attendancelist WHERE [人员编号]=@p0", other));

                page = Hr.Fine(site.Upload(form, "btLoad1", "FileUpload1", "s.xlsx", Hr.Xlsx(head.ToArray(), row(id, 20230601))));
                Assert.Contains("其中 1 行数据有重复", page.Html);
                Assert.DoesNotContain("btLoad2", page.Buttons.Keys);
            }
        }
    }
}
