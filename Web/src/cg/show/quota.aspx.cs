/*
 * Lists quota records for a date range and the chosen type, state and department, for users with
 * "财务管理" permission. It also lets them add quota, reclaim an allocation and attach files.
 * Page_Load fills ddlDepartment and DdlAddDepartment, then calls showList and shows the balance.
 * Adding quota inserts a "完成" record with the checked files. Reclaiming an "已分配" record inserts
 * its negated amount, then marks the original "完成" with a note holding the new id. After each
 * change ddlType is reset to "所有" and the list and balance are reloaded.
 */
using System;
using Web.UI;
using System.Web;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Security.Cryptography;
namespace Web.cg.show
{
    public partial class quota : System.Web.UI.Page
    {
        private GARTATRO.BLL.LS_Departmentandpost departBLL = new GARTATRO.BLL.LS_Departmentandpost();
        private CG.BLL.CGQuota CGQuotaBLL = new CG.BLL.CGQuota();
        private CG.BLL.CG_Permissioncategories permissioncategoriesBLL = new CG.BLL.CG_Permissioncategories();
        private CG.BLL.CG_System CgSystemBLL = new CG.BLL.CG_System();

        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        private GARTATRO.BLL.LS_Public publicBLL = new GARTATRO.BLL.LS_Public();
        private lspublic lspub = new lspublic();
        private GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

        /// <summary>
        /// planpaydate is the upper bound of the listed range and starts far in the future.
        /// planpaydate0 is the lower bound and starts on the first day of the current year.
        /// </summary>
        DateTime planpaydate = System.Convert.ToDateTime("9999-12-01");
        DateTime planpaydate0 = System.Convert.ToDateTime(System.DateTime.Now.Year.ToString() + "-01-01");
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "财务管理");
            if (dsinfo.strException != null)
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                Response.End();
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                if (!this.Page.IsPostBack)
                {
                    for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                    {
                        // For a "所有" row, both dropdowns are rebuilt from the department table and
                        // then extended with CgSystemBLL's departments. Only ddlDepartment gets
                        // "所有", inserted at the top. The break stops the loop because dsinfo no
                        // longer holds permission rows.
                        if (dsinfo.ds.Tables[0].Rows[i]["managedepartment"].ToString().Equals("所有"))
                        {
                            dsinfo = departBLL.selectdepartment();
                            ddlDepartment.Items.Clear();
                            ddlDepartment.DataSource = dsinfo.ds;
                            ddlDepartment.DataTextField = "department";
                            ddlDepartment.DataBind();
                            
                            DdlAddDepartment.Items.Clear();
                            DdlAddDepartment.DataSource = dsinfo.ds;
                            DdlAddDepartment.DataTextField = "department";
                            DdlAddDepartment.DataBind();

                            dsinfo = CgSystemBLL.selectDepartment();
                            // If the extra department lookup fails, its departments are simply
                            // left out of both lists.
                            if (dsinfo.strException == null)
                            {
                                for (int j = 0; j < dsinfo.ds.Tables[0].Rows.Count; j++)
                                {
                                    ddlDepartment.Items.Add(dsinfo.ds.Tables[0].Rows[j]["department"].ToString());
                                    DdlAddDepartment.Items.Add(dsinfo.ds.Tables[0].Rows[j]["department"].ToString());
                                }
                            }
                            ddlDepartment.Items.Insert(0, "所有");
                            break;
                        }
                        else
                        {
                            // Otherwise each managed department goes into both the filter list and
                            // the add list.
                            ddlDepartment.Items.Add(dsinfo.ds.Tables[0].Rows[i]["managedepartment"].ToString());
                            DdlAddDepartment.Items.Add(dsinfo.ds.Tables[0].Rows[i]["managedepartment"].ToString());
                        }
                    }

                    showList();
                    LbBalance.Text = CGQuotaBLL.DBalance().ToString();
                }
            }
            else
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                Response.End();
            }

           

        }
        /// <summary>
        /// Reclaims an allocation. The record is reloaded by the id in cell 0, so the "已分配" check
        /// uses the stored state rather than the grid text. The offsetting insert comes first
        /// because its new id goes into the original's note. For example, an allocation of -500 in
        /// cell 2 inserts +500 for the same department, contract and title with state "完成".
        /// </summary>
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            string strQuotaID = GridView1.Rows[e.NewSelectedIndex].Cells[0].Text;
            dsinfo = CGQuotaBLL.SelectQuotaId(strQuotaID);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            string strState = dsinfo.ds.Tables[0].Rows[0]["state"].ToString();
            if (!strState.Equals("已分配"))
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('额度已使用，不可回收')</script>");
                return;
            }

            // Cells 3, 4 and 5 hold department, contract id and title, and they are copied onto
            // the reclaim record.
            string strDepartment = GridView1.Rows[e.NewSelectedIndex].Cells[3].Text;
            string strConId = GridView1.Rows[e.NewSelectedIndex].Cells[4].Text;
            string strTiTle = GridView1.Rows[e.NewSelectedIndex].Cells[5].Text;
            double dbPrice = 0;
            // If the amount cell cannot be parsed, the reclaim stops before either write happens.
            try
            {
                dbPrice = -System.Convert.ToDouble(GridView1.Rows[e.NewSelectedIndex].Cells[2].Text);
            }
            catch
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('读取额度金额有误，请重新操作。')</script>");
                return;
            }
            trinfo = CGQuotaBLL.InsQuota(strDepartment, dbPrice, strConId, strTiTle, "", "收回额度，额度分配ID："+strQuotaID, "", "完成", mg.mgid, mg.mgname);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            string strMessage = "回收额度，收回ID为："+trinfo.strTable;
            // Closing the original as "完成" hides its reclaim link on the next bind, so the same
            // allocation cannot be reclaimed twice.
            trinfo=CGQuotaBLL.UpdateQuota(strQuotaID, "完成",strMessage);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            
            ddlType.Text = "所有";
            showList();
            LbBalance.Text = CGQuotaBLL.DBalance().ToString();
        }

        /// <summary>
        /// Shows the reclaim link only when column 8 reads "已分配". Rows without LinkButton1, such as
        /// the header, are skipped by the null check.
        /// </summary>
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            LinkButton LinkButton1 = (LinkButton)e.Row.Cells[10].FindControl("LinkButton1");
            if (LinkButton1 != null)
            {
                if (e.Row.Cells[8].Text.Equals("已分配"))
                {
                    LinkButton1.Visible = true;
                     
                }
                else
                {
                    LinkButton1.Visible = false;
                }
            }
              
       

        }

        protected void btAdd_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            string strFileIsSelected = "";
            // Files are uploaded into this folder. As in the application page, unchecked ones are
            // deleted here before the record is written.
            String serverPath = lspub.filemappath() + "cg/quota";
            //从选中的文件中取出文件名
            if (cblFileList.Items.Count > 0 && System.IO.Directory.Exists(serverPath))
            {
                for (int i = 0; i < cblFileList.Items.Count; i++)
                {
                    if (cblFileList.Items[i].Selected)
                    {
                        strFileIsSelected = strFileIsSelected + cblFileList.Items[i].Text + "|";
                    }
                    else
                    {
                        System.IO.File.Delete(serverPath + "\\" + cblFileList.Items[i].Text);
                    }
                }
                strFileIsSelected = strFileIsSelected.TrimEnd(new Char[] { '|' });
            }

            double dbPrice = 0;

            // The amount is stored as entered, without negation, so added quota raises the
            // balance. An empty box inserts 0.
            if (!string.IsNullOrWhiteSpace(TbMoney.Text))
            {
                try
                {
                    dbPrice = System.Convert.ToDouble(TbMoney.Text.Trim());

                }
                catch
                {
                    this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('输入的价格不是数字')</script>");
                    return;
                }
               
            }
            
            // No contract fields are filled. The record goes straight to "完成" with the note and
            // the "|"-joined file names.
            trinfo = CGQuotaBLL.InsQuota(DdlAddDepartment.Text, dbPrice, "", "", "", tbNote.Text.Trim(), strFileIsSelected, "完成", mg.mgid, mg.mgname);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            
            ddlType.Text = "所有";
            showList();
            LbBalance.Text = CGQuotaBLL.DBalance().ToString();
        }

        protected void btUpload_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
                return;
            }
            // GetFileName strips any directory part a browser sends with the name. Trailing dots
            // and spaces are removed before the extension is checked against the blocked list.
            string fileName = System.IO.Path.GetFileName(FileUpload1.FileName).TrimEnd('.', ' ');
            string fileExt = System.IO.Path.GetExtension(fileName).ToLowerInvariant();
            if (Array.IndexOf(new string[] { ".aspx", ".asp", ".asa", ".ashx", ".asmx", ".ascx", ".asax", ".axd", ".master", ".cshtml", ".vbhtml", ".config", ".cer", ".cdx", ".shtml", ".shtm", ".stm", ".svc", ".soap", ".rem", ".exe", ".dll", ".bat", ".cmd", ".com", ".ps1", ".vbs" }, fileExt) >= 0)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('不允许上传此类型的文件。')</script>");
                return;
            }
            publicBLL.Filename(fileName);//防止文件名称重复
            // The timestamp prefix becomes part of the stored name, which is also the text later
            // used for deleting unchecked files.
            fileName = System.DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + fileName;
            string serverPath = lspub.filemappath() + "cg/quota";
            if (!System.IO.Directory.Exists(serverPath))
            {
                System.IO.Directory.CreateDirectory(serverPath);
            }
           
            string serfileName = serverPath + "\\" + fileName;
            FileUpload1.SaveAs(serfileName);
            cblFileList.Items.Add(fileName);
            cblFileList.Items.FindByValue(fileName).Selected = true;
            lbFileNameList.Visible = true;
        }

        protected void btCha_Click(object sender, EventArgs e)
        {
            showList();
        }
        private void showList()
        {
            // Both date boxes must be filled to set the range from them. If either fails to parse,
            // both bounds fall back to the first day of this year through 9999-12-31.
            if (!string.IsNullOrWhiteSpace(date1.Text) && !string.IsNullOrWhiteSpace(date2.Text))
            {
                try
                {
                    planpaydate0 = System.Convert.ToDateTime(date1.Text.Trim());
                    planpaydate = System.Convert.ToDateTime(date2.Text.Trim());
                }
                catch
                {
                    planpaydate0 = System.Convert.ToDateTime(System.DateTime.Now.Year.ToString() + "-01-01");
                    planpaydate = System.Convert.ToDateTime("9999-12-31");
                }
            }
            else
            {
                // Without both dates, ddlDate only moves the upper bound, and the lower one stays
                // at the first day of this year. For example, "半年内" lists from then to six months
                // from now.
                switch (ddlDate.Text)
                {
                    case "一个月内":
                        planpaydate = System.DateTime.Now.AddMonths(1);
                        break;
                    case "三个月内":
                        planpaydate = System.DateTime.Now.AddMonths(3);
                        break;
                    case "半年内":
                        planpaydate = System.DateTime.Now.AddMonths(6);
                        break;
                    case "一年内":
                        planpaydate = System.DateTime.Now.AddMonths(12);
                        break;
                    case "所有":
                        planpaydate = System.Convert.ToDateTime("9999-12-01");
                        break;
                }
            }
            dsinfo = CGQuotaBLL.SelectQuota(ddlType.Text, ddlState.Text, ddlDepartment.Text, planpaydate0, planpaydate);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
            // An empty result still binds, which clears the grid, and the user is told nothing was
            // found.
            if (GridView1.Rows.Count == 0)
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('未查到记录。')</script>");
            }
        }

    }
}
