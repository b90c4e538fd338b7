/*
 * Lets an administrator review warehousing records. Page_Load checks the session and permission,
 * then Gvshow fills GridView1 with records filtered by the rbl choice. Selecting a row loads that
 * record into read-only labels and runs the client doSubmit2 script. The single submit button and
 * the batch button both send an audit value, from rblAudited or rblAudited_more, through
 * AuditCchecked to UpdateWarehousing, and then the grid is rebound. The hidden second grid column
 * carries each record's id, which both paths read.
 */
using LS;
using GARTATRO.Model;
using System;
using System.Web.UI.WebControls;
using System.Web.UI;
using SB.BLL;

namespace Web.sb.admin
{
    public partial class LWarehousingAudit : System.Web.UI.Page
    {
        /// <summary>
        /// Shared by Gvshow and the selection handler; each call overwrites it with its own query
        /// result.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly SBWarehousing warehousingBLL = new SBWarehousing();
        private TransitInfo trinfo = new TransitInfo();
        Mg mg = new Mg();
        private readonly LsClass LsC = new LsClass();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a session object the request is sent to /admin/Default.aspx before mg is
            // read.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            LsC.PermissionsAdmin(Page, "设备", mg.MgLogin, mg.MgRank);
            // Binds only on first load; on postbacks the grid, its checkboxes and the labels come
            // back from view state.
            if (!Page.IsPostBack)
            {
                Gvshow();
            }
        }

        private void Gvshow()
        {
            // On an error the alert is shown and the grid keeps whatever it held before.
            dsinfo = warehousingBLL.SelectWarehousing(rbl.SelectedValue);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
            // The batch audit controls are shown only when at least one row is listed.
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
            // Cells[1] is the column hidden in GridView1RowCreated; its text is the record id.
            var newId = GridView1.Rows[e.NewSelectedIndex].Cells[1].Text;
            dsinfo = warehousingBLL.SelectId(newId);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            // An empty result leaves the labels as they were and does not open the dialog.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // The first audit option is reselected on every selection so an earlier choice
                // does not carry over.
                rblAudited.Items[0].Selected = true;
                Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
                var dt = dsinfo.Ds.Tables[0];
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
                lbAcountingdocumentsid.Text = dt.Rows[0]["accountingdocumentsid"].ToString();
                lbProducers.Text = dt.Rows[0]["producers"].ToString();
                lbWarrantydate.Text = dt.Rows[0]["warrantydate"].ToString();
                lbAuditernumber.Text = dt.Rows[0]["auditernumber"].ToString();
                lbAuditer.Text = dt.Rows[0]["auditer"].ToString();
                lbAudited.Text = dt.Rows[0]["audited"].ToString();
                lbManager.Text = dt.Rows[0]["manager"].ToString();
                lbIntostoragetime.Text = dt.Rows[0]["intostoragetime"].ToString();
                lbLocation.Text = dt.Rows[0]["locationname"].ToString();
                lbState.Text = dt.Rows[0]["state"].ToString();
                // AlternateText keeps the bare file name, even when it is empty, so ImgBtClick can
                // build the link later.
                var imgurl = dt.Rows[0]["picurl"].ToString().Trim();
                if (!string.IsNullOrWhiteSpace(imgurl))
                {
                    imgBt.Visible = true;
                    imgBt.ImageUrl = "/share/Img.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "sb\\s\\" + imgurl);
                    imgBt.AlternateText = imgurl;
                }
                else
                {
                    imgBt.Visible = false;
                    imgBt.ImageUrl = "";
                    imgBt.AlternateText = imgurl;
                }
            }
        }

        protected void BtTijiaoClick(object sender, EventArgs e)//提交按钮
        {
            // lbId.Text comes from the last row selection, so submitting depends on that earlier
            // postback.
            AuditCchecked(lbId.Text, rblAudited.SelectedItem.Value);
            Literal1.Text = "<script language='javascript'>btnclose();</script>";
            Gvshow();
            // Cleared after the rebind, so a later submit without a new selection sends an empty
            // id.
            lbId.Text = "";
        }

        /// <summary>
        /// Checks the session again because the batch handler calls this once per checked row.
        /// </summary>
        private void AuditCchecked(string strId, string strAudited)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            trinfo = warehousingBLL.UpdateWarehousing(strId, mg.MgLogin, mg.MgName, strAudited);
            // Every alert here uses the same type and empty key, so within one request only the
            // first registered alert reaches the browser.
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[1].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division over all cells, the hidden one included: with 7 cells each gets
            // 14%, and the widths sum to 98%.
            var num = 100 / e.Row.Cells.Count;
            for (var i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + num.ToString(mg.Cu()) + "%");
            }
        }

        protected void CheckBox2CheckedChanged(object sender, EventArgs e)//全选
        {
            // The header checkbox sets every row's CheckBox1 to its own state on the server side.
            CheckBox cball = (CheckBox)GridView1.HeaderRow.FindControl("CheckBox2");
            if (cball.Checked == true)//实现全选
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    CheckBox cb = (CheckBox)GridView1.Rows[i].FindControl("CheckBox1");
                    cb.Checked = true;
                }
            }
            else
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    CheckBox cb = (CheckBox)GridView1.Rows[i].FindControl("CheckBox1");
                    cb.Checked = false;
                }
            }
        }

        protected void BtCheckedClick(object sender, EventArgs e)//多选审核
        {
            // Each checked row is updated by its own UpdateWarehousing call, and all of them get
            // the same rblAudited_more value.
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                CheckBox cb = (CheckBox)GridView1.Rows[i].FindControl("CheckBox1");
                if (cb.Checked == true)//如果该复选框选中
                {
                    AuditCchecked(GridView1.Rows[i].Cells[1].Text.Trim(), rblAudited_more.SelectedItem.Value);
                }
            }
            Gvshow();
        }

        protected void ImgBtClick(object sender, ImageClickEventArgs e)
        {
            // Uses the same file name as the thumbnail but the sb\l folder, and writes a script
            // that opens it in a new window.
            string myurl = "/share/ImgShow.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "sb\\l\\" + imgBt.AlternateText);
            Response.Write("<script>window.open('" + myurl + "','_blank')</script>");
        }

        protected void RblSelectedIndexChanged(object sender, EventArgs e)
        {
            Gvshow();
            // With rbl index 1, only the first audit option is left in both lists. Otherwise the
            // second option is restored with value 审核未通过. The count checks stop repeated changes
            // from removing or adding it twice.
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
                var li = new ListItem { Text = "审核不通过", Value = "审核未通过" };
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
    }
}
