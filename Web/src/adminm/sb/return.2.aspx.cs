/*
 * Handles returning borrowed devices for super or device administrators in three stages. First, a
 * search by staff or device code finds the borrower and lists their borrowed (已借) items in
 * DataList1, and each item's command marks it as pending return. Second, the pre-return panel
 * lists the borrower's pending (待还) items, and single entries can be removed there. Third,
 * btRetrun completes all pending items and shows the resulting receipt in plReturned. The
 * borrower's staff number kept in lbStaffnumber carries the borrower across postbacks, and
 * Session["mg"] supplies the role and manager name.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SB.BLL;
using SB.Model;
using GARTATRO.Model;
using GARTATRO.BLL;


namespace Web.adminm.sb
{
    public class _return : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm fom;
        protected Label lbbiaoti;
        protected TextBox tbStaff;
        protected Button tijiao;
        protected RequiredFieldValidator RequiredFieldValidator9;
        protected Label lbMessage;
        protected Label lbStaffnumber0;
        protected Label lbStaffnumber;
        protected Label lbStaffname;
        protected Label lbDeviceNumber;
        protected LinkButton lbnPreReturn;
        protected DataList DataList1;
        protected Panel plPreReturn;
        protected DataList dlPreReturn;
        protected Button btRetrun;
        protected Button Button1;
        protected Panel plReturned;
        protected Label lbIouid;
        protected Label lbLenderid;
        protected Label lbLender;
        protected Label lbManaer;
        protected DataList DataList2;
        protected Button btnBack;
        protected ImageButton imgBHome;
        protected ImageButton imgBExit;

        GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        SB.BLL.SB_Lendandreturn sb_LendandreturnBLL = new SB.BLL.SB_Lendandreturn();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();

        /// <summary>
        /// The session and role checks run on every request, postbacks included. Only the title and
        /// the focus are set on first load alone.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/adminm/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            if ((mg.mgrank).Contains("超级管理员") == false && mg.mgrank.Contains("设备管理员") == false)
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/adminm/main.aspx'</script>");
                Response.End();
            }
            if (!this.Page.IsPostBack)
            {
                lbbiaoti.Text = Session["company"].ToString() + "设备管理";
                this.Page.SetFocus(tbStaff);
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
        /// Treats the input first as a staff search through selectstaff_notname. One match shows
        /// that person and their borrowed items, and several matches ask for a staff number
        /// instead. No match falls through to gvlend_device, which treats the same text as a device
        /// code. For example, a name shared by two staff gives the multiple-records alert.
        /// </summary>
        private void getLender()
        {
            if (string.IsNullOrWhiteSpace(tbStaff.Text))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请输入人员信息')</script>");
                return;
            }
            dsinfo = staffBLL.selectstaff_notname(tbStaff.Text.Trim());
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count == 1)
            {
                lbStaffnumber0.Text = "借用人：";
                lbStaffnumber.Text = dsinfo.ds.Tables[0].Rows[0]["人员编号"].ToString();
                lbStaffname.Text = dsinfo.ds.Tables[0].Rows[0]["姓名"].ToString();
                gvlend(lbStaffnumber.Text);
                lbnPreReturn.Visible = true;
                tbStaff.Text = "";
                return;
            }
            else if (dsinfo.ds.Tables[0].Rows.Count > 1)
            {
                lbStaffnumber0.Text = "";
                lbStaffnumber.Text = "";
                lbStaffname.Text = "";
                lbnPreReturn.Visible = false;
                tbStaff.Text = "";
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查到多条记录，请输入人员编号查询。')</script>");
                return;
            }
            // tbStaff still holds the typed text here, because only the match branches above clear
            // it. gvlend_device reads that text as the device code.
            gvlend_device();
            // An empty DataList1 after the device search means no borrowing record was found, and
            // the input is cleared.
            if (DataList1.Items.Count == 0)
            {
                tbStaff.Text = "";
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没查到借用记录。')</script>");
                return;
            }

        }
        /// <summary>
        /// Looks up borrowed records for the device text and accepts them only when every row
        /// shares the first row's lenderid. Then it shows the borrower, the device code and the
        /// rows, and enables the pre-return link. Rows from different borrowers, or no rows at all,
        /// clear the borrower labels and the list.
        /// </summary>
        private void gvlend_device()
        {
            plPreReturn.Visible = false;
            plReturned.Visible = false;
            DataList1.Visible = true;

            dsinfo = sb_LendandreturnBLL.select_Lend_Device(tbStaff.Text.Trim(), "已借");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // A single row needs no comparison and is shown directly.
                if (dsinfo.ds.Tables[0].Rows.Count == 1)
                {
                    lbStaffnumber0.Text = "借用人：";
                    lbStaffnumber.Text = dsinfo.ds.Tables[0].Rows[0]["lenderid"].ToString();
                    lbStaffname.Text = dsinfo.ds.Tables[0].Rows[0]["lender"].ToString();
                    lbDeviceNumber.Text = tbStaff.Text.Trim();
                    lbMessage.Text = "";
                    DataList1.DataSource = dsinfo.ds;
                    DataList1.DataBind();
                    tbStaff.Text = "";
                    lbnPreReturn.Visible = true;
                    return;
                }
                // Each row from index 1 is compared with row 0, and the method returns at the
                // first different lenderid. For example, lenderids A, A, A pass and show borrower
                // A, while A, B, A stop at i=1 with the multiple-records alert.
                for (int i = 1; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                {
                    if(dsinfo.ds.Tables[0].Rows[0]["lenderid"].ToString()!= dsinfo.ds.Tables[0].Rows[i]["lenderid"].ToString())
                    {
                        lbStaffnumber0.Text = "";
                        lbStaffnumber.Text = "";
                        lbStaffname.Text = "";
                        lbnPreReturn.Visible = false;
                        tbStaff.Text = "";
                        DataList1.DataSource = null;
                        DataList1.DataBind();
                        lbnPreReturn.Visible = false;
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查到多条记录，请输入人员编号查询。')</script>");
                        return;
                    }
                }
                lbStaffnumber0.Text = "借用人：";
                lbStaffnumber.Text = dsinfo.ds.Tables[0].Rows[0]["lenderid"].ToString();
                lbStaffname.Text = dsinfo.ds.Tables[0].Rows[0]["lender"].ToString();
                lbDeviceNumber.Text = tbStaff.Text.Trim();
                lbMessage.Text = "";
                DataList1.DataSource = dsinfo.ds;
                DataList1.DataBind();
                tbStaff.Text = "";
                lbnPreReturn.Visible = true;
                return;
            }
            lbStaffnumber0.Text = "";
            lbStaffnumber.Text = "";
            lbStaffname.Text = "";
            tbStaff.Text = "";
            DataList1.DataSource = null;
            DataList1.DataBind();
            lbnPreReturn.Visible = false;
        }
        /// <summary>
        /// Lists a staff member's borrowed items and hides both panels, so DataList1 is the only
        /// view. Unlike gvlend_device it leaves the borrower labels as they are and only alerts
        /// when nothing is borrowed.
        /// </summary>
        private void gvlend(string strStaffid)
        {
            plPreReturn.Visible = false;
            plReturned.Visible = false;
            DataList1.Visible = true;
           
            dsinfo = sb_LendandreturnBLL.select_Lend(strStaffid, "已借");           
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // The list is bound before the count check, so an empty result also clears rows shown
            // earlier.
            DataList1.DataSource = dsinfo.ds.Tables[0];
            DataList1.DataBind();
            if (dsinfo.ds.Tables[0].Rows.Count>0)
            {
                lbMessage.Text = "";
                return;
            }
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + strStaffid+ "没有借用记录。')</script>");
        }

        /// <summary>
        /// Marks one listed device as pending return for the borrower in lbStaffnumber, reading the
        /// device code from the item's lbDevicenumber label. A user without the role is turned away
        /// with no message. DataList1 is not rebound, so the item stays in view until the
        /// pre-return panel is opened.
        /// </summary>
        protected void DataList1_ItemCommand(object source, DataListCommandEventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/adminm/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            if ((mg.mgrank).Contains("超级管理员") == false && mg.mgrank.Contains("设备管理员") == false)
            {
                return;
            }
            trinfo = sb_LendandreturnBLL.preReturn(lbStaffnumber.Text, (e.Item.FindControl("lbDevicenumber") as Label).Text, 1, "", mg.mgname);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
        }

        protected void tijiao_Click(object sender, EventArgs e)
        {
            getLender();
        }

        protected void btnBack_Click(object sender, EventArgs e)
        {
            gvlend(lbStaffnumber.Text);
        }

        /// <summary>
        /// Switches from the borrowed list to the pending-return panel for the current borrower.
        /// </summary>
        protected void lbnPreReturn_Click(object sender, EventArgs e)
        {
            plPreReturn.Visible = true;
            gvbind(lbStaffnumber.Text);
            DataList1.Visible = false;
            plReturned.Visible = false;
        }

        /// <summary>
        /// Binds the borrower's pending items, and a blank staff number binds nothing. btRetrun is
        /// shown only when at least one item is listed, so a return cannot be submitted against an
        /// empty list.
        /// </summary>
        private void gvbind(string strStaffid)
        {
            if (string.IsNullOrWhiteSpace(strStaffid))
            {
                dlPreReturn.DataSource = null;
                dlPreReturn.DataBind();
            }
            else
            {
                dsinfo = sb_LendandreturnBLL.select_Return_staff(strStaffid, "待还");
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }

                dlPreReturn.DataSource = dsinfo.ds.Tables[0];
                dlPreReturn.DataBind();
            }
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
        /// Completes the return of every pending item for lbStaffnumber in one update_Return call.
        /// A non-null strException means the return may be only partly done, and the alert asks for
        /// the return and lending tables to be checked.
        /// </summary>
        protected void btRetrun_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/adminm/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            if ((mg.mgrank).Contains("超级管理员") == false && mg.mgrank.Contains("设备管理员") == false)
            {
                return;
            }
            trinfo = sb_LendandreturnBLL.update_Return(lbStaffnumber.Text, mg.mgname);

            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有全部归还成功，请查询核对归还表及借出表。')</script>");
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('归还成功。')</script>");
            }
            // strTable carries the receipt id to display. It is checked apart from strException,
            // so a receipt can still be shown after a partial failure.
            if (!string.IsNullOrWhiteSpace(trinfo.strTable))
            {
                viewIouid(trinfo.strTable);
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('未查到归还信息')</script>");
            }
        }

        /// <summary>
        /// Loads the return rows for one receipt id into DataList2 and fills the receipt header
        /// from the first row. It then swaps to the returned panel and clears the borrower labels,
        /// so gvbind would bind nothing until a new search sets a borrower.
        /// </summary>
        private void viewIouid(string strIouid)
        {
            dsinfo = sb_LendandreturnBLL.select_Return_Receiptid(strIouid);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            DataList2.DataSource = dsinfo.ds;
            DataList2.DataBind();

            lbLenderid.Text = dsinfo.ds.Tables[0].Rows[0]["lenderid"].ToString();
            lbLender.Text = dsinfo.ds.Tables[0].Rows[0]["lender"].ToString();
            lbIouid.Text = dsinfo.ds.Tables[0].Rows[0]["receiptid"].ToString();
            lbManaer.Text = dsinfo.ds.Tables[0].Rows[0]["manager"].ToString();
            plPreReturn.Visible = false;
            plReturned.Visible = true;
            lbStaffnumber0.Text = "";
            lbStaffnumber.Text = "";
            lbStaffname.Text = "";
            
            
        }

/// <summary>
/// Removes one pending-return entry by the id in the item's Label1 control. It then rebinds the
/// same borrower's pending list, which hides btRetrun once the last entry is gone.
/// </summary>
protected void dlPreReturn_ItemCommand(object source, DataListCommandEventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/adminm/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            if ((mg.mgrank).Contains("超级管理员") == false && mg.mgrank.Contains("设备管理员") == false)
            {
                return;
            }
            trinfo = sb_LendandreturnBLL.dell_Return((e.Item.FindControl("Label1") as System.Web.UI.WebControls.Label).Text);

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
