/*
 * Shows survey response statistics for administrators, filtered by survey year, a category radio
 * list, a chosen survey and a date-time window. Each call runs in a chain: ViewYear fills the year
 * list and calls ViewTitle, ViewTitle binds the surveys and calls ViewDate, and ViewDate fills the
 * date boxes. The query button binds DataList2 with the survey's questions, and
 * DataList2_ItemDataBound then fetches and binds the per-question totals. The mg field is refilled
 * from Session on each request before any helper uses its culture.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using DC.BLL;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.dc.admin
{
    public partial class LDcSum : Page
    {
        /// <summary>
        /// Shared helper; supplies the permission check and the file root used for image paths.
        /// </summary>
        readonly LsClass LsC = new LsClass();
        readonly DCProject projectBLL = new DCProject();
        /// <summary>
        /// Reused by each load step, so each step overwrites the previous result.
        /// </summary>
        DataSetInfo dsinfo = new DataSetInfo();
        Mg mg = new Mg();
        readonly DCTitle titleBLL = new DCTitle();

        readonly DCList listBLL = new DCList();

        private readonly GARTATRO.BLL.LSOA01 OA01BLL = new GARTATRO.BLL.LSOA01();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect(string) ends the request, so the cast below never sees a null
            // session value.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }

            mg = (Mg)Session["mg"];

            if (!Page.IsPostBack)
            {
                // Runs only on first load; when the returned StaffNumA differs from the fixed
                // string, the session is cleared and the top window is sent to the quit page.
                if (OA01BLL.OA01yrfjkyrddeyg59().StaffNumA != "COMPANY_CLAUSE_PLACEHOLDER") //公司协议字符串
                {
                    Session.RemoveAll();
                    ClientScript.RegisterStartupScript(GetType(), "",
                        "<script language=javascript>window.parent.location.href='/share/quit.htm'</script>");
                }
            }

            // Runs on every request, postbacks included, with the login and rank from the session.
            LsC.PermissionsAdmin(Page, "问卷", mg.MgLogin, mg.MgRank);

            if (!Page.IsPostBack)
            {
                ViewYear();
            }
        }

        private void ViewYear()
        {
            // Any back-end error is shown as an alert and stops the chain before the year list is
            // touched.
            dsinfo = titleBLL.SelectTitleYear();
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            // With no years, the year, category and result controls are hidden and the browser is
            // sent to the survey creation page.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                {
                    ListItem item = new ListItem
                    {
                        Text = dsinfo.Ds.Tables[0].Rows[i]["year"] + "年",
                        Value = dsinfo.Ds.Tables[0].Rows[i]["year"].ToString()
                    };
                    ddlYear.Items.Add(item);
                }

                // The first year is selected by default, so ViewTitle queries with it.
                ViewTitle();
            }
            else
            {
                Panel1.Visible = false;
                ddlYear.Visible = false;
                RadioButtonList1.Visible = false;
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('暂时没有可查询的问卷。');window.location.href='LDcCreate.aspx'</script>");
            }
        }

        /// <summary>
        /// Public and re-entered from the category radio list, so it re-reads the session itself.
        /// </summary>
        public void ViewTitle()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }

            mg = (Mg) Session["mg"];
            var userId = "";
            // Only the super administrator ("超级管理员") passes an empty user id; every other rank
            // sees only surveys tied to its own MgId.
            if (!string.Equals(mg.MgRank,"超级管理员"))
            {
                userId = mg.MgId;
            }

            dsinfo = titleBLL.SelectTitle(RadioButtonList1.SelectedValue, ddlYear.SelectedValue,userId);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                Panel1.Visible = true;
                ddlTitle.DataSource = dsinfo.Ds.Tables[0];
                ddlTitle.DataTextField = "title";
                ddlTitle.DataValueField = "id";
                // Rebinding replaces the whole list, so the first survey becomes the selection
                // that ViewDate reads.
                ddlTitle.DataBind();

                ViewDate();
            }
            else
            {
                Panel1.Visible = false;
                // The panel is hidden, but ddlTitle keeps its previous items.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('暂时没有可查询的问卷。')</script>");
            }
        }

        private void ViewDate()
        {
            if (ddlTitle.Items.Count > 0)
            {
                // Loads the selected survey's own row to take its start and end dates as the
                // default query window.
                dsinfo = titleBLL.SelectTitleId(ddlTitle.SelectedValue);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }

                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    try
                    {
                        // Dates are parsed and reformatted with the manager's culture; a missing
                        // or unparsable value falls back to today.
                        date1.Text = Convert.ToDateTime(dsinfo.Ds.Tables[0].Rows[0]["datestart"].ToString(), mg.Cu())
                            .Date.ToString("yyyy-MM-dd", mg.Cu());
                    }
                    catch
                    {
                        date1.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.Cu());
                    }

                    try
                    {
                        date2.Text = Convert.ToDateTime(dsinfo.Ds.Tables[0].Rows[0]["dateend"].ToString(), mg.Cu())
                            .Date.ToString("yyyy-MM-dd", mg.Cu());
                    }
                    catch
                    {
                        date2.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.Cu());
                    }
                }
                // Clears totals from an earlier query so they don't show against a newly chosen
                // survey until Query is pressed again.
                DataList2.DataSource = null;
                DataList2.DataBind();
            }
        }

        private void GvList()
        {
            // Returns the survey's question rows; each bound row fires DataList2_ItemDataBound,
            // which does the actual counting.
            dsinfo = projectBLL.SelectChoice(ddlTitle.SelectedValue);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            DataList2.DataSource = dsinfo.Ds.Tables[0];
            DataList2.DataBind();
        }

        protected void DataList2_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            // Order values from 1 to 999 get a ". " suffix; zero, negatives, larger or non-numeric
            // values blank the label.
            Label lbOrder = (Label) e.Item.FindControl("lbOrder");
            try
            {
                if (Convert.ToInt32(lbOrder.Text, mg.Cu()) > 0 && Convert.ToInt32(lbOrder.Text, mg.Cu()) < 1000)
                {
                    lbOrder.Text += ". ";
                }
                else
                {
                    lbOrder.Text = "";
                }
            }
            catch
            {
                lbOrder.Text = "";
            }

            Label lbId = (Label) e.Item.FindControl("lbId");

            DateTime dtBegin;
            DateTime dtEnd;
            try
            {
                // The window starts at the chosen hour and minute with seconds 00.
                dtBegin = Convert.ToDateTime(
                    date1.Text.Trim() + " " + ddlH1.SelectedValue + ":" + ddlM1.SelectedValue + ":00", mg.Cu());
                // The end takes seconds 59 and then one more second, so 17:30 picked as the end
                // becomes 17:31:00.
                DateTime dtEnd2 = Convert.ToDateTime(
                    date2.Text.Trim() + " " + ddlH2.SelectedValue + ":" + ddlM2.SelectedValue + ":59", mg.Cu());

                dtEnd = dtEnd2.AddSeconds(1);
            }
            catch
            {
                // Any parse failure widens the window to run from a fixed early date up to now.
                dtBegin = Convert.ToDateTime("1900-01-01", mg.Cu());
                dtEnd = DateTime.Now;
            }

            // Checked for every question row; the alert goes in under one type and key, so the
            // page shows it once, and the row is left without totals.
            if (listBLL.Rows(ddlTitle.SelectedValue, dtBegin, dtEnd) == 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有查到数据。')</script>");
                return;
            }

            Label lbColumnType = (Label) e.Item.FindControl("lbColumnType");
            DataTable dtSum;
            DataList dlsum = (DataList) e.Item.FindControl("dlSum");
            DataList dlSumPic = (DataList) e.Item.FindControl("dlSumPic");
            // The question's type label picks the totals query and the list that shows it; a type
            // not listed here leaves both lists empty.
            switch (lbColumnType.Text)
            {
                case "单选":
                    // Single choice ("单选"), multiple choice ("复选") and dropdown ("下拉菜单") share one
                    // totals query and the text list.
                    dtSum = listBLL.SelectListSum(ddlTitle.SelectedValue, lbId.Text, dtBegin, dtEnd);
                    dlsum.DataSource = dtSum;
                    dlsum.DataBind();
                    break;

                case "复选":
                    dtSum = listBLL.SelectListSum(ddlTitle.SelectedValue, lbId.Text, dtBegin, dtEnd);
                    dlsum.DataSource = dtSum;
                    dlsum.DataBind();
                    break;

                case "图片单选":
                    dtSum = listBLL.SelectListSum(ddlTitle.SelectedValue, lbId.Text, dtBegin, dtEnd);
                    for (int i = 0; i < dtSum.Rows.Count; i++)
                    {
                        // Each option's "选项" value names a file under the survey's folder in the
                        // items directory; the full path is URL-encoded and passed to the shared
                        // image page, then stored in the "图片" column.
                        dtSum.Rows[i]["图片"] = "\\share\\img.aspx?imgurl=" +
                                                     Server.UrlEncode(LsC.FileMappath() + "dc\\items\\" +
                                                                      ddlTitle.SelectedValue +
                                                                      "\\" + dtSum.Rows[i]["选项"]);
                    }

                    dlSumPic.DataSource = dtSum;
                    dlSumPic.DataBind();
                    break;

                case "图片复选":
                    dtSum = listBLL.SelectListSum(ddlTitle.SelectedValue, lbId.Text, dtBegin, dtEnd);
                    for (int i = 0; i < dtSum.Rows.Count; i++)
                    {
                        dtSum.Rows[i]["图片"] = "\\share\\img.aspx?imgurl=" +
                                                     Server.UrlEncode(LsC.FileMappath() + "dc\\items\\" +
                                                                      ddlTitle.SelectedValue +
                                                                      "\\" + dtSum.Rows[i]["选项"]);
                    }

                    dlSumPic.DataSource = dtSum;
                    dlSumPic.DataBind();
                    break;

                case "下拉菜单":
                    dtSum = listBLL.SelectListSum(ddlTitle.SelectedValue, lbId.Text, dtBegin, dtEnd);
                    dlsum.DataSource = dtSum;
                    dlsum.DataBind();
                    break;

                case "矩阵单选":
                    // Matrix questions ("矩阵单选", "矩阵复选") use the separate matrix totals query.
                    dtSum = listBLL.SelectListMatrixSum(ddlTitle.SelectedValue, lbId.Text, dtBegin, dtEnd);
                    dlsum.DataSource = dtSum;
                    dlsum.DataBind();
                    break;

                case "矩阵复选":
                    dtSum = listBLL.SelectListMatrixSum(ddlTitle.SelectedValue, lbId.Text, dtBegin, dtEnd);
                    dlsum.DataSource = dtSum;
                    dlsum.DataBind();
                    break;
            }
        }

        protected void DdlTitleSelectedIndexChanged(object sender, EventArgs e)
        {
            // Only resets the dates and clears results; the totals wait for the Query button.
            ViewDate();
        }


        protected void BtnQueryClick(object sender, EventArgs e)
        {
            GvList();
        }

        protected void RadioButtonList1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A category change reloads the survey list and, through it, the dates.
            ViewTitle();
        }
    }
}
