/*
 * Builds a print sheet of code images from a '^'-separated list kept in Session["arrcode"].
 * Page_Load turns the list into a one-column table bound to DataList1. DataList1_ItemDataBound
 * then runs for each item: it picks the code kind from the mod query value and loads the width,
 * font size and spacing for that kind. It then points the item's image at imgcode2dn.aspx with a
 * "data|mode|width" value.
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
using GARTATRO.BLL;

namespace Web.share
{
    public partial class imgcode2dallprint : System.Web.UI.Page
    {
        mg mg = new mg();

        LSCode lscodeBLL = new LSCode();
        datasetinfo dsinfo = new datasetinfo();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Nothing is bound unless a non-blank code list and a mod value are both present.
            if (Session["arrcode"] != null && !string.IsNullOrWhiteSpace(Request.QueryString["mod"]) && !string.IsNullOrWhiteSpace(Session["arrcode"].ToString()))
            {
                string[] arr = Session["arrcode"].ToString().Split('^');
                DataTable dt = new DataTable();
                dt.Columns.Add("code");
                for (int i = 0; i < arr.Length; i++)
                {
                    DataRow dr = dt.NewRow();
                    dr["code"] = arr[i];
                    dt.Rows.Add(dr);
                }
                DataList1.DataSource = dt;
                DataList1.DataBind();

            }
            // The list is removed on every request, so it serves a single page load; a reload
            // shows an empty sheet.
            Session.Remove("arrcode");
        }
        protected void DataList1_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            string mod = "";
            string codeName = "";

            Image img = ((Image)e.Item.FindControl("Image1"));
            Label lb = (Label)e.Item.FindControl("Label2");
            string lbdata = lb.Text;
            Panel panel = (Panel)e.Item.FindControl("Panel1");

            switch (Request.QueryString["mod"])
            {
                case "1":
                    mod = "1";
                    codeName = "条形码";
                    break;
                case "2":
                    mod = "2";
                    codeName = "二维码";
                    break;
                default:
                    // A mod of two or more characters ending in "3" is an info label: "AB3" gives
                    // label data "AB" followed by the item's label text. Any other value leaves
                    // mod and codeName empty, so the settings keep their defaults and imgcode2dn
                    // draws a QR code.
                    if (Request.QueryString["mod"].Length > 1 && Request.QueryString["mod"].Substring(Request.QueryString["mod"].Length - 1, 1) == "3")
                    {
                        mod = "3";
                        codeName = "信息标签";
                        lbdata = Request.QueryString["mod"].Substring(0, Request.QueryString["mod"].Length - 1) + lb.Text;
                    }
                    break;
            }

            int fontsize = 12;
            int sp = 0;
            string codewidth = "100";

            //获取自定义参数
            if (!string.IsNullOrWhiteSpace(codeName))
            {
                // Settings come from the first row for this kind; on an error or an empty result
                // the defaults 100, 12 and 0 stay.
                dsinfo = lscodeBLL.SelectCode(codeName);
                if (dsinfo.strException == null)
                {
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        codewidth = dsinfo.ds.Tables[0].Rows[0]["codewidth"].ToString();
                        fontsize = Convert.ToInt16(dsinfo.ds.Tables[0].Rows[0]["fontsize"].ToString(), mg.cu());
                        sp = Convert.ToInt16(dsinfo.ds.Tables[0].Rows[0]["space"].ToString(), mg.cu());
                    }
                }
            }
            
            panel.Attributes.Add("style","margin-top :"+sp.ToString()+"px;");
            lb.Font.Size = fontsize;
            // imgcode2dn splits this value on '|' and needs exactly three parts, so label data
            // that contains '|' yields no image.
            img.ImageUrl = "imgcode2dn.aspx?code=" + Server.UrlEncode(lbdata + "|" + mod + "|" + codewidth);

        }
    }
}
