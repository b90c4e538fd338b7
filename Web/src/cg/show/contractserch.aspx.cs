/*
 * Serves a contract search page scoped to the signed-in user held in Session["mg"]. On first load
 * it sets a one-month date range, fills the category list and runs the search. gvshow checks the
 * session and dates, then binds the contracts for that user's mgid. Selecting a row loads one
 * contract into Panel1's labels, and btBack hides and clears them. Attachments listed for the
 * contract are streamed back on click. BLL failures come back in datasetinfo.strException and are
 * shown as alerts.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using CG.BLL;
using CG.MODEL;
using System.IO;
using GARTATRO.Model;


namespace Web.cg.show
{
    public partial class contractserch : System.Web.UI.Page
    {
        /// <summary>
        /// Shared result holder that each query overwrites.
        /// </summary>
        private datasetinfo dsinfo = new datasetinfo();
        private transitinfo trinfo = new transitinfo();

        private CG_Categories categoriesBLL = new CG_Categories();
        private CG_Contract contractBLL = new CG_Contract();

        private lspublic lspub = new lspublic();

        /// <summary>
        /// Replaced in gvshow by the session object; its mgid limits the search.
        /// </summary>
        private GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

        private DateTime dtDateStar;
        private DateTime dtDateEnd;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                date1.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd");
                date2.Text = DateTime.Now.ToString("yyyy-MM-dd");

                // Runs before gvshow, so the category list is bound when the first search reads
                // it; on first load the selection is the "所有" item.
                showcategories();

                gvshow();
            }
        }

        #region 单位

        /// <summary>
        /// The value field is categoriesid, so ddlCategories.Text returns the selected id, not the
        /// name. The inserted "所有" item has a value equal to its text.
        /// </summary>
        private void showcategories()
        {
            dsinfo = categoriesBLL.selectCategories();
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            ddlCategories.DataSource = dsinfo.ds;
            ddlCategories.DataTextField = "categories";
            ddlCategories.DataValueField = "categoriesid";
            ddlCategories.DataBind();
            ddlCategories.Items.Insert(0, "所有");
        }

        #endregion

        #region 介绍

        private void gvshow()
        {
            // With no session object, the user is sent to the site's default page. Redirect ends
            // the request, so the cast below is not reached.
            if (Session["mg"] == null)
            {
                Response.Redirect("../../default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            try
            {
                // If either box fails to parse, control goes to the catch and the search stops.
                dtDateStar = System.Convert.ToDateTime(date1.Text.Trim());
                // One day is added so the chosen end day is fully included.
                dtDateEnd = System.Convert.ToDateTime(date2.Text.Trim()).AddDays(1);
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('时间格式不正确。')</script>");
                return;
            }

            // Boxes one year apart give 366 days and pass. A span that holds a leap day gives 367
            // and is rejected.
            TimeSpan dtSpan = dtDateEnd - dtDateStar;
            int iyear = 1;
            if (dtSpan.Days > iyear * 366)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查询时间间隔超过" + iyear.ToString() + "年。')</script>");
                return;
            }
            string htname = tbName.Text.Trim();
            // Holds the category id, or "所有" when the first item is selected.
            string htca = ddlCategories.Text;
            string htstate = ddlState.Text;

            // The session user's mgid is the first filter, so results are limited to that user.
            dsinfo = contractBLL.selectContract(mg.mgid, htname, htca, htstate, dtDateStar, dtDateEnd);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();

            // Hides details of an earlier selection.
            Panel1.Visible = false;
        }

        #endregion

        /// <summary>
        /// Loads the chosen contract through the one-argument selectContract overload and fills
        /// Panel1 from the first row.
        /// </summary>
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // The id is read from the first cell, so this index must follow the grid's column
            // order.
            string strId = GridView1.Rows[e.NewSelectedIndex].Cells[0].Text;

            dsinfo = contractBLL.selectContract(strId);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }

            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                Panel1.Visible = true;
                // The dataset goes through upCategories with the column name "categories" before
                // the labels read that column.
                dsinfo = categoriesBLL.upCategories(dsinfo, "categories");
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                DataTable dt = dsinfo.ds.Tables[0];

                lbid.Text = dt.Rows[0]["conid"].ToString();
                lbTitle.Text = dt.Rows[0]["conname"].ToString();
                lbCategories.Text = dt.Rows[0]["categories"].ToString();
                lbOtherid.Text = dt.Rows[0]["conotherid"].ToString();
                lbCompany.Text = dt.Rows[0]["company"].ToString();
                lbCorporate.Text = dt.Rows[0]["corporate"].ToString();
                lbConsigner.Text = dt.Rows[0]["consigner"].ToString();
                lbAddress.Text = dt.Rows[0]["address"].ToString();
                lbTel.Text = dt.Rows[0]["tel"].ToString();
                lbEmail.Text = dt.Rows[0]["email"].ToString();
                lbDepositbank.Text = dt.Rows[0]["depositbank"].ToString();
                lbBankaccount.Text = dt.Rows[0]["bankaccount"].ToString();
                lbBusinesslicense.Text = dt.Rows[0]["businesslicense"].ToString();
                // Decoded and set as InnerHtml, so encoded markup in the column renders as HTML.
                viewneirong.InnerHtml = Server.HtmlDecode(dt.Rows[0]["contents"].ToString());

                blFujian.Items.Clear();
                if (dt.Rows[0]["attachment"].ToString().Trim() != "")
                {
                    lbFujian.Visible = true;
                    // Pipe-separated names. For example, "a.doc|b.pdf" gives two download items.
                    string[] flstr = dt.Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < flstr.Length; i++)
                    {
                        blFujian.Items.Add(flstr[i]);
                    }
                }
                else
                {
                    lbFujian.Visible = false;
                }

                lbPrice.Text = dt.Rows[0]["price"].ToString();
                lbSignname.Text = dt.Rows[0]["signname"].ToString();
                lbSigndate.Text = dt.Rows[0]["signdate"].ToString();
                lbEnddate.Text = dt.Rows[0]["enddate"].ToString();
                lbState.Text = dt.Rows[0]["state"].ToString();
                // These labels read the managerid and managerdate columns.
                lbManager.Text = dt.Rows[0]["managerid"].ToString();
                lbManagername.Text = dt.Rows[0]["managername"].ToString();
                lbManagertime.Text = dt.Rows[0]["managerdate"].ToString();
            }
        }

        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        /// <summary>
        /// Hides the panel and blanks the fields and attachment list, so the next selection starts
        /// empty.
        /// </summary>
        protected void btBack_Click(object sender, EventArgs e)
        {
            Panel1.Visible = false;

            lbid.Text = "";
            lbTitle.Text = "";
            lbCategories.Text = "";
            lbOtherid.Text = "";
            lbCompany.Text = "";
            lbCorporate.Text = "";
            lbConsigner.Text = "";
            lbAddress.Text = "";
            lbTel.Text = "";
            lbEmail.Text = "";
            lbDepositbank.Text = "";
            lbBankaccount.Text = "";
            lbBusinesslicense.Text = "";
            viewneirong.InnerHtml = "";
            blFujian.Items.Clear();
            lbPrice.Text = "";
            lbSignname.Text = "";
            lbSigndate.Text = "";
            lbEnddate.Text = "";
            lbState.Text = "";
            lbManager.Text = "";
            lbManagername.Text = "";
            lbManagertime.Text = "";

        }

        protected void btnQuery2_Click(object sender, EventArgs e)
        {
            gvshow();
        }

        /// <summary>
        /// Downloads the clicked attachment from the cg\bid\ folder under the filemappath root.
        /// </summary>
        protected void blFujian_Click(object sender, BulletedListEventArgs e)
        {
            string fileDir = lspub.filemappath() + "cg\\bid\\" + blFujian.Items[e.Index].Text;

            try
            {
                string fl = "";
                string filename = blFujian.Items[e.Index].Text;
                int pos = filename.LastIndexOf(".");

                string cont = "";
                if (pos >= 0)
                {
                    // The extension after the last dot, lowercased, picks the content type; a name
                    // with no dot leaves it empty.
                    fl = filename.Substring(pos).ToLower();
                    switch (fl)
                    {
                        case ".doc": cont = "application/msword"; break;
                        case ".docx": cont = "application/msword"; break;
                        case ".xls": cont = "application/ms-excel"; break;
                        case ".xlsx": cont = "application/ms-excel"; break;
                        case ".ppt": cont = "application/vnd.ms-powerpoint"; break;
                        case ".pptx": cont = "application/vnd.ms-powerpoint"; break;
                        case ".pdf": cont = "application/pdf"; break;
                        case ".jpg": cont = "image/jpeg"; break;
                        case ".gif": cont = "image/gif"; break;
                        case ".png": cont = "image/png"; break;
                        default: cont = "application/octet-stream"; break;
                    }
                }

                // The response is cleared, the URL-encoded file name is set, and the whole file is
                // read into memory. A file over int.MaxValue bytes makes Convert.ToInt32 throw
                // into the catch.
                using (FileStream fs = new FileStream(fileDir, FileMode.OpenOrCreate))
                {
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(blFujian.Items[e.Index].Text));
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    Response.ContentType = cont;

                    byte[] fileByteLen = new byte[fs.Length];
                    fs.Read(fileByteLen, 0, Convert.ToInt32(fs.Length));

                    Response.BinaryWrite(fileByteLen);
                    Response.Flush();
                    // End stops page processing after the file bytes are sent.
                    Response.End();
                    fs.Close();
                    fs.Dispose();
                }
            }
            catch
            {
                // Any exception while opening or sending the file shows this alert.
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('下载失败。')</script>");
            }
        }
    }
}
