/*
 * Lists borrowing date-change requests (借用) for a date range and review state, and lets a manager
 * export, print-preview, approve, reject or delete them. Page_Load checks for a session user and
 * for at least one "借用" permission category, then fills the category checklist, which filters
 * every result set. viewlenddatechange fills GridView2 for display, and selectDate builds a
 * separate string-typed table for the Excel and print buttons. brRatify_Click applies the chosen
 * decision to every checked row and then rebinds the grid. GridView2_RowCreated shows the
 * selection and decision controls only when the filter is "未审核".
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Web.sb.show
{
    public partial class jh_lenddatechange : System.Web.UI.Page
    {
        SB.BLL.SB_Lendandreturn lendandreturnBLL = new SB.BLL.SB_Lendandreturn();
        /// <summary>
        /// Holds the result of the most recent update or delete in brRatify_Click. Its strException
        /// is checked after each row.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        /// <summary>
        /// Reused for both the permission lookup and the lend query results, so its contents depend
        /// on whichever call ran last.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        lspublic lspub = new lspublic();
        SB.BLL.SB_Permission PermissionBLL = new SB.BLL.SB_Permission();

        /// <summary>
        /// Runs on every request. Both checks at the top run before any postback handler, so a user
        /// without a session or without a permission category never reaches the buttons.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                // Response.Redirect with one argument ends the response, so the cast below never
                // sees a null session value.
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            dsinfo = PermissionBLL.selectCategories(mg.mgid, "借用");
            // An error or an empty category list writes the alert and ends the response, even on
            // postbacks.
            if (dsinfo.strException != null || dsinfo.ds.Tables[0].Rows.Count <= 0)
            {
                Response.Write("<script>alert('您没有借用管理权限。')</script>");
                Response.End();
            }
            if (!this.Page.IsPostBack)
            {
                dsinfo = PermissionBLL.selectCategories(mg.mgid, "借用");
                if (dsinfo.strException != null)//出现异常
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('您没有借用管理权限。')</script>");
                }
                else
                {
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        // Binds the category names and checks them all, so the first listing
                        // filters out no categories.
                        cblCategories.DataSource = dsinfo.ds;
                        cblCategories.DataTextField = "categories";
                        cblCategories.DataBind();
                        for (int i = 0; i < cblCategories.Items.Count; i++)
                        {
                            cblCategories.Items[i].Selected = true;
                        }
                    }
                    else
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('您没有借用管理权限。')</script>");
                    }
                }
                // The default range runs from one month before today to today. Both are formatted
                // as yyyy-MM-dd with the provider from mg.cu(), and the query handlers parse them
                // back with the same provider.
                date2.Text = System.DateTime.Now.ToString("yyyy-MM-dd", mg.cu());
                date1.Text = System.DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd", mg.cu());
                viewlenddatechange();
            }
        }

        /// <summary>
        /// A table exists whenever the query returned rows, even if category filtering kept none of
        /// them. In that case the export gets a table with no rows.
        /// </summary>
        protected void btExcel_Click(object sender, EventArgs e)
        {
            DataSet ds = selectDate();
            if (ds.Tables.Count > 0)
            {
                lspub.DtToExcel(ds.Tables[0], this.Page);
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有导出数据。')</script>");
            }
        }

        /// <summary>
        /// Hands the filtered DataSet to jh_sbprint.aspx through the session key selectsbData. It
        /// redirects only when at least one row survives filtering.
        /// </summary>
        protected void btPrintView_Click(object sender, EventArgs e)
        {
            DataSet ds = selectDate();
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                Session["selectsbData"] = ds;
                Response.Redirect("jh_sbprint.aspx?PageType=lenddatechange");
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有预览数据。')</script>");
            }
        }


        /// <summary>
        /// Returns a DataSet with no tables when the query fails or returns no rows. Otherwise it
        /// returns one table holding only rows whose 设备类别 value is a checked category.
        /// </summary>
        protected DataSet selectDate()
        {
            mg = (GARTATRO.Model.mg)Session["mg"];
            DataSet ds = new DataSet();
            string ratify = "";
            // "所有" selects every state, which is passed to the query as an empty string. Any other
            // choice is passed as its text.
            if (RadioButtonList1.Text != "所有")
            {
                ratify = RadioButtonList1.Text;
            }
            dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBLendandreturn().SelectLendDateChange(ratify, Convert.ToDateTime(date1.Text, mg.cu()), Convert.ToDateTime(date2.Text, mg.cu())));
            if (dsinfo.strException != null)//出现异常
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
            }
            if (dsinfo.ds != null && dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                DataTable dtOld = dsinfo.ds.Tables[0];
                // Clone copies only the schema. Because the copy is still empty, each column's
                // type can be changed to String, so every value is stored as its ToString text.
                DataTable dt = dtOld.Clone();
                //定义字段个数
                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    dt.Columns[i].DataType = Type.GetType("System.String");
                }
                for (int j = 0; j < dtOld.Rows.Count; j++)
                {
                    // A category absent from the checklist is skipped, the same as an unchecked
                    // one. The value is trimmed before matching.
                    if (cblCategories.Items.FindByText(dtOld.Rows[j]["设备类别"].ToString().Trim()) != null && cblCategories.Items.FindByText(dtOld.Rows[j]["设备类别"].ToString().Trim()).Selected)
                    {
                        DataRow dr = dt.NewRow();
                        for (int k = 0; k < dt.Columns.Count; k++)
                        {
                            dr[k] = dtOld.Rows[j][k].ToString();
                        }
                        dt.Rows.Add(dr);
                    }
                }
                ds.Tables.Add(dt);
            }
            return ds;
        }
        protected void lbtViewlenddatechange_Click(object sender, EventArgs e)
        {
            viewlenddatechange();
        }

        /// <summary>
        /// Uses the same filters as selectDate but calls SelectLendDateChangeT, and matches rows on
        /// the "categories" column. It binds the result to GridView2 and shows plOutput only when
        /// the query returned rows.
        /// </summary>
        private void viewlenddatechange()
        {
            mg = (GARTATRO.Model.mg)Session["mg"];
            string ratify = "";
            if (RadioButtonList1.Text != "所有")
            {
                ratify = RadioButtonList1.Text;
            }
            dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBLendandreturn().SelectLendDateChangeT(ratify, Convert.ToDateTime(date1.Text, mg.cu()), Convert.ToDateTime(date2.Text, mg.cu())));
            if (dsinfo.strException != null)//出现异常
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
            }
            if (dsinfo.ds != null && dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                DataTable dtOld = dsinfo.ds.Tables[0];
                DataTable dt = dtOld.Clone();
                //定义字段个数
                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    dt.Columns[i].DataType = Type.GetType("System.String");
                }
                for (int j = 0; j < dtOld.Rows.Count; j++)
                {
                    if (cblCategories.Items.FindByText(dtOld.Rows[j]["categories"].ToString().Trim()) != null && cblCategories.Items.FindByText(dtOld.Rows[j]["categories"].ToString().Trim()).Selected)
                    {
                        DataRow dr = dt.NewRow();
                        for (int k = 0; k < dt.Columns.Count; k++)
                        {
                            dr[k] = dtOld.Rows[j][k].ToString();
                        }
                        dt.Rows.Add(dr);
                    }
                }
                GridView2.DataSource = dt;
                GridView2.DataBind();
                plOutput.Visible = true;
            }
            else
            {
                // On an empty result, hides the output panel and binds null, so rows from an
                // earlier search are cleared.
                plOutput.Visible = false;
                GridView2.DataSource = null;
                GridView2.DataBind();
            }
        }

        /// <summary>
        /// Adds a hover highlight that saves the old background colour in the script variable c and
        /// restores it on mouseout. It also shortens the configuration and lend-note text for
        /// display.
        /// </summary>
        protected void GridView2_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

                Label configuration_notv0 = (Label)e.Row.FindControl("configuration_notv0");//获得模板列中控件的方法
                Label configuration_v0 = (Label)e.Row.FindControl("configuration_v0");//获得模板列中控件的方法
                if (configuration_notv0 != null)
                {
                    // Text longer than 10 characters is cut. A 15-character note shows its first
                    // 10 characters plus "...", and the full text goes into the tooltip.
                    if (configuration_notv0.Text.Length > 10)
                    {
                        configuration_v0.ToolTip = configuration_notv0.Text;
                        configuration_v0.Text = configuration_notv0.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        configuration_v0.Text = configuration_notv0.Text;
                    }
                    Label lendnote_notv0 = (Label)e.Row.FindControl("lendnote_notv0");//获得模板列中控件的方法
                    Label lendnote_v0 = (Label)e.Row.FindControl("lendnote_v0");//获得模板列中控件的方法
                    if (lendnote_notv0.Text.Length > 10)
                    {
                        lendnote_v0.ToolTip = lendnote_notv0.Text;
                        lendnote_v0.Text = lendnote_notv0.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        lendnote_v0.Text = lendnote_notv0.Text;
                    }
                }
            }
        }



        /// <summary>
        /// The header checkbox CheckBox2 sets every row's CheckBox1 to its own state.
        /// </summary>
        protected void CheckBox2_CheckedChanged(object sender, EventArgs e)
        {
            if (((CheckBox)GridView2.HeaderRow.FindControl("CheckBox2")).Checked == true)
            {
                for (int i = 0; i < GridView2.Rows.Count; i++)
                {
                    ((CheckBox)GridView2.Rows[i].FindControl("CheckBox1")).Checked = true;
                }
            }
            else
            {
                for (int i = 0; i < GridView2.Rows.Count; i++)
                {
                    ((CheckBox)GridView2.Rows[i].FindControl("CheckBox1")).Checked = false;
                }
            }
        }

        /// <summary>
        /// For each checked row, the value in hidden cell 1 is the record key passed to the update
        /// or delete. Hidden cell 2 is the lend id.
        /// </summary>
        protected void brRatify_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            string ratifystring = ddlRatify.Text;
            for (int i = 0; i < GridView2.Rows.Count; i++)
            {
                CheckBox cb = (CheckBox)GridView2.Rows[i].FindControl("CheckBox1");
                // This parse runs for every row, checked or not.
                int oldkeep = Convert.ToInt32(GridView2.Rows[i].Cells[1].Text, mg.cu());
                if (cb.Checked == true)
                {
                    switch (ratifystring)
                    {
                        case "同意":
                            int lendid = Convert.ToInt32(GridView2.Rows[i].Cells[2].Text, mg.cu());
                            DateTime timelimit;
                            // "同意" uses date3 as the new time limit when it is filled in.
                            // Otherwise it uses the date shown in cell 16 of that row.
                            if (string.IsNullOrWhiteSpace(date3.Text))
                            {

                                timelimit = Convert.ToDateTime(GridView2.Rows[i].Cells[16].Text, mg.cu());
                            }
                            else
                            {
                                timelimit = Convert.ToDateTime(date3.Text.Trim(), mg.cu());
                            }
                            trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBLendandreturn().UpdateLendDateChange(mg.mgname, oldkeep.ToString(mg.cu()), timelimit, lendid));
                            break;
                        case "未批准":
                            if (ratifystring == "未批准")
                            {
                                trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBLendandreturn().UpdateLendDateChange(mg.mgname, oldkeep.ToString(mg.cu())));
                            }
                            break;
                        case "删除":
                            trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBLendandreturn().DelLendDateChange(oldkeep.ToString(mg.cu())));//删除
                            break;
                        default:
                            break;
                    }

                    // Stops at the first failing row. Rows handled before it keep their changes,
                    // and the grid is not refreshed.
                    if (trinfo.strException != null)//出现异常
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                        return;
                    }
                }
            }
            // Rebinds after all checked rows have been processed, so changed rows that no longer
            // match the filter drop out of view.
            viewlenddatechange();
        }

        /// <summary>
        /// Runs for every row, header included. Cells 1 and 2 hold the keys and are always hidden.
        /// </summary>
        protected void GridView2_RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[1].Visible = false;
            e.Row.Cells[2].Visible = false;
            // The checkbox column, cell 15 and the divratify decision panel appear only when the
            // filter is "未审核".
            if (RadioButtonList1.Text == "未审核")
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
    }
}
