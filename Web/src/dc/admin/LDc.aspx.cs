/*
 * Lets an administrator pick a survey by type and year, set a date-and-time window, list the
 * answers in that window, export them to Excel and view pictures stored for the survey. The
 * controls fill in a chain: ViewYear fills ddlYear and calls ViewTitle. ViewTitle binds ddlTitle
 * and calls ViewDate, which presets the date boxes and clears the grid. GvList runs the query, and
 * BtExcelClick rebuilds the same window for the export. Each BLL result lands in the shared dsinfo
 * field, and StrException is checked before the data is used.
 */
using DC.BLL;
using GARTATRO.BLL;
using GARTATRO.Model;
using System;
using System.Text;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Web.dc.admin
{
    public partial class LDc : System.Web.UI.Page
    {
        readonly LsClass LsC = new LsClass();
        readonly DcClass DcClass1 = new DcClass();
        /// <summary>
        /// Every method overwrites this field, so read it only right after the call that filled it.
        /// </summary>
        GARTATRO.Model.DataSetInfo dsinfo = new DataSetInfo();
        GARTATRO.Model.Mg mg = new Mg();
        readonly DCTitle titleBLL = new DCTitle();
        readonly DCList listBLL = new DCList();
        readonly GARTATRO.BLL.LSOA01 OA01BLL = new GARTATRO.BLL.LSOA01();

        /// <summary>
        /// 当页面初始化时读出数据库当中的值
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // This check runs on every request, postbacks included, while the permission check
            // below runs only on first load.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }

            if (!Page.IsPostBack)
            {
                // StaffNumA is compared with a fixed string. On a mismatch the parent window is
                // sent to the quit page and the session is cleared.
                if (OA01BLL.OA01yrfjkyrddeyg59().StaffNumA != "lsoafn3s07sd4sk3swk7wafosddaw4ahfcWFF8HGFAW3EAGHAWRdd17asd44d6gf5dfs9x1kfs3sddlg72wrfey8j7023v46g4h4h5frh21b356d7g8dfmr555g2fgg04ls5rre")
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                        "<script language=javascript>window.parent.location.href='/share/quit.htm'</script>");
                    Session.RemoveAll();
                }
                mg = (Mg)Session["mg"];
                LsC.PermissionsAdmin(Page, "问卷", mg.MgLogin, mg.MgRank);

                ViewYear();
            }
        }

        private void ViewYear()
        {
            dsinfo = titleBLL.SelectTitleYear();
            if (dsinfo.StrException == null)
            {
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    // Each row of the first table becomes one year item, shown with 年 appended and
                    // valued with the bare year, so a year 2023 shows as "2023年" with the value
                    // "2023".
                    for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                    {
                        ListItem item = new ListItem
                        {
                            Text = dsinfo.Ds.Tables[0].Rows[i]["year"] + "年",
                            Value = dsinfo.Ds.Tables[0].Rows[i]["year"].ToString()
                        };
                        ddlYear.Items.Add(item);
                    }
                    // ViewTitle runs only when at least one year exists. With no years, the
                    // controls are hidden and the browser is sent to the create page.
                    ViewTitle();
                }
                else
                {
                    Panel1.Visible = false;
                    ddlYear.Visible = false;
                    RadioButtonList1.Visible = false;
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('暂时没有可查询的问卷。');window.location.href='LDcCreate.aspx'</script>");
                }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + dsinfo.StrException + "')</script>");
            }
        }

        public void ViewTitle()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];

            // The super administrator passes an empty third filter. Every other rank passes its
            // own MgId.
            string value = string.Empty;
            if (!string.Equals(mg.MgRank, "超级管理员", StringComparison.Ordinal))
            {
                value = mg.MgId;
            }
            // The query filters by the radio choice and the selected year, and DataBind replaces
            // the old items in ddlTitle.
            dsinfo = titleBLL.SelectTitle(RadioButtonList1.SelectedValue, ddlYear.SelectedValue, value);
            if (dsinfo.StrException == null)
            {
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    Panel1.Visible = true;
                    ddlTitle.DataSource = dsinfo.Ds.Tables[0];
                    ddlTitle.DataTextField = "title";
                    ddlTitle.DataValueField = "id";
                    ddlTitle.DataBind();

                    ViewDate();
                }
                else
                {
                    // With no titles the panel is hidden, but ddlTitle keeps the items it had
                    // before.
                    Panel1.Visible = false;

                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('暂时没有可查询的问卷。')</script>");
                }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + dsinfo.StrException + "')</script>");
            }
        }

        private void ViewDate()
        {
            if (ddlTitle.Items.Count > 0)
            {
                dsinfo = titleBLL.SelectTitleId(ddlTitle.SelectedValue);
                if (dsinfo.StrException == null)
                {
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        try
                        {
                            // Both dates are parsed with mg.Cu() and cut to the day. A missing or
                            // unparsable value falls into the catch, which shows today's date in
                            // the same format.
                            date1.Text = Convert.ToDateTime(dsinfo.Ds.Tables[0].Rows[0]["datestart"].ToString(), mg.Cu()).Date.ToString("yyyy-MM-dd", mg.Cu());
                        }
                        catch
                        {
                            date1.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.Cu());
                        }

                        try
                        {
                            date2.Text = Convert.ToDateTime(dsinfo.Ds.Tables[0].Rows[0]["dateend"].ToString(), mg.Cu()).Date.ToString("yyyy-MM-dd", mg.Cu());
                        }
                        catch
                        {
                            date2.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.Cu());
                        }
                    }

                    // Clearing the grid and hiding the export button keep old results from showing
                    // against a newly chosen survey.
                    GridView1.DataSource = null;
                    GridView1.DataBind();
                    btExcel.Visible = false;
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('" + dsinfo.StrException + "')</script>");
                }

            }
        }

        private void ViewPic(string date)
        {
            string[] Filelist = DcClass1.GetFileList(date);
            if (Filelist != null)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("<div style ='margin-bottom:30px;'>图片列表：</div>");
                for (int i = 0; i < Filelist.Length; i++)
                {
                    sb.Append(Filelist[i] + "<div style ='margin-bottom:30px;'><img src='\\share\\img.aspx?imgurl="
                        + Server.UrlEncode(LsC.FileMappath() + @"dc\items\" + date + @"\" + Filelist[i]) + "'"
                        + "  Width ='192' Height ='108'/></div>");
                }
                divpic.InnerHtml = sb.ToString();
            }
        }

        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The row colour is saved in the script variable c on mouseover and restored from
                // it on mouseout.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        private void GvList()
        {
            DateTime dtBegin, dtEnd;
            try
            {
                // The start is the chosen day, hour and minute at second 00. The end is taken at
                // second 59 and then moved one second on, so hour 17 and minute 30 end the window
                // at 17:31:00. If either value fails to parse, the window falls back to the fixed
                // early date in the catch, up to now.
                dtBegin = Convert.ToDateTime(date1.Text.Trim() + " " + ddlH1.SelectedValue + ":" + ddlM1.SelectedValue + ":00", mg.Cu());
                dtEnd = Convert.ToDateTime(date2.Text.Trim() + " " + ddlH2.SelectedValue + ":" + ddlM2.SelectedValue + ":59", mg.Cu()).AddSeconds(1);
            }
            catch
            {
                dtBegin = Convert.ToDateTime("1900-01-01", mg.Cu());
                dtEnd = DateTime.Now;
            }

            dsinfo = listBLL.SelectList(ddlTitle.SelectedValue, dtBegin, dtEnd);
            if (dsinfo.StrException == null)
            {
                GridView1.DataSource = dsinfo.Ds;
                GridView1.DataBind();
                // Pictures are loaded only when rows came back. An empty result hides the export
                // button.
                if (GridView1.Rows.Count > 0)
                {
                    btExcel.Visible = true;
                    ViewPic(ddlTitle.SelectedValue);
                }
                else
                {
                    btExcel.Visible = false;
                }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + dsinfo.StrException + "')</script>");
            }
        }

        protected void DdlTitleSelectedIndexChanged(object sender, EventArgs e)
        {
            ViewDate();
            // Clearing this after ViewDate removes the pictures of the previously selected survey.
            divpic.InnerHtml = "";
        }

        protected void BtExcelClick(object sender, EventArgs e)
        {
            DateTime dtBegin, dtEnd;
            try
            {
                dtBegin = Convert.ToDateTime(date1.Text.Trim() + " " + ddlH1.SelectedValue + ":" + ddlM1.SelectedValue + ":00", mg.Cu());
                // The window follows the same rules as GvList, so the export matches a query run
                // with the same inputs. On a BLL error nothing is exported and no message is
                // shown.
                dtEnd = Convert.ToDateTime(date2.Text.Trim() + " " + ddlH2.SelectedValue + ":" + ddlM2.SelectedValue + ":59", mg.Cu()).AddSeconds(1);
            }
            catch
            {
                dtBegin = Convert.ToDateTime("1900-01-01", mg.Cu());
                dtEnd = DateTime.Now;
            }
            dsinfo = listBLL.SelectList(ddlTitle.SelectedValue, dtBegin, dtEnd);
            if (dsinfo.StrException == null)
            {
                LsC.DtToExcel(dsinfo.Ds.Tables[0], Page);
            }
        }

        protected void BtnQueryClick(object sender, EventArgs e)
        {
            GvList();
        }

        protected void RadioButtonList1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // ViewTitle rebinds the titles for the new radio choice and, through ViewDate, clears
            // the grid.
            ViewTitle();
            divpic.InnerHtml = "";
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Each cell gets an equal whole-percent width. With 3 cells, 100 / 3 = 33, so each
            // cell is 33% wide and the rounding leaves 1% of the row unassigned.
            int col = 100 / (e.Row.Cells.Count);
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + col.ToString(mg.Cu()) + "%");
            }


        }
    }
}
