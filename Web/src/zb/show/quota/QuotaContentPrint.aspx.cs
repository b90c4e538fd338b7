/*
 * Renders printable quota records for the ids listed, comma-separated, in the IdList query string,
 * with one DataList item per record. Each item gets the stamp image when the file exists, plus an
 * optional spacer whose height comes from the Height query string.
 */
using System;
using System.Web.UI.WebControls;

namespace Web.zb.show.quota
{
    public partial class QuotaContentPrint : System.Web.UI.Page
    {
        private readonly ZB.BLL.ZBQuota ZBQuotaBLL = new ZB.BLL.ZBQuota();
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            string IdList = Request.QueryString["IdList"];
            if (!string.IsNullOrWhiteSpace(IdList))
            {
                string[] ids = IdList.Split(new char[] { ',' });
                if (ids.Length > 0)
                {
                    ShowA(ids);
                }
            }
        }

        private void ShowA(string[] Arr)
        {
            dsinfo = ZBQuotaBLL.Select(Arr);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            DataList1.DataSource = dsinfo.Ds;
            DataList1.DataBind();
        }

        /// <summary>
        /// This runs for every item, and FindControl returns null in templates without these
        /// controls, which the checks allow for.
        /// </summary>
        protected void DataList1ItemCreated(object sender, DataListItemEventArgs e)
        {
            Image imgy = (Image)e.Item.FindControl("Image1");
            if (imgy != null)
            {
                if (System.IO.File.Exists(System.Web.HttpContext.Current.Server.MapPath("~/") + "upload\\zb\\yinzhang.png"))
                {
                    imgy.ImageUrl = "/upload/zb/yinzhang.png";
                }
            }
            Literal Lt = (Literal)e.Item.FindControl("Lt");
            if (Lt != null)
            {
                string Height = Request.QueryString["Height"];
                if (!string.IsNullOrWhiteSpace(Height))
                {
                    try
                    {
                        // Height is multiplied by 3.8 and rounded, so Height=20 gives 76px. A
                        // value that is not a number or lies outside the Int16 range falls back to
                        // 76px, and without Height the literal stays empty.
                        Lt.Text = "<div style='height:" + (Math.Round(Convert.ToInt16(Height) * 3.8)).ToString() + "px;'></div>";
                    }
                    catch
                    {
                        Lt.Text = "<div style='height: 76px;'></div>";
                    }
                }
            }
        }
    }
}
