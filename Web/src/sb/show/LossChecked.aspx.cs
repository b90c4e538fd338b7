/*
 * Lists loss reports for review and records a manager's decision on the selected one, for users
 * who have at least one row from SelectRows. Clicking a grid row posts a Select command.
 * GridView1SelectedIndexChanging then loads that report into labels and opens a popup through
 * doSubmit2, and BtTijiaoClick reads those labels back to save the decision. For "借用报损" reports,
 * the decision is checked against the linked loan's lent and returned quantities through Lendinfo.
 * The shown table is kept in Session["dt1"], so the search box filters the last listed data
 * without querying again.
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
    public class LossChecked : Page
    {
        protected HtmlHead Head1;
        protected HtmlForm fom;
        protected Label lbMessage;
        protected LinkButton LinkButton3;
        protected HtmlGenericControl divSearch;
        protected TextBox tbSearch;
        protected Button btSearch;
        protected GridView GridView1;
        protected HtmlGenericControl thisBG;
        protected HtmlGenericControl showMask;
        protected Label lbDevicenumber;
        protected Label lbId;
        protected Label lbOriginaldataid;
        protected Label lbDevicename;
        protected Label lbCategories;
        protected Label lbType;
        protected Label lbConfiguration;
        protected Label lbLossnumber;
        protected Label lbUnit;
        protected Label lbLosscause;
        protected Label lbLossnote;
        protected Label lbApplicantkinds;
        protected Label lbStaffnumber;
        protected Label lbStaff;
        protected Label lbApplicanttime;
        protected Label lbManagerdecided;
        protected Label lbCheckdecided;
        protected DropDownList ddlManagerdecided;
        protected TextBox tbManagernote;
        protected Button btTijiao;
        protected Literal Literal1;

        private readonly SBLoss lossBLL = new SBLoss();
        private readonly SBLendandreturn sb_LendandreturnBLL = new SBLendandreturn();

        private readonly SBSystem sbsystemBLL = new SBSystem();

        /// <summary>
        /// Scratch results shared by the handlers and overwritten per use. pubBLL supplies the
        /// in-memory table search.
        /// </summary>
        TransitInfo trinfo = new TransitInfo();
        DataSetInfo dsinfo = new DataSetInfo();
        Mg mg = new Mg();
        readonly GARTATRO.BLL.LSPublic pubBLL = new GARTATRO.BLL.LSPublic();

        /// <summary>
        /// Users without review rows from SelectRows get an alert and no list.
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
                if (sbsystemBLL.SelectRows(mg.MgId) > 0)
                {
                    GvShow();
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('您没有审核权限。')</script>");
                }
            }
        }

        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Cell 0 is hidden by GridView1RowCreated but still holds the report id used to fetch
            // the full record.
            dsinfo = lossBLL.SelectLossId(GridView1.Rows[e.NewSelectedIndex].Cells[0].Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // When no record matches, the popup does not open and the labels keep their earlier
            // values.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
                DataTable dt = dsinfo.Ds.Tables[0];

                lbId.Text = dt.Rows[0]["id"].ToString();
                lbDevicenumber.Text = dt.Rows[0]["devicenumber"].ToString();
                lbDevicename.Text = dt.Rows[0]["devicename"].ToString();
                lbType.Text = dt.Rows[0]["type"].ToString();
                lbCategories.Text = dt.Rows[0]["categories"].ToString();
                lbConfiguration.Text = dt.Rows[0]["configuration"].ToString();
                lbLossnumber.Text = dt.Rows[0]["lossnumber"].ToString();
                lbUnit.Text = dt.Rows[0]["unit"].ToString();
                lbLosscause.Text = dt.Rows[0]["losscause"].ToString();
                lbLossnote.Text = dt.Rows[0]["lossnote"].ToString();
                lbApplicantkinds.Text = dt.Rows[0]["applicantkinds"].ToString();
                lbStaffnumber.Text = dt.Rows[0]["lossapplicantid"].ToString();
                lbStaff.Text = dt.Rows[0]["lossapplicant"].ToString();
                lbApplicanttime.Text = dt.Rows[0]["applicanttime"].ToString();
                lbManagerdecided.Text = dt.Rows[0]["managerdecided"].ToString();
                lbCheckdecided.Text = dt.Rows[0]["checkdecided"].ToString();
                // originaldataid links a lend-loss report to its loan record. Lendinfo uses it.
                lbOriginaldataid.Text = dt.Rows[0]["originaldataid"].ToString();
            }
        }

        /// <summary>
        /// Returns three values. Index 0 is -1 when the loan lookup reports an error or finds no
        /// row, and 0 otherwise. Index 1 is the lent quantity and index 2 the returned quantity.
        /// For example, lent 8 and returned 5 gives {0, 8, 5}, so at most 3 is still out.
        /// </summary>
        protected decimal[] Lendinfo()
        {
            decimal[] lendnumbers = new decimal[3];
            dsinfo = sb_LendandreturnBLL.SelectLendid(lbOriginaldataid.Text);
            if (dsinfo.StrException != null)
            {
                lendnumbers[0] = -1;
            }

            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                lendnumbers[1] = Convert.ToDecimal(dsinfo.Ds.Tables[0].Rows[0]["lendnumber"]);
                lendnumbers[2] = Convert.ToDecimal(dsinfo.Ds.Tables[0].Rows[0]["returnnumber"]);
            }
            else
            {
                lendnumbers[0] = -1;
            }

            return lendnumbers;
        }

        protected void BtTijiaoClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
                return;
            }
            mg = (Mg)Session["mg"];
            string managerdecided = ddlManagerdecided.Text;
            string managernote = tbManagernote.Text;
            // The quantity comes from the label filled at selection and is parsed with the
            // thread's current culture.
            decimal lossnumber = Convert.ToDecimal(lbLossnumber.Text.Trim());

            // For lend losses, the submitted decision is replaced by a refusal with a fixed note
            // when the loan is missing or the reported quantity exceeds what is still out. For
            // example, a loss of 4 against lent 8 and returned 5 is refused.
            if (string.Equals(lbApplicantkinds.Text, "借用报损", StringComparison.Ordinal))
            {
                decimal[] lendnumbers = Lendinfo();
                if (lendnumbers[0] < 0)
                {
                    managerdecided = "不同意报损";
                    managernote = "没有报损的设备";
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有报损的设备。')</script>");
                }
                else
                {
                    if (lossnumber > (lendnumbers[1] - lendnumbers[2]))
                    {
                        managerdecided = "不同意报损";
                        managernote = "报损数量大于借用数量";
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有报损的设备。')</script>");
                    }
                }
            }

            // The test reads the decision stored on the record (lbManagerdecided), not the local
            // managerdecided that the block above may have changed.
            if (!string.Equals(lbManagerdecided.Text, "不同意报损", StringComparison.Ordinal))//不是借用报损审核时已拒绝的报损
            {
                decimal[] lendnumbers = Lendinfo();

                if (string.Equals(lbApplicantkinds.Text, "借用报损", StringComparison.Ordinal))
                {
                    string tiaojian = "已借";
                    // When the loss equals everything still out, the status passed on is "已还"
                    // instead of "已借". For example, lent 8, returned 5 and a loss of 3 gives "已还".
                    if (lossnumber == (lendnumbers[1] - lendnumbers[2]))
                    {
                        tiaojian = "已还";
                    }
                    trinfo = lossBLL.UpdateLossChecker(lossnumber, mg.MgName, managerdecided, managernote, lbOriginaldataid.Text, lbId.Text, tiaojian);
                }
                else
                {
                    // Other report kinds are updated by device number, with no loan check.
                    trinfo = lossBLL.UpdateLossCheckerM(lbDevicenumber.Text, lossnumber, mg.MgName, managerdecided, managernote, lbId.Text);
                }
            }

            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }

            // On success, the code closes the popup, reloads the list and clears the detail
            // labels. ResetDevice leaves lbOriginaldataid, lbManagerdecided and lbCheckdecided
            // unchanged.
            if (trinfo.SuccessRows > 0)
            {
                Literal1.Text = "<script language='javascript'>btnclose();</script>";
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('报损审核成功。')</script>");
                GvShow();
                ResetDevice();
            }
        }

        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                // Makes the whole row clickable. The row's grandparent is the GridView, so the
                // postback raises its Select command with this row index.
                e.Row.Attributes["OnClick"] = Page.ClientScript.GetPostBackEventReference(e.Row.Parent.Parent, "Select$" + e.Row.RowIndex);
            }
        }

        /// <summary>
        /// Clears the shown report and sets the decision list back to "同意报损".
        /// </summary>
        private void ResetDevice()
        {
            lbId.Text = "";
            lbDevicenumber.Text = "";
            lbDevicename.Text = "";
            lbType.Text = "";
            lbCategories.Text = "";
            lbConfiguration.Text = "";
            lbLossnumber.Text = "";
            lbUnit.Text = "";
            lbLosscause.Text = "";
            lbLossnote.Text = "";
            lbApplicantkinds.Text = "";
            lbStaffnumber.Text = "";
            lbStaff.Text = "";
            lbApplicanttime.Text = "";
            ddlManagerdecided.Text = "同意报损";
        }
        private void GvShow()
        {
            dsinfo = lossBLL.SelectLossConditions();
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // The full result is kept in the session for BtSearchClick. The search box is hidden
            // when the list is empty.
            Session["dt1"] = dsinfo.Ds.Tables[0];
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
            if (GridView1.Rows.Count > 0)
            {
                lbMessage.Text = "";
                divSearch.Visible = true;
            }
            else
            {
                lbMessage.Text = "没有查到数据。";
                divSearch.Visible = false;
            }
        }

        /// <summary>
        /// Same layout as the lending page: hides the id column and splits the width evenly with
        /// integer division, counting the hidden cell.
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

        protected void BtSearchClick(object sender, EventArgs e)
        {
            // Filters the session table and stores the result back, so repeated searches narrow
            // the previous result until GvShow reloads the full list. An empty result also hides
            // the search box.
            DataTable dt = pubBLL.DtSearch((DataTable)Session["dt1"], tbSearch.Text.Trim());
            Session["dt1"] = dt;

            GridView1.DataSource = dt;
            GridView1.DataBind();
            if (GridView1.Rows.Count > 0)
            {
                lbMessage.Text = "";
                divSearch.Visible = true;
            }
            else
            {
                lbMessage.Text = "没有查到数据。";
                divSearch.Visible = false;
            }
        }

        /// <summary>
        /// Leaves for LossSearch.aspx.
        /// </summary>
        protected void LinkButton3Click(object sender, EventArgs e)
        {
            Response.Redirect("LossSearch.aspx");
        }
    }
}
