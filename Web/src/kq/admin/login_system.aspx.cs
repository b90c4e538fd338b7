/*
 * Edits the attendance system settings for the two admin ranks: the network attendance switch,
 * rest weekdays, allowed IP ranges, shift rules, and a recalculation of attendance data over a
 * date range. The settings row from selectkqinfo drives the page. viewNetatt reads its netatt flag
 * and, when it is "T", shows the neirong panel and binds the rest days, the IP list in GridView1
 * and the rules in GridView2. btNetatt_Click saves the switch; when turning it on, it seeds
 * defaults for any setting still empty, then calls viewNetatt again. Each change handler writes
 * through KQ_System or KQ_Attendancedetails, then rebinds the part it changed.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Web.kq.admin
{
    public partial class login_system : System.Web.UI.Page
    {
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        KQ.BLL.KQ_System kqsystemBLL = new KQ.BLL.KQ_System();
        KQ.BLL.KQ_Attendancedetails kqattendancedetailsBLL = new KQ.BLL.KQ_Attendancedetails();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        /// <summary>
        /// Range ends in the packed number form built in btIPAdd_Click; both start at zero on each
        /// request.
        /// </summary>
        long nIPstar; long nIPend;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            // Only the rank is copied out of the session object, into a new mg whose cu() is later
            // passed as the format argument to every number and date conversion.
            mg = new GARTATRO.Model.mg { mgrank = ((GARTATRO.Model.Mg)Session["mg"]).MgRank };
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("考勤管理员"))
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                Response.End();
                return;
            }
            if (!Page.IsPostBack)
            {
                // Both dates default to yesterday, which is the latest end date btTime_Click
                // accepts.
                date1.Text = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd");
                date2.Text = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd");
                viewNetatt();
            }
        }

        protected void btInfo_Click(object sender, EventArgs e)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // Selected values are joined with commas and the trailing comma is trimmed. Items with
            // values Saturday and Sunday give "Saturday,Sunday"; with nothing selected, an empty
            // string is saved.
            for (int i = 0; i < cblRest.Items.Count; i++)
            {
                if (cblRest.Items[i].Selected)
                {
                    sb.Append(cblRest.Items[i].Value + ",");
                }
            }

            trinfo = kqsystemBLL.upRest(sb.ToString().TrimEnd(','));
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            viewRest();
        }

        private void viewRest()
        {
            dsinfo = kqsystemBLL.selectkqinfo();
            if (dsinfo.strException != null)
            {
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // Each name in the stored comma list checks one item by fixed position, Monday at
                // 0 through Sunday at 6, so the list's item order must match. Unknown names are
                // ignored, and selections are only added, never cleared.
                string[] str_day = dsinfo.ds.Tables[0].Rows[0]["rest"].ToString().Trim().Split(',');
                for (int i = 0; i < str_day.Length; i++)
                {
                    switch (str_day[i].ToString())
                    {
                        case "Monday":
                            cblRest.Items[0].Selected = true;
                            break;
                        case "Tuesday":
                            cblRest.Items[1].Selected = true;
                            break;
                        case "Wednesday":
                            cblRest.Items[2].Selected = true;
                            break;
                        case "Thursday":
                            cblRest.Items[3].Selected = true;
                            break;
                        case "Friday":
                            cblRest.Items[4].Selected = true;
                            break;
                        case "Saturday":
                            cblRest.Items[5].Selected = true;
                            break;
                        case "Sunday":
                            cblRest.Items[6].Selected = true;
                            break;

                    }
                }
            }
        }
        private void viewNetatt()
        {
            dsinfo = kqsystemBLL.selectkqinfo();
            if (dsinfo.strException != null)
            {
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                if (dsinfo.ds.Tables[0].Rows[0]["netatt"].ToString().Trim() == "T")
                {
                    // Item 0 is the "on" choice, matching how btNetatt_Click reads the list.
                    rblNetatt.Items[0].Selected = true;
                    neirong.Visible = true;
                    viewRest();
                    viewIP();
                    viewRegulation();
                }
                else
                {
                    rblNetatt.Items[1].Selected = true;
                    neirong.Visible = false;
                }
            }
        }
        #region 绑定设置允许的IP
        private void viewIP()
        {
            dsinfo = kqsystemBLL.selectkqiplist();
            if (dsinfo.strException != null)
            {
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
        }

        protected void btIPAdd_Click(object sender, EventArgs e)
        {
            string[] arrIPStar = tbIPStar.Text.Trim().Split('.');
            if (arrIPStar.Length == 4)
            {
                nIPstar = Convert.ToInt64(arrIPStar[0], mg.cu()) * 1000000000 + Convert.ToInt64(arrIPStar[1], mg.cu()) * 1000000 + Convert.ToInt64(arrIPStar[2], mg.cu()) * 1000 + Convert.ToInt64(arrIPStar[3], mg.cu());
            }
            string[] arrIPEnd = tbIPEnd.Text.Trim().Split('.');
            if (arrIPEnd.Length == 4)
            {
                nIPend = Convert.ToInt64(arrIPEnd[0], mg.cu()) * 1000000000 + Convert.ToInt64(arrIPEnd[1], mg.cu()) * 1000000 + Convert.ToInt64(arrIPEnd[2], mg.cu()) * 1000 + Convert.ToInt64(arrIPEnd[3], mg.cu());
            }
            // The entry is refused only when neither box splits into four parts. If just one is
            // valid, the steps below copy it, so the range becomes a single address.
            if (arrIPStar.Length != 4 && arrIPEnd.Length != 4)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('填写的IP有误。')</script>");
                return;
            }
            if (arrIPStar.Length == 4 && arrIPEnd.Length != 4)
            {
                nIPend = nIPstar;
            }
            else if (arrIPStar.Length != 4 && arrIPEnd.Length == 4)
            {
                nIPstar = nIPend;
            }


            trinfo = kqsystemBLL.insIP(nIPstar.ToString(mg.cu()), nIPend.ToString(mg.cu()));
            tbIPStar.Text = "";
            tbIPEnd.Text = "";
            viewIP();
        }

        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Column 0 carries the range id and is hidden by GridView1_RowCreated.
            trinfo = kqsystemBLL.delIPid(GridView1.Rows[e.RowIndex].Cells[0].Text);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            if (trinfo.rowsnum > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('删除成功。')</script>");
            }
            viewIP();
        }
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
        }
        #endregion
        #region 绑定设置考勤规则
        protected void btAddattregulation_Click(object sender, EventArgs e)
        {
            // Start times come in pairs: a shift start needs an attendance start, and the reverse.
            // The next two checks apply the same rule to the end times, and leaving both of a pair
            // blank is allowed.
            if (!string.IsNullOrWhiteSpace(tbTimestar.Text) && string.IsNullOrWhiteSpace(tbAtttimestar.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('您已填入上班时间，请填入考勤开始时间。')</script>");
                return;
            }

            if (!string.IsNullOrWhiteSpace(tbAtttimestar.Text) && string.IsNullOrWhiteSpace(tbTimestar.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('您已填入考勤开始时间，请填入上班时间。')</script>");
                return;
            }

            if (!string.IsNullOrWhiteSpace(tbTimeend.Text) && string.IsNullOrWhiteSpace(tbAtttimeend.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('您已填入下班时间，请填入考勤结束时间。')</script>");
                return;
            }

            if (!string.IsNullOrWhiteSpace(tbAtttimeend.Text) && string.IsNullOrWhiteSpace(tbTimeend.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('您已填入考勤结束时间，请填入下班时间。')</script>");
                return;
            }
            // Blank late, leave-early and absence fields are saved as 0; non-blank text is
            // converted with mg.cu() as the format argument.
            int _late = 0;
            if (!string.IsNullOrWhiteSpace(tbLate.Text))
            {
                _late = Convert.ToInt32(tbLate.Text.Trim(), mg.cu());
            }
            int _leaveearly = 0;
            if (!string.IsNullOrWhiteSpace(tbLeaveearly.Text))
            {
                _leaveearly = Convert.ToInt32(tbLeaveearly.Text.Trim(), mg.cu());
            }
            decimal _absenteeism_day = 0;
            if (!string.IsNullOrWhiteSpace(tbAbsenteeism_day.Text))
            {
                _absenteeism_day = Convert.ToDecimal(tbAbsenteeism_day.Text.Trim(), mg.cu());
            }
            trinfo = kqsystemBLL.insattregulation(tbTimename.Text.Trim(), tbTimestar.Text.Trim(), tbTimeend.Text.Trim(), tbAtttimestar.Text.Trim(),
                tbAtttimeend.Text.Trim(), _late, _leaveearly, _absenteeism_day);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            if (trinfo.rowsnum > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('添加成功。')</script>");
            }
            viewRegulation();
        }
        private void viewRegulation()
        {
            dsinfo = kqsystemBLL.selectattregulation();
            if (dsinfo.strException != null)
            {
                return;
            }
            GridView2.DataSource = dsinfo.ds;
            GridView2.DataBind();
        }

        protected void GridView2_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // The rule id sits in hidden column 0, as in GridView1.
            trinfo = kqsystemBLL.delattregulationid(GridView2.Rows[e.RowIndex].Cells[0].Text);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            if (trinfo.rowsnum > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('删除成功。')</script>");
            }
            viewRegulation();
        }
        protected void GridView2_RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
        }
        #endregion

        protected void btTime_Click(object sender, EventArgs e)
        {
            // Any exception inside, including a date that does not parse, is caught and ends the
            // handler with no message.
            try
            {
                DateTime dtt1 = Convert.ToDateTime(date1.Text.Trim(), mg.cu());
                // One day is added to the end date before checking, so an end date of today fails
                // the first check; date2 may be at most yesterday. A single day, with date1 equal
                // to date2, is sent as that day and the next.
                DateTime dtt2 = Convert.ToDateTime(date2.Text.Trim(), mg.cu()).AddDays(1);
                if (dtt2.Date > DateTime.Now.Date)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('结束日期不能超过当天')</script>");
                    return;
                }
                // Because the end was moved forward a day, this check passes when date1 equals
                // date2.
                if (dtt1 > dtt2)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('结束日期必须大于起始日期')</script>");
                    return;
                }

                trinfo = kqattendancedetailsBLL.upData_0(dtt1.ToString("yyyy-MM-dd", mg.cu()), dtt2.ToString("yyyy-MM-dd", mg.cu()));
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('更新成功')</script>");
            }
            catch { }
        }

        protected void btNetatt_Click(object sender, EventArgs e)
        {
            string sa = "F";
            // Item 0 means on. The value is saved as "T" or "F", the same flag viewNetatt tests.
            if (rblNetatt.Items[0].Selected)
            {
                sa = "T";
            }
            trinfo = kqsystemBLL.upNetatt(sa);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            if (sa == "T")
            {
                //设置默认值
                dsinfo = kqsystemBLL.selectkqinfo();
                if (dsinfo.strException != null)
                {
                    // A failure in any default step returns at once. This skips the alert and the
                    // refresh by viewNetatt, while the switch itself is already saved.
                    return;
                }
                // Each default is written only where the setting is empty, so turning the switch
                // on again keeps earlier choices; empty rest days become "Saturday,Sunday".
                if (string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["rest"].ToString()))
                {
                    trinfo = kqsystemBLL.upRest("Saturday,Sunday");
                    if (trinfo.strException != null)
                    {
                        return;
                    }
                }
                dsinfo = kqsystemBLL.selectkqiplist();
                if (dsinfo.strException != null)
                {
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count == 0)
                {
                    trinfo = kqsystemBLL.insIP("192168000001", "192168000255");
                    if (trinfo.strException != null)
                    {
                        return;
                    }
                }
                dsinfo = kqsystemBLL.selectattregulation();
                if (dsinfo.strException != null)
                {
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count == 0)
                {
                    // Default shift: work 9:00 to 18:00, attendance start 8:00 and end 20:00, then
                    // 30 and 30 for the late and leave-early fields and 1 for the absence field.
                    // The order matches the arguments sent by btAddattregulation_Click.
                    trinfo = kqsystemBLL.insattregulation("默认班次", "9:00", "18:00", "8:00", "20:00", 30, 30, 1);
                    if (trinfo.strException != null)
                    {
                        return;
                    }
                }

                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('您已经启用了网络考勤功能，请立即完成此页的的其他设置。')</script>");
            }
            // Rebinding from the stored flag shows or hides the panel and loads any defaults just
            // written.
            viewNetatt();
        }
    }
}
