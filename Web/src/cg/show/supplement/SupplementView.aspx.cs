/*
 * Shows one application, chosen by the Iouid query value, in read-only form: header fields and
 * attachments, the item list with a summed budget, the bid, the contract with its pay plan, the
 * project check and the supplement check history. Page_Load checks the session user and the "采购"
 * permission on every request, keeps the id in lbAppiouid on first load, then viewApp fills each
 * section through helper methods that all reassign the shared dsinfo field. Edit and submit
 * buttons appear only while the application is in an editable state; submitting moves it to review
 * and records the request. Attachment clicks download files from the application's folder.
 */
using System;
using System.Data;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
namespace Web.cg.show.supplement
{
    public partial class SupplementView : System.Web.UI.Page
    {
        private lspublic lspub = new lspublic();
        private cg_class cgClass = new cg_class();
        private CG.BLL.CgPayPlan CgPayPlanBLL = new CG.BLL.CgPayPlan();
        private CG.BLL.CgSupplementCheck CgSupplementCheckBLL = new CG.BLL.CgSupplementCheck();
        private CG.BLL.CG_Pmcheck pmcheckBLL = new CG.BLL.CG_Pmcheck();
        private CG.BLL.CG_Contract contractBLL = new CG.BLL.CG_Contract();
        private CG.BLL.CG_Bidlist bidlistBLL = new CG.BLL.CG_Bidlist();
        private CG.BLL.CG_Permissioncategories permissioncategoriesBLL = new CG.BLL.CG_Permissioncategories();
        private CG.BLL.CG_Application applicationBLL = new CG.BLL.CG_Application();
        /// <summary>
        /// Shared result holder reassigned by viewApp and each helper it calls, so any value read
        /// from it must be taken before the next helper runs.
        /// </summary>
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        /// <summary>
        /// Current session user; Page_Load sets it before viewApp runs, which lets showAppList use
        /// it without reading the session again.
        /// </summary>
        private GARTATRO.Model.mg mg = new GARTATRO.Model.mg();


        /// <summary>
        /// The permission check sits outside the IsPostBack test, so it runs on postbacks too; a
        /// failure writes the alert script and ends the response, so no event handler runs
        /// afterwards.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {

            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
 
            dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "采购");

            // Response.End stops the request here, so the Rows check below is reached only after a
            // successful query.
            if (dsinfo.strException != null)
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                Response.End();
            }


            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // The id is read from the query string only on the first request; later postbacks
                // take it from lbAppiouid, whose Text is carried in view state.
                if (!Page.IsPostBack)
                {
                    //读取iou
                    //如果iou为空或无数据则弹框返回前一页
                    if (Request.QueryString["Iouid"] != null)
                    {
                        // A present but blank Iouid gets the same alert and return as a missing
                        // one, so viewApp never runs with an empty id.
                        if (!String.IsNullOrWhiteSpace(Request.QueryString["Iouid"]))
                        {

                            this.lbAppiouid.Text = Request.QueryString["Iouid"];
                        }
                        else
                        {
                            ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('数据读取异常。');window.location.href='Supplement.aspx'</script>");
                            return;
                        }
                    }
                    else
                    {
                        ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('数据读取异常。');window.location.href='Supplement.aspx'</script>");
                        return;
                    }

                    viewApp();
                }
            }
            else
            {
                Response.Write("<script language=javascript>alert('您没有查询权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                Response.End();
            }
        }


        /// <summary>
        /// Fills the page for the id in lbAppiouid: header, attachments and button visibility come
        /// from the first application row, then the list, bid, contract and project check sections,
        /// then the check history. A helper's error return only ends that helper, and the next one
        /// still runs. Every alert is registered with the same type and an empty key, so only the
        /// first one registered during a request reaches the browser.
        /// </summary>
        private void viewApp()
        {

            this.tbList.Visible = true;
            // Clearing first keeps a rerun from btSub_Click from adding the attachment entries
            // twice.
            this.blApp.Items.Clear();

            dsinfo = applicationBLL.selectapplication_appiouid(lbAppiouid.Text);

            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }

            // With no application row, none of the sections are filled.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                DataTable dt = dsinfo.ds.Tables[0];

                this.lbStaffid.Text = dt.Rows[0]["staffid"].ToString();
                this.lbStaff.Text = dt.Rows[0]["staff"].ToString();
                this.lbApplicationdate.Text = dt.Rows[0]["applicationdate"].ToString();

                this.lbState.Text = dt.Rows[0]["state"].ToString();
                this.lbTitle.Text = dt.Rows[0]["title"].ToString();
                this.hlPrint.NavigateUrl = "~/cg/show/application/ApplicationPrint.aspx?iouid=" + lbAppiouid.Text;


                this.lbFunds.Text = dt.Rows[0]["funds"].ToString();
                if (!String.IsNullOrWhiteSpace(dt.Rows[0]["attachment"].ToString()))
                {
                    this.lbFujian.Visible = true;
                    string[] _GetFujian;

                    // Attachment names are stored as one '|'-separated string; "a.doc|b.pdf"
                    // yields two list items. Only the ends of the whole string are trimmed, so
                    // spaces next to an inner '|' stay in the names.
                    _GetFujian = dt.Rows[0]["attachment"].ToString().Trim().Split('|');

                    for (int i = 0; i < _GetFujian.Length; i++)
                    {
                        this.blApp.Items.Add(_GetFujian[i]);
                    }
                }
                else
                {
                    this.lbFujian.Visible = false;
                }

                lbContract.Text = dt.Rows[0]["contract"].ToString();
                lbBid.Text = dt.Rows[0]["bid"].ToString();
                lbMaintenance.Text = dt.Rows[0]["maintenance"].ToString();
                lbPay.Text = dt.Rows[0]["pay"].ToString();

                // Edit and submit buttons are shown only in the states "补录编辑" and "补录退回"; any
                // other state, including the one btSub_Click sets, hides all four.
                if (dt.Rows[0]["state"].ToString() == "补录编辑" || dt.Rows[0]["state"].ToString() == "补录退回")
                {
                    this.btEditBid.Visible=true;
                    this.btEditContact.Visible = true;
                    this.btEditPmCheck.Visible = true;
                    this.btSub.Visible = true;

                
                }
                else
                {
                    this.btEditBid.Visible = false;
                    this.btEditContact.Visible = false;
                    this.btEditPmCheck.Visible = false;
                    this.btSub.Visible = false;
                }


                // The helpers below overwrite dsinfo, so everything from the application row has
                // to be read before this call; viewcontract in turn calls viewPrice.
                showAppList();

                viewbid();

                viewcontract();

                viewPmCheck();

                // 补录理由
                dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(CgSupplementCheckBLL.SelectList(lbAppiouid.Text));
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }

                // Unlike the other sections, the history is bound even when the table has no rows.
                this.dtlCheckList.DataSource = dsinfo.ds.Tables[0];
                this.dtlCheckList.DataBind();


                
            }
        }

        /// <summary>
        /// Handles only request validation failures: it writes a plain message with a back link and
        /// clears the error so the default error page is not shown. Other errors are left alone.
        /// </summary>
        protected void Page_Error(object sender, EventArgs e)
        {

            if (System.Web.HttpContext.Current.Server.GetLastError() is System.Web.HttpRequestValidationException)
            {
                System.Web.HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                System.Web.HttpContext.Current.Server.ClearError();
            }
        }
        protected void btBack_Click(object sender, EventArgs e)
        {
            Response.Redirect("SupplementSearch.aspx");
        }

      


        /// <summary>
        /// 显示清单
        /// </summary>
        private void showAppList()
        {
            // The budget is the sum of the "total" column over all list rows; totals 100 and 250
            // give 350. Parsing and formatting both pass mg.cu(), so keep the two calls in step; a
            // total that cannot be parsed throws.
            double _Budget = 0;
            //加载清单
            dsinfo = applicationBLL.selectApplist(lbAppiouid.Text);

            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }

            // With no list rows, the budget label, the grid and the panel are left unset.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                {
                    _Budget = _Budget + Convert.ToDouble(dsinfo.ds.Tables[0].Rows[i]["total"].ToString(), mg.cu());
                }
                lbBudget.Text = _Budget.ToString(mg.cu());

                this.gvAppList.DataSource = dsinfo.ds;
                this.gvAppList.DataBind();

                this.plAppList.Visible = true;
            }


        }


        /// <summary>
        /// Fills the bid section from the first bid row; with no row, none of its labels or lists
        /// are set.
        /// </summary>
        private void viewbid()
        {


            dsinfo = bidlistBLL.selectBidlist(lbAppiouid.Text);

            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }

              if (dsinfo.ds.Tables[0].Rows.Count > 0)
              {
                      DataTable dt = dsinfo.ds.Tables[0];
                      this.lbBidagent.Text = dt.Rows[0]["bidagent"].ToString();
                      this.lbContacts.Text = dt.Rows[0]["contacts"].ToString();
                      this.lbBidagenttel.Text = dt.Rows[0]["bidagenttel"].ToString();
                      this.lbBidagentemail.Text = dt.Rows[0]["bidagentemail"].ToString();
                      this.BidTiTle.Text = dt.Rows[0]["bidnoticetitle"].ToString();
                      this.lbBidnoticeid.Text = dt.Rows[0]["bidnoticeid"].ToString();


                      // Both attachment lists are cleared before refilling so a rerun does not add
                      // entries twice; the split works as for the application attachments.
                      this.blBid.Items.Clear();
                      if (!String.IsNullOrWhiteSpace(dt.Rows[0]["attachment"].ToString()))
                      {
                          string[] _GetFujian;

                          _GetFujian = dt.Rows[0]["attachment"].ToString().Trim().Split('|');

                          for (int i = 0; i < _GetFujian.Length; i++)
                          {
                              this.blBid.Items.Add(_GetFujian[i]);
                          }
                      }
                      // The stored bidweb text is used directly as the link target.
                      this.hlBidWeb.NavigateUrl = dt.Rows[0]["bidweb"].ToString();
                      this.lbBiddatestar.Text = dt.Rows[0]["biddatestar"].ToString();
                      this.lbBidopendate.Text = dt.Rows[0]["bidopendate"].ToString();
                      this.lbWinbider.Text = dt.Rows[0]["winbider"].ToString();
                      this.lbWinbidprice.Text = dt.Rows[0]["winbidprice"].ToString();



                      this.blWin.Items.Clear();
                      // Winning-bid attachments come from their own column and fill blWin the same
                      // way.
                      if (!String.IsNullOrWhiteSpace(dt.Rows[0]["winattachment"].ToString()))
                      {
                          string[] _GetWinFujian;
                          _GetWinFujian = dt.Rows[0]["winattachment"].ToString().Trim().Split('|');

                          for (int i = 0; i < _GetWinFujian.Length; i++)
                          {
                              this.blWin.Items.Add(_GetWinFujian[i]);
                          }
                      }
              }


        }
        /// <summary>
        /// Downloads the clicked item's text as a file name from the folder cgClass.GetCgPath
        /// returns for the application. The id comes from the query string rather than lbAppiouid,
        /// and the lowercase key still finds Iouid because query-string lookups ignore case. If the
        /// id fails IsSingleName the click does nothing. Reading the sender lets any BulletedList
        /// wired to this handler use it.
        /// </summary>
        protected void blFujian_Click(object sender, BulletedListEventArgs e)
        {
            BulletedList _sender = (BulletedList)sender;
            string _Iouid = Request.QueryString["iouid"];
            if (_sender != null && IsSingleName(_Iouid))
            {
                lspub.DownFile(cgClass.GetCgPath(_Iouid), _sender.Items[e.Index].Text, this.Page);
            }
        }

        /// <summary>
        /// Accepts a value only if it is non-empty, holds none of the characters
        /// Path.GetInvalidFileNameChars lists (path separators among them), and is not made up only
        /// of dots. For "..", Trim('.') leaves "", so it is rejected; "abc" passes.
        /// </summary>
        private static bool IsSingleName(string name)
        {
            return !String.IsNullOrEmpty(name)
                && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
                && name.Trim('.').Length > 0;
        }




        /// <summary>
        /// Fills the contract section from the first contract row and, only when such a row exists,
        /// loads the pay plan through viewPrice.
        /// </summary>
        private void viewcontract()
        {
            dsinfo = contractBLL.selectContract(lbAppiouid.Text);

            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }

            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                    DataTable dt = dsinfo.ds.Tables[0];
                    this.lbContractTitle.Text = dt.Rows[0]["conname"].ToString();
                    this.lbOtherid.Text = dt.Rows[0]["conotherid"].ToString();
                    this.lbCompany.Text = dt.Rows[0]["company"].ToString();
                    this.lbLiaison.Text = dt.Rows[0]["liaison"].ToString();
                    this.lbConsigner.Text = dt.Rows[0]["consigner"].ToString();
                    this.lbAddress.Text = dt.Rows[0]["address"].ToString();
                    this.lbTel.Text = dt.Rows[0]["tel"].ToString();
                    this.lbEmail.Text = dt.Rows[0]["email"].ToString();
                    this.lbDepositbank.Text = dt.Rows[0]["depositbank"].ToString();
                    this.lbBankaccount.Text = dt.Rows[0]["bankaccount"].ToString();
                    this.lbBusinesslicense.Text = dt.Rows[0]["businesslicense"].ToString();

                    // Cleared before refilling, with the same '|' split as the other attachment
                    // lists.
                    this.blCon.Items.Clear();
                    if (!String.IsNullOrWhiteSpace(dt.Rows[0]["attachment"].ToString()))
                    {
                        string[] _GetFujian;

                        _GetFujian = dt.Rows[0]["attachment"].ToString().Trim().Split('|');

                        for (int i = 0; i < _GetFujian.Length; i++)
                        {
                            this.blCon.Items.Add(_GetFujian[i]);
                        }
                    }

                    lbPrice.Text = dt.Rows[0]["price"].ToString();
                    lbSignname.Text = dt.Rows[0]["signname"].ToString();
                    lbSigndate.Text = dt.Rows[0]["signdate"].ToString();
                    lbEnddate.Text = dt.Rows[0]["enddate"].ToString();
                    lbCheckState.Text = dt.Rows[0]["checkstate"].ToString();


                    viewPrice();
            }
        }

        /// <summary>
        /// Shows divPmCheck only when a project check row exists. The attachment column becomes
        /// lbtCheck's text, which lbtCheck_Click later uses as the file name to download.
        /// </summary>
        private void viewPmCheck()
        {
            // 查看项目确认

            dsinfo = pmcheckBLL.selectpmcheck_iouid(lbAppiouid.Text);

            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }

            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                divPmCheck.Visible = true;
                this.lbCheckDate.Text = dsinfo.ds.Tables[0].Rows[0]["checkdate"].ToString();
                this.lbCheck.Text = dsinfo.ds.Tables[0].Rows[0]["state"].ToString();
                this.lbtCheck.Text = dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString();
                this.lbtProjectChange.Text = dsinfo.ds.Tables[0].Rows[0]["projectchange"].ToString();
                this.lbFinalPrice.Text = dsinfo.ds.Tables[0].Rows[0]["finalprice"].ToString();
            }
            else
            {
                divPmCheck.Visible = false;
            }
        }
        /// <summary>
        /// Serves the three edit buttons; the sender's ID picks the target page, and any other ID
        /// does nothing. Response.Redirect ends the response, so the break after a redirect is
        /// never reached.
        /// </summary>
        protected void btEdit_Click(object sender, EventArgs e)
        {
            Button _Sender = (Button)sender;
            if (_Sender != null)
            {
                switch (_Sender.ID)
                {
                    case "btEditBid"://政府采购编辑
                        Response.Redirect("SupplementBid.aspx?Iouid=" + lbAppiouid.Text);
                        break;
                    case "btEditContact"://合同编辑
                        Response.Redirect("SupplementContract.aspx?Iouid=" + lbAppiouid.Text);
                        break;
                    case "btEditPmCheck"://项目确认编辑
                        Response.Redirect("SupplementPmcheckapp.aspx?Iouid=" + lbAppiouid.Text);
                        break;

                }
            }
        }
        /// <summary>
        /// Sends the application for review: it sets the state to "补录待审核" first, then inserts a
        /// supplement check record with the user's id and name, then reruns viewApp. The new state
        /// is not one of the two editable states, so the rerun hides the edit and submit buttons.
        /// If the insert fails, the state change has already been written.
        /// </summary>
        protected void btSub_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];


            trinfo = applicationBLL.UpdateApplicationIouid(lbAppiouid.Text, "补录待审核");
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(CgSupplementCheckBLL.Ins(lbAppiouid.Text, mg.mgid, mg.mgname, "采购人员", "申请审核", ""));
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            
            
            
            this.viewApp();
        }
		
		 
		
        /// <summary>
        /// 付款情况
        /// </summary>
        private void viewPrice()
        {
            // Binds GridView2 to this application's pay plan; it is called only from viewcontract,
            // so it runs only when a contract row exists.
            dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(CgPayPlanBLL.SelectPayPlan(lbAppiouid.Text));
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            this.GridView2.DataSource = dsinfo.ds;
            this.GridView2.DataBind();

        }

        /// <summary>
        /// Downloads the project check attachment named by the link's own text, which viewPmCheck
        /// sets. The query-string id must pass IsSingleName, as in blFujian_Click.
        /// </summary>
        protected void lbtCheck_Click(object sender, EventArgs e)
        {
            LinkButton _sender = (LinkButton)sender;
            string _Iouid = Request.QueryString["iouid"];
            if (_sender != null && IsSingleName(_Iouid))
            {
                lspub.DownFile(cgClass.GetCgPath(_Iouid), _sender.Text, this.Page);
            }
        }
    }
}
