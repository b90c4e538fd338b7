/*
 * Code-behind for returning lent devices. An operator looks up a loan by device number and marks
 * devices from the loan list as pending return. The operator then reviews or removes those pending
 * entries, commits the return and sees the resulting receipt. Three views share the page: the loan
 * list (DataList1), the pending list (plPreReturn) and the receipt (plReturned), and each handler
 * switches their visibility. The borrower's staff number held in lbStaffnumber carries the current
 * loan across postbacks, so getLender must fill it before the pending or return actions use it,
 * and viewIouid clears it after a return.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.adminm.sb
{
    public partial class return_device : System.Web.UI.Page
    {
        /// <summary>
        /// A page object is created for each request, so these fields hold nothing between
        /// postbacks; state that must survive lives in Session or in control view state.
        /// </summary>
        SB.BLL.SB_Lendandreturn sb_LendandreturnBLL = new SB.BLL.SB_Lendandreturn();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // Response.Redirect with only a URL ends the response, so nothing below runs for a
                // visitor without a session.
                if (Session["mg"] == null)
                {
                    Response.Redirect("/adminm/default.aspx");
                }

                // Session["company"] must hold a value, since ToString is called on it directly.
                lbbiaoti.Text = Session["company"].ToString() + "设备管理";
                mg = (GARTATRO.Model.mg)Session["mg"];
                // Access needs mgrank to contain either the 超级管理员 (super administrator) or 设备管理员
                // (device administrator) text; otherwise an alert sends the parent window to
                // main.aspx, and the return skips setting focus.
                if ((!mg.mgrank.Contains("超级管理员")) && (!mg.mgrank.Contains("设备管理员")))
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/adminm/main.aspx'</script>");
                    return;
                }

                Page.SetFocus(tbStaff);
            }
            else
            {
                // Every postback repeats the login and role checks, because event handlers run
                // after Page_Load and would otherwise act for an expired or unprivileged session.
                if (Session["mg"] == null)
                {
                    Response.Redirect("/adminm/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];
                if ((!mg.mgrank.Contains("超级管理员")) && (!mg.mgrank.Contains("设备管理员")))
                {
                    Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/adminm/main.aspx'</script>");
                    // Response.End stops the request here, so no button or item handler runs after
                    // a failed role check.
                    Response.End();
                }
            }

        }

        protected void imgBHome_Click(object sender, ImageClickEventArgs e)
        {
            Response.Redirect("/adminm/main.aspx");
        }

        protected void imgBExit_Click(object sender, ImageClickEventArgs e)
        {
            Session.RemoveAll();
            Response.Redirect("/adminm/default.aspx");
        }

        /// <summary>
        /// 根据设备获取借用信息
        /// </summary>
        private void getLender()
        {
            // The text box holds a device number here, and only loans with status 已借 (lent) are
            // fetched.
            dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBLendandreturn().SelectLendDevice(tbStaff.Text.Trim(), "已借"));
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // Exactly one open loan fills the borrower labels that later handlers read and
                // shows the link to the pending list. More than one row stops early with an alert
                // and leaves the views as they were.
                if (dsinfo.ds.Tables[0].Rows.Count == 1)
                {
                    lbStaffnumber0.Text = "借用人：";
                    lbStaffnumber.Text = dsinfo.ds.Tables[0].Rows[0]["lenderid"].ToString();
                    lbStaffname.Text = dsinfo.ds.Tables[0].Rows[0]["lender"].ToString();
                    lbDeviceNumber.Text = tbStaff.Text.Trim();
                    DataList1.DataSource = dsinfo.ds.Tables[0];
                    DataList1.DataBind();
                    lbnPreReturn.Visible = true;
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查到多条记录，请切换到“按人员编号归还。')</script>");
                    return;
                }
            }
            else
            {
                // With no row, the typed text is JavaScript-encoded before it goes into the alert,
                // and the borrower labels keep whatever they held before.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有" + HttpUtility.JavaScriptStringEncode(tbStaff.Text.Trim()) + "设备相关借用信息。')</script>");
            }

            // This is reached with one row or with none; the loan list becomes the visible view
            // and the other two panels hide.
            plPreReturn.Visible = false;
            plReturned.Visible = false;
            DataList1.Visible = true;
        }



        /// <summary>
        /// 用借用表显示用户信息
        /// </summary>
        private void gvlend(string strStaffid)
        {
            // Visibility is set before the query, so the loan list view shows even when the query
            // reports an error.
            plPreReturn.Visible = false;
            plReturned.Visible = false;
            DataList1.Visible = true;

            // Loans are fetched by staff number with status 已借. An empty result is still bound, so
            // the list renders empty, and an alert then names the staff number.
            dsinfo = sb_LendandreturnBLL.select_Lend(strStaffid, "已借");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            DataList1.DataSource = dsinfo.ds.Tables[0];
            DataList1.DataBind();
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                lbMessage.Text = "";
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(strStaffid) + "没有借用记录。')</script>");
                return;
            }

        }


        /// <summary>
        /// 将已经选择要还的备件，置入归还表
        /// </summary>
        protected void DataList1_ItemCommand(object source, DataListCommandEventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/adminm/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            // Adds the clicked row's device to the pending-return table for the borrower in
            // lbStaffnumber, passing 1, an empty string and the session's mgname as the other
            // arguments. The pending list is not rebound here, so the addition appears only when
            // lbnPreReturn_Click or another rebind runs.
            trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBLendandreturn().PreReturn(lbStaffnumber.Text, ((Label)e.Item.FindControl("lbDevicenumber")).Text, 1, "", mg.mgname));
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
        }



        protected void tijiao_Click(object sender, EventArgs e)
        {
            // Looks up the loan for the device number typed in tbStaff.
            getLender();
        }

        protected void btnBack_Click(object sender, EventArgs e)
        {
            // Goes back to the loan list for the borrower in lbStaffnumber. After a completed
            // return that label is empty, so gvlend queries with an empty id.
            gvlend(lbStaffnumber.Text);
        }

        protected void lbnPreReturn_Click(object sender, EventArgs e)
        {
            // Switches to the pending-return view by showing its panel, binding it for the current
            // borrower and hiding the loan list and the receipt.
            plPreReturn.Visible = true;
            gvbind(lbStaffnumber.Text);
            DataList1.Visible = false;
            plReturned.Visible = false;
        }


        /// <summary>
        /// 将归还表绑定进dlPreReturn，供前端调用呈现
        /// </summary>
        /// <param name="strStaffid"></param>
        private void gvbind(string strStaffid)
        {
            // A blank staff id binds null, so the list renders empty without a query.
            if (!string.IsNullOrWhiteSpace(strStaffid))
            {
                dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBLendandreturn().SelectReturnStaff(strStaffid, "待还"));
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                dlPreReturn.DataSource = dsinfo.ds.Tables[0];
                dlPreReturn.DataBind();
            }
            else
            {
                dlPreReturn.DataSource = null;
                dlPreReturn.DataBind();
            }

            // The commit button shows only while at least one entry is pending. When the query
            // reports an error the method returns before this point, and the button keeps its
            // previous visibility.
            if (dlPreReturn.Items.Count > 0)
            {
                btRetrun.Visible = true;
            }
            else
            {
                btRetrun.Visible = false;
            }
        }


        /// <summary>
        /// 归还
        /// </summary>
        protected void btRetrun_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/adminm/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            // Commits every pending return for the borrower in lbStaffnumber and records mgname.
            // Any exception text is replaced by a general message asking to check both the return
            // table and the lend table.
            trinfo = sb_LendandreturnBLL.update_Return(lbStaffnumber.Text, mg.mgname);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有全部归还成功，请查询核对归还表及借出表。')</script>");
            }
            else
            {
                // 归还成功，提示
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('归还成功。')</script>");
            }

            // strTable carries the receipt id of the return. When it is present the receipt view
            // is shown; otherwise an alert says no return information was found.
            if (!string.IsNullOrWhiteSpace(trinfo.strTable)) //归还回条，
            {
                viewIouid(trinfo.strTable);
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('未查到归还信息')</script>");
            }
        }

        /// <summary>
        /// Shows the receipt for the given id by binding its rows to DataList2 and copying the
        /// lender id, lender, receipt id and manager from the first row into the header labels.
        /// </summary>
        private void viewIouid(string strIouid)
        {
            //至归还成功页面
            dsinfo = sb_LendandreturnBLL.select_Return_Receiptid(strIouid);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // Binding the DataSet itself lets DataList2 use its first table, which is the same
            // table the labels read from.
            DataList2.DataSource = dsinfo.ds;
            DataList2.DataBind();

            // Row 0 is read without a count check, so this relies on the receipt query returning
            // at least one row.
            lbLenderid.Text = dsinfo.ds.Tables[0].Rows[0]["lenderid"].ToString();
            lbLender.Text = dsinfo.ds.Tables[0].Rows[0]["lender"].ToString();
            lbIouid.Text = dsinfo.ds.Tables[0].Rows[0]["receiptid"].ToString();
            lbManaer.Text = dsinfo.ds.Tables[0].Rows[0]["manager"].ToString();
            plPreReturn.Visible = false;
            plReturned.Visible = true;
            // Clearing the borrower labels ends work on this loan; a new device lookup is needed
            // before any further pending or return action.
            lbStaffnumber0.Text = "";
            lbStaffnumber.Text = "";
            lbStaffname.Text = "";
        }


        /// <summary>
        /// 从归还表除名
        /// </summary>
        protected void dlPreReturn_ItemCommand(object source, DataListCommandEventArgs e)
        {

            // The pending entry is identified by the text of Label1 in the clicked item. After
            // deletion the pending list is rebound, so the commit button's visibility follows the
            // new count.
            trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBLendandreturn().DelReturn(((Label)e.Item.FindControl("Label1")).Text));
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            plPreReturn.Visible = true;
            gvbind(lbStaffnumber.Text);
            DataList1.Visible = false;

        }






    }
}
