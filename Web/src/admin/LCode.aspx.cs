/*
 * Keeps saved barcode and label layout settings in a grid, edits them through a form, and previews
 * them. On the first request ViewCode binds the grid from lscodeBLL.SelectCode, then ViewCode2
 * copies the first row into the form or falls back to fixed defaults. That order matters because
 * ViewCode2 reads the bound rows. Saving checks and converts four numbers, inserts them with
 * InsCode and rebinds. Deleting and selecting work on grid cells whose positions are fixed. The
 * preview opens a print page built from the form values.
 */
using System;

namespace Web.admin //设备管理系统
{
    public class LCode : System.Web.UI.Page
    {
        /// <summary>
        /// Used here only as the mg.Cu() argument to the number conversions and to the width
        /// formatting.
        /// </summary>
        private readonly GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        private readonly GARTATRO.BLL.LSCode lscodeBLL = new GARTATRO.BLL.LSCode();
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.DropDownList ddlCodeMod;
        protected System.Web.UI.WebControls.TextBox tbWidth;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator2;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator10;
        protected System.Web.UI.WebControls.TextBox tbFontSize;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator15;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator11;
        protected System.Web.UI.WebControls.TextBox tbSpace;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator16;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator12;
        protected System.Web.UI.WebControls.TextBox tbCodeorder;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;

        protected System.Web.UI.WebControls.Button BtCode;

        protected System.Web.UI.WebControls.Button BtCodeView;
        protected System.Web.UI.WebControls.GridView GridView1;

        #region 事件

        //页面加载事件

        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                ViewCode();
                ViewCode2();
            }
        }

        //表单生成

        protected void BtCodeClick(object sender, System.EventArgs e)
        {
            // Trimming before IsNullOrWhiteSpace means an all-space entry counts as empty.
            if (string.IsNullOrWhiteSpace(tbWidth.Text.Trim()) || string.IsNullOrWhiteSpace(tbFontSize.Text.Trim()) || string.IsNullOrWhiteSpace(tbSpace.Text.Trim()) || string.IsNullOrWhiteSpace(tbCodeorder.Text.Trim()))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('信息不完整')</script>");
                return;
            }

            int cwidth;
            int cfontsize;
            int cspace;
            int corder;
            try
            {
                // Convert.ToInt16 accepts only -32768 to 32767. Input such as "40000" or "12px"
                // throws and lands in the catch, so format and range errors share one message.
                // Values are then widened to int.
                cwidth = System.Convert.ToInt16(tbWidth.Text.Trim(), mg.Cu());
                cfontsize = System.Convert.ToInt16(tbFontSize.Text.Trim(), mg.Cu());
                cspace = System.Convert.ToInt16(tbSpace.Text.Trim(), mg.Cu());
                corder = System.Convert.ToInt16(tbCodeorder.Text.Trim(), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('填写的数据格式不正确')</script>");
                return;
            }
            // ddlCodeMod.Text is the selected item's value, saved as the label type.
            trinfo = lscodeBLL.InsCode(ddlCodeMod.Text, cwidth, cfontsize, cspace, corder);

            // On an error the grid is not rebound and keeps its old rows.
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            ViewCode();
        }

        //删除

        protected void GridView1RowDeleting(object sender, System.Web.UI.WebControls.GridViewDeleteEventArgs e)
        {
            // This deletes by the label type of the row that was clicked.
            trinfo = lscodeBLL.DelCode(GridView1.Rows[e.RowIndex].Cells[1].Text);
            // On an error the grid is left unchanged. Otherwise ViewCode rebinds so the deleted
            // row disappears.
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            ViewCode();
        }

        //查询

        protected void GridView1SelectedIndexChanging(object sender, System.Web.UI.WebControls.GridViewSelectEventArgs e)
        {
            // Fixed column layout: cell 0 order, 1 type, 2 width, 3 font size, 4 spacing. Changing
            // the grid's columns shifts these indexes here, in ViewCode2 and in the delete
            // handler.
            ddlCodeMod.SelectedValue = GridView1.Rows[e.NewSelectedIndex].Cells[1].Text;
            tbWidth.Text = GridView1.Rows[e.NewSelectedIndex].Cells[2].Text;
            tbFontSize.Text = GridView1.Rows[e.NewSelectedIndex].Cells[3].Text;
            tbSpace.Text = GridView1.Rows[e.NewSelectedIndex].Cells[4].Text;
            tbCodeorder.Text = GridView1.Rows[e.NewSelectedIndex].Cells[0].Text;
        }

        //单元格数据

        protected void GridView1RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            // Runs for header, data and footer rows alike, so every row gets the same per-cell
            // width.
            e.Row.Style.Add("word-break", "overflow-wrap");

            // Integer division: 3 cells give 33% each, so the row totals 99%; 6 cells give 16%
            // each.
            int width = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");
            }
        }

        //演示

        protected void BtCodeViewClick(object sender, System.EventArgs e)
        {
            // A sample value is left in Session["arrcode"] for the opened print page and is
            // overwritten by each preview.
            Session["arrcode"] = "123456789";
            string urlname = "1";
            // 条形码 maps to mode "1" and 二维码 to "2". Any unmatched type keeps the initial "1".
            switch (ddlCodeMod.Text)
            {
                case "条形码":
                    urlname = "1";
                    break;

                case "二维码":
                    urlname = "2";
                    break;

                case "信息标签":
                    // For 信息标签, the last 21 characters of the current absolute URI are cut off and
                    // a mobile label path is appended; a 60-character URI keeps its first 39. A
                    // URI of 21 characters or fewer leaves mode "1".
                    string lengt = System.Web.HttpContext.Current.Request.Url.AbsoluteUri;
                    if (lengt.Length - 21 > 0)
                    {
                        urlname = System.Web.HttpContext.Current.Request.Url.AbsoluteUri.Substring(0, System.Web.HttpContext.Current.Request.Url.AbsoluteUri.Length - 21) + "/m/sb/2d/Default.aspx?did=3";
                    }

                    break;

                default:
                    break;
            }

            // Each value is URL-encoded, which matters when mod holds a full address whose ? and =
            // would otherwise break up this query string.
            string openurl = "/share/ImgCode2DAllPrint.aspx?mod=" + System.Web.HttpUtility.UrlEncode(urlname) + "&w=" + System.Web.HttpUtility.UrlEncode(tbWidth.Text.Trim()) + "&f=" + System.Web.HttpUtility.UrlEncode(tbFontSize.Text.Trim()) + "&s=" + System.Web.HttpUtility.UrlEncode(tbSpace.Text.Trim());
            // Response.Write puts the script straight into the output ahead of the page markup.
            // JavaScriptStringEncode keeps quotes in the address from ending the string literal.
            Response.Write("<script language='javascript'>window.open('" + System.Web.HttpUtility.JavaScriptStringEncode(openurl) + "');</script>");
        }

        #endregion 事件

        #region 方法

        //条码配置

        private void ViewCode()
        {
            // Shared by first load, insert and delete, so the grid always reflects the stored rows
            // after a change that succeeds.
            dsinfo = lscodeBLL.SelectCode();
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");

                return;
            }
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
        }

        //填写条码值

        private void ViewCode2()
        {
            // Depends on ViewCode having just bound GridView1. The first saved row fills the form.
            if (GridView1.Rows.Count > 0)
            {
                ddlCodeMod.Text = GridView1.Rows[0].Cells[1].Text;

                tbWidth.Text = GridView1.Rows[0].Cells[2].Text;
                tbFontSize.Text = GridView1.Rows[0].Cells[3].Text;
                tbSpace.Text = GridView1.Rows[0].Cells[4].Text;
                tbCodeorder.Text = GridView1.Rows[0].Cells[0].Text;
            }
            else
            {
                // With no saved settings these defaults fill the form, and ddlCodeMod keeps its
                // markup selection.
                tbWidth.Text = "120";
                tbFontSize.Text = "12";
                tbSpace.Text = "-8";
                tbCodeorder.Text = "1";
            }
        }

        #endregion 方法
    }
}
