/*
 * Serves a search page for bid records. On first load it fills the date boxes with the last month,
 * runs the search and fills the agency drop-down list; after that, the query button reruns the
 * search. gvshow turns the filter boxes into a start/end range and binds the matching rows to
 * GridView1. Picking a grid row loads that record by id into the labels on Panel1, which gvshow
 * hides and btBack hides and clears. Each BLL call reports failure through
 * datasetinfo.strException, which is shown as a browser alert before the handler returns.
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
    public partial class bidserch_a : System.Web.UI.Page
    {
        /// <summary>
        /// Bid list queries: selectBid fills the grid and selectBidlist loads one record for the
        /// detail panel.
        /// </summary>
        private CG_Bidlist bidlistBLL = new CG_Bidlist();
        /// <summary>
        /// Shared result holder that every query overwrites, so it only holds the result of the
        /// latest call.
        /// </summary>
        private datasetinfo dsinfo = new datasetinfo();

        private CG_Categories categoriesBLL = new CG_Categories();

        private CG_Bidagent bidagentBLL = new CG_Bidagent();

        /// <summary>
        /// Supplies, through filemappath, the root folder that the attachment downloads are built
        /// from.
        /// </summary>
        private lspublic lspub = new lspublic();

        /// <summary>
        /// Set only by gvshow. Each request gets a new page instance, so these values don't carry
        /// over between postbacks.
        /// </summary>
        private DateTime dtDateStar;
        private DateTime dtDateEnd;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Defaults are set only on the first request; on postback, view state keeps what the
            // user typed.
            if (!Page.IsPostBack)
            {
                // The range ends today and starts one month earlier, written as yyyy-MM-dd so that
                // Convert.ToDateTime in gvshow can parse it back.
                date1.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd");
                date2.Text = DateTime.Now.ToString("yyyy-MM-dd");

                gvshow();

                // Runs after gvshow, so the first search reads ddlBidagent.Text while the list has
                // no items yet.
                showbidagent();
            }
        }

        #region 介绍

        /// <summary>
        /// Checks the date boxes, runs selectBid with the staff id, name, agency and state filters,
        /// binds the rows and closes the detail panel. On any error it shows an alert and leaves
        /// the grid unchanged.
        /// </summary>
        private void gvshow()
        {
            try
            {
                // If either box fails to parse, control lands in the catch and the search stops.
                dtDateStar = System.Convert.ToDateTime(date1.Text.Trim());
                // One day is added so the range ends at the midnight after the chosen day and
                // takes in that whole day. For example, the same day in both boxes gives a span of
                // exactly 1 day.
                dtDateEnd = System.Convert.ToDateTime(date2.Text.Trim()).AddDays(1);
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('时间格式不正确。')</script>");
                return;
            }

            // The span includes the added day. Boxes exactly one year apart give 365 + 1 = 366
            // days and pass; if a leap day falls inside, they give 367 and trigger the alert.
            TimeSpan dtSpan = dtDateEnd - dtDateStar;
            int iyear = 1;
            if (dtSpan.Days > iyear * 366)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查询时间间隔超过" + iyear.ToString() + "年。')</script>");
                return;
            }
            // Filters are passed as they stand. If the first agency item is chosen, its text "所有"
            // reaches selectBid as the agency value.
            string htname = tbName.Text.Trim();
            string htbidagent = ddlBidagent.Text;
            string htstate = ddlState.Text;

            // The trimmed staff id text is the first filter.
            dsinfo = bidlistBLL.selectBid(tbStaffid.Text.Trim(), htname, htbidagent, htstate, dtDateStar, dtDateEnd);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();

            // Hides details of an earlier selection so they don't sit beside a new result set.
            Panel1.Visible = false;
        }

        #endregion

        #region 代理机构

        /// <summary>
        /// Binds the company names. No value field is set, so each item's value equals its company
        /// name. The "所有" item is inserted after DataBind so binding does not drop it, and as item
        /// 0 it is the default selection.
        /// </summary>
        private void showbidagent()
        {
            dsinfo = bidagentBLL.selectBidagent();
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            ddlBidagent.DataSource = dsinfo.ds;
            ddlBidagent.DataTextField = "company";
            ddlBidagent.DataBind();
            ddlBidagent.Items.Insert(0, "所有");
        }

        #endregion


        /// <summary>
        /// Runs when a row's select command is clicked. It loads that record and copies the first
        /// row's columns into Panel1's labels; if nothing is found, the panel is left as it was.
        /// </summary>
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // The id is read from the second cell, so this index must follow the grid's column
            // order.
            string strId = GridView1.Rows[e.NewSelectedIndex].Cells[1].Text;

            dsinfo = bidlistBLL.selectBidlist(strId);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }

            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                Panel1.Visible = true;
                // Passes the dataset and the column name "categories" to upCategories, then reads
                // its result. Its error is checked separately because the panel is already visible
                // at this point.
                dsinfo = categoriesBLL.upCategories(dsinfo, "categories");
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                DataTable dt = dsinfo.ds.Tables[0];

                lbBidid.Text = dt.Rows[0]["bidid"].ToString();
                lbCategories.Text = dt.Rows[0]["categories"].ToString();
                lbBidagent.Text = dt.Rows[0]["bidagent"].ToString();
                lbContacts.Text = dt.Rows[0]["contacts"].ToString();
                lbBidagenttel.Text = dt.Rows[0]["bidagenttel"].ToString();
                lbBidagentemail.Text = dt.Rows[0]["bidagentemail"].ToString();
                lbTitle.Text = dt.Rows[0]["bidnoticetitle"].ToString();
                lbBidnoticeid.Text = dt.Rows[0]["bidnoticeid"].ToString();
                // The column is run through HtmlDecode and set as InnerHtml, so encoded markup
                // stored in it renders as HTML.
                viewneirong.InnerHtml = Server.HtmlDecode(dt.Rows[0]["contents"].ToString());

                // Cleared first so attachments of a previously viewed record don't remain.
                blFujian.Items.Clear();
                if (dt.Rows[0]["attachment"].ToString().Trim() != "")
                {
                    lbFujian.Visible = true;
                    // The column holds pipe-separated file names. For example, "a.doc|b.pdf"
                    // becomes two items, and a trailing pipe adds an empty item. Each item's text
                    // is later used as the file name to download.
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

                lbBidweb.Text = dt.Rows[0]["bidweb"].ToString();
                lbBiddatestar.Text = dt.Rows[0]["biddatestar"].ToString();
                lbBidopendate.Text = dt.Rows[0]["bidopendate"].ToString();
                lbWinbidnoticeid.Text = dt.Rows[0]["winbidnoticeid"].ToString();
                lbWinbider.Text = dt.Rows[0]["winbider"].ToString();
                lbWinbidprice.Text = dt.Rows[0]["winbidprice"].ToString();
                Winbidnotice.InnerHtml = Server.HtmlDecode(dt.Rows[0]["wincontents"].ToString());
                blWinbidnotice.Items.Clear();
                // Same handling for the award notice attachments, which blWinbidnotice_Click
                // serves from the winbid folder.
                if (dt.Rows[0]["winattachment"].ToString().Trim() != "")
                {
                    lbWinbidnotice.Visible = true;
                    string[] flstr = dt.Rows[0]["winattachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < flstr.Length; i++)
                    {
                        blWinbidnotice.Items.Add(flstr[i]);
                    }
                }
                else
                {
                    lbWinbidnotice.Visible = false;
                }
                lbWinbiddateend.Text = dt.Rows[0]["winbiddateend"].ToString();
                lbState.Text = dt.Rows[0]["state"].ToString();
                lbManager.Text = dt.Rows[0]["manager"].ToString();
                lbManagername.Text = dt.Rows[0]["managername"].ToString();
                lbManagertime.Text = dt.Rows[0]["managertime"].ToString();
            }
        }

        /// <summary>
        /// Adds hover highlighting to data rows only; header and footer rows are skipped. The
        /// previous colour is kept in the page-level script variable c and restored on mouseout.
        /// </summary>
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        /// <summary>
        /// Hides the panel and blanks the shown fields and attachment lists, so the next selection
        /// starts empty.
        /// </summary>
        protected void btBack_Click(object sender, EventArgs e)
        {
            Panel1.Visible = false;

            lbBidid.Text = "";
            lbBidagent.Text = "";
            lbContacts.Text = "";
            lbBidagenttel.Text = "";
            lbBidagentemail.Text = "";
            lbTitle.Text = "";
            lbBidnoticeid.Text = "";
            viewneirong.InnerHtml = "";
            blFujian.Items.Clear();
            lbBidweb.Text = "";
            lbBiddatestar.Text = "";
            lbBidopendate.Text = "";
            lbWinbidnoticeid.Text = "";
            lbWinbider.Text = "";
            lbWinbidprice.Text = "";
            Winbidnotice.InnerHtml = "";
            blWinbidnotice.Items.Clear();
            lbWinbiddateend.Text = "";
            lbState.Text = "";
            lbManager.Text = "";
            lbManagername.Text = "";
            lbManagertime.Text = "";
        }

        /// <summary>
        /// Reruns the search with the current filter values.
        /// </summary>
        protected void btnQuery2_Click(object sender, EventArgs e)
        {
            gvshow();
        }

        /// <summary>
        /// Sends the clicked attachment as a download. The path is the filemappath root plus
        /// cg\bid\ plus the item's text.
        /// </summary>
        protected void blFujian_Click(object sender, BulletedListEventArgs e)
        {
            string fileDir = lspub.filemappath() + "cg\\bid\\" + blFujian.Items[e.Index].Text;

            try
            {
                string fl = "";
                string filename = blFujian.Items[e.Index].Text;
                // The content type comes from the last dot. For example, "Plan.V2.PDF" gives
                // ".pdf", which maps to application/pdf. A name with no dot leaves cont empty.
                int pos = filename.LastIndexOf(".");

                string cont = "";
                if (pos >= 0)
                {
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

                // The response is cleared first so that only the file bytes are sent. The file
                // name is URL-encoded for the Content-Disposition header.
                using (FileStream fs = new FileStream(fileDir, FileMode.OpenOrCreate))
                {
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(blFujian.Items[e.Index].Text));
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    Response.ContentType = cont;

                    // The whole file is read into memory. Convert.ToInt32 throws for a length
                    // above int.MaxValue, which leads to the catch and the alert.
                    byte[] fileByteLen = new byte[fs.Length];
                    fs.Read(fileByteLen, 0, Convert.ToInt32(fs.Length));

                    Response.BinaryWrite(fileByteLen);
                    Response.Flush();
                    // End stops page processing, so nothing is sent after the file bytes.
                    Response.End();
                    fs.Close();
                    fs.Dispose();
                }
            }
            catch
            {
                // Any exception while opening, reading or sending the file ends in this alert.
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('下载失败。')</script>");
            }
        }

        /// <summary>
        /// Same download steps as blFujian_Click, but it reads from the cg\winbid\ folder using the
        /// blWinbidnotice item's text.
        /// </summary>
        protected void blWinbidnotice_Click(object sender, BulletedListEventArgs e)
        {
            string fileDir = lspub.filemappath() + "cg\\winbid\\" + blWinbidnotice.Items[e.Index].Text;

            try
            {
                string fl = "";
                string filename = blWinbidnotice.Items[e.Index].Text;
                int pos = filename.LastIndexOf(".");

                string cont = "";
                if (pos >= 0)
                {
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

                using (FileStream fs = new FileStream(fileDir, FileMode.OpenOrCreate))
                {
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(blWinbidnotice.Items[e.Index].Text));
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    Response.ContentType = cont;

                    byte[] fileByteLen = new byte[fs.Length];
                    fs.Read(fileByteLen, 0, Convert.ToInt32(fs.Length));

                    Response.BinaryWrite(fileByteLen);
                    Response.Flush();
                    Response.End();
                    fs.Close();
                    fs.Dispose();
                }
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('下载失败。')</script>");
            }
        }
    }
}
