/*
 * Runs the page where an administrator takes back devices that were lent out for testing. A staff
 * member is chosen by typing a number, or on first load from the lendid and lender query values.
 * Each device number then goes through prereturn, which refuses a device already pending return or
 * with no "已借" lend record, and otherwise adds its lend rows to the pending ("待还") list. gvbind
 * shows that list, rows can be deleted from it, and btReturn_Click commits all pending returns
 * with the date from tbTestDate before going to the receipt print page. lbStaffnumber keeps the
 * chosen staff member across postbacks.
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
    public partial class login_testing_return : System.Web.UI.Page
    {
        GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        SB.BLL.SB_Lendandreturn sb_LendandreturnBLL = new SB.BLL.SB_Lendandreturn();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        /// <summary>
        /// These fields last for one request only. prereturn reads strLendid and strDevicenumber
        /// for its first query, so callers set them to the same values they pass as arguments.
        /// </summary>
        string strDevicenumber = "";
        string strLendid = "";
        string strLender = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            // The rank check here runs only on first load; each postback handler repeats its own
            // check and returns silently on failure.
            if (!this.Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/admin/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];
                if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("设备管理员"))
                {
                    //不是超级管理员
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                    return;
                }

                strDevicenumber = Request.QueryString["devicenumber"];
                strLendid = Request.QueryString["lendid"];
                strLender = Request.QueryString["lender"];
                // Requires a non-blank lender and a lendid that is present; devicenumber may be
                // null. The values are HTML-encoded only for display in the labels.
                if (!string.IsNullOrWhiteSpace(strLender) && strLendid != null)
                {
                    lbStaffnumber0.Text = "人员编号：";
                    lbStaffnumber.Text = HttpUtility.HtmlEncode(strLendid);
                    lbStaffname0.Text = "员工姓名：";
                    lbStaffname.Text = HttpUtility.HtmlEncode(strLender);
                    prereturn(strLendid, strDevicenumber, mg.mgname);
                }

                // The test date defaults to today in yyyy-MM-dd form, using the culture from
                // mg.cu().
                tbTestDate.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.cu());
            }
        }

        protected void btSelect_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("设备管理员"))
            {
                return;
            }

            this.lbMessage.Text = "";

            // Staff mode runs while no staff member is shown; afterwards the input is treated as a
            // device number.
            if (string.IsNullOrWhiteSpace(lbStaffnumber.Text))
            {
                dsinfo = staffBLL.selectstaff_zhengjian(tbNumber.Text.Trim());
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    //有此员工
                    this.lbStaffnumber0.Text = "人员编号：";
                    // Storing the number in this label switches later clicks to device mode.
                    this.lbStaffnumber.Text = tbNumber.Text.Trim();
                    this.lbStaffname0.Text = "员工姓名：";
                    this.lbStaffname.Text = dsinfo.ds.Tables[0].Rows[0]["姓名"].ToString();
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
                // The fields are set before prereturn is called, because its first query reads
                // them.
                strLendid = lbStaffnumber.Text.Trim();
                Web.sbClass sbc = new Web.sbClass();
                tbNumber.Text = sbc.GetDeviceNumber(tbNumber.Text);
                strDevicenumber = tbNumber.Text;
                prereturn(strLendid, strDevicenumber, mg.mgname);
            }
        }

        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("设备管理员"))
            {
                return;
            }
            // Cell 0 must hold the integer id of the pending return; it is parsed with the culture
            // from mg.cu().
            trinfo = sb_LendandreturnBLL.dell_Return(Convert.ToInt32(GridView1.Rows[e.RowIndex].Cells[0].Text, mg.cu()));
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

        protected void btReturn_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("设备管理员"))
            {
                return;
            }
            DateTime dtTest;
            try
            {
                // A test date that does not parse is replaced by the current time, with no alert.
                dtTest = Convert.ToDateTime(this.tbTestDate.Text.Trim(),mg.cu());
            }
            catch
            {
                dtTest = DateTime.Now;
            }
            string strLendid = lbStaffnumber.Text.Trim();

            // Commits every pending return for this staff member with the test date. The result,
            // after passing through OlderInfo.Old, supplies strException and strTable.
            trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBLendandreturn().UpdateReturnTesting(strLendid, mg.mgname, dtTest));
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            //归还成功提示
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('归还成功。')</script>");
            // strTable holds the receipt id; a non-empty id leads to the print page.
            string strReceiptid = trinfo.strTable;
            //如果有归还单号
            if (!string.IsNullOrWhiteSpace(strReceiptid))
            {
                //跳转到打印界面
                Response.Redirect("login_returnprint.aspx?strReceiptid=" + strReceiptid);
            }
        }

        //绑定指定员工的待还设备
        void gvbind()
        {
            // Loads this staff member's "待还" rows; the panel is hidden and a message shown when
            // there are none.
            dsinfo = new GARTATRO.Model.datasetinfo();
            dsinfo = sb_LendandreturnBLL.select_Return_testing(this.lbStaffnumber.Text.Trim(), "待还");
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
                this.lbMessage.Text = "该员工目前没有待还设备。";
                this.Panel1.Visible = false;
            }
        }

        /// <summary>
        /// 预归还
        /// </summary>
        /// <param name="_strLendid">员工编号</param>
        /// <param name="_strDevicenumber">设备编号</param>
        /// <param name="_strManager">管理员</param>
        void prereturn(string _strLendid, string _strDevicenumber, string _strManager)
        {
            //查询归还list
            dsinfo = sb_LendandreturnBLL.select_Return_testing(strLendid, strDevicenumber, "待还");
            // The duplicate check reads the fields, while the lend lookup below reads the
            // parameters.
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            //如果此设备已在归还list
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // A duplicate only triggers an alert; control still falls through to rebind the
                // grid and clear the input.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('该设备已经添加到待还，请不要重复添加。')</script>");
            }
            else
            {
                //查询借出情况，确保已借出
                dsinfo = sb_LendandreturnBLL.select_Lend_testing(_strLendid, _strDevicenumber, "已借");
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                //如果有借出记录
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    //处理归还list
                    trinfo = sb_LendandreturnBLL.preReturn_Admin_testing(dsinfo.ds, "检测合格归还", _strManager);
                    // Every matching lent row in the result is added to the pending list, with the
                    // reason "检测合格归还".
                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有此设备，请核查设备编号再进行操作。')</script>");
                }
            }

            // Runs after each outcome that did not return early; error paths return before the
            // input is cleared.
            this.gvbind();
            tbNumber.Text = "";
            this.Page.SetFocus(tbNumber);
        }

        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The row's previous colour is kept in the page-level script variable c and
                // restored on mouse-out.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

                //将有可能出现的过长的编号配置和借出备注隐藏，中间列显示前10个字符
                Label lb1 = (Label)e.Row.FindControl("configuration_notv");
                // Texts longer than 10 characters are cut for display, with the full text in the
                // tooltip. For example, a 12-character value shows its first 10 characters
                // followed by "...".
                Label lb10 = (Label)e.Row.FindControl("configuration_v");
                if (lb1 != null)
                {
                    if (lb1.Text.Length > 10)
                    {
                        lb10.ToolTip = lb1.Text;
                        lb10.Text = lb1.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        lb10.Text = lb1.Text;
                    }

                    // The lend-note labels are handled only when the configuration label exists;
                    // they are then used without a null check.
                    Label lb2 = (Label)e.Row.FindControl("lendnote_notv");
                    Label lb20 = (Label)e.Row.FindControl("lendnote_v");
                    if (lb2.Text.Length > 10)
                    {
                        lb20.ToolTip = lb2.Text;
                        lb20.Text = lb2.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        lb20.Text = lb2.Text;
                    }
                }

            }
        }
    }
}
