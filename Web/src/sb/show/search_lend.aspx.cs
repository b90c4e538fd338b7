/*
 * Shows the records in state "已借" for the user in Session["mg"] and lets the user act on a row
 * through GridView1 commands. The "yanqi" command submits a date change built from
 * plansreturndate. The "baosun" command loads the record into Panel3 as a loss form.
 * btTijiao_Click then sends the quantity, the cause from ddlLosscause and the note to ins_Loss,
 * using the record id kept in lbId. The loss-cause list is bound once on the first load, before
 * the grid.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SB.BLL;

namespace Web.sb.show
{
    public partial class search_lend : System.Web.UI.Page
    {
        SB_Loss lossBLL = new SB_Loss();
        SB_System sbsystemBLL = new SB_System();
        SB_Lendandreturn lendandreturnBLL = new SB_Lendandreturn();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        //查询结果集
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                //绑定报损原因
                dsinfo = sbsystemBLL.selectLosscause();
                // Only DataTextField is set, so each item's value equals its text, and
                // ddlLosscause.Text later yields the cause name.
                ddlLosscause.DataSource = dsinfo.ds.Tables[0];
                ddlLosscause.DataTextField = "losscause";
                ddlLosscause.DataBind();
                gvshow_lend();
            }
        }
        /// <summary>
        /// 借出查询，在借出归还查询中加载已借出状态查询。·
        /// </summary>
        private void gvshow_lend()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            dsinfo = lendandreturnBLL.select_Lend(mg.mgid, "已借");
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
            // The loss panel is closed whenever the list is reloaded.
            Panel3.Visible = false;
        }
        //=======================================
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                string strState = e.Row.Cells[9].Text.Trim();

                Label lbconfiguration_else = (Label)e.Row.FindControl("configuration_notv");
                Label lbconfiguration = (Label)e.Row.FindControl("configuration_v");

                // Only rows whose template contains configuration_notv are shortened. The _notv
                // label carries the full text, and the _v label shows it.
                if (lbconfiguration_else != null)
                {
                    // Texts over 10 characters are cut to the first 10 plus "...", with the full
                    // text as tooltip. A 15-character text shows 10 characters and "..."; a text
                    // of exactly 10 is shown unchanged.
                    if (lbconfiguration_else.Text.Length > 10)
                    {
                        lbconfiguration.ToolTip = lbconfiguration_else.Text;
                        lbconfiguration.Text = lbconfiguration_else.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        lbconfiguration.Text = lbconfiguration_else.Text;
                    }

                    Label lbLendnote_else = (Label)e.Row.FindControl("lendnote_notv");
                    Label lbLendnote = (Label)e.Row.FindControl("lendnote_v");

                    // The lend note is shortened the same way, using its own pair of labels.
                    if (lbLendnote_else.Text.Length > 10)
                    {
                        lbLendnote.ToolTip = lbLendnote_else.Text;
                        lbLendnote.Text = lbLendnote_else.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        lbLendnote.Text = lbLendnote_else.Text;
                    }
                }
            }
        }

        //====================================
        protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e != null)
            {
                string cmdName = e.CommandName;
                // A date change is requested only when plansreturndate lies after the current
                // time; otherwise the command ends without any message.
                if (cmdName == "yanqi")
                {
                    if (Session["mg"] == null)
                    {
                        Response.Redirect("/default.aspx");
                    }
                    mg = (GARTATRO.Model.mg)Session["mg"];
                    DateTime dtPlansreturndate = Convert.ToDateTime(lendandreturnBLL.plansreturndate(), mg.cu());
                    // CommandArgument holds the record id as text.
                    int intLendid = Convert.ToInt32(e.CommandArgument.ToString(), mg.cu());
                    if (dtPlansreturndate > DateTime.Now)
                    {
                        trinfo = lendandreturnBLL.inslenddatechange(intLendid, dtPlansreturndate, mg.mgid, mg.mgname);
                        if (trinfo.strException != null)
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                            return;
                        }
                        // A rowsnum of 0 with no exception gives no message.
                        if (trinfo.rowsnum > 0)
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('提交成功，请在“延期查询”中查看处理进度。')</script>");
                            return;
                        }
                    }

                }
                else if (cmdName == "baosun")
                {
                    // lbId keeps the record id in the label's view state, so btTijiao_Click can
                    // read it on a later postback.
                    lbId.Text = e.CommandArgument.ToString();

                    dsinfo = lendandreturnBLL.select_Lendid(lbId.Text);
                    if (dsinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        return;
                    }
                    // An empty result alerts and leaves the panel closed.
                    if (dsinfo.ds.Tables[0].Rows.Count == 0)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查询异常，请联系管理员')</script>");
                        return;

                    }
                    lbDevicenumber.Text = dsinfo.ds.Tables[0].Rows[0]["devicenumber"].ToString();
                    lbDevicename.Text = dsinfo.ds.Tables[0].Rows[0]["devicename"].ToString();
                    lbType.Text = dsinfo.ds.Tables[0].Rows[0]["type"].ToString();
                    lbNumber.Text = dsinfo.ds.Tables[0].Rows[0]["lendnumber"].ToString();
                    // The same unit text is copied into three labels, one beside each quantity.
                    lbUnit1.Text = dsinfo.ds.Tables[0].Rows[0]["unit"].ToString();
                    lbUnit2.Text = dsinfo.ds.Tables[0].Rows[0]["unit"].ToString();
                    lbUnit.Text = dsinfo.ds.Tables[0].Rows[0]["unit"].ToString();
                    lbReturnNumber.Text = dsinfo.ds.Tables[0].Rows[0]["returnnumber"].ToString();
                    lbconfiguration.Text = dsinfo.ds.Tables[0].Rows[0]["configuration"].ToString();
                    lbCategories.Text = dsinfo.ds.Tables[0].Rows[0]["categories"].ToString();
                    Panel3.Visible = true;
                }
            }
        }
        protected void btback_Click(object sender, EventArgs e)
        {
            Panel3.Visible = false;
        }
        protected void btTijiao_Click(object sender, EventArgs e)
        {

            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            int intLossnumber = 0;
            try
            {
                // An empty box submits 0; a non-integer alerts and stops.
                if (!string.IsNullOrWhiteSpace(tbLossnumber.Text))
                {
                    intLossnumber = Convert.ToInt32(tbLossnumber.Text.Trim(), mg.cu());
                }

            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('报损数量不是整数')</script>");
                return;
            }

            // The record is identified by lbId, not by the current row. The three empty strings
            // and false are fixed values for this path.
            trinfo = lossBLL.ins_Loss(lbId.Text, intLossnumber, ddlLosscause.Text, tbLossnote.Text.Trim(), "员工申请", mg.mgid, mg.mgname, "", "", "", false);

            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            if (trinfo.rowsnum > 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('报损操作成功。')</script>");

                // The panel closes only on success. With rowsnum 0 it stays open and no message is
                // shown.
                Panel3.Visible = false;
                return;

            }
        }
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides column 0 in every row, header included. Indexes such as cell 9 in RowDataBound
            // still count it.
            e.Row.Cells[0].Visible = false;
        }
    }
}
