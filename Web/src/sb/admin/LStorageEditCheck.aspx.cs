/*
 * Lists pending storage edit records and lets a reviewer approve or reject the ticked ones in one
 * batch. GvShow loads the records and shows the batch controls only when rows exist.
 * BtCheckedClick builds one verdict text, then for each ticked row looks up the edit record's new
 * value and calls UpdateStorageEdit. For a picture edit being approved, it also replaces the files
 * on disk. The code relies on fixed grid positions: cell 1 holds the hidden key for
 * SelectStorageEditId, cell 4 the field name, and cells 5 and 6 the old and new picture links.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Web.sb.admin
{
    public class LStorageEditCheck : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected Label lbMessage;
        protected GridView GridView1;
        protected HtmlTable tb_checdedmore;
        protected RadioButtonList rblAudited_more;
        protected Label lbNochecktext;
        protected TextBox tbNoChecktext;
        protected Button btCheck;

        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        readonly SB.BLL.SBStorage storageBLL = new SB.BLL.SBStorage();
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        readonly LsClass LsC = new LsClass();
        /// <summary>
        ///页面初始化
       ///</summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null) { Response.Redirect("/admin/Default.aspx"); }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // The permission check runs on every request, before any handler.
            LsC.PermissionsAdmin(Page, "设备", mg.MgLogin, mg.MgRank);
            if (!Page.IsPostBack)
            {
                GvShow();
            }
        }
        /// <summary>
       ///动态GridView
       ///</summary>
        void GvShow()
        {
            dsinfo = storageBLL.SelectStorageEdit();
            if (dsinfo.StrException != null) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>"); return; }
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
            if (GridView1.Rows.Count > 0)
            {
                // The batch review controls are shown only when something is pending.
                tb_checdedmore.Visible = true;
                lbMessage.Text = string.Empty;
            }
            else
            {
                tb_checdedmore.Visible = false;
                lbMessage.Text = "没有待审核的库存修改记录";
            }
        }
        /// <summary>
       ///多个全选按钮
       ///</summary>
        protected void CheckBox2CheckedChanged(object sender, EventArgs e)
        {
            // The header box ticks or unticks the row box in every row currently in the grid.
            if (((CheckBox)GridView1.HeaderRow.FindControl("CheckBox2")).Checked)
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                { ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = true; }
            }
            else
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                { ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = false; }
            }
        }
        /// <summary>
       ///GridView上审核按钮
       ///</summary>
        protected void BtCheckedClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null) { Response.Redirect("/admin/Default.aspx"); }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // A rejection needs a reason. For example, the reason "wrong model" gives the verdict
            // "审核未通过，原因是：wrong model".
            string checkedText = "审核通过";
            if (rblAudited_more.SelectedValue == "审核未通过")
            {
                if (string.IsNullOrWhiteSpace(tbNoChecktext.Text))
                { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填写审核未通过原因。')</script>"); return; }
                checkedText = rblAudited_more.SelectedValue + "，原因是：" + tbNoChecktext.Text.Trim();
            }
            // Rows are processed in grid order. If a lookup fails on a picture row, the handler
            // returns and rows already updated stay updated.
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked)//是否被选中
                {
                    // pic_url_new stays "" for a rejected picture edit or a record already
                    // approved, and that empty value is passed as the new value.
                    string pic_url_new = "";
                    if (GridView1.Rows[i].Cells[4].Text.Trim() == "设备图片")
                    {
                        //通过更改名称，删除原图
                        dsinfo = storageBLL.SelectStorageEditId(GridView1.Rows[i].Cells[1].Text.Trim());
                        if (dsinfo.StrException != null) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>"); return; }
                        // Files are swapped only when approving a record that is not already
                        // approved. A record approved at creation had its files handled in
                        // LStorageEdit.
                        if (dsinfo.Ds.Tables[0].Rows.Count > 0 && checkedText == "审核通过" && !string.Equals(dsinfo.Ds.Tables[0].Rows[0]["checked"].ToString().Trim(), "审核通过",StringComparison.Ordinal))
                        {
                            LsC.DelFile("sb\\s", dsinfo.Ds.Tables[0].Rows[0]["projectcontentold"].ToString().Trim()); LsC.DelFile("sb\\l", dsinfo.Ds.Tables[0].Rows[0]["projectcontentold"].ToString().Trim());

                            string strImgsPath = LsC.FileMappath() + "sb\\s\\" + dsinfo.Ds.Tables[0].Rows[0]["projectcontentnew"].ToString().Trim();
                            string strImglPath = LsC.FileMappath() + "sb\\l\\" + dsinfo.Ds.Tables[0].Rows[0]["projectcontentnew"].ToString().Trim();

                            // Removes the one character just before the last '_' or '.'. For
                            // example, in "A001_.jpg" the last of these is '.' at index 5, so
                            // index 4 is removed, giving "A001.jpg".
                            pic_url_new = dsinfo.Ds.Tables[0].Rows[0]["projectcontentnew"].ToString().Trim().Remove(dsinfo.Ds.Tables[0].Rows[0]["projectcontentnew"].ToString().Trim().LastIndexOfAny("_.".ToCharArray()) - 1, 1);

                            // Each size is moved only if it exists. Any file already at the target
                            // name is deleted first, because FileInfo.MoveTo throws when the
                            // destination exists.
                            if (System.IO.File.Exists(strImgsPath))
                            {
                                LsC.DelFile("sb\\s", pic_url_new);
                                System.IO.FileInfo fi = new System.IO.FileInfo(strImgsPath);
                                fi.MoveTo(LsC.FileMappath() + "sb\\s\\" + pic_url_new);
                            }
                            if (System.IO.File.Exists(strImglPath))
                            {
                                LsC.DelFile("sb\\l", pic_url_new);
                                System.IO.FileInfo fi = new System.IO.FileInfo(strImglPath);
                                fi.MoveTo(LsC.FileMappath() + "sb\\l\\" + pic_url_new);
                            }
                        }
                    }
                    else
                    {
                        // The grid shows category/location names; the stored new value (number/id) is applied.
                        dsinfo = storageBLL.SelectStorageEditId(GridView1.Rows[i].Cells[1].Text.Trim());
                        if (dsinfo.StrException == null && dsinfo.Ds.Tables[0].Rows.Count > 0)
                        { pic_url_new = dsinfo.Ds.Tables[0].Rows[0]["projectcontentnew"].ToString(); }
                    }
                    // The result of the update is not checked, so the loop continues with the next
                    // ticked row either way.
                    storageBLL.UpdateStorageEdit(GridView1.Rows[i].Cells[2].Text.Trim(), GridView1.Rows[i].Cells[4].Text.Trim(), pic_url_new, checkedText, mg.MgId, mg.MgName, GridView1.Rows[i].Cells[1].Text.Trim());
                }
            }
            // Reloads the pending list from storage after the batch.
            GvShow();
        }
        /// <summary>
       ///GridView美化
       ///</summary>
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // The key column is hidden in every row type, so the header and data cells stay
            // aligned.
            e.Row.Cells[1].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // The width uses integer division and counts the hidden cell. For example, 8 cells
            // give 12% each.
            int w = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + w.ToString(mg.Cu()) + "%");
            }
        }
        /// <summary>
       ///选择审核
       ///</summary>
        protected void RblAuditedMoreSelectedIndexChanged(object sender, EventArgs e)
        {
            // The reason label and box are hidden only when the selected value is exactly "通过";
            // any other value shows them.
            if (rblAudited_more.SelectedValue == "通过")
            {
                lbNochecktext.Visible = false;
                tbNoChecktext.Visible = false;
            }
            else
            {
                lbNochecktext.Visible = true;
                tbNoChecktext.Visible = true;
            }
        }
        /// <summary>
       ///图片显示
       ///</summary>
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Links get an address only on picture rows with a non-empty file name, and they
                // point to the large image in sb\l. Links on other rows are left without one.
                HyperLink oldPicLNK = (HyperLink)e.Row.Cells[5].FindControl("HyperLink1");
                HyperLink newPicLNK = (HyperLink)e.Row.Cells[6].FindControl("HyperLink2");
                if (e.Row.Cells[4].Text == "设备图片")
                {
                    if (!string.IsNullOrWhiteSpace(oldPicLNK.Text))
                    {
                        oldPicLNK.NavigateUrl = "/share/ImgShow.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "sb\\l\\" + oldPicLNK.Text);
                    }
                    if (!string.IsNullOrWhiteSpace(newPicLNK.Text))
                    {
                        newPicLNK.NavigateUrl = "/share/ImgShow.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "sb\\l\\" + newPicLNK.Text);
                    }
                }
            }
        }
    }
}
