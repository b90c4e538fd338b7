/*
 * Searches the contracts visible to the logged-in staff member by name, company and year, and
 * shows the full details and review trail of a selected contract. showyears fills the year list
 * before Page_Load picks the current year, and gvshow then queries with these filters. Selecting a
 * row fills Panel1 and binds dlCheck, whose ItemDataBound handler depends on lbCheckerCount being
 * set first. Attachment names come from a '|'-separated column and are downloaded from the cg\ht
 * folder.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GARTATRO.Model;
using System.IO;
using System.Text;

namespace Web.cg.show
{
    public partial class contractchecksearch : System.Web.UI.Page
    {
        CG.BLL.CG_System cgsystemBLL = new CG.BLL.CG_System();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        CG.BLL.CG_Contract contractBLL = new CG.BLL.CG_Contract();
        lspublic lspub = new lspublic();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        CG.BLL.CG_Check checkBLL = new CG.BLL.CG_Check();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                showyears();
                // Selects the current year by its display text, e.g. "2024年"; if that year is not
                // listed, the first item stays selected.
                ListItem li = ddlYears.Items.FindByText(DateTime.Now.Year.ToString() + "年");
                if (li != null)
                {
                    ddlYears.SelectedIndex = ddlYears.Items.IndexOf(li);//默认为当年年度
                }
                gvshow();
            }
        }
        /// <summary>
        /// Each row's years value becomes an item with text "2023年" and value "2023". If the query
        /// fails or returns nothing, only the current year is added. "所有" is always appended last,
        /// with the same text and value.
        /// </summary>
        private void showyears()//年度
        {
            dsinfo = cgsystemBLL.selectYears();
            if (dsinfo.strException == null)
            {
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                    {
                        ListItem li = new ListItem();
                        li.Text = dsinfo.ds.Tables[0].Rows[i]["years"].ToString() + "年";
                        li.Value = dsinfo.ds.Tables[0].Rows[i]["years"].ToString();
                        ddlYears.Items.Add(li);
                    }
                }
            }
            if (ddlYears.Items.Count == 0)
            {
                ListItem li = new ListItem();
                li.Text = DateTime.Now.Year.ToString() + "年";
                li.Value = DateTime.Now.Year.ToString();
                ddlYears.Items.Add(li);
            }
            ddlYears.Items.Add("所有");
        }
        /// <summary>
        /// Queries with the trimmed name, the trimmed company, the selected year value (which may
        /// be "所有") and the staff id. With zero rows the grid is still bound empty before the
        /// alert. Any successful search hides the detail panel.
        /// </summary>
        private void gvshow()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            string name = this.tbName.Text.Trim();
            dsinfo = contractBLL.selectContract_check(tbName.Text.Trim(), tbCom.Text.Trim(), ddlYears.SelectedValue, mg.mgid);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            this.GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
            if (dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没查到合同。')</script>");
            }
            Panel1.Visible = false;
        }
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Here the contract id is in cell 0 of the grid row.
            string conid = GridView1.Rows[e.NewSelectedIndex].Cells[0].Text;
            dsinfo = contractBLL.selectContract(conid);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                Panel1.Visible = true;
                DataTable dt = dsinfo.ds.Tables[0];
                lbid.Text = dt.Rows[0]["conid"].ToString();
                lbTitle.Text = dt.Rows[0]["conname"].ToString();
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
                blFujian.Items.Clear();
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["attachment"].ToString()))
                {
                    string[] s = dt.Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < s.Length; i++)
                    {
                        blFujian.Items.Add(s[i]);
                    }
                }
                lbPrice.Text = dt.Rows[0]["price"].ToString();
                lbSignname.Text = dt.Rows[0]["signname"].ToString();
                lbSigndate.Text = dt.Rows[0]["signdate"].ToString();
                lbEnddate.Text = dt.Rows[0]["enddate"].ToString();
                lbState.Text = dt.Rows[0]["state"].ToString();
                lbManager.Text = dt.Rows[0]["managerid"].ToString();
                lbManagername.Text = dt.Rows[0]["managername"].ToString();
                lbManagertime.Text = dt.Rows[0]["managerdate"].ToString();
                // dsinfo is overwritten here, which is why every detail field is copied into a
                // label first.
                dsinfo = checkBLL.selectCheck(conid, "合同");
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                // The count is set before DataBind because dlCheck_ItemDataBound compares each
                // item index with it to mark the final reviewer.
                lbCheckerCount.Text = dsinfo.ds.Tables[0].Rows.Count.ToString();
                this.dlCheck.DataSource = dsinfo.ds;
                this.dlCheck.DataBind();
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
        /// Hides the detail panel and clears every detail label, the attachment list and the review
        /// trail; the result grid is left as it was.
        /// </summary>
        protected void btBack_Click(object sender, EventArgs e)
        {
            Panel1.Visible = false;
            lbid.Text = "";
            lbTitle.Text = "";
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
            blFujian.Items.Clear();
            lbPrice.Text = "";
            lbSignname.Text = "";
            lbSigndate.Text = "";
            lbEnddate.Text = "";
            lbState.Text = "";
            lbManager.Text = "";
            lbManagername.Text = "";
            lbManagertime.Text = "";
            dlCheck.DataSource = null;
            dlCheck.DataBind();
        }
        protected void btnQuery2_Click(object sender, EventArgs e)
        {
            // Reruns the search with whatever filters are currently entered.
            gvshow();
        }


        protected void blFujian_Click(object sender, BulletedListEventArgs e)
        {
            // Serves the clicked attachment from the cg\ht folder under filemappath(). It uses the
            // same content-type mapping and whole-file buffering as the download on the review
            // page.
            string filePath = lspub.filemappath() + "cg" + "\\" + "ht" + "\\" + this.blFujian.Items[e.Index].Text;//路径
            try
            {
                string fileextension = "";//扩展名
                string filename_qzy = this.blFujian.Items[e.Index].Text;
                // The extension is taken after the last dot and lower-cased; a name with no dot
                // leaves the content type as "".
                int filelen = filename_qzy.LastIndexOf(".");
                string setContentType = "";
                if (filelen >= 0)
                {
                    fileextension = filename_qzy.Substring(filelen).ToLower();
                    switch (fileextension)
                    {
                        case ".doc":
                            setContentType = "application/msword";
                            break;
                        case ".docx":
                            setContentType = "application/msword";
                            break;
                        case ".xls":
                            setContentType = "application/ms-excel";
                            break;
                        case ".xlsx":
                            setContentType = "application/ms-excel";
                            break;
                        case ".ppt":
                            setContentType = "application/vnd.ms-powerpoint";
                            break;
                        case ".pptx":
                            setContentType = "application/vnd.ms-powerpoint";
                            break;
                        case ".pdf":
                            setContentType = "application/pdf";
                            break;
                        case ".jpg":
                            setContentType = "image/jpeg";
                            break;
                        case ".gif":
                            setContentType = "image/gif";
                            break;
                        case ".png":
                            setContentType = "image/png";
                            break;
                        default:
                            setContentType = "application/octet-stream";
                            break;
                    }
                }


                using (FileStream iStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(this.blFujian.Items[e.Index].Text));
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    Response.ContentType = setContentType;
                    // Reads the entire file into memory in one call, with its length cast to int.
                    byte[] b = new byte[iStream.Length];
                    iStream.Read(b, 0, (int)iStream.Length);

                    Response.BinaryWrite(b);
                    Response.Flush();
                    Response.End();
                    iStream.Close();
                    iStream.Dispose();
                }
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('下载失败。')</script>");
            }
        }
        /// <summary>
        /// Same as on the review page: decided rows show the reviewer, decision, optional note and
        /// time, and pending rows show a waiting line. Rows after the first get an Image1
        /// connector, shixian.png when decided and xuxian.png when pending. Only a decided last row
        /// shows Image2 and plCheckOver.
        /// </summary>
        protected void dlCheck_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            string shuoming = "";
            Label lbs = (Label)e.Item.FindControl("lbShow");
            Label cn = (Label)e.Item.FindControl("lbcheckername");
            Label cd = (Label)e.Item.FindControl("lbcheckdecided");
            Label cno = (Label)e.Item.FindControl("lbchecknote");
            Label ct = (Label)e.Item.FindControl("lbchecktime");
            Image img1 = (Image)e.Item.FindControl("Image1");
            Image img2 = (Image)e.Item.FindControl("Image2");
            Panel pl = (Panel)e.Item.FindControl("plCheckOver");
            img2.ImageUrl = "";
            pl.Visible = false;

            if (!string.IsNullOrWhiteSpace(cd.Text))
            {
                shuoming = cn.Text + "审核：" + cd.Text + "，";
                if (!string.IsNullOrWhiteSpace(cno.Text))
                {
                    shuoming = shuoming + "审核留言：" + cno.Text + " ";
                }
                shuoming = shuoming + "审核时间：" + ct.Text;
                if (e.Item.ItemIndex > 0)
                {
                    img1.ImageUrl = "/css/images/shixian.png";
                }
                // Marks the last row by comparing the index with lbCheckerCount − 1, e.g. 4
                // reviewers give index 3.
                if (e.Item.ItemIndex == (System.Convert.ToInt16(lbCheckerCount.Text) - 1))
                {
                    img2.ImageUrl = "/css/images/shixian.png";
                    pl.Visible = true;
                }
            }
            else
            {
                shuoming = "等待" + cn.Text + "审核";
                if (e.Item.ItemIndex > 0)
                {
                    img1.ImageUrl = "/css/images/xuxian.png";
                }
            }
            lbs.Text = shuoming;
        }

    }
}
