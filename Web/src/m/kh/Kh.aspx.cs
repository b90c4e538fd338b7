/*
 * On first load, pages without "mg" or "company" in the session are sent to /m/Default.aspx. The
 * page then fills RadioButtonList2 from the dates returned by SelectEvaluationDateY("锁"), selects
 * the first one, and calls ViewList. ViewList queries SelectEvaluationStaff with the chosen date
 * and the RadioButtonList1 value, then binds the result to DetailsView1. Postbacks from the submit
 * button rerun ViewList with whatever is currently selected in both lists.
 */
using System;
using KH.BLL;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.m.kh
{
    public partial class Kh : System.Web.UI.Page
    {

        #region 声明公共变量
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly KHEvaluation evaluationBLL = new KHEvaluation();
        private readonly KHSystem KHSystemBll = new KHSystem();
        private Mg mg = new Mg();
        private int nEvaluationdate1;
        #endregion
       

        /// <summary>
        /// 加载设置。
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null || Session["company"] == null)
                {
                    Response.Redirect("/m/Default.aspx");
                }
                mg = (Mg)Session["mg"];
                lbbiaoti.Text = Session["company"] + "考核管理系统";
                dsinfo = KHSystemBll.SelectEvaluationDateY("锁");

                if (dsinfo.StrException != null)
                {
                    lbRowscountview.Text = dsinfo.StrException;
                    return;
                }

                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    // At most three date buttons are offered. With 5 rows only rows 0–2 are read;
                    // with 2 rows both are read.
                    int a = 3;
                    if (dsinfo.Ds.Tables[0].Rows.Count < 3)
                    {
                        a = dsinfo.Ds.Tables[0].Rows.Count;
                    }
                    for (int i = 0; i < a; i++)
                    {
                        // FindByText skips a date that is already listed. Duplicates among the
                        // first rows therefore produce fewer than three buttons.
                        if (RadioButtonList2.Items.FindByText(dsinfo.Ds.Tables[0].Rows[i]["evaluationdate"].ToString()) == null)
                        {
                            RadioButtonList2.Items.Add(dsinfo.Ds.Tables[0].Rows[i]["evaluationdate"].ToString());
                        }
                    }
                    RadioButtonList2.SelectedIndex = 0;
                    // Only StrException of this result is examined. ViewList overwrites dsinfo
                    // with its own query.
                    dsinfo = KHSystemBll.SelectEvaluationDateYear(RadioButtonList2.SelectedItem.Text, "锁");

                    if (dsinfo.StrException != null)
                    {
                        lbRowscountview.Text = dsinfo.StrException;
                        return;
                    }
                    ViewList();
                }
                else
                {
                    lbRowscountview.Text = "没有数据";
                }
            }
        }

        /// <summary>
        /// 提交。
        /// </summary>
        protected void TijiaoClick(object sender, EventArgs e)
        {
            ViewList();
        }


        /// <summary>
        /// 显示查询数据。
        /// </summary>
        private void ViewList()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/Default.aspx");
            }
            mg = (Mg)Session["mg"];

            try
            {
                // The selected date text is parsed to an int. If parsing throws, including when
                // nothing is selected, nEvaluationdate1 keeps its earlier value, which is 0 unless
                // it was set earlier in the same request.
                nEvaluationdate1 = Convert.ToInt32(RadioButtonList2.SelectedItem.Text, mg.Cu());
            }
            catch
            {
            }
            // The single parsed date is passed for both date arguments, together with the
            // RadioButtonList1 value.
            dsinfo = evaluationBLL.SelectEvaluationStaff(mg.MgId, nEvaluationdate1, nEvaluationdate1, RadioButtonList1.SelectedItem.Value);
            if (dsinfo.StrException != null)
            {                
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");              
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                DetailsView1.DataSource = dsinfo.Ds;
                DetailsView1.DataBind();
            }
            else
            {
                // Binding null clears any rows left from an earlier selection.
                DetailsView1.DataSource = null;
                DetailsView1.DataBind();
            }
        }

        /// <summary>
        /// 列头不显示
        /// </summary>       
        protected void DetailsView1_RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            // RowCreated fires for header, data and footer rows alike, so the second column is
            // hidden everywhere.
            e.Row.Cells[1].Visible = false;
        }

        /// <summary>
        /// 返扩主页面
        /// </summary>
        protected void ImgBHomeClick(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            Response.Redirect("/m/Main.aspx");
        }

        /// <summary>
        /// 退出系统。
        /// </summary>
        protected void ImgBExitClick(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            // Clearing the session makes every session check on these pages redirect to
            // Default.aspx until the user signs in again.
            Session.RemoveAll();
            Response.Redirect("/m/Default.aspx");
        }
    }
}
