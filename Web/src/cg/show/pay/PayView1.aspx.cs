/*
 * Searches purchase payment records for the departments the signed-in user may manage, and lets
 * them open one order to view its payment plan, edit its payments and manage payment attachments.
 * Page_Load checks the purchase permission, builds ddlDepartment from the user's permission rows
 * and calls ViewPayList, which turns the filter controls into arguments for PayBLL.SelectPay. The
 * result table is stored in Session["dt1"], which both the in-result search and the Excel export
 * read. Selecting an order fills lbConId and shows its plan and payments. Selecting a payment
 * fills lbId and the edit panel plUp, whose save, upload and delete buttons act on those two ids.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.UI.WebControls;
using GARTATRO.BLL;
using GARTATRO.Model;
using CG.BLL;

namespace Web.cg.show.pay
{
    public partial class PayView1 : System.Web.UI.Page
    {
        private readonly LSPublic PubBLL = new LSPublic();
        private readonly LsClass LsC = new LsClass();
        private readonly CgClass CgC = new CgClass();
        private readonly CgPayPlan CgPayPlanBLL = new CgPayPlan();
        private readonly CGPay PayBLL = new CGPay();
        private DataSetInfo dsinfo = new DataSetInfo();
        private Mg mg = new Mg();
        private TransitInfo trinfo = new TransitInfo();
        private readonly CGPermissioncCategories PermissionCategoriesBLL = new CGPermissioncCategories();
        /// <summary>
        /// Passed to CgC.UploadFile as the file category for every upload made from this page.
        /// </summary>
        private readonly string FileType = "pay";    //文件所在的类别，如合同附件



        /// <summary>
        /// Set on each ViewPayList call from the date filters; these values are not kept between
        /// requests.
        /// </summary>
        private DateTime DtStart;
        private DateTime DtEnd;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }
                mg = (Mg)Session["mg"];

                // Drops any table left by an earlier visit, so search and export can't act on old
                // rows before ViewPayList stores a new one.
                Session.Remove("dt1");

                #region 权限判
                // Users without the "采购" permission get an alert and are sent to the application
                // page, and nothing below runs for them.
                if (!PermissionCategoriesBLL.ExistStaff(mg.MgId, "采购"))
                {
                    ClientScript.RegisterStartupScript(GetType(), "",
                        "<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                    return;
                }
                #endregion


                // Each permission row names one managed department. A "所有" value in any row grants
                // the full department list instead.
                DataTable dtper = PermissionCategoriesBLL.SelectStaff(mg.MgId, "采购");
                if (dtper.Rows.Count > 0)
                {
                    //部门
                    var role = dtper.AsEnumerable().Select(d => d.Field<string>("managedepartment")).ToArray();
                    if (role.Contains("所有"))
                    {
                        LsC.SetDep(ddlDepartment);
                        // The "所有机构" entry is added only when there is more than one department,
                        // so a single department ends up selected directly.
                        if (ddlDepartment.Items.Count > 1)
                        {
                            var li = new ListItem
                            {
                                Text = "所有机构",
                                Value = "所有机构"
                            };
                            ddlDepartment.Items.Insert(0, li);
                        }
                    }
                    else
                    {
                        ddlDepartment.DataSource = role;
                        ddlDepartment.DataBind();
                        // Here the prepended entry shows "所有机构" but carries the value "部分机构",
                        // which ViewPayList expands to every listed department.
                        if (ddlDepartment.Items.Count > 1)
                        {
                            var li = new ListItem
                            {
                                Text = "所有机构",
                                Value = "部分机构"
                            };
                            ddlDepartment.Items.Insert(0, li);
                        }
                    }
                    // The first load lists payments with the default filter values.
                    ViewPayList();
                }
                else
                {
                    ClientScript.RegisterStartupScript(GetType(), "",
                        "<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/Desk.aspx'</script>");
                    return;
                }
            }
        }


        //显示采购付款
        private void ViewPayList()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];

            // A checked box turns its filter into an empty string and an unchecked one into "all";
            // both markers are passed to SelectPay as they are.
            var nodocid = "all";
            if (cbNoDocId.Checked)
            {
                nodocid = string.Empty;
            }

            var noatt = "all";
            if (CbNoAtt.Checked)
            {
                noatt = string.Empty;
            }


            // Typed dates take priority over the ddlDate preset only when both boxes are filled; a
            // single filled box is ignored. A value that can't be parsed with mg.Cu() sets both
            // ends to now.
            if (!string.IsNullOrWhiteSpace(tbDate.Text) && !string.IsNullOrWhiteSpace(tbDate1.Text))
            {
                try
                {
                    DtStart = Convert.ToDateTime(tbDate.Text.Trim(), mg.Cu());
                    DtEnd = Convert.ToDateTime(tbDate1.Text.Trim(), mg.Cu());
                }
                catch
                {
                    DtStart = DateTime.Now;
                    DtEnd = DateTime.Now;
                }
            }
            else
            {
                DtStart = DateTime.Now;
                DtEnd = DateTime.Now;
                // For example, "近三个月内" puts DtStart three months back and leaves DtEnd at now.
                // "所有" gives DtStart the fixed value 9999-12-31 with DtEnd at now, and any other
                // text leaves both at now.
                switch (ddlDate.Text)
                {
                    case "近一个月内":
                        DtStart = DateTime.Now.AddMonths(-1);
                        break;
                    case "近三个月内":
                        DtStart = DateTime.Now.AddMonths(-3);
                        break;
                    case "近半年内":
                        DtStart = DateTime.Now.AddMonths(-6);
                        break;
                    case "近一年内":
                        DtStart = DateTime.Now.AddMonths(-12);
                        break;
                    case "所有":
                        DtStart = Convert.ToDateTime("9999-12-31");
                        break;
                }
            }

            string[] dep;
            // "所有机构" becomes a single empty string. "部分机构" becomes every item after the first, so
            // items [部分机构, A, B] give {A, B}. Any other value is the one department chosen.
            if (string.Equals(ddlDepartment.SelectedItem.Value, "所有机构"))
            {
                dep = new[] { "" };
            }
            else if (string.Equals(ddlDepartment.SelectedItem.Value, "部分机构"))
            {
                dep = new string[ddlDepartment.Items.Count - 1];
                for (var i = 0; i < ddlDepartment.Items.Count - 1; i++)
                {
                    dep[i] = ddlDepartment.Items[i + 1].Value;
                }
            }
            else
            {
                dep = new[] { ddlDepartment.SelectedItem.Value };
            }


            var dt = PayBLL.SelectPay(ddlState.SelectedItem.Value, DtStart, DtEnd, dep,
                    ddlFunds.SelectedItem.Value, nodocid, tbApp.Text.Trim(), tbCompany.Text.Trim(),
                    mg.MgId, noatt);

            if (dt.Rows.Count > 0)
            {
                // Columns are renamed to the display headers only when rows came back; an empty
                // table keeps its original column names.
                dt.Columns["conid"].ColumnName = "采购单号";
                dt.Columns["conname"].ColumnName = "项目名称";
                dt.Columns["company"].ColumnName = "供应商";
                dt.Columns["payorder"].ColumnName = "付款次序";
                dt.Columns["planpaydate"].ColumnName = "计划支付日期";
                dt.Columns["planmoney"].ColumnName = "计划支付金额";
                dt.Columns["money"].ColumnName = "实际支付金额";
                dt.Columns["docid"].ColumnName = "财务凭证号";
                dt.Columns["payeddate"].ColumnName = "实际支付日期";
                dt.Columns["state"].ColumnName = "状态";
                dt.Columns["attachment"].ColumnName = "附件";


                BtExcel.Visible = true;
                lbMessage.Text = "";
                // The in-result search box is offered only when there is more than one row.
                if (dt.Rows.Count > 1)
                {
                    divSearch.Visible = true;
                }
                else
                {
                    divSearch.Visible = false;
                }
            }
            else
            {
                lbMessage.Text = "没有查到数据。";
                BtExcel.Visible = false;
                divSearch.Visible = false;

            }

            // Stored even when empty, so search and export always work on the last query's table.
            Session["dt1"] = dt;  //绑定excel
            gvPayList.DataSource = dt;
            gvPayList.DataBind();
        }


        /// <summary>
        /// Rebinds the order's payment records and clears the edit panel through Back, so a payment
        /// must be selected again after each refresh.
        /// </summary>
        private void GvShow(string strAppId)
        {
            GridView1.DataSource = PayBLL.SelectPay(strAppId);
            GridView1.DataBind();
            Back();
        }

        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Cell 0 is hidden by GridView1RowCreated but still holds the payment id.
            ShowPay(GridView1.Rows[e.NewSelectedIndex].Cells[0].Text);
        }

        //查询付款条件
        private void ShowPay(string id)
        {
            plUp.Visible = true;
            lbId.Text = id;

            dsinfo = PayBLL.SelectPayId(lbId.Text);
            // On a query error the message is shown as an alert, and the panel stays visible with
            // only lbId set.
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                lbFunds.Text = dsinfo.Ds.Tables[0].Rows[0]["funds"].ToString();
                lbPayorderFinish.Text = dsinfo.Ds.Tables[0].Rows[0]["payorder"].ToString();
                lbPayState.Text = dsinfo.Ds.Tables[0].Rows[0]["state"].ToString();
                lbMoney.Text = dsinfo.Ds.Tables[0].Rows[0]["planmoney"].ToString();

                // A payment with no paid date proposes today as the payment date.
                if (string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["payeddate"].ToString()))
                {
                    tbPayDate.Text = DateTime.Now.ToString("yyy-MM-dd");
                }
                else
                {
                    tbPayDate.Text = dsinfo.Ds.Tables[0].Rows[0]["payeddate"].ToString();
                }

                tbDocId.Text = dsinfo.Ds.Tables[0].Rows[0]["docid"].ToString();
                tbPayNote.Text = dsinfo.Ds.Tables[0].Rows[0]["paynote"].ToString();

                // A stored attachment name becomes the download link's text, and btDel is shown
                // only when such a name exists.
                if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["attachment"].ToString()))
                {
                    LinkButton1.Text = dsinfo.Ds.Tables[0].Rows[0]["attachment"].ToString();
                    btDel.Visible = true;
                }
                else
                {
                    LinkButton1.Text = "";
                    btDel.Visible = false;
                }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('未查到付款记录')</script>");
            }
        }


        //修改付款条件 
        protected void BtUpClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];

            //上传附件
            if (string.IsNullOrWhiteSpace(LinkButton1.Text) && !string.IsNullOrWhiteSpace(FileUpload1.FileName))
            {
                LinkButton1.Text = CgC.UploadFile(FileUpload1, lbConId.Text, FileType);

                if (!string.IsNullOrWhiteSpace(LinkButton1.Text))
                {
                    PayBLL.UpdateAttachment(lbId.Text, LinkButton1.Text);
                }
            }

            if (string.IsNullOrWhiteSpace(tbPayDate.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填写付款日期')</script>");
                return;
            }

            DateTime dt;
            try
            {
                dt = Convert.ToDateTime(tbPayDate.Text.Trim(), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('付款日期格式不正确')</script>");
                return;
            }


            // PayBLL.Up is called only when the loaded state is "完成". For any other state the
            // date, tbDocId and note are not saved, although the lists below are still refreshed.
            if(string.Equals(lbPayState.Text, "完成",StringComparison.Ordinal))
            {
                trinfo = PayBLL.Up(lbId.Text, dt, tbDocId.Text.Trim(), tbPayNote.Text.Trim(), DateTime.Now);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
            }
            // GvShow clears the panel through Back. ViewPayList then reloads the main list and
            // replaces Session["dt1"].
            GvShow(lbConId.Text);
            Back();

            ViewPayList();
        }

        /// <summary>
        /// Clears the panel's id, order number, note and date and hides plUp. lbFunds, lbMoney and
        /// the attachment link keep their old text.
        /// </summary>
        private void Back()
        {
            lbId.Text = "";
            lbPayorderFinish.Text = "";
            tbPayNote.Text = "";
            tbPayDate.Text = "";
            plUp.Visible = false;
        }

        protected void BtChaClick(object sender, EventArgs e)
        {
            // Runs the query again from the current filters, replacing any searched-down table in
            // Session["dt1"].
            ViewPayList();
        }

        protected void GvPayListSelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Emits a call to doSubmit2 that runs when the response loads in the browser.
            Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
            // Cells 0 to 2 are read as the order id, title and company. ShowPayPlan and GvShow
            // both take that order id.
            lbTiTle.Text = gvPayList.Rows[e.NewSelectedIndex].Cells[1].Text;
            lbConId.Text = gvPayList.Rows[e.NewSelectedIndex].Cells[0].Text;
            lbCompany.Text = gvPayList.Rows[e.NewSelectedIndex].Cells[2].Text;
            ShowPayPlan(lbConId.Text);
            GvShow(lbConId.Text);
        }

        protected void GvPayListRowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division: 11 columns give 9% each, so the widths can add up to less than
            // 100%.
            var cc = 100 / e.Row.Cells.Count;
            for (var i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + cc.ToString(mg.Cu()) + "%");
            }
        }

        //显示付款计划
        private void ShowPayPlan(string strAppId)
        {
            gvPayPlan.DataSource = CgPayPlanBLL.SelectPayPlan(strAppId);
            gvPayPlan.DataBind();

            // The plan block is hidden for an order with no plan rows.
            if (gvPayPlan.Rows.Count == 0)
            {
                divPlan.Visible = false;
            }
            else
            {
                divPlan.Visible = true;
            }
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Uses the same width rule as the main list, and the hidden id column is still
            // counted.
            var cc = 100 / e.Row.Cells.Count;
            for (var i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + cc.ToString(mg.Cu()) + "%");
            }
        }

        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                var button = (LinkButton) e.Row.FindControl("LinkButton1");
                // Cell 8 is read as the payment state, and the row's attachment link is shown only
                // for "完成".
                if (string.Equals(e.Row.Cells[8].Text, "完成", StringComparison.Ordinal))
                {
                    button.Visible = true;
                }
                else
                {
                    button.Visible = false;
                }
            }
        }

        protected void BtCClick(object sender, EventArgs e)
        {
            Literal1.Text = "<script language='javascript'>btnclose();</script>";
            ViewPayList();
        }

        protected void LinkButton1Click(object sender, EventArgs e)
        {
            // Handles clicks from both the panel link and the row links. The clicked link's text
            // is the file name, which is looked up under the current order id.
            var lk = (LinkButton) sender;
            if (lk != null)
            {
                CgC.DownFile(lbConId.Text, lk.Text, Page);
            }
        }

        protected void BtDelClick(object sender, EventArgs e)
        {
            // Deletes the file and then clears the record's attachment name, which lets BtUpClick
            // accept a new upload.
            CgC.DelFile(lbConId.Text, LinkButton1.Text);
            trinfo = PayBLL.UpdateAttachment(lbId.Text, "");
            LinkButton1.Text = "";
            btDel.Visible = false;
        }

        protected void GvPayListRowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // The grid's delete command is used to download the attachment named in the row's
            // lbAtt label. The order id here comes from that row's first cell, not from lbConId.
            var lb = (Label) gvPayList.Rows[e.RowIndex].FindControl("lbAtt");
            if (lb != null)
            {
                CgC.DownFile(gvPayList.Rows[e.RowIndex].Cells[0].Text, lb.Text, Page);
            }
        }

        protected void GridView1RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            var lb = (Label) GridView1.Rows[e.RowIndex].FindControl("lbAtt");
            if (lb != null)
            {
                // In the payment grid the order id comes from lbConId, which is set when the order
                // was opened.
                CgC.DownFile(lbConId.Text, lb.Text, Page);
            }
        }

        protected void BtUploadClick(object sender, EventArgs e)
        {
            // Unlike BtUpClick, this uploads even when an attachment already exists and passes the
            // new name to UpdateAttachment. An empty returned name hides btDel and leaves the
            // record unchanged.
            LinkButton1.Text = CgC.UploadFile(FileUpload1, lbConId.Text, FileType);
            if (string.IsNullOrWhiteSpace(LinkButton1.Text))
            {
                btDel.Visible = false;
            }
            else
            {
                btDel.Visible = true;
                PayBLL.UpdateAttachment(lbId.Text, LinkButton1.Text);
            }
        }

        protected void BtSearchClick(object sender, EventArgs e)
        {
            // The filtered table replaces Session["dt1"], so the next search and the Excel export
            // start from it rather than from the full result. Only ViewPayList restores the full
            // list.
            var dt = PubBLL.DtSearch((DataTable) Session["dt1"], tbSearch.Text.Trim());
            Session["dt1"] = dt;  //绑定excel

            gvPayList.DataSource = dt;
            gvPayList.DataBind();

            if (gvPayList.Rows.Count > 0)
            {
                BtExcel.Visible = true;
                divSearch.Visible = true;
            }
            else
            {
                BtExcel.Visible = false;
                divSearch.Visible = false;
            }
        }


        protected void BtExcelClick(object sender, EventArgs e)
        {
            // Exports whatever table Session["dt1"] holds at the time, either from the last query
            // or from the last search.
            LsC.DtToExcel((DataTable)Session["dt1"], Page);
        }
    }
}
