/*
 * Shows the signed-in user's current loans in a grid and lets the user either request a due-date
 * extension or report a loss on a loaned item. Every handler that needs the user reads the Mg
 * object from Session["mg"] and sends the browser to /Default.aspx when it is missing. Grid row
 * commands drive both actions: "yanqi" files a date-change request, and "baosun" loads one loan
 * into the popup's labels and emits doSubmit2 to show it. BtTijiaoClick reads those label values
 * back on the next postback, so a "baosun" command must have filled them first.
 */
using GARTATRO.Model;
using SB.BLL;
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Web.sb.show
{
    public class LendSearch : Page
    {
        protected HtmlHead Head1;
        protected HtmlForm fom;
        protected HyperLink HyperLink1;
        protected GridView GridView1;
        protected HtmlGenericControl thisBG;
        protected HtmlGenericControl showMask;
        protected Label lbDevicenumber;
        protected Label lbId;
        protected Label lbDevicename;
        protected Label lbCategories;
        protected Label lbType;
        protected Label lbconfiguration;
        protected Label lbNumber;
        protected Label lbUnit1;
        protected TextBox tbLossnumber;
        protected Label lbUnit;
        protected RequiredFieldValidator RequiredFieldValidator3;
        protected RegularExpressionValidator RegularExpressionValidator13;
        protected DropDownList ddlLosscause;
        protected TextBox tbLossnote;
        protected Button btTijiao;
        protected Literal Literal1;

        /// <summary>
        /// Business-layer objects for loss records, system lookups such as loss causes, and
        /// lend/return records.
        /// </summary>
        private readonly SBLoss lossBLL = new SBLoss();
        private readonly SBSystem sbsystemBLL = new SBSystem();
        private readonly SBLendandreturn lendandreturnBLL = new SBLendandreturn();

        /// <summary>
        /// Scratch results shared by the handlers. Each handler overwrites them before reading, and
        /// the page object is rebuilt on every request, so no value carries over between requests.
        /// </summary>
        TransitInfo trinfo = new TransitInfo();
        DataSetInfo dsinfo = new DataSetInfo();
        Mg mg = new Mg();
        /// <summary>
        /// Runs its work only on the first request. It fills the loss-cause list from the
        /// "losscause" column and binds the loan grid. On postbacks both controls keep their
        /// contents from view state.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                    return;
                }
                mg = (Mg)Session["mg"];
                dsinfo = sbsystemBLL.SelectLosscause();
                ddlLosscause.DataSource = dsinfo.Ds.Tables[0];
                ddlLosscause.DataTextField = "losscause";
                ddlLosscause.DataBind();

                GvShowLend();
            }
        }
        /// <summary>
        /// Binds only the current user's loans with status "已借". When the query reports an error,
        /// the grid is left unbound and no message is shown.
        /// </summary>
        private void GvShowLend()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
                return;
            }
            mg = (Mg)Session["mg"];
            dsinfo = lendandreturnBLL.SelectLend(mg.MgId, "已借");
            if (dsinfo.StrException == null)
            {
                GridView1.DataSource = dsinfo.Ds;
                GridView1.DataBind();
            }
            return;
        }
        /// <summary>
        /// Adds hover highlighting and shortens long texts. Hidden *_notv labels hold the full
        /// configuration and note text, and visible *_v labels show it. For example, a 14-character
        /// note shows its first 10 characters plus "..." with the full text as a tooltip, while a
        /// text of exactly 10 characters is shown whole.
        /// </summary>
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

                string onlyid = e.Row.Cells[9].Text.Trim();
                Label configuration_notv = (Label)e.Row.FindControl("configuration_notv");
                Label configuration_v = (Label)e.Row.FindControl("configuration_v");
                // The lend-note labels are processed only when the row's template contains the
                // configuration label.
                if (configuration_notv != null)
                {
                    if (configuration_notv.Text.Length > 10)
                    {
                        configuration_v.ToolTip = configuration_notv.Text;
                        configuration_v.Text = configuration_notv.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        configuration_v.Text = configuration_notv.Text;
                    }


                    Label lendnote_notv = (Label)e.Row.FindControl("lendnote_notv");
                    Label lendnote_v = (Label)e.Row.FindControl("lendnote_v");
                    if (lendnote_notv.Text.Length > 10)
                    {
                        lendnote_v.ToolTip = lendnote_notv.Text;
                        lendnote_v.Text = lendnote_notv.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        lendnote_v.Text = lendnote_notv.Text;
                    }
                }
            }
        }

        /// <summary>
        /// Handles the grid's button commands. CommandArgument carries the loan record id for both
        /// commands, and any other command name does nothing.
        /// </summary>
        protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            string command = e.CommandName;
            switch (command)
            {
                case "yanqi":
                    if (Session["mg"] == null)
                    {
                        Response.Redirect("/Default.aspx");
                        return;
                    }
                    mg = (Mg)Session["mg"];
                    {//原归还日期
                        // Planned return date, parsed with the user's culture from mg.Cu().
                        DateTime oldday = Convert.ToDateTime(lendandreturnBLL.PlansReturnDate(), mg.Cu());


                        int subid = Convert.ToInt32(e.CommandArgument.ToString(), mg.Cu());

                        // A date-change request is filed only while that date is still in the
                        // future. Otherwise the command ends without any message.
                        if (oldday > DateTime.Now)
                        {
                            trinfo = lendandreturnBLL.InsLLendDateChange(subid, oldday, mg.MgId, mg.MgName);
                            if (trinfo.StrException != null)
                            {
                                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                                return;
                            }
                            else
                            {
                                // When no row was inserted and no error was returned, the user
                                // sees nothing.
                                if (trinfo.SuccessRows > 0)
                                {
                                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('提交成功，请在“延期查询”中查看处理进度。')</script>");
                                }
                            }
                        }
                    }
                    break;
                case "baosun":
                    {
                        // The loan id is kept in lbId so the later submit can pass it with the new
                        // loss record.
                        lbId.Text = e.CommandArgument.ToString();

                        dsinfo = lendandreturnBLL.SelectLendid(lbId.Text);
                        if (dsinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                            return;
                        }
                        if (dsinfo.Ds.Tables[0].Rows.Count == 0)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('查询异常，请联系管理员')</script>");
                            return;
                        }

                        // The quantity still open for a loss report is lent minus returned minus
                        // the quantity already reported as "借用报损" for this loan. For example, lent
                        // 10, returned 3 and earlier losses 2 gives 5.
                        decimal tujiannumber = Convert.ToDecimal(dsinfo.Ds.Tables[0].Rows[0]["lendnumber"].ToString(), mg.Cu())
                                      - Convert.ToDecimal(dsinfo.Ds.Tables[0].Rows[0]["returnnumber"].ToString(), mg.Cu())
                                      - lossBLL.SelectLossNumber("借用报损", lbId.Text);
                        if (tujiannumber > decimal.Zero)
                        {
                            // The emitted doSubmit2 call opens the popup. lbNumber, filled below,
                            // becomes the upper limit that BtTijiaoClick checks.
                            Literal1.Text = "<script language='javascript'>doSubmit2();</script>";

                            lbDevicenumber.Text = dsinfo.Ds.Tables[0].Rows[0]["devicenumber"].ToString();
                            lbDevicename.Text = dsinfo.Ds.Tables[0].Rows[0]["devicename"].ToString();
                            lbType.Text = dsinfo.Ds.Tables[0].Rows[0]["type"].ToString();
                            lbNumber.Text = tujiannumber.ToString();
                            lbUnit1.Text = dsinfo.Ds.Tables[0].Rows[0]["unit"].ToString();
                            lbUnit.Text = dsinfo.Ds.Tables[0].Rows[0]["unit"].ToString();
                            lbconfiguration.Text = dsinfo.Ds.Tables[0].Rows[0]["configuration"].ToString();
                            lbCategories.Text = dsinfo.Ds.Tables[0].Rows[0]["categories"].ToString();
                        }
                        else
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有可报损的设备。')</script>");
                        }
                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// Files the loss report for the loan that the last "baosun" command put into the labels.
        /// </summary>
        protected void BtTijiaoClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
                return;
            }
            mg = (Mg)Session["mg"];
            // A blank quantity box leaves lossnumber at 0. A parse failure is caught and reported
            // as a wrong format.
            decimal lossnumber = 0;
            try
            {
                if (!string.IsNullOrWhiteSpace(tbLossnumber.Text))
                {
                    lossnumber = Convert.ToDecimal(tbLossnumber.Text.Trim(), mg.Cu());
                }
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('报损数量格式不正确')</script>");
                return;
            }

            // Rejects a quantity above the open amount computed by "baosun". For example, 6 is
            // refused when lbNumber shows 5, and the alert includes the limit and unit.
            if (lossnumber > Convert.ToDecimal(lbNumber.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('报损数量不能大于" + lbNumber.Text + lbUnit1.Text + "')</script>");
                return;
            }

            // The new record is filed with kind "借用报损" and status "未审核". It carries the user's id
            // and name, the chosen cause, the trimmed note and the loan id from lbId.
            trinfo = lossBLL.InsLoss(lbDevicenumber.Text, lbDevicename.Text, lbCategories.Text, lbType.Text, lbconfiguration.Text, lbUnit.Text, lossnumber, ddlLosscause.Text, tbLossnote.Text.Trim(), "借用报损", mg.MgId, mg.MgName, "", "未审核", "", lbId.Text, false);

            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }

            if (trinfo.SuccessRows > 0)
            {
                // The emitted btnclose call closes the popup before the success alert.
                Literal1.Text = "<script language='javascript'>btnclose();</script>";
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('报损操作成功。')</script>");
            }
        }

        /// <summary>
        /// Runs for every row, including the header. It hides the first column and gives each cell
        /// an equal width by integer division; the hidden cell is still counted. For example, 11
        /// cells give 9% each.
        /// </summary>
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            int i = 100 / e.Row.Cells.Count;
            for (int j = 0; j < e.Row.Cells.Count; j++)
            {
                e.Row.Cells[j].Attributes.Add("style", "width:" + i.ToString(mg.Cu()) + "%");
            }
        }
    }
}
