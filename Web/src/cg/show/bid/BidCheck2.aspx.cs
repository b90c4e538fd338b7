/*
 * Lists the bids in the "待审批" state for the MgId of the session's "mg" object. It lets that staff
 * member open one bid to see its title, department, attachment names and check history, and record
 * a decision. It can also decide on every ticked row at once, or hand ticked rows to another staff
 * member who holds the same role. pnApp (the list) and pnApplist (the detail) swap visibility.
 * lbIouid holds the selected bid id, and every detail action reads it. Each action calls the BLL
 * objects and then rebinds the list or the history, and a non-null StrException is shown in a
 * browser alert.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.Model;
using System.Data;

namespace Web.cg.show.bid
{
    public partial class BidCheck2 : Page
    {

        CG.BLL.CGSystem CgSystemBLL = new CG.BLL.CGSystem();
        CG.BLL.CGBidlist BidListBLL = new CG.BLL.CGBidlist();
        CG.BLL.CGCheck checkBLL = new CG.BLL.CGCheck();
        CG.BLL.CGPermissioncCategories permissioncategoriesBLL = new CG.BLL.CGPermissioncCategories();
        CgClass CgC = new CgClass();
        DataSetInfo dsinfo = new DataSetInfo();
        TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// A new page instance is built for each request, so mg holds the session value only after
        /// a handler in the same request assigns it. Until then it is this freshly constructed
        /// instance.
        /// </summary>
        Mg mg = new Mg();
        /// <summary>
        /// type is the check-record category passed to every checkBLL call. role is the permission
        /// name passed to ExistStaff, Select and PermitCheckState.
        /// </summary>
        readonly string type = "竞争性采购";
        readonly string role = "竞争性采购管理";

        protected void Page_Load(object sender, EventArgs e)
        {
            // Setup runs only on the first request. Postbacks skip it and rely on the handlers
            // below to rebind whatever they change.
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }
                mg = (Mg)Session["mg"];

                // Staff without role get an alert and a client-side redirect, and the link, list
                // and transfer dropdown are not built for them.
                if (!permissioncategoriesBLL.ExistStaff(mg.MgId, role))
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有审批权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                }
                else
                {
                    // ZbglShow must run after mg is assigned above, because it compares each staff
                    // id with mg.MgId.
                    ShowCheckAll();
                    GvShow();
                    ZbglShow();
                }

            }
        }

        /// <summary>
        /// 展示一键审核
        /// </summary>
        private void ShowCheckAll()
        {
            
            // The link is visible only when GetShareCheck returns exactly "是". Any other value
            // hides it.
            if (CgSystemBLL.GetShareCheck()== "是")
            {
                HyperLink1.Visible = true;
            }
            else
            {
                HyperLink1.Visible = false;
            }
           
        }
        /// <summary>
        /// Switches back to the list panel, loads the pending bids for the session user's id and
        /// shows the bulk-action table only when at least one row was bound. GridView1 is bound
        /// only here, so the first load, the bulk actions and Back all refresh the grid through
        /// this method.
        /// </summary>
        private void GvShow()
        {
            pnApp.Visible = true;

            pnApplist.Visible = false;
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            dsinfo = BidListBLL.SelectBid(mg.MgId, "待审批");
            // On a failed query the grid keeps whatever it held before and tb_checdedmore is not
            // changed.
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
            }
            else
            {
                GridView1.DataSource = dsinfo.Ds;
                GridView1.DataBind();
                if (GridView1.Rows.Count > 0)
                {
                    tb_checdedmore.Visible = true;
                }
                else
                {
                    tb_checdedmore.Visible = false;
                }
            }

        }
        /// <summary>
        /// 展示可转审人员
        /// </summary>
        private void ZbglShow()
        {
            // Offers as transfer targets every staff member holding role except the current user.
            // plSqgl is made visible only if at least one remains. For example, if the current
            // user is the only holder of role, plSqgl is left as the markup sets it.
            DataTable dataTable = permissioncategoriesBLL.Select(role, "所有");
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                if (dataTable.Rows[i]["staffid"].ToString() != mg.MgId)
                {
                    var li = new ListItem
                    {
                        Text = dataTable.Rows[i]["staff"].ToString(),
                        Value = dataTable.Rows[i]["staffid"].ToString()
                    };
                    ddlSqgl.Items.Add(li);
                }
            }

            if (ddlSqgl.Items.Count > 0)
            {
                plSqgl.Visible = true;
            }
        }
        /// <summary>
        /// Cell 1 of the selected row is taken as the bid id, so the grid's second column must stay
        /// the id. It is stored in lbIouid, which ShowCheck, ShowChecking, the submit button and
        /// the attachment clicks all read afterwards.
        /// </summary>
        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            lbIouid.Text = GridView1.Rows[e.NewSelectedIndex].Cells[1].Text;
            dsinfo = BidListBLL.SelectBidList(lbIouid.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
            }
            else
            {
                // When no detail row comes back, the page stays on the list panel and nothing else
                // changes.
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    pnApp.Visible = false;
                    pnApplist.Visible = true;
                    DataTable dt = dsinfo.Ds.Tables[0];
                    lbBiaoti.Text = dt.Rows[0]["bidnoticetitle"].ToString();
                    BulletedList1.Items.Clear();
                    if (!string.IsNullOrWhiteSpace(dt.Rows[0]["bidplan"].ToString()))
                    {
                        // bidplan holds attachment names separated by '|', so "a.doc|b.pdf"
                        // becomes two list items. A trailing '|' produces an extra blank item,
                        // because Trim does not remove it.
                        string[] knzj = dt.Rows[0]["bidplan"].ToString().Trim().Split('|');
                        for (int i = 0; i < knzj.Length; i++)
                        {
                            BulletedList1.Items.Add(knzj[i]);
                        }
                    }
                    lbDepartment.Text = dt.Rows[0]["department"].ToString();
                    ShowCheck();
                }
            }
        }
        /// <summary>
        /// Binds the history twice. The first bind runs with lbCheckerCount at "0", so
        /// DlCheckItemDataBound compares each index with -1 and marks no entry as last. The item
        /// count is then written to lbCheckerCount and the second bind uses it: three entries give
        /// "3", and only index 2 can get the closing image and plCheckOver. Select is called once,
        /// because the second bind reuses the same DataSource.
        /// </summary>
        private void ShowCheck()
        {

            dlCheck.DataSource = checkBLL.Select(lbIouid.Text, type);
            lbCheckerCount.Text = "0";
            dlCheck.DataBind();
            lbCheckerCount.Text = dlCheck.Items.Count.ToString();
            dlCheck.DataBind();
            ShowChecking();
        }
        /// <summary>
        /// Shows the decision form only when PermitCheckState returns a positive count for this
        /// bid, role, user, department and "待审批". lbDepartment must already be filled, which
        /// GridView1SelectedIndexChanging does before it calls ShowCheck.
        /// </summary>
        private void ShowChecking()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            if (checkBLL.PermitCheckState(lbIouid.Text, role, mg.MgId, lbDepartment.Text, "待审批", type) > 0)
            {
                tableChecking.Visible = true;
            }
            else
            {
                tableChecking.Visible = false;
            }
        }

        protected void BtTijiaoClick(object sender, EventArgs e)
        {

            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // The decision is stored only when the bid's current pending checker is the session
            // user. Otherwise nothing is written and no message appears, but the history is still
            // refreshed below.
            if (checkBLL.GetChecker(lbIouid.Text, type, "待审批") == mg.MgId)
            {
                AppCheck(lbIouid.Text, rblAudited.SelectedValue, tbChecknote.Text.Trim());
            }

            ShowCheck();
        }
        /// <summary>
        /// Writes one decision through UpdateCheck1 under the session user's id. A failure only
        /// queues an alert, so callers carry on and refresh as usual.
        /// </summary>
        private void AppCheck(string strAppiouid, string strAudited, string strChecknote)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            trinfo = BidListBLL.UpdateCheck1(strAppiouid, mg.MgId, strAudited, strChecknote);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
            }
        }

        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The row's previous colour is kept in the page-level JavaScript variable c and
                // restored on mouseout.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        protected void CheckBox2CheckedChanged(object sender, EventArgs e)
        {
            // Copies the header checkbox state to CheckBox1 in every row currently bound.
            if (((CheckBox)GridView1.HeaderRow.FindControl("CheckBox2")).Checked)
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = true;
                }
            }
            else
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = false;
                }
            }
        }
        protected void BulletedList1Click(object sender, BulletedListEventArgs e)
        {
            // e.Index picks the clicked attachment name, which is passed to CgC.DownFile together
            // with the bid id in lbIouid.
            CgC.DownFile(lbIouid.Text, BulletedList1.Items[e.Index].Text, Page);
        }
        /// <summary>
        /// Applies the rblAudited_more choice with an empty note to each ticked row whose pending
        /// checker is the session user. Other ticked rows are skipped without notice. A failed row
        /// only queues an alert, the loop continues, and GvShow then reloads the list.
        /// </summary>
        protected void BtCheckedClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked)
                {
                    if (checkBLL.GetChecker(GridView1.Rows[i].Cells[1].Text, type, "待审批") == mg.MgId)
                    {
                        AppCheck(GridView1.Rows[i].Cells[1].Text, rblAudited_more.SelectedValue, "");
                    }
                }
            }
            GvShow();
        }

        /// <summary>
        /// Clears the selection and the history, then reloads the list. lbIouid is emptied, so
        /// later detail actions have no bid id until a row is selected again.
        /// </summary>
        protected void BtBackClick(object sender, EventArgs e)
        {
            pnApp.Visible = true;
            pnApplist.Visible = false;
            lbIouid.Text = "";
            lbBiaoti.Text = "";
            dlCheck.DataSource = null;
            dlCheck.DataBind();
            GvShow();
        }
        /// <summary>
        /// Builds one history line from the labels bound in each item template. Every entry after
        /// the first gets Image1: shixian.png for decided or transferred states, xuxian.png for
        /// pending ones. A state not listed in the switch leaves lbShow empty.
        /// </summary>
        protected void DlCheckItemDataBound(object sender, DataListItemEventArgs e)
        {

            string show = "";
            Label lbShow = (Label)e.Item.FindControl("lbShow");
            Label lbcheckername = (Label)e.Item.FindControl("lbcheckername");
            Label lbcheckdecided = (Label)e.Item.FindControl("lbcheckdecided");
            Label lbchecknote = (Label)e.Item.FindControl("lbchecknote");
            Label lbchecktime = (Label)e.Item.FindControl("lbchecktime");
            Image image1 = (Image)e.Item.FindControl("Image1");
            Image image2 = (Image)e.Item.FindControl("Image2");
            Panel plCheckOver = (Panel)e.Item.FindControl("plCheckOver");
            // Cleared first, so a last entry that is still pending shows no closing image or
            // panel.
            image2.ImageUrl = "";
            plCheckOver.Visible = false;
            switch (lbcheckdecided.Text)
            {
                case "审核通过":
                    show = lbcheckername.Text + "审核通过，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                    {
                        show = show + "审核留言：" + lbchecknote.Text + " ";
                    }

                    show = show + "审核时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        image1.ImageUrl = "/css/images/shixian.png";
                    }

                    // The last entry is the one at index count minus one, so a count of 4 marks
                    // index 3. During the first bind the count is 0, so nothing matches.
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
                case "审批通过":
                    show = lbcheckername.Text + "审批通过，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                    {
                        show = show + "审批留言：" + lbchecknote.Text + " ";
                    }

                    show = show + "审批时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        image1.ImageUrl = "/css/images/shixian.png";
                    }

                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
                // Pending states never set Image2 or plCheckOver, even on the last entry.
                case "待审核":
                    show = "等待" + lbcheckername.Text + "审核";
                    if (e.Item.ItemIndex > 0)
                    {
                        image1.ImageUrl = "/css/images/xuxian.png";
                    }
                    break;
                case "待审批":
                    show = "等待" + lbcheckername.Text + "审批";
                    if (e.Item.ItemIndex > 0)
                    {
                        image1.ImageUrl = "/css/images/xuxian.png";
                    }
                    break;
                case "审核未通过":
                    show = lbcheckername.Text + "审核未通过，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                    {
                        show = show + "审核留言：" + lbchecknote.Text + " ";
                    }
                    show = show + "审核时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        image1.ImageUrl = "/css/images/shixian.png";
                    }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
                case "审批未通过":
                    show = lbcheckername.Text + "审批未通过，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                    {
                        show = show + "审批留言：" + lbchecknote.Text + " ";
                    }
                    show = show + "审批时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        image1.ImageUrl = "/css/images/shixian.png";
                    }

                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
                // A transfer entry closes the chain in the same way as a decision when it is last.
                case "转审":
                    show = lbcheckername.Text + "：转审，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                    {
                        show = show + "说明：" + lbchecknote.Text + " ";
                    }
                    show = show + "操作时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        image1.ImageUrl = "/css/images/shixian.png";
                    }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;


            }
            lbShow.Text = show;
        }
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division spreads 100% across the cells: 4 cells each get width:25%, while 3
            // cells get 33% each, 99% in all.
            int cwidth = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + cwidth.ToString(mg.Cu()) + "%");
            }
        }
        /// <summary>
        /// Moves each ticked row to the staff member chosen in ddlSqgl. First the session user's
        /// pending entry is set to "转审", then a "待审批" entry with "0" and an empty note is inserted
        /// for the target. The first failure alerts and returns, so rows handled before it stay
        /// transferred and the grid is not reloaded.
        /// </summary>
        protected void BtSqglClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked)
                {
                    //把转交的设置成转审
                    trinfo = checkBLL.Up(GridView1.Rows[i].Cells[1].Text, mg.MgId, "转审", "", "待审批", type);
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                    //授权人插入设置成待审批
                    trinfo = checkBLL.Ins(type, GridView1.Rows[i].Cells[1].Text, ddlSqgl.SelectedItem.Value, ddlSqgl.SelectedItem.Text, "0", "待审批", "");
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                }
            }
            GvShow();
        }
    }
}
