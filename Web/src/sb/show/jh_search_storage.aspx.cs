/*
 * Searches stock records by category, name, the state radio selection and the cb0 check box, and
 * shows one device's details with its picture. Page_Load gates every request on Session["mg"] and
 * on the operator having any permission category, and on first load fills the category list. The
 * search, export and print buttons each run the same SelectStorage query. Choosing a row loads
 * that device by number into Panel2, and the picture file name kept in imgBt.AlternateText lets
 * the image click open a second image path.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.sb.show
{
    /// <summary>
    ///     提供设备检索服务
    /// </summary>
    public class jh_search_storage : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm fom;
        protected Label lbMessage;
        protected DropDownList ddlCategories;
        protected TextBox tbDevicename;
        protected RadioButtonList rdlState;
        protected CheckBox cb0;
        protected Button tbSub;
        protected Panel Panel1;
        protected GridView GridView1;
        protected System.Web.UI.HtmlControls.HtmlTableCell allowpage;
        protected Panel Panel2;
        protected Label lbDevicenumber;
        protected Label lbDevicename;
        protected ImageButton imgBt;
        protected Label lbCategories;
        protected Label lbSn;
        protected Label lbInitialinventory;
        protected Label lbUnit;
        protected Label lbState;
        protected Label lbType;
        protected Label lbLocation;
        protected Label lbConfiguration;
        protected Button back;

        /// <summary>
        ///     对象实例化
        /// </summary>
        private SB.BLL.SB_Storage storageBLL = new SB.BLL.SB_Storage();

        /// <summary>
        ///     集合数据类型类的对象实例化
        /// </summary>
        private datasetinfo dsinfo = new datasetinfo();

        /// <summary>
        ///     分页类的对象实例化
        /// </summary>
        private LS_Allowpaging Allowpages = new LS_Allowpaging();

        /// <summary>
        ///     操作员类的对象实例化
        /// </summary>
        private mg mg = new mg();

        /// <summary>
        /// Supplies DtToExcel and filemappath, which is the base of both image paths.
        /// </summary>
        private lspublic lspub = new lspublic();
        private SB.BLL.SB_Permission PermissionBLL = new SB.BLL.SB_Permission();

        /// <summary>
        ///     当前页
        /// </summary>
        private int nPage;

        /// <summary>
        ///     当前页面
        /// </summary>
        private string strPageName = "jh_search_storage.aspx";

        /// <summary>
        ///     设备类别
        /// </summary>
        private string strCategories = "";

        /// <summary>
        ///     设备条号
        /// </summary>
        private string strDevicenumber = "";

        /// <summary>
        ///     名称
        /// </summary>
        private string strDevicename = "";

        /// <summary>
        ///     序列号
        /// </summary>
        private string strSn = "";

        /// <summary>
        ///     型号
        /// </summary>
        private string strType = "";

        /// <summary>
        ///     配置
        /// </summary>
        private string strConfiguration = "";

        /// <summary>
        ///     存放地点
        /// </summary>
        private string strLocation = "";

        /// <summary>
        ///     初始库存开始
        /// </summary>
        private int nActualinventory_Star = -1;

        /// <summary>
        ///     初始库存结束
        /// </summary>
        private int nActualinventory_End = -1;

        /// <summary>
        ///     状态
        /// </summary>
        private string strState = "正常";

        /// <summary>
        ///     页面装载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                // Response.Redirect ends the request, so the cast below only runs with a session
                // value.
                Response.Redirect("/default.aspx");
            }
            mg = (mg) Session["mg"];
            // Unlike the lend and return pages, this call passes only mgid. An error or no rows
            // writes an alert without any redirect, and Response.End stops the request.
            dsinfo = PermissionBLL.selectCategories(mg.mgid);
            if (dsinfo.strException != null || dsinfo.ds.Tables[0].Rows.Count <= 0)
            {
                Response.Write("<script>alert('您没有借用管理权限。')</script>");
                Response.End();
            }
            if (!Page.IsPostBack)
            {
                dsinfo = PermissionBLL.selectCategories(mg.mgid);
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                                                            "<script>alert('您没有借用管理权限。')</script>");
                    // Returns without binding the dropdown when the query reports an error.
                    return;
                }


                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // Binding the DataSet takes the item text from the categories column of its
                    // first table.
                    ddlCategories.DataSource = dsinfo.ds;
                    ddlCategories.DataTextField = "categories";
                    ddlCategories.DataBind();
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                                                            "<script>alert('您没有借用管理权限。')</script>");
                }
            }
        }

        /// <summary>
        ///     当列表选中行更改时发生的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // The device number is the text of LinkButton1 in the second cell of the chosen row.
            var lbcode = (LinkButton) GridView1.Rows[e.NewSelectedIndex].Cells[1].FindControl("LinkButton1");
            dsinfo = storageBLL.select_storage_Devicenumber(lbcode.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                                                        "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            // Only the first matching row fills the detail labels; no match hides Panel2.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                Panel2.Visible = true;
                DataTable dt = dsinfo.ds.Tables[0];
                lbDevicenumber.Text = dt.Rows[0]["devicenumber"].ToString();
                lbDevicename.Text = dt.Rows[0]["devicename"].ToString();
                lbConfiguration.Text = dt.Rows[0]["configuration"].ToString();
                lbCategories.Text = dt.Rows[0]["categories"].ToString();
                lbSn.Text = dt.Rows[0]["sn"].ToString();
                lbType.Text = dt.Rows[0]["type"].ToString();
                lbUnit.Text = dt.Rows[0]["unit"].ToString();
                lbInitialinventory.Text = dt.Rows[0]["actualinventory"].ToString();
                lbLocation.Text = dt.Rows[0]["location"].ToString();
                lbState.Text = dt.Rows[0]["state"].ToString();
                string picurl = dt.Rows[0]["picurl"].ToString().Trim();

                if (!string.IsNullOrWhiteSpace(picurl))
                {
                    imgBt.Visible = true;
                    imgBt.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(
                                                                                  lspub.filemappath() + @"sb\s\" +
                                                                                  picurl);
                    // AlternateText keeps the bare file name so that imgBt_Click can build the
                    // sb\l\ path on a later postback.
                    imgBt.AlternateText = picurl;
                }
                else
                {
                    imgBt.Visible = false;
                    imgBt.ImageUrl = "";
                    imgBt.AlternateText = picurl;
                }
            }
            else
            {
                Panel2.Visible = false;
            }
            return;
        }

        /// <summary>
        ///     返回上一页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void back_Click(object sender, EventArgs e)
        {
            Panel2.Visible = false;
            // Hides the details and moves focus back to the search button.
            Page.SetFocus(tbSub);
        }

        /// <summary>
        ///     根据条件查询数据
        /// </summary>
        private void gvshow()
        {
            bool ksb_state = false;
            if (cb0.Checked)
            {
                ksb_state = true;
            }
            // The result of cb0 is passed as the last SelectStorage argument.
            dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBStorage().SelectStorage(ddlCategories.SelectedValue, tbDevicename.Text.Trim(), rdlState.SelectedValue,
                                              ksb_state));
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                                                        "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            // The message counts the rows of the first table; for example, 3 rows give 共查到3件设备。
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                Panel1.Visible = true;
                lbMessage.Text = "共查到" + dsinfo.ds.Tables[0].Rows.Count.ToString() + "件设备。";
            }
            else
            {
                Panel1.Visible = false;
                lbMessage.Text = "没有查到数据。";
            }
            // Binds even when there are zero rows, so earlier results are cleared.
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
        }

        /// <summary>
        ///     导出表格按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btExcel_Click(object sender, EventArgs e)
        {
            bool ksb_state = false;
            if (cb0.Checked)
            {
                ksb_state = true;
            }
            // Builds the query again from the current inputs instead of reusing the last search,
            // so the export follows whatever the controls hold now.
            dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBStorage().SelectStorage(ddlCategories.SelectedValue, tbDevicename.Text.Trim(), rdlState.SelectedValue,
                                              ksb_state));
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                                                        "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            // Exports the first table of the fresh result.
            lspub.DtToExcel(dsinfo.ds.Tables[0], Page);
        }

        /// <summary>
        ///     预览打印按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btPrintView_Click(object sender, EventArgs e)
        {
            bool ksb_state = false;
            if (cb0.Checked)
            {
                ksb_state = true;
            }
            dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBStorage().SelectStorage(ddlCategories.SelectedValue, tbDevicename.Text.Trim(), rdlState.SelectedValue,
                                              ksb_state));
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                                                        "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // Stores the DataTable, not the DataSet, for login_sbprint.aspx with
                // PageType=storage; the redirect ends this request.
                Session["selectsbData"] = dsinfo.ds.Tables[0];
                Response.Redirect("login_sbprint.aspx?PageType=storage");
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有预览数据。')</script>");
            }
        }

        /// <summary>
        ///     在GridView1产生行之前的生命周期事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides the first column on every row, header included.
            e.Row.Cells[0].Visible = false;
        }

        /// <summary>
        ///     图片点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void imgBt_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            // Uses the sb\l\ folder with the name saved in AlternateText. JavaScriptStringEncode
            // keeps the URL a valid script string, and _blank opens it in a new window.
            string imgUrl = "/share/imgshow.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() +@"sb\l\" +
                                                                              imgBt.AlternateText);
            Response.Write("<script>window.open('" + HttpUtility.JavaScriptStringEncode(imgUrl) + "','_blank')</script>");
        }

        /// <summary>
        ///     搜索符合条件的数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void tbSub_Click(object sender, EventArgs e)
        {
            // Runs the search with the current category, name, state and check box.
            gvshow();
        }
    }
}
