/*
 * Prints a batch of codes. Page_Load splits the session value arrcode on '^' into a one-column
 * table bound to DataList1. Each bound item then gets its top margin, label font size and an image
 * URL that points at ImgCode2DN.aspx. The mod query value chooses barcode, QR code or information
 * label, and with it the settings row read through SelectCode. arrcode is removed on every load,
 * so a later load binds nothing unless it is set again.
 */
using GARTATRO.BLL;
using GARTATRO.Model;
using System;
using System.Data;
using System.Web.UI.WebControls;

namespace Web.share
{
    public class ImgCode2DAllPrint : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected DataList DataList1;
        protected System.Web.UI.HtmlControls.HtmlInputButton Button1;

        private readonly Mg mg = new Mg();
        private readonly LSCode lscodeBLL = new LSCode();
        private DataSetInfo dsinfo = new DataSetInfo();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["arrcode"] != null && !string.IsNullOrWhiteSpace(Request.QueryString["mod"]) &&
                !string.IsNullOrWhiteSpace(Session["arrcode"].ToString()))
            {
                // Empty segments are kept, e.g. "A^^B" gives three rows with an empty middle one.
                var arrcode = Session["arrcode"].ToString().Split('^');
                var dt = new DataTable();
                dt.Columns.Add("code");
                for (var i = 0; i < arrcode.Length; i++)
                {
                    var dr = dt.NewRow();
                    dr["code"] = arrcode[i];
                    dt.Rows.Add(dr);
                }
                DataList1.DataSource = dt;
                DataList1.DataBind();
            }

            Session.Remove("arrcode");
        }

        /// <summary>
        /// Runs once per bound item; codestr starts as the item's Label2 text and is prefixed only
        /// in the information-label case.
        /// </summary>
        protected void DataList1ItemDataBound(object sender, DataListItemEventArgs e)
        {
            var mod = "";
            var str = "";
            var imgmod = (Image) e.Item.FindControl("Image1");
            var imgstr = (Label) e.Item.FindControl("Label2");
            var codestr = imgstr.Text;
            //自定义边距panel
            var pl = (Panel) e.Item.FindControl("Panel1");

            switch (Request.QueryString["mod"])
            {
                case "1":
                    mod = "1";
                    str = "条形码";
                    break;
                case "2":
                    mod = "2";
                    str = "二维码";
                    break;
                default:
                    // Any other mod of two or more characters that ends in "3" marks an
                    // information label, and its prefix is put in front of the code, e.g. mod
                    // "x=3" with code "A1" gives "x=A1". A mod such as "4" leaves mod and str
                    // empty, so the defaults stay and the URL carries an empty mode.
                    if (Request.QueryString["mod"].Length > 1 &&
                        string.Equals(
                            Request.QueryString["mod"].Substring(Request.QueryString["mod"].Length - 1, 1),
                            "3"))
                    {
                        mod = "3";
                        str = "信息标签";
                        codestr = Request.QueryString["mod"].Substring(0, Request.QueryString["mod"].Length - 1) +
                                  imgstr.Text;
                    }
                    break;
            }

            //cs版2.0简化
            var fs = 12; //加载字体大小,直接取值
            var bj = 0; //自定义边距
            var w = "100"; //加载二维码宽度

            if (!string.IsNullOrWhiteSpace(str))
            {
                // The settings row is looked up by the type name in str; a failed or empty lookup
                // keeps the defaults of font 12, margin 0 and width "100".
                dsinfo = lscodeBLL.SelectCode(str);

                if (dsinfo.StrException == null && dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    w = dsinfo.Ds.Tables[0].Rows[0]["codewidth"].ToString();
                    // Convert.ToInt16 throws on a non-numeric fontsize or space value, which ends
                    // the bind with an error.
                    fs = Convert.ToInt16(dsinfo.Ds.Tables[0].Rows[0]["fontsize"].ToString(), mg.Cu());
                    bj = Convert.ToInt16(dsinfo.Ds.Tables[0].Rows[0]["space"].ToString(), mg.Cu());
                }
            }

            pl.Attributes.Add("style", "margin-top :" + bj + "px;");
            imgstr.Font.Size = fs;
            // The joined text|mode|width is URL encoded so the separators survive the query
            // string; ImgCode2DN splits it on '|' and draws only when there are exactly three
            // parts, so a code that itself contains '|' yields no image.
            imgmod.ImageUrl = "ImgCode2DN.aspx?" +
                              "code=" + Server.UrlEncode(codestr + "|" + mod + "|" + w);
        }
    }
}
