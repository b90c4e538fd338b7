/*
 * Lets a user whose rank contains "超级管理员" or "设备管理员" browse warehousing records filtered by the
 * audit value chosen in rblAudited, view one in a detail panel, and delete records singly or in
 * bulk. gvshow is the shared step that queries, counts, pages and binds; handlers call it after
 * changes, and it closes the detail panel. A delete goes ahead only when the session's mgname
 * equals the record's manager field or the rank contains "超级管理员", and only when audited is not
 * "通过". The record's small and large picture files are removed before its database row, and the id
 * travels through hidden grid cell 1 and lbId.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using LS;
using System.IO;

namespace Web.sb.admin
{
public class login_warehousing_edit : System.Web.UI.Page
{
    protected System.Web.UI.HtmlControls.HtmlHead Head1;
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    protected RadioButtonList rblAudited;
    protected Label lbMessage;
    protected GridView GridView1;
    protected Button btDelAll;
    protected System.Web.UI.HtmlControls.HtmlTableCell allowpage;
    protected Panel Panel1;
    protected Label lbDevicename;
    protected Label lbDevicenumber;
    protected Label lbCategories;
    protected ImageButton imgBt;
    protected Label lbConfiguration;
    protected Label lbInitialinventory;
    protected Label lbUnit;
    protected Label lbSn;
    protected Label lbType;
    protected Label lbTestingdays;
    protected Label lbTestingtime;
    protected Label lbUnitprice;
    protected Label lbManager;
    protected Label lbIntostoragetime;
    protected Label lbTransactor;
    protected Label lbSupplier;
    protected Label lbInvoice;
    protected Label lbAcountingdocumentsid;
    protected Label lbProducers;
    protected Label lbWarrantydate;
    protected Label lbAuditernumber;
    protected Label lbAuditer;
    protected Label lbAudited;
    protected Label lbState;
    protected Label lbLocation;
    protected Label lbId;
    protected Button btDel;
    protected Button btBack;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["mg"] == null)
        {
            Response.Redirect("/admin/default.aspx");
        }
        mg = (GARTATRO.Model.mg)Session["mg"];

        // Both rank checks are substring tests, so a rank containing either text passes.
        if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("设备管理员"))
        {
            Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
            Response.End();
        }

        if (!IsPostBack)
        {
            // A filter passed in the query string, as a pager link does, preselects the radio list
            // before the first query.
            if (Request.QueryString["audited"] != null)
            {
                rblAudited.SelectedValue = Server.UrlDecode(Request.QueryString["audited"]);
            }
            gvshow();
        }
    }
    private void gvshow()
    {
        // A missing page parameter gives 0. The filter is rblAudited.Text, the list's selected
        // value, so the grid matches the choice shown on the page.
        nPage = System.Convert.ToInt32(Request.QueryString["page"], mg.cu());
        dsinfo = warehousingBLL.select_Warehousing(rblAudited.Text,nPage);
        if (dsinfo.strException != null)
        {
            this.Page.ClientScript.RegisterStartupScript(this.GetType(),
                "", "<script>alert('" + dsinfo.strException + "')</script>");
            return;
        }
        // Shows the total number of matching records, not just the count on this page.
        lbMessage.Text = "共查到" + dsinfo.dsrowscount.ToString(mg.cu()) + "条记录。";
        // Pager links appear only above 20 rows, at 20 per page, with the filter appended so
        // paging keeps it. With 20 rows or fewer the cell is not rewritten.
        if (dsinfo.dsrowscount > 20)
        {
            allowpage.InnerHtml = "";
            GARTATRO.Model.allowpaging p = Allowpages.AllowpageList(dsinfo.dsrowscount, 20, nPage, strPageName,
                "audited=" + Server.UrlEncode(rblAudited.Text) + "&"
                );
            allowpage.InnerHtml = p.strHtml;
        }
        GridView1.DataSource = dsinfo.ds;
        GridView1.DataBind();
        // The bulk-delete button is shown only when the current page has rows.
        if (GridView1.Rows.Count > 0)
        {
            btDelAll.Visible = true;
        }
        else
        {
            btDelAll.Visible = false;
        }
        Panel1.Visible = false;
    }
    protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
    {
        // Cell 1 carries the record id even though RowCreated hides it.
        string strId = GridView1.Rows[e.NewSelectedIndex].Cells[1].Text;
        dsinfo = warehousingBLL.select_Id(strId);
        if (dsinfo.strException != null)
        {
            this.Page.ClientScript.RegisterStartupScript(this.GetType(),
                "", "<script>alert('" + dsinfo.strException + "')</script>");
            return;
        }
        if (dsinfo.ds.Tables[0].Rows.Count > 0)
        {
            Panel1.Visible = true;
            System.Data.DataTable dt = dsinfo.ds.Tables[0];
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
            lbLocation.Text = dt.Rows[0]["location"].ToString();
            lbState.Text = dt.Rows[0]["state"].ToString();
            // The picture file name is stored in AlternateText; btDel_Click and imgBt_Click read
            // it back from there rather than from the record.
            string strImg = dt.Rows[0]["picurl"].ToString().Trim();
            if (!string.IsNullOrWhiteSpace(strImg))
            {
                imgBt.Visible = true;
                imgBt.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "sb\\s\\" + strImg);
                imgBt.AlternateText = strImg;
            }
            else
            {
                imgBt.Visible = false;
                imgBt.ImageUrl = "";
                imgBt.AlternateText = strImg;
            }
        }
    }
    /// <summary>
    /// dsinfo is shared by every query on the page, and each call replaces it.
    /// </summary>
    private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
    private SB.BLL.SB_warehousing warehousingBLL = new SB.BLL.SB_warehousing();
    private GARTATRO.BLL.LS_Allowpaging Allowpages = new GARTATRO.BLL.LS_Allowpaging();
    private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();

    private GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
    private lspublic lspub = new lspublic();
    private int nPage;
    private string strPageName = "login_warehousing_edit.aspx";
    /// <summary>
    /// Deletes the record shown in the panel. The record is read again by lbId, so the ownership
    /// and audit checks use current data. The file names to delete, however, come from
    /// imgBt.AlternateText as it was set when the record was selected.
    /// </summary>
    protected void btDel_Click(object sender, EventArgs e)
    {
        if (Session["mg"] == null)
        {
            Response.Redirect("/admin/default.aspx");
        }
        mg = (GARTATRO.Model.mg)Session["mg"];
        dsinfo = warehousingBLL.select_Id(lbId.Text);
        if (dsinfo.strException != null)
        {
            this.Page.ClientScript.RegisterStartupScript(this.GetType(),
                "", "<script>alert('" + dsinfo.strException + "')</script>");
            Panel1.Visible = false;
            return;
        }
        if (dsinfo.ds.Tables[0].Rows.Count > 0)
        {
            // The stored manager must equal the session's mgname exactly, unless the rank contains
            // "超级管理员". Anyone else gets a refusal alert and nothing changes.
            if (mg.mgname == dsinfo.ds.Tables[0].Rows[0]["manager"].ToString() || mg.mgrank.Contains("超级管理员"))
            {
                // Records already "通过" are left alone with no message, and the panel is closed at
                // the end.
                if (dsinfo.ds.Tables[0].Rows[0]["audited"].ToString() !="通过")
                {
                    // Both picture sizes share the file name, one under sb\s and one under sb\l.
                    // Each is deleted only if it exists, so a missing file raises no error.
                    if (!string.IsNullOrWhiteSpace(imgBt.AlternateText))
                    {
                        string strImgsPath = lspub.filemappath() + "sb\\s\\" + imgBt.AlternateText;
                        string strImglPath = lspub.filemappath() + "sb\\l\\" + imgBt.AlternateText;
                        if (System.IO.File.Exists(strImgsPath))
                        {
                            System.IO.File.Delete(strImgsPath);
                        }
                        if (System.IO.File.Exists(strImglPath))
                        {
                            System.IO.File.Delete(strImglPath);
                        }
                    }
                    trinfo = warehousingBLL.delWarehousing(lbId.Text);
                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(),
                            "", "<script>alert('" + trinfo.strException + "')</script>");
                        Panel1.Visible = false;
                        return;
                    }
                    // A success alert appears only when the data layer reports at least one row
                    // removed. With zero rows there is no message, but the grid is still reloaded.
                    if (trinfo.rowsnum > 0)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(),
                            "", "<script>alert('删除成功。')</script>");
                    }
                    gvshow();
                }
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(),
                    "", "<script>alert('此设备为其它管理员添加，您没有操作权限。')</script>");
            }
        }
        // Reached on every path that does not return early, closing the detail view.
        Panel1.Visible = false;
    }
    protected void btBack_Click(object sender, EventArgs e)
    {
        // Closes the detail panel without reloading or changing anything.
        Panel1.Visible = false;
    }
    protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
    {
        // Hides the id column in every row, the header included.
        e.Row.Cells[1].Visible = false;
    }
    protected void CheckBox2_CheckedChanged(object sender, EventArgs e)
    {
        // The header checkbox sets every row checkbox on the current page to its own state.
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
    /// <summary>
    /// Deletes every checked row on the current page under the same ownership and audit rules as
    /// btDel_Click. It takes the picture name from the fetched record's picurl field instead of
    /// from the panel.
    /// </summary>
    protected void btDelAll_Click(object sender, EventArgs e)
    {
        if (Session["mg"] == null)
        {
            Response.Redirect("/admin/default.aspx");
        }
        mg = (GARTATRO.Model.mg)Session["mg"];
        for (int i = 0; i < GridView1.Rows.Count; i++)
        {
            if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked)
            {
                dsinfo = warehousingBLL.select_Id(GridView1.Rows[i].Cells[1].Text.Trim());
                // A read or delete error stops the loop at once. Later checked rows are not
                // processed and the grid is not reloaded, but rows already handled stay deleted.
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(),
                        "", "<script>alert('" + dsinfo.strException + "')</script>");
                    Panel1.Visible = false;
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    if (mg.mgname == dsinfo.ds.Tables[0].Rows[0]["manager"].ToString() || mg.mgrank.Contains("超级管理员"))
                    {
                        // Rows already "通过" are skipped without a message.
                        if (dsinfo.ds.Tables[0].Rows[0]["audited"].ToString() !="通过")
                        {
                            // The picture name is used untrimmed here, unlike the selection
                            // handler, which trims it.
                            if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["picurl"].ToString()))
                            {
                                string strImgsPath = lspub.filemappath() + "sb\\s\\" + dsinfo.ds.Tables[0].Rows[0]["picurl"].ToString();
                                string strImglPath = lspub.filemappath() + "sb\\l\\" + dsinfo.ds.Tables[0].Rows[0]["picurl"].ToString();
                                if (System.IO.File.Exists(strImgsPath))
                                {
                                    System.IO.File.Delete(strImgsPath);
                                }
                                if (System.IO.File.Exists(strImglPath))
                                {
                                    System.IO.File.Delete(strImglPath);
                                }
                            }
                            trinfo = warehousingBLL.delWarehousing(GridView1.Rows[i].Cells[1].Text.Trim());
                            if (trinfo.strException != null)
                            {
                                this.Page.ClientScript.RegisterStartupScript(this.GetType(),
                                    "", "<script>alert('" + trinfo.strException + "')</script>");
                                Panel1.Visible = false;
                                return;
                            }
                        }
                    }
                    else
                    {
                        // Rows owned by another manager raise a refusal alert, and the loop goes
                        // on. Because the alert is registered under one type and an empty key, it
                        // appears once however many rows are refused.
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(),
                            "", "<script>alert('有设备为其他管理员添加，您没有操作权限。')</script>");
                    }
                }
            }
        }
        Panel1.Visible = false;
        // The grid is reloaded once, after all checked rows have been handled.
        gvshow();

    }
    /// <summary>
    /// Changing the filter checks the session and rank again. A failed rank check here registers a
    /// startup script and returns instead of ending the response, so the page still renders but the
    /// grid is not queried again.
    /// </summary>
    protected void rblAudited_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (Session["mg"] == null)
        {
            Response.Redirect("/admin/default.aspx");
        }
        mg = (GARTATRO.Model.mg)Session["mg"];
        if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("设备管理员"))
        {
            ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
            return;
        }
        // gvshow still reads page from the query string. After arriving through a pager link with
        // page=3, the new filter is also queried at page 3.
        gvshow();
    }
    protected void imgBt_Click(object sender, ImageClickEventArgs e)
    {
        // Opens the large copy in sb\l of the picture named in AlternateText, in a new window
        // through an inline script.
        string strImg = "/share/imgshow.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath()+ "sb\\l\\"+ imgBt.AlternateText);
        Response.Write("<script>window.open('" + strImg + "','_blank')</script>");

    }
}
}
