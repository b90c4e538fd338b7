/*
 * Lists warehousing records by audit state and lets a user with audit rights audit one record or a
 * checked set. The filter rbl drives GvShow, which rebinds the grid and shows the bulk-audit panel
 * only when rows exist. Selecting a row loads its detail and stores its id in lbId; BtTijiaoClick
 * then audits that id with the rblAudited choice. Single and bulk audit both go through
 * AuditChecked. It rechecks the session and audit right, skips records already marked "通过", and
 * calls UpdateWarehousing. The grid is rebound afterwards.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.sb.show
{
    /// <summary>
    /// 库存入账审核
    /// </summary>
    public partial class WarehousingChecked : System.Web.UI.Page
    {
        private readonly SB.BLL.SBSystem sb_systemBLL = new SB.BLL.SBSystem();
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly SB.BLL.SBWarehousing warehousingBLL = new SB.BLL.SBWarehousing();
        private TransitInfo trinfo = new TransitInfo();
        private readonly LsClass LsC = new LsClass();
        /// <summary>
        /// Set from Session["mg"] on first load and in AuditChecked; on other postbacks it stays a
        /// new Mg, which RowCreated still formats with.
        /// </summary>
        private Mg mg = new Mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Page.IsPostBack)
            {
            }
            else
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }
                // Audit right means SelectRows returns a positive count for the user's MgId;
                // without it only an alert is shown and the grid stays unbound.
                mg = (Mg)Session["mg"];

                //是否有审核权限
                if (sb_systemBLL.SelectRows(mg.MgId) <= 0)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        @"<script>alert('您没有审核权限。')</script>");
                }
                else
                {
                    GvShow();
                }
            }
        }

        /// <summary>
        /// 绑定表格
        /// </summary>
        private void GvShow()
        {
            // rbl's selected value is the audit-state filter passed to SelectWarehousing.
            dsinfo = warehousingBLL.SelectWarehousing(rbl.SelectedValue);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    @"<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            // Bound to the whole DataSet, so the GridView shows its first table.
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();

            // The bulk-audit panel appears only when there are rows to check.
            if (GridView1.Rows.Count > 0)
            {
                tb_checdedmore.Visible = true;
            }
            else
            {
                tb_checdedmore.Visible = false;
            }
        }

        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // On this page the record id is in cell 1, which GridView1RowCreated hides.
            var strId = GridView1.Rows[e.NewSelectedIndex].Cells[1].Text;

            dsinfo = warehousingBLL.SelectId(strId);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    @"<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            // An id with no record leaves the detail view as it was.
            if (dsinfo.Ds.Tables[0].Rows.Count <= 0)
                return;
            
            Literal1.Text = "<script language='javascript'>doSubmit2();</script>";

            var dt = dsinfo.Ds.Tables[0];

            // lbId carries the selected id to BtTijiaoClick on the next postback.
            lbId.Text = dt.Rows[0]["id"].ToString();
            lbDevicenumber.Text = dt.Rows[0]["devicenumber"].ToString();
            lbDevicename.Text = dt.Rows[0]["devicename"].ToString();
            lbConfiguration.Text = dt.Rows[0]["configuration"].ToString();
            lbCategories.Text = dt.Rows[0]["categories"].ToString();
            lbSn.Text = dt.Rows[0]["sn"].ToString();
            lbType.Text = dt.Rows[0]["type"].ToString();
            lbTestingdays.Text = dt.Rows[0]["testingdays"].ToString();
            lbTestingtime.Text = dt.Rows[0]["testingtime"].ToString();
            lbUnitprice.Text = dt.Rows[0]["unitprice"].ToString();
            lbUnit.Text = dt.Rows[0]["unit"].ToString();
            lbInitialinventory.Text = dt.Rows[0]["initialinventory"].ToString();
            lbTransactor.Text = dt.Rows[0]["transactor"].ToString();
            lbSupplier.Text = dt.Rows[0]["supplier"].ToString();
            lbInvoice.Text = dt.Rows[0]["invoice"].ToString();
            lbProducers.Text = dt.Rows[0]["producers"].ToString();
            lbWarrantydate.Text = dt.Rows[0]["warrantydate"].ToString();
            lbAuditernumber.Text = dt.Rows[0]["auditernumber"].ToString();
            lbAuditer.Text = dt.Rows[0]["auditer"].ToString();
            lbAudited.Text = dt.Rows[0]["audited"].ToString();
            lbManager.Text = dt.Rows[0]["manager"].ToString();
            lbIntostoragetime.Text = dt.Rows[0]["intostoragetime"].ToString();
            lbLocation.Text = dt.Rows[0]["locationname"].ToString();
            lbState.Text = dt.Rows[0]["state"].ToString();
            //图片
            var strimgurl = dt.Rows[0]["picurl"].ToString().Trim();
            if (!string.IsNullOrWhiteSpace(strimgurl))
            {
                imgBt.Visible = true;
                // Thumbnail from sb\s\; ImgBtClick uses the name kept in AlternateText to open the
                // large copy from sb\l\.
                imgBt.ImageUrl = "/share/Img.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "sb\\s\\" + strimgurl);
                imgBt.AlternateText = strimgurl;
            }
            else
            {
                imgBt.Visible = false;
                imgBt.ImageUrl = "";
                imgBt.AlternateText = strimgurl;
            }
        }


        /// <summary>
        /// 设备入库审核提交审核结果
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtTijiaoClick(object sender, EventArgs e)
        {
            // Audits the id stored by GridView1SelectedIndexChanging, rebinds the grid to show the
            // new state, then clears lbId.
            AuditChecked(lbId.Text,rblAudited.SelectedItem.Value);
            GvShow();
            lbId.Text = "";
        }

        /// <summary>
        /// 表格数据行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Only data rows get the hover effect; header and footer rows are left alone.
            if (e.Row.RowType != DataControlRowType.DataRow) return;

            //表格行鼠标效果
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides the id column while keeping its text readable for selection and bulk audit.
            e.Row.Cells[1].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");//自动换行

            // Integer percentage over all cells, the hidden one included; e.g. 6 cells give 16%
            // each.
            var width = 100 / e.Row.Cells.Count;
            for (var i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");
            }
        }

        protected void CheckBox2CheckedChanged(object sender, EventArgs e)
        {
            // Copies the header CheckBox2 state to the CheckBox1 of every row on the current grid
            // page.
            if (((CheckBox)GridView1.HeaderRow.FindControl("CheckBox2")).Checked)
            {
                // 设置表头中列头复选框的选中状态为 True 
                for (var i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = true;
                }
            }
            else
            {
                // 设置表头中列头复选框的选中状态为 false 
                for (var i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = false;
                }
            }
        }

        /// <summary>
        /// 多条审核
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtCheckedClick(object sender, EventArgs e)
        {
            // Audits each checked row with the bulk choice from rblAudited_more, reading the id
            // from hidden cell 1; the grid is rebound once after the loop.
            for (var i = 0; i < GridView1.Rows.Count; i++)
            {
                if (!((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked) continue;

                AuditChecked(GridView1.Rows[i].Cells[1].Text.Trim(),rblAudited_more.SelectedItem.Value);
            }
            GvShow();
        }

        /// <summary>
        /// 审核
        /// </summary>
        /// <param name="strId"></param>
        /// <param name="strAudited"></param>
        private void AuditChecked(string strId,string strAudited)
        {
            // Checked again on every call because this runs on postbacks, where Page_Load did not
            // load mg.
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            // The audit right is re-verified for every record, including each row of a bulk audit.
            mg = (Mg)Session["mg"];

            //是否有审核权限
            if (sb_systemBLL.SelectRows(mg.MgId) <= 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    @"<script>alert('您没有审核权限。')</script>");
                return;
            }

            dsinfo = warehousingBLL.SelectId(strId);
            if (dsinfo.StrException != null)
            {
                // Every alert here registers under the same type and empty key, so within one
                // request only the first registration is rendered; in a bulk audit, later messages
                // are not shown.
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    @"<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            // Missing records and records already audited as "通过" are skipped without a message,
            // so a passed record cannot be audited again.
            if (dsinfo.Ds.Tables[0].Rows.Count <= 0) return;
            if (dsinfo.Ds.Tables[0].Rows[0]["audited"].ToString() == "通过") return;

            // Writes the result with the current user's login and name as the auditor.
            trinfo = warehousingBLL.UpdateWarehousing(strId, mg.MgLogin, mg.MgName, strAudited);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    @"<script>alert('" + trinfo.StrException + "')</script>");
            }
            else
            {
                // On success, emits a call to the client function btnclose.
                Literal1.Text = "<script language='javascript'>btnclose();</script>";
            }
        }

        /// <summary>
        /// 设备图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void ImgBtClick(object sender, ImageClickEventArgs e)
        {
            // Large image path: same file name as the thumbnail, but under sb\l\.
            var imgurl = "/share/ImgShow.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "sb\\l\\" + imgBt.AlternateText);

            // Opens the image page in a new window through a script written straight into the
            // response.
            Response.Write("<script>" + "window.open('" + imgurl + "','_blank')" + "</script>");
        }
      
        protected void RblSelectedIndexChanged(object sender, EventArgs e)
        {
            // The grid is rebound for the new filter before the audit choices are adjusted.
            GvShow();

            // When the filter's second option is chosen, the second audit choice is removed from
            // both lists, leaving one option. Any other filter adds it back with text "审核不通过" and
            // value "审核未通过". The count checks stop a list from losing its first item or gaining a
            // duplicate.
            if (rbl.SelectedIndex == 1)
            {
                if (rblAudited_more.Items.Count > 1)
                {
                    rblAudited_more.Items.RemoveAt(1);
                }

                if (rblAudited.Items.Count > 1)
                {
                    rblAudited.Items.RemoveAt(1);
                }
            }
            else
            {
                var li = new ListItem {Text = "审核不通过", Value = "审核未通过"};

                if (rblAudited_more.Items.Count == 1)
                {
                    rblAudited_more.Items.Add(li);
                }

                if (rblAudited.Items.Count == 1)
                {
                    rblAudited.Items.Add(li);
                }
            }
        }

        protected void LinkButton3Click(object sender, EventArgs e)
        {
            // Goes back to the search page.
            Response.Redirect("WarehousingCheckSearch.aspx");
        }
    }
}
