/*
 * Lets a staff member with purchasing permission build the item list for one supplementary
 * application, attach files to it and pass it on to the processing page. The application is
 * identified by the Iouid query value. Page_Load checks the session user and a permission lookup
 * on every request. On first load it stores Iouid in lbIouid, and every handler reads the key back
 * from there. Each add or delete goes through applicationBLL and reruns showAppList, which
 * recomputes the total in lbCount. btCheck_Click uses that total as the estimate, settles the
 * attachments and redirects.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Web.cg.show.supplement
{
    public partial class SupplementAppList : System.Web.UI.Page
    {
        cg_class cg_class = new cg_class();
        CG.BLL.CG_System cgsystemBLL = new CG.BLL.CG_System();
        CG.BLL.CG_Permissioncategories permissioncategoriesBLL = new CG.BLL.CG_Permissioncategories();
        CG.BLL.CG_Application applicationBLL = new CG.BLL.CG_Application();

        /// <summary>
        /// Shared result holders: each BLL call overwrites them, so within one request the
        /// permission result in dsinfo is later replaced by showunit and showAppList.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

        /// <summary>
        /// Category passed to every cg_class.uploadfile call on this page.
        /// </summary>
        string FileType = "app";

        protected void Page_Load(object sender, EventArgs e)
        {
            
            // Redirect ends the response, so the cast below only runs when a session user exists.
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }

            mg = (GARTATRO.Model.mg)Session["mg"];
           
            // The check also runs on postbacks, so every button handler is gated. Both an error
            // result and zero rows end the response with an alert that moves to the application
            // page.
            dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "采购");
            if (dsinfo.strException != null)
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                Response.End();
            }

            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                if (!Page.IsPostBack)
                {

                    // A missing or blank Iouid registers an alert that returns to Supplement.aspx,
                    // and units and items are not loaded.
                    if (Request.QueryString["Iouid"] != null)
                    {
                        if (!string.IsNullOrWhiteSpace(Request.QueryString["Iouid"]))
                        {
                            lbIouid.Text = Request.QueryString["Iouid"];
                        }
                        else 
                        {
                            ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('数据读取异常。');window.location.href='Supplement.aspx'</script>");
                            return;
                        }
                    }
                    else
                    {
                        ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('数据读取异常。');window.location.href='Supplement.aspx'</script>");
                        return;
                    }


                    showunit();
                    showAppList();
                }
            }
            else
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                Response.End();
            }

        
      
         
        }

        //文件上传
        protected void btUpload_Click(object sender, EventArgs e)
        {
            // Uploads the picked file under this Iouid and the "app" category into cblFileList.
            // The list's label is shown only once the list has entries.
            cg_class.uploadfile(FileUpload1, cblFileList, lbIouid.Text, FileType);
            if (cblFileList.Items.Count > 0)
            {
                lbFileNameList.Visible = true;
            }
        }

        /// <summary>
        /// 验证html字符
        /// </summary>
        protected void Page_Error(object sender, EventArgs e)
        {
            Exception objErr = Server.GetLastError();
            // Only request-validation failures are handled: a message with a back link is written
            // and the error is cleared. Any other error is left to propagate.
            if (System.Web.HttpContext.Current.Server.GetLastError() is System.Web.HttpRequestValidationException)
            {
                System.Web.HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                System.Web.HttpContext.Current.Server.ClearError();
            }
        }

        /// <summary>
        /// Adds one item to the current Iouid. "--" is the placeholder showunit puts at index 0, so
        /// it means no unit was chosen.
        /// </summary>
        protected void btTijiao_Click(object sender, EventArgs e)
        {
            if (ddlUnit.SelectedValue == "--")
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请选择计量单位。')</script>");
                return;
            }

            double number = 0;//数量
            double price = 0;//单价

            try
            {
                // Both values parse with the culture from mg.cu(), the same one showAppList uses
                // for totals. Any failure, such as an empty box, falls to the catch and nothing is
                // inserted.
                number = Convert.ToDouble(tbNumber.Text.Trim(),mg.cu());
                price = Convert.ToDouble(tbPrice.Text.Trim(), mg.cu());
            }
            catch 
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('单价和数量请填入数字。')</script>");
                return;
            }

            //提交数据
            if (!string.IsNullOrWhiteSpace(lbIouid.Text))
            {
                // ddlUnit.Text returns the selected value, which equals the unit text because
                // showunit binds only DataTextField.
                trinfo = applicationBLL.insapplist(lbIouid.Text, tbProject.Text.Trim(), number, price, ddlUnit.Text, tbUser.Text.Trim());

                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                    return;
                }

                // Inputs are cleared only after a successful insert, so a failed one keeps what
                // the user typed.
                tbProject.Text = "";
                tbNumber.Text = "";
                tbPrice.Text = "";
                tbUser.Text = "";
                ddlUnit.SelectedValue = "--";

                showAppList();
            }
        }

        //显示补录物品
        private void showAppList()
        {
            if (!string.IsNullOrWhiteSpace(lbIouid.Text))
            {
                double total = 0;
                dsinfo = applicationBLL.selectApplist(lbIouid.Text);
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                    return;
                }

                // Sums the total column of every item row. Rows of 10 and 2.5 give 12.5; no rows
                // give 0.
                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                {
                    total = total + Convert.ToDouble(dsinfo.ds.Tables[0].Rows[i]["total"].ToString(),mg.cu());

                }

                lbCount.Text = total.ToString(mg.cu());

                gvList.DataSource = dsinfo.ds;
                gvList.DataBind();
            
            }
        }

        //更改信息
        protected void btCheck_Click(object sender, EventArgs e)
        {

            // A file that was picked but not sent with btUpload is uploaded now, but only while
            // the list is still empty.
            if (!string.IsNullOrWhiteSpace(FileUpload1.FileName) && cblFileList.Items.Count == 0)
            {
                cg_class.uploadfile(FileUpload1, cblFileList, lbIouid.Text, FileType);
            }

            string accessoryIDs = "";//附件ID(用|隔开)

            if (cblFileList.Items.Count > 0 && cblFileList.Items.Count > 0)
            {
                // Checked files are kept and joined with '|', and unchecked ones are deleted. With
                // A checked, B unchecked and C checked, the string is "A|C" and B is removed; with
                // no files it stays empty.
                for (int i = 0; i < cblFileList.Items.Count; i++)
                {
                    if (cblFileList.Items[i].Selected)
                    {
                        accessoryIDs = accessoryIDs + cblFileList.Items[i].Text + "|";
                    }
                    else 
                    {
                        cg_class.delFile(lbIouid.Text, cblFileList.Items[i].Text);
                    }
                
                }
                accessoryIDs = accessoryIDs.TrimEnd('|');
            }

            // The estimate is the item total shown in lbCount, so it is 0 until items with a
            // nonzero total exist, and the update is then refused.
            double Expestimate = Convert.ToDouble(lbCount.Text);//预估金额

            if (Expestimate > 0)
            {
                // Saves the estimate and attachment string for this Iouid. Only on success does it
                // redirect to the processing page with the same Iouid.
                trinfo = applicationBLL.updateapplication(lbIouid.Text, "补录编辑", Expestimate, accessoryIDs);

                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                    return;
                }

                Response.Redirect("SupplementAppprocessing.aspx?Iouid=" + lbIouid.Text);
            }
            else 
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('采购预估金额须大于0。')</script>");
            }

        }


        //删除补录物品
        protected void gvList_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Cell 0 holds the item ID passed to delapplist. gvList_RowCreated hides that column
            // for every row, header included.
            trinfo = applicationBLL.delapplist(gvList.Rows[e.RowIndex].Cells[0].Text);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                return;
            }

            showAppList();
        
        }
        /// <summary>
        /// 显示计量单位
        /// </summary>
        private void showunit() {
            // On a lookup error ddlUnit is left unbound with no alert, so not even the "--"
            // placeholder is added.
            dsinfo = cgsystemBLL.selectUnit();
            if (dsinfo.strException != null)
            {
                return;
            }
            ddlUnit.DataSource = dsinfo.ds.Tables[0];
            ddlUnit.DataTextField = "unit";
            ddlUnit.DataBind();
            ddlUnit.Items.Insert(0, "--");
           
        }

        protected void gvList_RowCreated(object sender, GridViewRowEventArgs e)
        {
            //用户列 ID   
            e.Row.Cells[0].Visible = false;
        }
    }
}
