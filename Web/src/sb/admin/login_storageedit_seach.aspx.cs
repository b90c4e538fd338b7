/*
 * Lets a signed-in user with a super-administrator or device-administrator rank search device
 * change records by review state, manager, checker, device number and date range, then shows them
 * in a paged grid or exports them to Excel. On the first GET, Page_Load checks the rank, fills
 * both dropdowns and, if the query string carries a page number, restores the filters and runs
 * viewList. On postbacks, Page_Load copies the form values into the filter fields, and the query
 * or Excel handler re-reads them and calls the business layer. viewList writes the pager links
 * with the query-string names that Page_Load reads back on the next request.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Web.sb.admin // Web.sb.admin
{


    /// <summary>
    ///异动-异动报表查询操作
    /// </summary>
    public class login_storageedit_seach1 : System.Web.UI.Page
    {
        #region 控件
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;
        protected System.Web.UI.WebControls.TextBox tbNum;
        protected System.Web.UI.WebControls.Button btnQuery;
        protected System.Web.UI.WebControls.RadioButtonList rbl1;
        protected System.Web.UI.WebControls.DropDownList ddlManager;
        protected System.Web.UI.WebControls.DropDownList ddlChecder;
        protected System.Web.UI.WebControls.TextBox tbDevicenumber;
        protected System.Web.UI.WebControls.TextBox date1;
        protected System.Web.UI.WebControls.TextBox date2;
        protected System.Web.UI.WebControls.Button Button1;
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator2;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator4;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator5;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator5;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator6;
        protected System.Web.UI.WebControls.GridView GridView1;
        protected System.Web.UI.WebControls.Panel Panel1;
        protected System.Web.UI.HtmlControls.HtmlTableCell allowpage;
        protected System.Web.UI.WebControls.Panel plOutput;
        protected System.Web.UI.WebControls.Button btExcel;
        #endregion

        #region 类、变量
        /// <summary>
        /// Business-layer helpers and result holders are fields, so each request's page instance
        /// gets fresh ones; dsinfo is overwritten by every query and read straight after.
        /// </summary>
        GARTATRO.BLL.LS_Manager managerBLL = new GARTATRO.BLL.LS_Manager();
        SB.BLL.SB_System sbsystemBLL = new SB.BLL.SB_System();
        SB.BLL.SB_Storage storageBLL = new SB.BLL.SB_Storage();

        GARTATRO.BLL.LS_Allowpaging Allowpages = new GARTATRO.BLL.LS_Allowpaging();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        lspublic lspub = new lspublic();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();

        /// <summary>
        /// Filter state shared between Page_Load, the button handlers and viewList, which reads
        /// these fields rather than the controls, so they must be set before it is called; nPage is
        /// assigned only from the query string and stays 0 on postbacks.
        /// </summary>
        int Record_Per_Page;
        int nPage;
        string strDateStar;
        string strDateEnd;
        string strPageName;
        DateTime dtDateStar;
        DateTime dtDateEnd;

        string strState;
        string strManager;
        string strChecker;
        string strDevicenumber;

        #endregion

        #region 初始化
        protected void Page_Load(object sender, EventArgs e)
        {
            #region 页面初始化显示及权限检查
            //检查管理员是否登录
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            } 

            if(!Page.IsPostBack)
            {
                mg = (GARTATRO.Model.mg)Session["mg"];
                // Rank is matched as a substring, so any rank text containing either administrator
                // name passes.
                if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("设备管理员"))
                {
                    //检查是否有访问权限
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                    return;
                }

                //绑定管理员
                dsinfo = managerBLL.selectrank("超级管理员");
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                // Super administrators are bound with only a text field, so each item's value is
                // the name itself; device administrators below get the shenfenzheng column as
                // their value instead.
                ddlManager.DataSource = dsinfo.ds.Tables[0];
                ddlManager.DataTextField = "managersname";
                ddlManager.DataBind();

                dsinfo = managerBLL.selectrank("设备管理员");
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                {
                    ListItem lt = new ListItem();
                    lt.Value = dsinfo.ds.Tables[0].Rows[i]["shenfenzheng"].ToString();
                    lt.Text = dsinfo.ds.Tables[0].Rows[i]["managersname"].ToString();
                    ddlManager.Items.Add(lt);
                }
                // The "all" entry goes in after binding so it sits at index 0 and is not replaced
                // by the DataBind above.
                ddlManager.Items.Insert(0, "所有");

                //查询部门等级：逐级审核
                dsinfo =sbsystemBLL.select_checkergrade();
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                //绑定审核人
                ddlChecder.DataSource = dsinfo.ds.Tables[0];
                ddlChecder.DataTextField = "staffname";
                ddlChecder.DataValueField = "staffnumber";
                ddlChecder.DataBind();
                // Starts at 1 to skip the "all" entry just inserted at index 0 of ddlManager, so
                // every listed manager can also be chosen as checker with the same text and value.
                for (int i = 1; i < ddlManager.Items.Count; i++)
                {
                    ddlChecder.Items.Add(new ListItem(ddlManager.Items[i].Text, ddlManager.Items[i].Value));
                }
                ddlChecder.Items.Insert(0, "所有"); 


                //查询从别的页面查询返回参数："
                nPage = Convert.ToInt32(Request.QueryString["Page"], mg.cu());
                if(nPage > 0) 
                {
                    // Defaults to 20 rows per page when the link carries no Record_Per_Page value.
                    Record_Per_Page = 20;
                    if(Request.QueryString["Record_Per_Page"] != null )
                    {
                        Record_Per_Page = Convert.ToInt32(Request.QueryString["Record_Per_Page"], mg.cu());
                    }

                    //审核状态
                    strState = Server.UrlDecode(Request.QueryString["state"]);
                    strManager = Server.UrlDecode(Request.QueryString["manger"]);
                    strChecker = Server.UrlDecode(Request.QueryString["checker"]);
                    strDevicenumber = Server.UrlDecode(Request.QueryString["device"]);

                    strDateStar = Server.UrlDecode(Request.QueryString["star"]);
                    strDateEnd = Server.UrlDecode(Request.QueryString["end"]);

                    //显示查询条件
                    rbl1.Text = strState;
                    // Setting Text on a list control selects the item whose value matches, so the
                    // restored manager and checker must be item values, not display names.
                    ddlManager.Text = strManager;
                    ddlChecder.Text = strChecker;
                    tbDevicenumber.Text = strDevicenumber;

                    date1.Text = strDateStar;
                    date2.Text = strDateEnd;

                    viewList();
                }
                else
                {
                    ddlChecder.Text = "所有"; 
                    // Default range is the last month, up to today.
                    date1.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd", mg.cu());
                    date2.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.cu());
                }
                return;
            }
            #endregion

            #region
            //查询输入数
            strState = rbl1.SelectedValue;
            // Text on a dropdown returns the selected item's value, so the manager filter is a
            // name for super administrators and the shenfenzheng value for device administrators.
            strManager = ddlManager.Text;
            strChecker = ddlChecder.Text;
            strDevicenumber = tbDevicenumber.Text.Trim();
            // A non-numeric per-page entry makes Convert.ToInt32 throw here, before any handler
            // runs.
            Record_Per_Page = Convert.ToInt32(tbNum.Text.Trim(), mg.cu());
            strDateStar = date1.Text.Trim();
            strDateEnd = date2.Text.Trim();

            #endregion
        }

        //查询选项
        protected void btnQuery_Click(object sender, EventArgs e)
        {
            if (!HasRank())
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                return;
            }
            //确认审核状态
            if (rbl1.Text == "未审核")
            {
                ddlChecder.Text = "所有";
                ddlChecder.Enabled = false;
            }
            else
            {
                ddlChecder.Enabled = true;
            }

            strState = rbl1.SelectedValue;
            strManager = ddlManager.Text;
            strChecker = ddlChecder.Text;
            sbClass sb= new sbClass();
            //先截取编号\
            tbDevicenumber.Text = sb.GetDeviceNumber(tbDevicenumber.Text);
            strDevicenumber = tbDevicenumber.Text;

            strDateStar = date1.Text.Trim();
            strDateEnd = date2.Text.Trim();


            // Span is measured on the dates as entered: a 366-day gap passes, 367 days is rejected
            // with an alert and no query runs.
            if ((Convert.ToDateTime(strDateEnd, mg.cu())
                 - Convert.ToDateTime(strDateStar, mg.cu())).Days
                 > 366)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('查询间隔不要超过一年。')</script>");
                return;
            }


            viewList();
        }

        //输出excel
        protected void btExcel_Click(object sender, EventArgs e)
        {
            if (!HasRank())
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                return;
            }
            //确认审核状态
            if (rbl1.Text == "未审核")
            {
                ddlChecder.Text = "所有";
                ddlChecder.Enabled = false;
            }
            else
            {
                ddlChecder.Enabled = true;
            }

            strState=rbl1.SelectedValue;
            strManager=ddlManager.Text;
            strChecker = ddlChecder.Text;
            strDevicenumber = tbDevicenumber.Text.Trim();
            strDateStar = date1.Text.Trim();
            strDateEnd = date2.Text.Trim();

            // Same parsing as viewList: the end moves to midnight of the next day, so an end
            // entered as day D is passed as D+1 and the query can include the whole of day D.
            try
            {
                dtDateStar = Convert.ToDateTime(strDateStar, mg.cu());
                dtDateEnd = Convert.ToDateTime(strDateEnd, mg.cu()).AddDays(1);
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('时间格式不正确。')</script>");
                return;
            } 

            // The limit uses the unshifted end date, so the extra day added above does not count
            // toward the 366.
            TimeSpan ts1 = Convert.ToDateTime(strDateEnd, mg.cu()) - Convert.ToDateTime(strDateStar, mg.cu());
            if (ts1.Days > 366)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('查询间隔不要超过一年。')</script>");
                return;
            } 

            // This overload takes no paging arguments, so all matching rows go to the export, not
            // just one page.
            dsinfo = storageBLL.selectStorageedit(
                strState,
                strManager,
                strChecker,
                strDevicenumber,
                dtDateStar,
                dtDateEnd);

            // On a business-layer error nothing is exported and no message is shown.
            if (dsinfo.strException == null)
            {
                lspub.DtToExcel(dsinfo.ds.Tables[0], Page);
            }  
        }

        //检查是否有访问权限
        private bool HasRank()
        {
            // The as-cast yields null when the session entry is missing or of another type, so an
            // expired session fails the check instead of throwing.
            GARTATRO.Model.mg m = Session["mg"] as GARTATRO.Model.mg;
            return m != null && m.mgrank != null
                && (m.mgrank.Contains("超级管理员") || m.mgrank.Contains("设备管理员"));
        }

        //查询输入表格
        private  void viewList()
        {
            try
            {
                dtDateStar = Convert.ToDateTime(strDateStar, mg.cu());
                // Adds one day so records on the chosen end day fall before the upper bound passed
                // on; a parse failure on either date alerts and leaves the grid as it was.
                dtDateEnd = Convert.ToDateTime(strDateEnd, mg.cu()).AddDays(1);
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('时间格式不正确。')</script>");
                return;
            } 

            dsinfo = storageBLL.selectStorageedit(
                Record_Per_Page,
                nPage,
                strState,
                strManager,
                strChecker,
                strDevicenumber,
                dtDateStar,
                dtDateEnd);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            //输出分页
            if (Record_Per_Page < dsinfo.dsrowscount)
            {
                // Links point back to this same page, carrying the URL-encoded filters that
                // Page_Load decodes when Page is greater than 0.
                strPageName = System.IO.Path.GetFileName(Request.Path);
                string strp = "state=" + Server.UrlEncode(strState)
                            + "&manger=" + Server.UrlEncode(strManager)
                            + "&checker=" + Server.UrlEncode(strChecker)
                            + "&device=" + Server.UrlEncode(strDevicenumber)
                            + "&star=" + Server.UrlEncode(strDateStar)
                            + "&end=" + Server.UrlEncode(strDateEnd)
                            + "&";
                GARTATRO.Model.allowpaging ap = Allowpages.AllowpageList(dsinfo.dsrowscount, Record_Per_Page, nPage, strPageName, strp);
                allowpage.InnerHtml = ap.strHtml;
            }
            else
            {
                //清除原有的分页
                allowpage.InnerHtml ="";
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                //输出GridView
                GridView1.DataSource = dsinfo.ds;
                GridView1.DataBind();
                plOutput.Visible = true;
                Panel1.Visible = true;
                //显示查询条件
                ddlManager.Text = strManager;
                ddlChecder.Text = strChecker;
                tbDevicenumber.Text =strDevicenumber;
                tbNum.Text = Record_Per_Page.ToString(mg.cu());
                date1.Text = strDateStar;
                // An empty start or end falls back to the same one-month default used on the first
                // visit.
                if (string.IsNullOrWhiteSpace(strDateStar))
                { 
                    date1.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd", mg.cu());
                }
                date2.Text = strDateEnd;
                if (string.IsNullOrWhiteSpace(strDateEnd))
                { 
                date2.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.cu());
                }
            }
            else
            {
                // With no rows the grid is unbound and the pager cleared so results from a
                // previous search do not stay on screen; Panel1 is left as it was.
                plOutput.Visible = false;
                GridView1.DataSource = null;
                GridView1.DataBind();
                allowpage.InnerHtml ="";
            } 
        }

        //鼠标移动到单元格时变换背景颜色 
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The row's current background is kept in the script variable c on hover and put
                // back on mouse-out, so the highlight undoes itself whatever the original colour
                // was.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        #endregion
    }

}
