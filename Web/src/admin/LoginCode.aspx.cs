/*
 * Lets an admin keep a list of code-print settings and open a print window for the code type
 * chosen. On the first load, viewCode binds the saved rows to GridView1 and viewCode2 copies the
 * first row, or fixed defaults, into the form. btCode_Click checks and parses the form, saves it
 * through lscodeBLL.insCode, rebinds the grid and writes a script that opens a print page with the
 * settings in its query string. Selecting a grid row copies its cells back into the form, and
 * deleting a row removes it by its mode cell.
 */
using System;
using System.Web;

namespace Web.admin
{
    public partial class LoginCode : System.Web.UI.Page
    {
        /// <summary>
        /// mg.cu() supplies the culture passed to every Convert call on this page.
        /// </summary>
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        GARTATRO.BLL.LSCode lscodeBLL = new GARTATRO.BLL.LSCode();

        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();


        protected void Page_Load(object sender, EventArgs e)
        {
            // viewCode must run before viewCode2, because viewCode2 reads the rows that viewCode
            // binds.
            if (!this.Page.IsPostBack)
            {
                viewCode();
                viewCode2();
            }
        }

        private void viewCode()
        {
            // If strException is set, the grid stays unbound, so viewCode2 finds no rows and fills
            // in the defaults.
            dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(lscodeBLL.SelectCode());
            //先看是否有异常              
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }

            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
        }

        private void viewCode2()
        {
            if (GridView1.Rows.Count > 0)
            {
                // Grid columns map as: cell 0 order, 1 mode, 2 width, 3 font size, 4 space.
                ddlCodeMod.Text = GridView1.Rows[0].Cells[1].Text;
                tbWidth.Text = GridView1.Rows[0].Cells[2].Text;
                tbFontSize.Text = GridView1.Rows[0].Cells[3].Text;
                tbSpace.Text = GridView1.Rows[0].Cells[4].Text;
                tbCodeorder.Text = GridView1.Rows[0].Cells[0].Text;
            }
            else
            {
                // With no saved row, the form starts at width 120, font size 12, space -8 and
                // order 1.
                tbWidth.Text = "120";
                tbFontSize.Text = "12";
                tbSpace.Text = "-8";
                tbCodeorder.Text = "1";
            }
        }

        protected void btCode_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(tbWidth.Text.Trim()) || string.IsNullOrWhiteSpace(tbFontSize.Text.Trim()) || string.IsNullOrWhiteSpace(tbSpace.Text.Trim()) || string.IsNullOrWhiteSpace(tbCodeorder.Text.Trim()))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('信息不完整')</script>");
                return;
            }
            int intWidth, intFontSize, intSpace, intCodeOrder;
            try
            {
                // Convert.ToInt16 throws on text that is not a number or lies outside
                // -32768..32767, for example "40000"; the catch below turns either case into the
                // format alert.
                intWidth = Convert.ToInt16(tbWidth.Text.Trim(), mg.cu());
                intFontSize = Convert.ToInt16(tbFontSize.Text.Trim(), mg.cu());
                intSpace = Convert.ToInt16(tbSpace.Text.Trim(), mg.cu());
                intCodeOrder = Convert.ToInt16(tbCodeorder.Text.Trim(), mg.cu());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('填写的数据格式不正确')</script>");
                return;
            }
            trinfo = lscodeBLL.insCode(ddlCodeMod.Text, intWidth, intFontSize, intSpace, intCodeOrder);
            //先看是否有异常              
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                return;
            }

            viewCode();
            //写图片的大小 图片上生成的字符 
            Session["arrcode"] = "123456789";

            string strWidth = "1";

            // strWidth carries the mode code sent as "mod", despite its name; any mode not listed
            // here keeps "1".
            switch (ddlCodeMod.Text)
            {
                case "条形码": strWidth = "1"; break;
                case "二维码": strWidth = "2"; break;
                case "信息标签":
                    // Drops the last 21 characters of the current URL and appends the path; a
                    // 50-character URL keeps its first 29. If the URL has 21 characters or fewer,
                    // "1" remains.
                    if (HttpContext.Current.Request.Url.AbsoluteUri.Length - 21 > 0)
                    {
                        strWidth = HttpContext.Current.Request.Url.AbsoluteUri.Substring(0, HttpContext.Current.Request.Url.AbsoluteUri.Length - 21) + "/m/sb/2d/default.aspx?did=3";
                    }
                    break;
            }

            // The query uses the trimmed text-box strings rather than the parsed numbers. The
            // whole URL is escaped once so it fits inside the JavaScript string literal.
            Response.Write("<script language='javascript'>window.open('" + HttpUtility.JavaScriptStringEncode("/share/imgcode2dallprint.aspx?mod=" + strWidth + "&w=" + tbWidth.Text.Trim() + "&f=" + tbFontSize.Text.Trim() + "&s=" + tbSpace.Text.Trim()) + "');</script>");
        }

        /// <summary>
        /// Deletes by the mode of the row whose delete link was clicked, not by the mode currently
        /// in ddlCodeMod.
        /// </summary>
        protected void GridView1_RowDeleting(object sender, System.Web.UI.WebControls.GridViewDeleteEventArgs e)
        {
            // The grid is rebound after a successful delete, but the form fields keep their
            // values.
            trinfo = lscodeBLL.delCode(GridView1.Rows[e.RowIndex].Cells[1].Text);

            //先看是否有异常              
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                return;
            }
            viewCode();
        }

        protected void GridView1_SelectedIndexChanging(object sender, System.Web.UI.WebControls.GridViewSelectEventArgs e)
        {
            // SelectedValue must match an existing ddlCodeMod item, so the mode cell text has to
            // equal one of the list's values.
            ddlCodeMod.SelectedValue = GridView1.Rows[e.NewSelectedIndex].Cells[1].Text;
            tbWidth.Text = GridView1.Rows[e.NewSelectedIndex].Cells[2].Text;
            tbFontSize.Text = GridView1.Rows[e.NewSelectedIndex].Cells[3].Text;
            tbSpace.Text = GridView1.Rows[e.NewSelectedIndex].Cells[4].Text;
            tbCodeorder.Text = GridView1.Rows[e.NewSelectedIndex].Cells[0].Text;
        }
    }
}
