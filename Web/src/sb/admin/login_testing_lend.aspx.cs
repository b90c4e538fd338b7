/*
 * Runs the page where an administrator queues devices to be lent out for testing ("预借" rows) for
 * one staff member, edits or deletes queued rows, and then commits them as lends. The first
 * btSelect click finds the staff member and stores the number and name in lbStaffnumber and
 * lbStaffname. Later clicks treat the typed text as a device number. Those labels persist across
 * postbacks and pick which branch btSelect_Click takes; gvbind reloads the grid from the staff
 * number they hold. A devicenumber query string lets choosing the staff member also queue that
 * device, and btLend_Click commits the queue and moves to a print page.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.SessionState;

namespace Web.sb.admin
{
    public partial class login_testing_lend : System.Web.UI.Page
    {
        /// <summary>
        /// GetDeviceNumber is applied to the typed text before it is used as a device number or
        /// staff number.
        /// </summary>
        Web.sbClass sbClass = new Web.sbClass();
        GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        SB.BLL.SB_Storage storageBLL = new SB.BLL.SB_Storage();
        SB.BLL.SB_Lendandreturn sb_LendandreturnBLL = new SB.BLL.SB_Lendandreturn();
        /// <summary>
        /// dsinfo and trinfo are overwritten by each business-layer call, so a check always reads
        /// the result of the most recent call.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        /// <summary>
        /// Each request gets a new page instance, so handlers reload mg from Session before reading
        /// its rank, name or culture.
        /// </summary>
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect ends the response by default, so the code below does not run when
            // there is no logged-in administrator.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // On postbacks, a rank that contains neither role string gets an alert and a redirect
            // script, and Response.End stops the event handler from running.
            if (this.Page.IsPostBack && !mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("设备管理员"))
            {
                //不是超级管理员
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                Response.End();
            }
            if (!this.Page.IsPostBack)
            {
                mg = (GARTATRO.Model.mg)Session["mg"];
                // On first load the same rank check registers the script and returns, so nothing
                // else is prepared.
                if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("设备管理员"))
                {
                    //不是超级管理员
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                    return;
                }

                // On first load lbStaffnumber is still empty, so a device passed in the query
                // string first prompts for the staff number; the device is queued in
                // btSelect_Click once the staff member is found.
                if (Request.QueryString["devicenumber"] != null && string.IsNullOrWhiteSpace(lbStaffnumber.Text))
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请输入人员编号。')</script>");
                    this.Page.SetFocus(tbNumber);
                }
            }
        }

        /// <summary>
        /// Takes one of two branches. While no staff member is shown, the input is a staff number;
        /// after that, it is a device number to queue for testing.
        /// </summary>
        protected void btSelect_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            this.lbMessage.Text = "";
            // The normalised value is written back into the textbox so the user sees the number
            // that was actually used.
            tbNumber.Text = this.sbClass.GetDeviceNumber(tbNumber.Text);
            string strDevicenumber = tbNumber.Text;

            if (string.IsNullOrWhiteSpace(lbStaffnumber.Text))
            {
                dsinfo = staffBLL.selectstaff_zhengjian(strDevicenumber);
                // Every business-layer call reports failure through strException; it is shown as
                // an alert and the handler stops.
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }

                // If strstaffnum differs from this constant, the whole session is cleared and the
                // parent frame is sent to the quit page; this request still runs the code below.
                if (dsinfo.strstaffnum != "STAFF_CHECK_TOKEN_PLACEHOLDER")
                {
                    Session.RemoveAll();
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.parent.location.href='/share/quit.htm'</script>");
                }

                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    //有此员工
                    this.lbStaffnumber0.Text = "人员编号：";
                    // Setting this label switches later clicks to device mode, because the label
                    // keeps its value across postbacks.
                    this.lbStaffnumber.Text = strDevicenumber;
                    this.lbStaffname0.Text = "员工姓名：";
                    this.lbStaffname.Text = dsinfo.ds.Tables[0].Rows[0]["姓名"].ToString();

                    //查询是否是预借冲借出的url跳转
                    if (Request.QueryString["devicenumber"] != null)
                    {
                        // Device arriving from the pre-lend link; it is checked and queued here,
                        // in the same click that chose the staff member.
                        string devicenumber = Request.QueryString["devicenumber"];

                        //检验是否有借出未还记录，有的话不能送检
                        dsinfo = sb_LendandreturnBLL.select_Lend_Devicenumber(devicenumber);
                        if (dsinfo.strException != null)
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                            return;
                        }
                        // Any outstanding lend record for the device blocks sending it for
                        // testing.
                        if (dsinfo.ds.Tables[0].Rows.Count > 0)
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('此设备有部分借出未还，请在全部归还后送检。')</script>");
                            return;
                        }

                        //根据设备编号查询仓库中该设备是否需要送检
                        dsinfo = storageBLL.select_storage_Devicenumber(devicenumber);
                        if (dsinfo.strException != null)
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                            return;
                        }

                        // If storage has no row for the device, nothing is queued and no alert is
                        // shown; control falls through to clearing the input and rebinding.
                        if (dsinfo.ds.Tables[0].Rows.Count > 0)
                        {
                            //需要送检，有此设备
                            if (dsinfo.ds.Tables[0].Rows[0]["testingdays"].ToString().Trim() != "0")
                            {
                                // A testingdays value of "0" after trimming means the device needs
                                // no testing. Inventory is parsed with the culture from mg.cu().
                                int intActualinventory = Convert.ToInt32(dsinfo.ds.Tables[0].Rows[0]["actualinventory"].ToString(), mg.cu());
                                //确保有库存再预借
                                //预借从送检列表
                                if (intActualinventory > 0)
                                {
                                    // The whole available inventory is queued as one pre-lend with
                                    // use "送检借出" and status "预借", recorded under the
                                    // administrator's name. For example, actualinventory 3 queues
                                    // a quantity of 3.
                                    trinfo = sb_LendandreturnBLL.preLend_Admin(devicenumber, intActualinventory, this.lbStaffnumber.Text, this.lbStaffname.Text, "送检借出", "预借", mg.mgname);
                                    if (trinfo.strException != null)
                                    {
                                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                                        return;
                                    }
                                }
                                else
                                {
                                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('此设备没有库存可供检测。')</script>");
                                    return;
                                }
                            }
                            else
                            {
                                // This case does not return, so the input is cleared again below
                                // and the grid is rebound.
                                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('此设备不需要送检。')</script>");
                                tbNumber.Text = "";
                                this.Page.SetFocus(tbNumber);
                            }
                        }
                    }

                    // Reached after a successful queue, after the no-testing alert, or when there
                    // is no query string; it clears the input and shows this staff member's queued
                    // rows.
                    strDevicenumber = "";
                    tbNumber.Text = "";
                    this.Page.SetFocus(tbNumber);
                    this.gvbind();
                }
                else
                {
                    //无此员工
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有此员工，请先在员工管理中添加员工，再执行借出操作。')</script>");
                    tbNumber.Text = "";
                    this.Page.SetFocus(tbNumber);
                    return;
                }
            }
            else
            {
                //根据设备编号查询仓库中该设备是否需要送检
                dsinfo = storageBLL.select_storage_Devicenumber(strDevicenumber);
                // Device mode: the storage row for the typed device is read first, and the checks
                // run in this order: inventory, then testingdays, then outstanding lends.
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    //确保有库存再预借
                    int intActualinventory = 0;
                    try
                    {
                        // An inventory value that does not parse shows a generic error and stops
                        // before anything is queued.
                        intActualinventory = System.Convert.ToInt32(dsinfo.ds.Tables[0].Rows[0]["actualinventory"].ToString(), mg.cu());
                    }
                    catch
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('系统出现异常4，请联系管理员处理。')</script>");
                        return;
                    }
                    if (intActualinventory > 0)
                    {
                        if (dsinfo.ds.Tables[0].Rows[0]["testingdays"].ToString().Trim() != "0")
                        {
                            //检验是否有借出未还记录，有的话不能送检
                            dsinfo = sb_LendandreturnBLL.select_Lend_Devicenumber(tbNumber.Text.Trim());
                            // This lend check runs only once the device has stock and needs
                            // testing.
                            if (dsinfo.strException != null)
                            {
                                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                                return;
                            }
                            if (dsinfo.ds.Tables[0].Rows.Count > 0)
                            {
                                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('此设备有部分借出未还，请在全部归还后送检。')</script>");
                                return;
                            }

                            //预借从送检列表
                            trinfo = sb_LendandreturnBLL.preLend_Admin(strDevicenumber, intActualinventory, this.lbStaffnumber.Text, this.lbStaffname.Text, "送检借出", "预借", mg.mgname);
                            // Same queueing call as the query-string path: all available
                            // inventory, with status "预借".
                            if (trinfo.strException != null)
                            {
                                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                                return;
                            }

                            // The input is cleared and the grid refreshed only after a successful
                            // queue.
                            tbNumber.Text = "";
                            this.Page.SetFocus(tbNumber);
                            this.gvbind();
                        }//testingdays
                        else
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('此设备不需要送检。')</script>");
                            tbNumber.Text = "";
                            this.Page.SetFocus(tbNumber);
                        }
                    }
                    else
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('此设备没有库存，无法送检。')</script>");
                        tbNumber.Text = "";
                        this.Page.SetFocus(tbNumber);
                    }
                }
                else
                {
                    // No storage row means the device number is unknown.
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有此设备，请核查设备编号再进行操作。')</script>");
                    tbNumber.Text = "";
                    this.Page.SetFocus(tbNumber);
                    return;
                }
            }
        }
        protected void GridView1_RowEditing(object sender, GridViewEditEventArgs e)
        {
            // Rebinding is required for the row at the new index to render in edit mode.
            GridView1.EditIndex = e.NewEditIndex;
            gvbind();
        }

        protected void GridView1_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            // Cells are read by position: cell 1 identifies the row, cell 6 holds the quantity and
            // cell 8 the return time. The grid's column order must match.
            int intNum = Convert.ToInt32(GridView1.Rows[e.RowIndex].Cells[6].Text.Trim(),mg.cu());
            string strSub = GridView1.Rows[e.RowIndex].Cells[1].Text;
            string strUse = "送检借出";
            DateTime dttime = DateTime.Now;
            try
            {
                // The return time must parse with the culture from mg.cu(); otherwise the update
                // is refused.
                dttime = Convert.ToDateTime(GridView1.Rows[e.RowIndex].Cells[8].Text,mg.cu());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('归还时间不是时间格式，请检查。')</script>");
                return;
            }

            // Updates the queued row for this staff member with the fixed use "送检借出"; success is
            // announced only when rowsnum is above zero.
            trinfo = sb_LendandreturnBLL.preLend_Admin_Update(strSub, intNum, strUse, this.lbStaffnumber.Text, dttime, mg.mgname);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            if (trinfo.rowsnum > 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('更新成功。')</script>");
            }
            // Edit mode is left even when no row was changed.
            GridView1.EditIndex = -1;
            gvbind();
        }

        protected void GridView1_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            GridView1.EditIndex = -1;
            gvbind();
        }

        void gvbind()
        {
            // Loads this staff member's "预借" rows. The panel holding the grid is hidden, and a
            // message shown, when there are none.
            dsinfo = sb_LendandreturnBLL.select_Lend_testing(this.lbStaffnumber.Text.Trim(), "预借");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }

            GridView1.DataSource = dsinfo.ds.Tables[0];
            GridView1.DataBind();
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                this.Panel1.Visible = true;
            }
            else
            {
                this.lbMessage.Text = "该员工目前没有预借送检设备。";
                this.Panel1.Visible = false;
            }
        }

        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Uses the same cell positions as RowUpdating: cell 1 identifies the row and cell 6
            // holds its quantity.
            int intNum = Convert.ToInt32(GridView1.Rows[e.RowIndex].Cells[6].Text.Trim(),mg.cu());
            string strSub = GridView1.Rows[e.RowIndex].Cells[1].Text;

            // The staff number is passed along with the row key and quantity to delLend_testing.
            trinfo = sb_LendandreturnBLL.delLend_testing(strSub, intNum, this.lbStaffnumber.Text);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            if (trinfo.rowsnum > 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('删除成功。')</script>");
            }

            this.gvbind();
        }

        protected void btLend_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            //根据人员号查询预借表
            dsinfo = sb_LendandreturnBLL.select_Lend_testing(this.lbStaffnumber.Text, "预借");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }

            DataSet ds = dsinfo.ds;
            if (ds.Tables[0].Rows.Count > 0)
            {
                // The whole dataset of queued rows goes to upLend_testing in a single call.
                trinfo = sb_LendandreturnBLL.upLend_testing(ds, mg.mgname);
                if (trinfo.strException != null)
                {
                    // A failure may leave only part of the queue lent, so the alert asks for both
                    // tables to be checked.
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有全部借出成功，请查询核对预借表及借出表。')</script>");
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('借出成功。')</script>");
                }

                // strTable holds the IOU id. It is checked even after a failure; a redirect ends
                // the response, so an alert registered above does not render.
                string strIouid = trinfo.strTable;
                if (!string.IsNullOrWhiteSpace(strIouid))
                {
                    Response.Redirect("login_lendprint.aspx?strIouid=" + strIouid);
                }
            }//ds.rows.count
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没查到预借记录，请先添加设备到预借。')</script>");
                return;
            }
        }
    }
}
