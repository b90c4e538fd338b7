/*
 * Lists equipment-borrowing return-date change requests for a date range and approval filter, and
 * lets administrators export them, preview them for print, or act on checked rows. Page_Load
 * checks the session user and role, sets the filter controls on first load, and calls
 * viewlenddatechange, which runs the paged query, binds GridView2 and builds the pager. The Excel
 * and print buttons go through selectDate instead, which runs the same filter without paging.
 * brRatify_Click applies one chosen action to every checked row and then re-runs
 * viewlenddatechange. GridView2_RowCreated hides the key columns, and shows the selection column
 * and action panel only under the "未审核" filter.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.Model;

namespace Web.sb.admin
{
    public partial class login_lenddatechange : Page
    {
        SB.BLL.SB_Lendandreturn lendandreturnBLL = new SB.BLL.SB_Lendandreturn();
        /// <summary>
        /// Holds the result of the latest approve, reject or delete call; brRatify_Click checks its
        /// strException after each checked row.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        /// <summary>
        /// Holds the result of the latest query, shared by selectDate and viewlenddatechange.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.BLL.LS_Allowpaging Allowpages = new GARTATRO.BLL.LS_Allowpaging();
        //一页显示多少条
        int Record_Per_Page = 20;
        //请求第几页
        int nPage;
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        private lspublic lspub = new lspublic();

        protected void Page_Load(object sender, EventArgs e)
        {
            // The one-argument Response.Redirect ends the response, so the cast below is not
            // reached without a session user.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // The role string must contain one of these two literals; otherwise the script sends
            // the browser back to the main page and Response.End stops the request.
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("设备管理员"))
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                Response.End();
            }
            if (!this.Page.IsPostBack)
            {
                // The default range runs from one month ago to today, formatted with the culture
                // from mg.cu().
                date2.Text = System.DateTime.Now.ToString("yyyy-MM-dd", mg.cu());
                date1.Text = System.DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd", mg.cu());
                // Convert.ToInt32 of a missing "page" parameter gives 0, so a plain visit keeps
                // the default filters.
                nPage = Convert.ToInt32(Request.QueryString["page"], mg.cu());
                if (nPage > 0)
                {
                    // Pager links carry the filters in the query string; these keys match the ones
                    // viewlenddatechange writes into strurl.
                    date1.Text = Server.UrlDecode(Request.QueryString["date1"]);
                    date2.Text = Server.UrlDecode(Request.QueryString["date2"]);
                    // A missing "ratify" value falls back to "所有", meaning no filter.
                    RadioButtonList1.SelectedValue= string.IsNullOrEmpty(Request.QueryString["ratify"]) ? "所有" : Server.UrlDecode(Request.QueryString["ratify"]);
                    DropDownList2.Text= Server.UrlDecode(Request.QueryString["Record_Per_Page"]);
                }
                viewlenddatechange();
            }
        }

        protected void btExcel_Click(object sender, EventArgs e)
        {
            // Exports every matching row, not only the current page.
            lspub.DtToExcel(selectDate().Tables[0], this.Page);
        }

        protected void btPrintView_Click(object sender, EventArgs e)
        {
            if (selectDate().Tables[0].Rows.Count > 0)
            {
                // The print page reads the data set from Session["selectsbData"]; a second query
                // is run for it here.
                Session["selectsbData"] = selectDate();
                Response.Redirect("login_sbprint.aspx?PageType=lenddatechange");
                return;
            }
            // Only reached when the query returned no rows, because the redirect above ends the
            // response.
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有预览数据。')</script>");
        }


        protected DataSet selectDate()
        {
            mg = (GARTATRO.Model.mg)Session["mg"];
            string str = "";
            // "所有" is sent as an empty string, so no approval state is filtered.
            if (RadioButtonList1.Text != "所有"){ str = RadioButtonList1.Text; }
            Record_Per_Page = Convert.ToInt32(DropDownList2.Text, mg.cu());
            // This overload takes no page size or page number, so it returns all matching rows.
            dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBLendandreturn().SelectLendDateChange(str, Convert.ToDateTime(date1.Text,mg.cu()), Convert.ToDateTime(date2.Text,mg.cu())));
            // On failure it shows the error and returns a set with one empty table, so callers can
            // still read Tables[0] and see zero rows.
            if (dsinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return new DataSet { Tables = { new DataTable() } }; }
            return dsinfo.ds;
        }
        protected void lbtViewlenddatechange_Click(object sender, EventArgs e)
        {
            viewlenddatechange();
        }

        private void viewlenddatechange()
        {
            mg = (GARTATRO.Model.mg)Session["mg"];
            string str = "";
            if (RadioButtonList1.Text != "所有"){str = RadioButtonList1.Text;}
            Record_Per_Page = Convert.ToInt32(DropDownList2.Text,mg.cu());
            // Same filter as selectDate, plus the page size from DropDownList2 and the current
            // nPage.
            dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBLendandreturn().SelectLendDateChange(str, Convert.ToDateTime(date1.Text,mg.cu()), Convert.ToDateTime(date2.Text,mg.cu()), Record_Per_Page, nPage));
            // dsrowscount is the total matching count and is shown even when the grid is hidden.
            lbMessage.Text = "共查到 " + dsinfo.dsrowscount + " 行数据。";
            DataSet ds = dsinfo.ds;
            if (ds.Tables[0].Rows.Count > 0)
            {
                GridView2.DataSource = ds;
                GridView2.DataBind();
                plOutput.Visible = true;
            }
            else
            {
                plOutput.Visible = false;
                GridView2.DataSource = null;
                GridView2.DataBind();
                this.allowpage.InnerHtml = "";
            }
            // A pager appears only when the total exceeds one page: 45 rows at 20 per page gives a
            // pager, but exactly 20 rows at 20 per page does not.
            if (Record_Per_Page < dsinfo.dsrowscount)
            {
                string strpath = System.IO.Path.GetFileName(Request.Path);
                // The trailing "&" leaves the query string open for the pager to add its own
                // parameters after the filters.
                string strurl = "ratify=" + Server.UrlEncode(str) + "&date1=" + Server.UrlEncode(date1.Text) + "&date2=" + Server.UrlEncode(date2.Text) + "&Record_Per_Page=" + Record_Per_Page.ToString(mg.cu()) + "&";
                GARTATRO.Model.allowpaging allowpagepar = Allowpages.AllowpageList(dsinfo.dsrowscount, Record_Per_Page, nPage, strpath, strurl);
                this.allowpage.InnerHtml = allowpagepar.strHtml;
            }
            else { this.allowpage.InnerHtml = ""; }
        }

        protected void GridView2_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The row's previous background colour is saved in the script variable c, so
                // mouseout can restore it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");          
                Label lbconfiguration = (Label)e.Row.FindControl("configuration_notv0");
                Label lbconfiguration_v = (Label)e.Row.FindControl("configuration_v0");
                if (lbconfiguration != null)
                {
                    // Text longer than 10 characters is cut, for example "ABCDEFGHIJKL" becomes
                    // "ABCDEFGHIJ...", and the full text moves to the tooltip.
                    if (lbconfiguration.Text.Length > 10)
                    {
                        lbconfiguration_v.ToolTip = lbconfiguration.Text;
                        lbconfiguration_v.Text = lbconfiguration.Text.Substring(0, 10) + "...";
                    }
                    else{
                        lbconfiguration_v.Text = lbconfiguration.Text;
                    }

                    // The note labels are handled only when the configuration label exists in the
                    // row.
                    Label lbnote = (Label)e.Row.FindControl("lendnote_notv0");
                    Label lbnote_v = (Label)e.Row.FindControl("lendnote_v0");
                    if (lbnote.Text.Length > 10)
                    {
                        lbnote_v.ToolTip = lbnote.Text;
                        lbnote_v.Text = lbnote.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        lbnote_v.Text = lbnote.Text;
                    }
                }
            }
        }

        protected void CheckBox2_CheckedChanged(object sender, EventArgs e)
        {
            // Sets every row checkbox on the current grid page to match the header checkbox.
            if (((CheckBox)this.GridView2.HeaderRow.FindControl("CheckBox2")).Checked)
            {
                //选中父项的时候选中子项
                for (int i = 0; i < GridView2.Rows.Count; i++)
                {
                    ((CheckBox)this.GridView2.Rows[i].FindControl("CheckBox1")).Checked = true;
                }
            }
            else
            {
                for (int i = 0; i < GridView2.Rows.Count; i++)
                {
                    ((CheckBox)this.GridView2.Rows[i].FindControl("CheckBox1")).Checked = false;
                }
            }
        }

        protected void brRatify_Click(object sender, EventArgs e)
        {
            // Rechecks login and role, since a postback can arrive after the session has changed.
            if (Session["mg"] == null){Response.Redirect("/admin/default.aspx");}
            mg = (GARTATRO.Model.mg)Session["mg"];
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("设备管理员"))
            {
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                return;
            }
            String strdecided = ddlRatify.Text;
            for (int i = 0; i < GridView2.Rows.Count; i++)
            {
                CheckBox checkbox = (CheckBox)this.GridView2.Rows[i].FindControl("CheckBox1");
                // Cells[1] holds the record id and is hidden by GridView2_RowCreated; it is parsed
                // for every row, even unchecked ones.
                int id = Convert.ToInt32(GridView2.Rows[i].Cells[1].Text, mg.cu());
                if (checkbox.Checked)
                {
                    switch (strdecided)
                    {
                        case "删除":
                            trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBLendandreturn().DelLendDateChange(id.ToString(mg.cu())));
                            break;
                        case "同意":
                            // Cells[2], also hidden, holds the plan id that the approve call
                            // needs.
                            int backplanid = Convert.ToInt32(GridView2.Rows[i].Cells[2].Text, mg.cu());
                            DateTime returnday;
                            // An empty date3 keeps the date already shown in Cells[16]; a filled
                            // date3 overrides it for every checked row.
                            if (string.IsNullOrWhiteSpace(date3.Text))
                            {
                                returnday = Convert.ToDateTime(GridView2.Rows[i].Cells[16].Text, mg.cu());
                            }
                            else {
                                returnday = Convert.ToDateTime(date3.Text.Trim(),mg.cu());
                            }     
                            trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBLendandreturn().UpdateLendDateChange(mg.mgname, id.ToString(mg.cu()), returnday, backplanid));
                            break;
                        case "未批准":
                            if (strdecided == "未批准")
                            {
                                trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBLendandreturn().UpdateLendDateChange(mg.mgname, id.ToString(mg.cu())));
                            }
                            break;
                    }
                    // The loop stops at the first error; rows handled before it stay changed, and
                    // the grid is not refreshed.
                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                }
            }
            // Re-queries so that handled requests leave or change in the list under the current
            // filter.
            viewlenddatechange();
        }

        protected void GridView2_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Runs for the header and every data row, so the two key columns stay hidden across
            // the whole grid.
            e.Row.Cells[1].Visible = false;
            e.Row.Cells[2].Visible = false;
            // The checkbox column 0, column 15 and the action panel appear only under the "未审核"
            // filter.
            if (RadioButtonList1.Text=="未审核")
            {
                e.Row.Cells[0].Visible = true;
                divratify.Visible = true;
                e.Row.Cells[15].Visible = true;
            }
            else
            {
                e.Row.Cells[0].Visible = false;
                divratify.Visible = false;
                e.Row.Cells[15].Visible = false;
            }
        }

        protected void DropDownList2_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Re-queries with the new page size.
            viewlenddatechange();
        }
    }
}
