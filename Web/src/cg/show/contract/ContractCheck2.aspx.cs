/*
 * Runs a contract approval page: on first load it checks that a session user exists and belongs to
 * the approval role, then lists the contracts waiting for that user, shows a share link based on a
 * system setting, and fills a transfer dropdown. Selecting a grid row hides the list panel and
 * shows a detail panel with the contract fields, attachment links and check history, plus the
 * decision form when the user may act. Single and batch decisions both go through AppCheck, and a
 * transfer marks the current check and inserts a new pending one. Each action ends by rebinding
 * the grid, and every method that reads mg.MgId first reloads mg from Session.
 */
using CG.BLL;
using GARTATRO.BLL;
using GARTATRO.Model;
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.cg.show.contract
{
    public partial class ContractCheck2 : Page
    {
        private readonly LSPublic LsPublicBLL = new LSPublic();
        private readonly CgClass CgC = new CgClass();
        private readonly CGSystem CgSystemBLL = new CGSystem();
        private readonly CGContract ContractBLL = new CGContract();
        private readonly CGCheck CheckBLL = new CGCheck();
        /// <summary>
        /// Membership lookups against the role in `role` decide who may open the page and who
        /// appears as a transfer target.
        /// </summary>
        private readonly CGPermissioncCategories PermissionCategoriesBLL = new CGPermissioncCategories();//权限成员表
        /// <summary>
        /// Holds the result of the pending-contract query; a non-null StrException means the query
        /// failed and Ds is not bound.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Holds the result of each write call; it is checked for StrException after every update
        /// or insert.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        private Mg mg = new Mg();
        /// <summary>
        /// Record type and role name passed to every check-layer call, so all lookups and writes on
        /// this page are scoped to contracts.
        /// </summary>
        private readonly string type = "合同";
        private readonly string role = "合同管理";
        protected void Page_Load(object sender, EventArgs e)
        {

            // Runs only on the first request; postbacks keep grid, dropdown and panel state
            // through view state.
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }
                mg = (Mg)Session["mg"];
                // Without membership, a startup script shows an alert and sends the browser to the
                // application list, and the return skips loading the grid and dropdown.
                if(!PermissionCategoriesBLL.ExistStaff(mg.MgId,role))
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有审批权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                    return;
                }
                ShowCheckAll();//决定是否显示共享审批
                GvShow();
                ZbglShow();
                
            }
        }
        /// <summary>
        /// 决定是否显示共享审批
        /// </summary>
        private void ShowCheckAll()
        {
            // The link stays visible only when the setting equals the exact string, compared
            // ordinally, so any other value or spelling hides it.
            if(string.Equals(CgSystemBLL.GetShareCheck(),"是", StringComparison.Ordinal))
            {
                HyperLink1.Visible = true;
            }
            else
            {
                HyperLink1.Visible = false;
            }
        }

        private void GvShow()
        {
            pnApp.Visible = true;
            pnApplist.Visible = false;
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Loads the contracts whose check for this user is in the pending status.
            dsinfo = ContractBLL.Select(mg.MgId, "待审批");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
            // The batch approval table is shown only when at least one row was bound, so an empty
            // list hides the batch controls.
            if (GridView1.Rows.Count > 0)
            {
                tb_checdedmore.Visible = true;
            }
            else
            {
                tb_checdedmore.Visible = false;
            }
        }

        private void ZbglShow()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Lists every member of the role; the loop below skips the current user, so a user
            // cannot transfer to themselves.
            System.Data.DataTable dt = PermissionCategoriesBLL.Select("合同管理","所有");
            for(int i=0;i<dt.Rows.Count;i++)
            {
                if(!string.Equals(dt.Rows[i]["staffid"].ToString(),mg.MgId,StringComparison.Ordinal))
                {
                    ListItem item = new ListItem
                    {
                        Text = dt.Rows[i]["staff"].ToString(),
                        Value = dt.Rows[i]["staffid"].ToString()
                    };
                    ddlSqgl.Items.Add(item);
                }
            }
            // The transfer panel appears only when at least one other member exists; with nobody
            // to transfer to, it keeps its markup default.
            if (ddlSqgl.Items.Count>0)
            {
                plSqgl.Visible = true; 
            }
            
        }
        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Column 1 of the grid holds the contract id; it is kept in lbIouid so later postbacks
            // (decision, attachment click) know which contract is open.
            lbIouid.Text = GridView1.Rows[e.NewSelectedIndex].Cells[1].Text;
            System.Data.DataTable dt = ContractBLL.Select(lbIouid.Text);
            if (dt.Rows.Count > 0)
            {
                pnApp.Visible = false;
                pnApplist.Visible = true;
                lbCompany.Text = dt.Rows[0]["company"].ToString();
                lbPrice.Text = dt.Rows[0]["price"].ToString();
                // Builds the Chinese-numeral form of the amount from the label text just set.
                lbNumChinese.Text = LsPublicBLL.NumtoChinese(lbPrice.Text);
                lbBiaoti.Text = dt.Rows[0]["conname"].ToString();
                BulletedList1.Items.Clear();
                if(!string.IsNullOrWhiteSpace(dt.Rows[0]["contractplan"].ToString()))
                {
                    // Attachment names are stored as one '|'-separated string, e.g. "a.pdf|b.doc"
                    // gives two list items; Trim applies only to the whole string.
                    string[] stringplan = dt.Rows[0]["contractplan"].ToString().Trim().Split(new[] { '|' });
                    for (int i = 0; i < stringplan.Length; i++)
                    {
                        BulletedList1.Items.Add(stringplan[i]);
                    }
                }
                lbDepartment.Text = dt.Rows[0]["department"].ToString();
                // Loaded last because ShowChecking reads lbDepartment, which is set just above.
                ShowCheck();
            }
        }
        private void ShowCheck()
        {
            dlCheck.DataSource = CheckBLL.Select(lbIouid.Text, type);
            // The count is reset before the first bind so DlCheckItemDataBound matches no item as
            // last (index == -1); after the count is known, the second bind lets it mark the true
            // last item, e.g. 3 records gives last index 2.
            lbCheckerCount.Text = "0";
            dlCheck.DataBind();
            lbCheckerCount.Text = dlCheck.Items.Count.ToString();
            dlCheck.DataBind();
            ShowChecking();
        }

        private void ShowChecking()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // A result above zero means this user may act on the current check of this contract,
            // which shows the decision form.
            if (CheckBLL.PermitCheckState(lbIouid.Text,role, mg.MgId,lbDepartment.Text, "待审批",type) > 0)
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
            // The decision is saved only if the pending check's assignee is the current user, so a
            // stale page cannot record a decision for someone else.
            if (string.Equals(CheckBLL.GetChecker(lbIouid.Text, type, "待审批"), mg.MgId, StringComparison.Ordinal))
            {
               
                   AppCheck(lbIouid.Text, rblAudited.SelectedValue, tbChecknote.Text.Trim());
                
            }
            // Rebinds the history and re-evaluates the decision form, so it hides once the user's
            // check is no longer pending.
            ShowCheck();
        }
        private void AppCheck(string strAppiouid, string strAudited, string strChecknote)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Writes the decision and note for this user on the contract; on failure an alert is
            // shown and the caller carries on.
            trinfo = ContractBLL.UpCheck1(strAppiouid, mg.MgId, strAudited, strChecknote);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }

        }

        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
           
                if (e.Row.RowType == DataControlRowType.DataRow)
                {
                    // Stores the row's colour in the global script variable c on hover and
                    // restores it on mouseout.
                    e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                    e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                }
         
        }

        protected void CheckBox2CheckedChanged(object sender, EventArgs e)
        {
            // The header checkbox drives the row checkboxes: checked selects every row, unchecked
            // clears every row.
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
            // Downloads the clicked attachment by contract id and the file name shown in the list.
            CgC.DownFile(lbIouid.Text, BulletedList1.Items[e.Index].Text, Page);
        }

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
                    // Batch approval applies one decision with an empty note, and only to selected
                    // rows whose pending check belongs to the current user; other selected rows
                    // are silently skipped.
                    if (string.Equals(CheckBLL.GetChecker(GridView1.Rows[i].Cells[1].Text,type, "待审批"), mg.MgId, StringComparison.Ordinal))
                    {
                        AppCheck(GridView1.Rows[i].Cells[1].Text, rblAudited_more.SelectedValue, "");
                    }
                }
            }
            // Rebinding drops the contracts just decided from the pending list.
            GvShow();
        }



        protected void BtBackClick(object sender, EventArgs e)
        {
            pnApp.Visible = true;
            pnApplist.Visible = false;
            lbIouid.Text = "";
            lbCompany.Text = "";
            lbPrice.Text = "";
            lbNumChinese.Text = "";
            lbBiaoti.Text = "";
            // Clearing and rebinding empties the history list so the next selection starts fresh.
            dlCheck.DataSource = null;
            dlCheck.DataBind();
            GvShow();
        }
        protected void DlCheckItemDataBound(object sender, DataListItemEventArgs e)
        {
            string strms = "";
            Label lbShow = (Label)e.Item.FindControl("lbShow");
            Label lbCheckername = (Label)e.Item.FindControl("lbcheckername");
            Label lbCheckdecided = (Label)e.Item.FindControl("lbcheckdecided");
            Label lbChecknote = (Label)e.Item.FindControl("lbchecknote");
            Label lbChecktime = (Label)e.Item.FindControl("lbchecktime");
            Image img = (Image)e.Item.FindControl("Image1");
            Image img2 = (Image)e.Item.FindControl("Image2");
            Panel plCheckOver = (Panel)e.Item.FindControl("plCheckOver");
            img2.ImageUrl = "";
            plCheckOver.Visible = false;
            // Finished states (passed, failed, transferred) get a solid connector before every
            // item but the first and, on the last item, a closing line and the end panel; pending
            // states get a dashed connector and no end marker.
            switch (lbCheckdecided.Text)
            {
                case "审核通过":
                    strms = lbCheckername.Text + "审核通过，";
                    if (!string.IsNullOrWhiteSpace(lbChecknote.Text))
                    {
                        strms = strms + "审核留言：" + lbChecknote.Text + " ";
                    }
                    strms = strms + "审核时间：" + lbChecktime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        img.ImageUrl = "/css/images/shixian.png";
                    }
                    // lbCheckerCount holds the item count only on the second bind in ShowCheck, so
                    // this matches only then; e.g. count 4 marks the item at index 3.
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        img2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
                case "审批通过":
                    strms = lbCheckername.Text + "审批通过，";
                    if (!string.IsNullOrWhiteSpace(lbChecknote.Text))
                    {
                        strms = strms + "审批留言：" + lbChecknote.Text + " ";
                    }
                    strms = strms + "审批时间：" + lbChecktime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        img.ImageUrl = "/css/images/shixian.png";
                    }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        img2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
                case "待审核":
                    strms = "等待" + lbCheckername.Text + "审核";
                    if (e.Item.ItemIndex > 0)
                    {
                        img.ImageUrl = "/css/images/xuxian.png";
                    }
                    break;
                case "待审批":
                    strms = "等待" + lbCheckername.Text + "审批";
                    if (e.Item.ItemIndex > 0)
                    {
                        img.ImageUrl = "/css/images/xuxian.png";
                    }
                    break;
                case "审核未通过":
                    strms = lbCheckername.Text + "审核未通过，";
                    if (!string.IsNullOrWhiteSpace(lbChecknote.Text))
                    {
                        strms = strms + "审核留言：" + lbChecknote.Text + " ";
                    }
                    strms = strms + "审核时间：" + lbChecktime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        img.ImageUrl = "/css/images/shixian.png";
                    }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        img2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
                case "审批未通过":
                    strms = lbCheckername.Text + "审批未通过，";
                    if (!string.IsNullOrWhiteSpace(lbChecknote.Text))
                    {
                        strms = strms + "审批留言：" + lbChecknote.Text + " ";
                    }
                    strms = strms + "审批时间：" + lbChecktime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        img.ImageUrl = "/css/images/shixian.png";
                    }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        img2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
                case "转审":
                    strms = lbCheckername.Text + "：转审，";
                    if (!string.IsNullOrWhiteSpace(lbChecknote.Text))
                    {
                        strms = strms + "说明：" + lbChecknote.Text + " ";
                    }
                    strms = strms + "操作时间：" + lbChecktime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        img.ImageUrl = "/css/images/shixian.png";
                    }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        img2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
            }
            lbShow.Text = strms;
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Column 6 is hidden in every row type, header included, but still counts in
            // Cells.Count below.
            e.Row.Cells[6].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division spreads widths evenly, e.g. 7 cells give 100 / 7 = 14% each.
            int colspan = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + colspan.ToString(mg.Cu()) + "%");
            }
        }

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
                        // A transfer first marks this user's pending check on the row as
                        // transferred, then adds a new pending check for the selected member.
                        trinfo = CheckBLL.Up(GridView1.Rows[i].Cells[1].Text, mg.MgId, "转审","", "待审批",type);
                        if (trinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                            // Returning on error leaves earlier selected rows already transferred
                            // and skips the grid refresh.
                            return;
                        }
                        trinfo=CheckBLL.Ins(type,GridView1.Rows[i].Cells[1].Text, ddlSqgl.SelectedItem.Value, ddlSqgl.SelectedItem.Text ,"0","待审批","");
                        if (trinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                            return;
                        }
                }
            }
            // Rebinding removes transferred contracts, since they are no longer pending for this
            // user.
            GvShow();
        }
    }
}
