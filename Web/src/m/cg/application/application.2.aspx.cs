/*
 * Lets a user create or edit a purchase application with its line items and attachments, then
 * submit it into the check flow. On the first load, Page_Load reads Session["mg"], loads any
 * application named by the iouid query string into the form, and fills the unit list. After that,
 * lbIouid holds the application id across postbacks, and every handler reads it. btAddTitle
 * creates or renames the header, btTijiao and DataList1_ItemCommand add and delete lines, and
 * showAppList re-sums totals into lbCount. btCheck saves that sum and the kept attachments,
 * records this user's pending check through appcheck or updateAppcheck1, then sends a message and
 * redirects.
 */
using CG.BLL;
using LS.DBUtility;
using GARTATRO.Model;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.m.cg.application
{
    public partial class application : System.Web.UI.Page
    {
        private CG_Check checkBLL = new CG_Check();
        private cg_class cg_class = new cg_class();
        private CG_System cgsystemBLL =new CG_System();
        private CG_Application applicationBLL = new CG_Application();
        private datasetinfo dsinfo =new datasetinfo();
        private transitinfo trinfo = new transitinfo();
        private mg mg = new mg();
        /// <summary>
        /// Collects the names of the attachments still checked in btCheck, joined by '|'. A new
        /// page instance is built for each request, so it starts empty on every postback.
        /// </summary>
        private string strFileIsSelected = "";
        /// <summary>
        /// Passed to cg_class.uploadfile on each upload call.
        /// </summary>
        private string FileType = "app";
        /// <summary>
        /// The same "申请" value is passed as the type argument to checkBLL.updateCheck and
        /// cg_class.sendmessage_app0.
        /// </summary>
        private string type = "申请";
        /// <summary>
        /// Passed as the role argument to checkBLL.selectCheck and updateCheck.
        /// </summary>
        private string role = "申请";

        protected void Page_Load(object sender, EventArgs e)
        {
            // Only the first GET fills the form; on postbacks, view state keeps lbIouid, tbTitle
            // and cblFileList.
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/m/default.aspx");
                }
                // The mg field is per request, so each handler that needs mgid reads it from the
                // session again.
                mg = (mg)Session["mg"];
                // With an iouid, the page edits that application; without one, lbIouid stays blank
                // and btAddTitle will insert a new header.
                if (!string.IsNullOrWhiteSpace(Request.QueryString["iouid"]))
                {
                    lbIouid.Text = Request.QueryString["iouid"];
                    show();
                }
                showunit();
            }
        }

        private void show()
        {
            // Loads the header row of the application whose id is in lbIouid.
            dsinfo = applicationBLL.selectapplication_appiouid(lbIouid.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // When no row comes back, the form is left blank and lbIouid keeps the queried id.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // The stored staffid must equal this session's mgid; otherwise the browser is
                // alerted and sent to the search page, and Response.End stops the rest of the
                // page.
                if (dsinfo.ds.Tables[0].Rows[0]["staffid"].ToString() != mg.mgid)
                {
                    Response.Write("<script>alert('这不是您的申请。');window.location.href='applicationserch.aspx'</script>");
                    Response.End();
                }
                tbTitle.Text = dsinfo.ds.Tables[0].Rows[0]["title"].ToString();
                cblFileList.Items.Clear();
                if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString()))
                {
                    lbFileNameList.Visible = true;
                    // The attachment column holds names separated by '|', e.g. "a.pdf|b.jpg" gives
                    // two items.
                    string[] fileList = dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < fileList.Length; i++)
                    {
                        cblFileList.Items.Add(fileList[i]);
                        // Each stored file starts checked, so btCheck keeps it unless the user
                        // unchecks it.
                        cblFileList.Items.FindByValue(fileList[i]).Selected = true;
                    }
                }
            }

        }

        protected void btUpload_Click(object sender, EventArgs e)
        {
            // The label is shown only when the list has items after the upload call.
            cg_class.uploadfile(FileUpload1, cblFileList, lbIouid.Text, FileType);
            if (cblFileList.Items.Count > 0)
            {
                lbFileNameList.Visible = true;
            }
        }

        protected void btAddTitle_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/default.aspx");
            }
            mg = (mg)Session["mg"];
            // A blank title does nothing except show the alert at the end.
            if (!string.IsNullOrWhiteSpace(tbTitle.Text))
            {
                // An empty lbIouid means no header exists yet, so this inserts one with the
                // session's id, name and department and the current time.
                if (string.IsNullOrWhiteSpace(lbIouid.Text))
                {
                    trinfo = applicationBLL.insapplication(mg.mgid, mg.mgname, mg.mgdep, tbTitle.Text.Trim(), DateTime.Now);
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                    // strTable carries the new application id; storing it in lbIouid ties every
                    // later line item and upload to it.
                    if (!string.IsNullOrWhiteSpace(trinfo.strTable))
                    {
                        lbIouid.Text = trinfo.strTable;
                        showAppList();
                    }
                    else
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('提交失败。')</script>");
                    }

                }
                else
                {
                    // An existing header may be renamed only while getState returns "编辑";
                    // otherwise the user is sent back to the search page.
                    if (!applicationBLL.getState(lbIouid.Text).Equals("编辑"))
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('申请不是编辑状态。');window.location.href='ApplicationSerch.aspx'</script>");
                        return;
                    }
                    trinfo = applicationBLL.updateapplication(tbTitle.Text.Trim(), lbIouid.Text);
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                    // rowsnum counts the updated rows, so zero means nothing was changed.
                    if (trinfo.rowsnum > 0)
                    {
                        showAppList();
                    }
                    else
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('提交失败。')</script>");
                    }
                }
                // After either branch, unless it returned early, the title panel gives way to the
                // line-item panel, and lbTitle shows the trimmed title.
                plAdd.Visible = false;
                pnList.Visible = true;
                lbTitle.Text = tbTitle.Text.Trim();
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填写采购事由')</script>");
            }
        }

        protected void btTijiao_Click(object sender, EventArgs e)
        {
            // "--" is the placeholder that showunit inserts at index 0.
            if (ddlUnit.SelectedValue.Equals("--"))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请选择计量单位。')</script>");
                return;
            }
            double num;
            double price;
            try
            {
                // Both fields are parsed with the format provider returned by mg.cu(); text such
                // as "abc" throws and leads to the alert.
                num = Convert.ToDouble(tbNumber.Text.Trim(), mg.cu());
                price = Convert.ToDouble(tbPrice.Text.Trim(), mg.cu());
            }
            catch (System.Exception)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('单价和数量请填入数字。')</script>");
                return;
            }
            // Without an application id, the parsed values are dropped and nothing is saved.
            if (!string.IsNullOrWhiteSpace(lbIouid.Text))
            {
                trinfo = applicationBLL.insapplist(lbIouid.Text,tbProject.Text.Trim(),num,price,ddlUnit.Text,tbUser.Text.Trim());
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
                // The inputs are reset after a successful insert so the next item starts empty.
                tbProject.Text = "";
                tbNumber.Text = "";
                tbPrice.Text = "";
                tbUser.Text = "";
                ddlUnit.SelectedValue = "--";
                showAppList();
            }
        }

        /// <summary>
        /// Reloads the lines of the current application, sums their total column into lbCount, and
        /// rebinds DataList1. btCheck later reads lbCount as the estimated amount.
        /// </summary>
        private void showAppList()
        {
            if (!string.IsNullOrWhiteSpace(lbIouid.Text))
            {
                double count = 0;
                dsinfo = applicationBLL.selectApplist(lbIouid.Text);
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                {
                    // For example, totals of 12.5 and 7.5 give a count of 20, and lbCount shows
                    // "20".
                    count = count + Convert.ToDouble(dsinfo.ds.Tables[0].Rows[i]["total"].ToString(), mg.cu());
                }
                lbCount.Text = count.ToString();

                DataList1.DataSource = dsinfo.ds;
                DataList1.DataBind();
            }
        }

        protected void btCheck_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/default.aspx");
            }
            mg = (mg)Session["mg"];
            // A file that was picked but never uploaded is uploaded here, but only while the list
            // is still empty.
            if (!string.IsNullOrWhiteSpace(this.FileUpload1.FileName) && this.cblFileList.Items.Count == 0)
            {
                cg_class.uploadfile(FileUpload1, cblFileList, lbIouid.Text, FileType);
            }
            if (cblFileList.Items.Count > 0)
            {
                // Checked items are kept, and unchecked items are deleted through delFile. With a
                // and b checked and c unchecked, the result is "a|b" and c is removed.
                for (int i = 0; i < cblFileList.Items.Count; i++)
                {
                    if (cblFileList.Items[i].Selected)
                    {
                        this.strFileIsSelected = strFileIsSelected + this.cblFileList.Items[i].Text + "|";
                    }
                    else
                    {
                        cg_class.delFile(lbIouid.Text, cblFileList.Items[i].Text);
                    }
                }
                strFileIsSelected = strFileIsSelected.TrimEnd('|');
            }
            // lbCount comes from the last showAppList; it must be above zero, or the alert at the
            // end fires and nothing is saved.
            double count = Convert.ToDouble(lbCount.Text, mg.cu());
            if(count > 0)
            {
                // Saves the total and the '|'-joined list of kept attachments on the header.
                trinfo = applicationBLL.updateapplication(lbIouid.Text,count,strFileIsSelected);
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
                // Looks up this user's check row for the application under role "申请". When it
                // returns no rows, the code goes straight to the message and redirect.
                dsinfo = checkBLL.selectCheck(lbIouid.Text, role, mg.mgid);
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    string checkdecided = dsinfo.ds.Tables[0].Rows[0]["checkdecided"].ToString();
                    dsinfo = applicationBLL.selectapplication_appiouid(lbIouid.Text);
                    if (dsinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        return;
                    }
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        // The first row's checkdecided value picks the step: "待审核" runs appcheck
                        // with the application's department, and "待审批" marks the approval
                        // directly. Any other value records nothing.
                        switch (checkdecided)
                        {
                            case "待审核":
                                appcheck(lbIouid.Text, dsinfo.ds.Tables[0].Rows[0]["department"].ToString(), mg.mgid, count);
                                break;
                            case "待审批":
                                trinfo = applicationBLL.updateAppcheck1(lbIouid.Text,mg.mgid,"审批通过","");
                                if (trinfo.strException != null)
                                {
                                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                                    return;
                                }
                                break;
                        }
                    }
                }
                // Reached after the checks, or when no check row exists; notifies about the
                // application and leaves for the search page.
                cg_class.sendmessage_app(lbIouid.Text);
                Response.Redirect("applicationserch.aspx");
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('采购预估金额须大于0。')</script>");
            }
        }

        /// <summary>
        /// Records this user's review as "审核通过", then re-reads the application's check rows. When
        /// the first row's checker is this same user, the application becomes "审核通过" and Sqgl runs
        /// with the total. Otherwise it becomes "审核中" and a "待审核" message is sent.
        /// </summary>
        private void appcheck(string strAppiouid,string strDepartmetn,string strCheckerid,double dCount)
        {
            trinfo = checkBLL.updateCheck(strAppiouid,strCheckerid,"审核通过","",role,strDepartmetn,type);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            dsinfo = checkBLL.selectCheck_iouid(strAppiouid,role);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows[0]["checker"].ToString().Trim().Equals(strCheckerid))
            {
                trinfo = applicationBLL.UpdateApplicationIouid(strAppiouid, "审核通过");
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
                // Sqgl returns a non-empty string only to report a problem, which is then shown as
                // an alert.
                string str = applicationBLL.Sqgl(strAppiouid, dCount);
                if (!string.IsNullOrWhiteSpace(str))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + str + "')</script>");
                    return;
                }
            }
            else
            {
                trinfo = applicationBLL.UpdateApplicationIouid(strAppiouid, "审核中");
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
                cg_class.sendmessage_app0(strAppiouid, type, "待审核");
            }
        }

        private void showunit()
        {
            // When the unit query fails, the list stays empty with no alert, so btTijiao sees no
            // "--" entry.
            dsinfo = cgsystemBLL.selectUnit();
            if (dsinfo.strException == null)
            {
                this.ddlUnit.DataSource = dsinfo.ds.Tables[0];
                this.ddlUnit.DataTextField = "unit";
                this.ddlUnit.DataBind();
                // The placeholder is inserted after binding so that it stays first and is selected
                // by default.
                ddlUnit.Items.Insert(0, "--");
            }
        }

        protected void imgBHome_Click(object sender, ImageClickEventArgs e)
        {
            Response.Redirect("/m/main.aspx");
        }

        protected void imgBExit_Click(object sender, ImageClickEventArgs e)
        {
            // Clears the whole session; the redirect target is the same page used whenever the
            // session is missing.
            Session.RemoveAll();
            Response.Redirect("/m/default.aspx");
        }

        /// <summary>
        /// Any command raised inside a row deletes that line by the id in its lbId label, then
        /// recomputes the total and rebinds the list.
        /// </summary>
        protected void DataList1_ItemCommand(object source, DataListCommandEventArgs e)
        {
            Label lbId = (Label)e.Item.FindControl("lbId");
            trinfo = applicationBLL.delapplist(lbId.Text);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            showAppList();
        }
    }
}
