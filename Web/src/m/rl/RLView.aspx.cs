/*
 * Shows the logged-in user's own human-resources record, read-only. On first load it reads their
 * row through SelectListA1(mg.MgId), copies columns A1–A57 (A17 is not among them) into controls
 * of the same names, and sets the photo URL. The value placed in A1 then keys four further lookups
 * that fill the assessment, work-experience, other-info and contract views. Selecting a contract
 * row streams a file from the contract folder as a PDF download. All loading happens only when the
 * request is not a postback, so later the bound controls depend on view state.
 */
using System;
using System.Data;
using System.IO;

namespace Web.m.rl
{
    public partial class RLView : System.Web.UI.Page
    {
        private readonly RL.BLL.RLContract contractBLL = new RL.BLL.RLContract();
        /// <summary>
        /// Reused by the main load and by every View method; each call overwrites it, so no method
        /// may depend on another's result.
        /// </summary>
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private readonly RL.BLL.RLList rl_listBLL = new RL.BLL.RLList();
        private readonly RL.BLL.RLAssess rl_assessBLL = new RL.BLL.RLAssess();
        private readonly RL.BLL.RLWorkExperience RL_WorkexperienceBLL = new RL.BLL.RLWorkExperience();
        private readonly RL.BLL.RLOtherInfo rl_otherinfoBLL = new RL.BLL.RLOtherInfo();
        /// <summary>
        /// Supplies the base folder through FileMappath(), which both the photo path and the
        /// contract path start from.
        /// </summary>
        private readonly LsClass LsC = new LsClass();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Everything here, including the session guard, runs only on the first request;
            // postbacks such as a contract selection skip it.
            if (Page.IsPostBack == false)
            {
        
                if (Session["mg"] == null || Session["company"] == null)
                {
                    Response.Redirect("/m/Default.aspx");
                }
                mg = (GARTATRO.Model.Mg)Session["mg"];

                lbbiaoti.Text = Session["company"].ToString() + "人力资源管理系统";
                dsinfo = rl_listBLL.SelectListA1(mg.MgId);
                // On an exception or an empty result the page is left blank without any alert,
                // unlike the View methods below.
                if (dsinfo.StrException != null)
                {
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count == 0)
                {
                    return;
                }
                // A1 later becomes the key for the four detail lookups, so it must come from this
                // row.
                A1.Text = dsinfo.Ds.Tables[0].Rows[0]["A1"].ToString();
                A2.Text = dsinfo.Ds.Tables[0].Rows[0]["A2"].ToString();
                A3.Text = dsinfo.Ds.Tables[0].Rows[0]["A3"].ToString();
                A4.Text = dsinfo.Ds.Tables[0].Rows[0]["A4"].ToString();
                A5.Text = dsinfo.Ds.Tables[0].Rows[0]["A5"].ToString();
                A6.Text = dsinfo.Ds.Tables[0].Rows[0]["A6"].ToString();
                A7.Text = dsinfo.Ds.Tables[0].Rows[0]["A7"].ToString();
                A8.Text = dsinfo.Ds.Tables[0].Rows[0]["A8"].ToString();
                A9.Text = dsinfo.Ds.Tables[0].Rows[0]["A9"].ToString();
                A10.Text = dsinfo.Ds.Tables[0].Rows[0]["A10"].ToString();
                A11.Text = dsinfo.Ds.Tables[0].Rows[0]["A11"].ToString();
                A12.Text = dsinfo.Ds.Tables[0].Rows[0]["A12"].ToString();
                A13.Text = dsinfo.Ds.Tables[0].Rows[0]["A13"].ToString();
                A14.Text = dsinfo.Ds.Tables[0].Rows[0]["A14"].ToString();
                A15.Text = dsinfo.Ds.Tables[0].Rows[0]["A15"].ToString();
                A16.Text = dsinfo.Ds.Tables[0].Rows[0]["A16"].ToString();
                A18.Text = dsinfo.Ds.Tables[0].Rows[0]["A18"].ToString();
                A19.Text = dsinfo.Ds.Tables[0].Rows[0]["A19"].ToString();
                A20.Text = dsinfo.Ds.Tables[0].Rows[0]["A20"].ToString();
                A21.Text = dsinfo.Ds.Tables[0].Rows[0]["A21"].ToString();
                A22.Text = dsinfo.Ds.Tables[0].Rows[0]["A22"].ToString();
                A23.Text = dsinfo.Ds.Tables[0].Rows[0]["A23"].ToString();
                A24.Text = dsinfo.Ds.Tables[0].Rows[0]["A24"].ToString();
                A25.Text = dsinfo.Ds.Tables[0].Rows[0]["A25"].ToString();
                A26.Text = dsinfo.Ds.Tables[0].Rows[0]["A26"].ToString();
                A27.Text = dsinfo.Ds.Tables[0].Rows[0]["A27"].ToString();
                A28.Text = dsinfo.Ds.Tables[0].Rows[0]["A28"].ToString();
                A29.Text = dsinfo.Ds.Tables[0].Rows[0]["A29"].ToString();
                A30.Text = dsinfo.Ds.Tables[0].Rows[0]["A30"].ToString();
                A31.Text = dsinfo.Ds.Tables[0].Rows[0]["A31"].ToString();
                A32.Text = dsinfo.Ds.Tables[0].Rows[0]["A32"].ToString();
                A33.Text = dsinfo.Ds.Tables[0].Rows[0]["A33"].ToString();
                A34.Text = dsinfo.Ds.Tables[0].Rows[0]["A34"].ToString();
                A35.Text = dsinfo.Ds.Tables[0].Rows[0]["A35"].ToString();
                A36.Text = dsinfo.Ds.Tables[0].Rows[0]["A36"].ToString();
                A37.Text = dsinfo.Ds.Tables[0].Rows[0]["A37"].ToString();
                A38.Text = dsinfo.Ds.Tables[0].Rows[0]["A38"].ToString();
                A39.Text = dsinfo.Ds.Tables[0].Rows[0]["A39"].ToString();
                A40.Text = dsinfo.Ds.Tables[0].Rows[0]["A40"].ToString();
                A41.Text = dsinfo.Ds.Tables[0].Rows[0]["A41"].ToString();
                A42.Text = dsinfo.Ds.Tables[0].Rows[0]["A42"].ToString();
                A43.Text = dsinfo.Ds.Tables[0].Rows[0]["A43"].ToString();
                A44.Text = dsinfo.Ds.Tables[0].Rows[0]["A44"].ToString();
                A45.Text = dsinfo.Ds.Tables[0].Rows[0]["A45"].ToString();
                A46.Text = dsinfo.Ds.Tables[0].Rows[0]["A46"].ToString();
                A47.Text = dsinfo.Ds.Tables[0].Rows[0]["A47"].ToString();
                A48.Text = dsinfo.Ds.Tables[0].Rows[0]["A48"].ToString();
                A49.Text = dsinfo.Ds.Tables[0].Rows[0]["A49"].ToString();
                A50.Text = dsinfo.Ds.Tables[0].Rows[0]["A50"].ToString();
                A51.Text = dsinfo.Ds.Tables[0].Rows[0]["A51"].ToString();
                A52.Text = dsinfo.Ds.Tables[0].Rows[0]["A52"].ToString();
                A53.Text = dsinfo.Ds.Tables[0].Rows[0]["A53"].ToString();
                A54.Text = dsinfo.Ds.Tables[0].Rows[0]["A54"].ToString();
                A55.Text = dsinfo.Ds.Tables[0].Rows[0]["A55"].ToString();
                A56.Text = dsinfo.Ds.Tables[0].Rows[0]["A56"].ToString();
                A57.Text = dsinfo.Ds.Tables[0].Rows[0]["A57"].ToString();
                // The pic column holds a file name; a value made only of whitespace counts as no
                // picture.
                string strPic = dsinfo.Ds.Tables[0].Rows[0]["pic"].ToString().Trim();
                if (!string.IsNullOrWhiteSpace(strPic))
                {
                    // The full path under rl\pic\s\ in the FileMappath folder is URL-encoded so
                    // that backslashes and spaces do not break the imgurl query value.
                    img.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "rl\\pic\\s\\" + strPic);
                }
                else
                {
                    // Clears the URL so no image is requested when there is no file name.
                    img.ImageUrl = "";
                }
                // The trimmed A1 text links this record to its detail tables; each of the four
                // lookups reports its own error on its own.
                ViewAssess(A1.Text.Trim());
                ViewJianli(A1.Text.Trim());
                ViewQita(A1.Text.Trim());
                ViewContract(A1.Text.Trim());
            }
        }
        /// <summary>
        /// Binds the assessment rows for the key to gvAssess; on an error it shows an alert and
        /// leaves the grid unbound.
        /// </summary>
        private void ViewAssess(string strA1_)
        {
            dsinfo = rl_assessBLL.SelectListA1(strA1_);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            gvAssess.DataSource = dsinfo.Ds;
            gvAssess.DataBind();

        }
        /// <summary>
        /// Binds RLWorkExperience rows for the key to gvJianli, with the same alert-and-skip
        /// behaviour on error.
        /// </summary>
        private void ViewJianli(string strA1_)
        {
            dsinfo = RL_WorkexperienceBLL.SelectListA1(strA1_);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            gvJianli.DataSource = dsinfo.Ds;
            gvJianli.DataBind();

        }
        /// <summary>
        /// After binding, it forces ReadOnly mode so dvOtherinfo shows values without edit
        /// controls.
        /// </summary>
        private void ViewQita(string strA1_)
        {
            dsinfo = rl_otherinfoBLL.SelectListA1(strA1_);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            dvOtherinfo.DataSource = dsinfo.Ds;
            dvOtherinfo.DataBind();
            dvOtherinfo.ChangeMode(System.Web.UI.WebControls.DetailsViewMode.ReadOnly);

        }
        /// <summary>
        /// Highlights only data rows on hover; the old background colour is saved in the
        /// page-global JavaScript variable c and restored on mouse-out.
        /// </summary>
        protected void GvContractRowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        /// <summary>
        /// Binds the contract rows; each row carries LinkButton1, whose ToolTip and Text the
        /// selection handler reads.
        /// </summary>
        private void ViewContract(string strA1_)
        {
            dsinfo = contractBLL.SelectListA1(strA1_);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            gvcontract.DataSource = dsinfo.Ds;
            gvcontract.DataBind();

        }
        /// <summary>
        /// Builds the path as FileMappath + rl\contract\ + the link's ToolTip + \ + the link's
        /// Text; for example, ToolTip "X" and Text "a.pdf" give ...rl\contract\X\a.pdf.
        /// </summary>
        protected void GvContractSelectedIndexChanging(object sender, System.Web.UI.WebControls.GridViewSelectEventArgs e)
        {


            // The row is taken from e.NewSelectedIndex, so the grid must still be bound from view
            // state on this postback.
            System.Web.UI.WebControls.LinkButton linkbtn = (System.Web.UI.WebControls.LinkButton)gvcontract.Rows[e.NewSelectedIndex].FindControl("LinkButton1");

            string strPath = LsC.FileMappath() + "rl\\contract\\" + linkbtn.ToolTip + "\\" + linkbtn.Text;

            try
            {
                using (System.IO.FileStream objFileStream = new System.IO.FileStream(strPath, System.IO.FileMode.OpenOrCreate))
                {
                    //以字符流的形式下载文件    
                    Response.Clear();      //清除缓冲区中的所有输出
                    Response.Buffer = true;//要启用缓冲，以便将数据一次性发送到客户端
                    Response.Charset = "GB2312";
                    // The file name is URL-encoded so that non-ASCII names survive in the header.
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + System.Web.HttpUtility.UrlEncode(linkbtn.Text));

                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");   //设置编码格式 GB2312
                    // The content type is always PDF, whatever the file's extension.
                    Response.ContentType = "application/pdf";//下载的文件格式为pdf文档    
                    //创建缓冲区、读取、下载

                    Byte[] buffer = new Byte[objFileStream.Length];//创建缓冲区
                    // The whole file is read into a buffer sized to its length, and the (int) cast
                    // limits this to lengths that fit in an int.
                    objFileStream.Read(buffer, 0, (int)objFileStream.Length);//读取
                    Response.BinaryWrite(buffer);//下载
                    Response.Flush();//将缓冲区内容发送到客户端
                    Response.SuppressContent = true; // Mono's End() may return without aborting the page
                    Response.End();//结束页面输出
                    objFileStream.Close();//关闭文件流  
                    objFileStream.Dispose();//释放资源
                }
            }
            catch
            {
                // Any exception while opening, reading or writing leads to this one generic alert.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('下载失败。')</script>");
            }



        }
        /// <summary>
        /// 返回上级页面
        /// </summary>
        protected void ImgBHomeClick(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            Response.Redirect("/m/Main.aspx");
        }
        /// <summary>
        /// 退出系统
        /// </summary>
        protected void ImgBExitClick(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            // Clears the session and returns to the login page.
            Session.RemoveAll();
            Response.Redirect("/m/Default.aspx");
        }
    }
}
