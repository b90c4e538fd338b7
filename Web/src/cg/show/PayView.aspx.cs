/*
 * Shows payment records to staff who hold "财务" (finance) permission for at least one department.
 * Page_Load runs on every request. It checks the session user, loads that user's departments and
 * sets hasPermission. The postback handlers then rely on that flag being set first. viewPayList
 * fills gvPayList from the filters and hides the detail panel. Selecting a row passes its id to
 * gvshow, which fills GridView1 and shows the panel. The shared dsinfo field is overwritten by
 * each query in turn.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CG.BLL;
using GARTATRO.Model;
using GARTATRO.BLL;

namespace Web.cg.show
{
    public partial class PayView : System.Web.UI.Page
    {
        CG.BLL.CG_Pay payBLL = new CG.BLL.CG_Pay();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        CG.BLL.CG_Permissioncategories permissioncategoriesBLL = new CG.BLL.CG_Permissioncategories();
        /// <summary>
        /// Start and end of the query range. viewPayList fills both before passing them to
        /// selectPay.
        /// </summary>
        DateTime planpaydate; DateTime planpaydate1;
        /// <summary>
        /// Set only in Page_Load. Because Page_Load runs before postback event handlers in the same
        /// request, btCha_Click and gvPayList_SelectedIndexChanging see its current value.
        /// </summary>
        bool hasPermission = false;
        protected void Page_Load(object sender, EventArgs e)
        {
            //判断登录
            if (Session["mg"] == null)
            {
                // Redirect with a single argument ends the response, so the cast below runs only
                // when a session user exists.
                Response.Redirect("/default.aspx");

            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Each returned row is one department the user manages in the "财务" category. The check
            // runs on postbacks too, so losing the permission takes effect on the next click.
            dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "财务");
            if (dsinfo.strException != null)
            {
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='desk.aspx'</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                hasPermission = true;
                if (!Page.IsPostBack)
                {
                    // The dropdown is bound only on the first load; on postbacks it keeps its
                    // items and selection through view state.
                    ddlDepartment.DataSource = dsinfo.ds;
                    ddlDepartment.DataTextField = "managedepartment";
                    ddlDepartment.DataBind();


                    // The "所有" entry is appended after the bound departments, and only when more
                    // than one department exists. A user with a single department has no combined
                    // choice.
                    if (ddlDepartment.Items.Count > 1)
                    {
                        ddlDepartment.Items.Add("所有");
                    }
                    viewPayList();
                }
            }
            else
            {
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='desk.aspx'</script>");
                return;
            }

        }
        //查询付款记录
        private void viewPayList()
        {
            //选择了时间
            if (!String.IsNullOrWhiteSpace(tbDate.Text) && !String.IsNullOrWhiteSpace(tbDate1.Text))
            {
                // Both date boxes must be filled for a custom range. If either text fails to
                // parse, both ends fall back to now, giving a zero-length range.
                try
                {
                    planpaydate = Convert.ToDateTime(tbDate.Text.Trim());
                    planpaydate1 = Convert.ToDateTime(tbDate1.Text.Trim());
                }
                catch
                {
                    planpaydate = DateTime.Now;
                    planpaydate1 = DateTime.Now;
                }
            }
            else
            {
                // With no custom range, the end is now and ddlDate picks how far back the start
                // goes. For example, "近三个月内" on 15 June gives a start of 15 March. An unmatched
                // option leaves start equal to end.
                planpaydate = DateTime.Now;
                planpaydate1 = DateTime.Now;
                switch (ddlDate.Text)
                {
                    case "近一个月内":
                        planpaydate = DateTime.Now.AddMonths(-1);
                        break;
                    case "近三个月内":
                        planpaydate = DateTime.Now.AddMonths(-3);
                        break;
                    case "近半年内":
                        planpaydate = DateTime.Now.AddMonths(-6);
                        break;
                    case "近一年内":
                        planpaydate = DateTime.Now.AddMonths(-12);
                        break;
                    default:
                        break;
                }
            }

            // Filters by state, date range, department (which may be "所有") and fund type, all
            // taken from the controls' current text.
            dsinfo = payBLL.selectPay(ddlState.Text, planpaydate, planpaydate1, ddlDepartment.Text,ddlFunds.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // An empty result clears the grid by binding zero rows and shows a notice. A non-empty
            // result clears any earlier notice.
            if (dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                lbMessage.Text = "没有查到数据。";
            }
            else
            {
                lbMessage.Text = "";
            }
            gvPayList.DataSource = dsinfo.ds;
            gvPayList.DataBind();

            // Any previously shown detail panel is hidden, because the list may no longer contain
            // the selected record.
            plPay.Visible = false;
        }
        //查询付款详情记录
        private void gvshow(string strAppId)
        {

            // Overload taking a single record id, used for the detail rows of one payment.
            dsinfo = payBLL.selectPay(strAppId);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }

            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();

            // Shown only after a successful detail query; on error the panel keeps its earlier
            // state.
            plPay.Visible = true;

        }
        //查询
        protected void btCha_Click(object sender, EventArgs e)
        {
            // Ignores the click when this request's Page_Load found no permission.
            if (!hasPermission) return;
            viewPayList();
        }
        //设置列表中的隐藏列表头显示
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Runs for every row GridView1 creates, header included, so the first column is hidden
            // in every row.
            e.Row.Cells[0].Visible = false;
        }
        //选择
        protected void gvPayList_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            if (!hasPermission) return;
            // Cell 1 supplies the displayed title and cell 0 the record id. The id is kept in
            // lbConId and then used to load the details.
            lbTiTle.Text = gvPayList.Rows[e.NewSelectedIndex].Cells[1].Text;
            lbConId.Text = gvPayList.Rows[e.NewSelectedIndex].Cells[0].Text;
            gvshow(lbConId.Text);
        }
    }
}
