/*
 * Searches contracts and shows one in detail. The first request fills a default date range, binds
 * the category list and runs a search, and later postbacks rerun the search, open one contract or
 * send one of its attachments. gvshow checks the dates, limits the span, passes the filters to the
 * contract business layer and binds the grid. Selecting a row fills the Panel1 labels and the
 * attachment list, btBack hides and empties the panel, and clicking an attachment sends the file.
 * Each business call returns a result that replaces the shared dsinfo field, and its strException
 * is checked before its data is read.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Web.cg.show
{
    public partial class contractserch_a : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // The default range runs from one month ago to today, in the yyyy-MM-dd form that
                // gvshow parses back. It applies only to the first request, and later searches use
                // whatever the boxes hold.
                date1.Text = System.DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd");
                date2.Text = System.DateTime.Now.ToString("yyyy-MM-dd");

                // The category list is bound before gvshow runs because gvshow reads
                // ddlCategories.Text as one of its filters.
                showcategories();
                gvshow();
            }
        }

        //类别绑定
        private void showcategories()
        {
            dsinfo = categoriesBLL.selectCategories();
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            ddlCategories.DataSource = dsinfo.ds;
            ddlCategories.DataTextField = "categories";
            ddlCategories.DataValueField = "categoriesid";
            ddlCategories.DataBind();
            // The inserted item has "所有" ("all") as both its text and its value, so while it stays
            // selected gvshow passes that literal as the category filter. At index 0 it is also
            // the initial selection.
            ddlCategories.Items.Insert(0, "所有");
        }

        /// <summary>
        /// Shared result holder, overwritten by each business-layer call. Callers test strException
        /// and read ds from whichever call ran last.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        CG.BLL.CG_Categories categoriesBLL = new CG.BLL.CG_Categories();
        CG.BLL.CG_Contract contractBLL = new CG.BLL.CG_Contract();
        lspublic lspub = new lspublic();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

        /// <summary>
        /// gvshow sets these search bounds. A page instance lasts one request, so they are not kept
        /// between postbacks.
        /// </summary>
        DateTime dtDateStar;
        DateTime dtDateEnd;

        private void gvshow()
        {
            try
            {
                // Both boxes are parsed in one try block, so a bad value in either shows the same
                // alert and stops the search, leaving the grid as it was.
                dtDateStar = Convert.ToDateTime(date1.Text.Trim());
                // One day is added so the end bound falls at the start of the following day and
                // the whole end date is inside the range. The same date in both boxes gives a span
                // of one day.
                dtDateEnd = Convert.ToDateTime(date2.Text.Trim()).AddDays(1);
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('时间格式不正确。')</script>");
                return;
            }
            TimeSpan ts = dtDateEnd - dtDateStar;
            int i = 1;
            // i is the allowed number of years and feeds both the limit and the message. The span
            // already includes the added day, so with i = 1 a span of 366 days passes and 367 is
            // refused.
            if (ts.Days > i * 366)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查询时间间隔超过" + i.ToString() + "年。')</script>");
                return;
            }

            string type = tbName.Text.Trim();            
            string categories = ddlCategories.Text;
            string state = ddlState.Text;            

            dsinfo = contractBLL.selectContract(tbStaffid.Text.Trim(), type, categories, state, dtDateStar, dtDateEnd);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
            // The detail panel is hidden after each search so a contract opened earlier does not
            // stay on screen beside the new list.
            Panel1.Visible = false;
        }

        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // The contract id is the rendered text of the row's first cell, so the grid's first
            // column must hold that id.
            string strAppid = GridView1.Rows[e.NewSelectedIndex].Cells[0].Text;
            
            dsinfo = contractBLL.selectContract(strAppid);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                Panel1.Visible = true;

                // The whole result and the column name go to the category layer, and its returned
                // set replaces dsinfo. The labels below, including lbCategories, read from that
                // returned set.
                dsinfo = categoriesBLL.upCategories(dsinfo,"categories");
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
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
                // The stored contents are HTML-decoded and set as raw inner HTML, so they render
                // as markup rather than as text.
                viewneirong.InnerHtml = Server.HtmlDecode(dt.Rows[0]["contents"].ToString());
                // The list keeps its items across postbacks, so it is emptied first to keep
                // attachments of a previously viewed contract from mixing in.
                blFujian.Items.Clear();
                if (dt.Rows[0]["attachment"].ToString().Trim() != "")
                {
                    lbFujian.Visible = true;
                    // Attachment names are stored in one field, separated by '|'. "a.doc|b.pdf"
                    // becomes two items, and a value with no '|' becomes one item.
                    string[] sArray = dt.Rows[0]["attachment"].ToString().Trim().Split('|');
                    for(int i=0;i<sArray.Length;i++)
                    {
                        blFujian.Items.Add(sArray[i]);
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
                lbManager.Text = dt.Rows[0]["managerid"].ToString();
                lbManagername.Text = dt.Rows[0]["managername"].ToString();
                lbManagertime.Text = dt.Rows[0]["managerdate"].ToString();
            }
        }

        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // On mouseover the row's current colour is saved in the page-global script
                // variable c, and on mouseout it is restored from c.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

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
        protected void blFujian_Click(object sender, BulletedListEventArgs e)
        {
            // The file is looked up in the cg\bid folder under the filemappath root, with the
            // clicked item's text as its name.
            string tPath = lspub.filemappath() + "cg\\bid\\" + blFujian.Items[e.Index].Text;
            try
            {
                string strextName = "";
                string fileName = blFujian.Items[e.Index].Text;
                // The extension is taken from the last dot and lowercased, so "report.v2.PDF"
                // gives ".pdf" and application/pdf. A name with no dot leaves ContentType empty,
                // and unlisted extensions get application/octet-stream.
                int extPos = fileName.LastIndexOf(".");
                string ContentType = "";
                if (extPos >= 0)
                {
                    strextName = fileName.Substring(extPos).ToLower();
                    switch (strextName)
                    {
                        case ".doc":
                            ContentType = "application/msword";
                            break;
                        case ".docx":
                            ContentType = "application/msword";
                            break;
                        case ".xls":
                            ContentType = "application/ms-excel";
                            break;
                        case ".xlsx":
                            ContentType = "application/ms-excel";
                            break;
                        case ".ppt":
                            ContentType = "application/vnd.ms-powerpoint";
                            break;
                        case ".pptx":
                            ContentType = "application/vnd.ms-powerpoint";
                            break;
                        case ".pdf":
                            ContentType = "application/pdf";
                            break;
                        case ".jpg":
                            ContentType = "image/jpeg";
                            break;
                        case ".gif":
                            ContentType = "image/gif";
                            break;
                        case ".png":
                            ContentType = "image/png";
                            break;
                        default:
                            ContentType = "application/octet-stream";
                            break;
                    }
                }
                // FileMode.OpenOrCreate creates the file when it is absent, and in that case zero
                // bytes are sent.
                using (System.IO.FileStream sr = new System.IO.FileStream(tPath, System.IO.FileMode.OpenOrCreate))
                {
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    // "attachment" makes the browser save the file rather than show it, and the
                    // name is URL-encoded to fit the header.
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(blFujian.Items[e.Index].Text));
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    Response.ContentType = ContentType;
                    byte[] reads = new byte[sr.Length];
                    sr.Read(reads, 0, (int)sr.Length);
                    Response.BinaryWrite(reads);
                    Response.Flush();
                    // Response.End stops the page once the bytes are flushed, so no page markup is
                    // added after the file.
                    Response.End();
                    sr.Close();
                    sr.Dispose();
                }
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('下载失败。')</script>");
            }
        }
    }
}
