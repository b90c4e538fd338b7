/*
 * Builds a printable label for a barcode, QR code or information tag from the "code" query value,
 * written as content|type. The type selects a layout row whose width, font size and top margin
 * override the defaults. The page shows the caption and an image served by imgcode2dn.aspx, which
 * is passed the content, the type and the width.
 */
using GARTATRO.BLL;
using GARTATRO.Model;
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

namespace Web.share
{
    public partial class imgcode2d_print : System.Web.UI.Page
    {
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();//实例化mg类
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();//dataset实体类
        GARTATRO.BLL.LSCode lscodeBLL = new GARTATRO.BLL.LSCode();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(Request.QueryString["code"]))
            {
                // HtmlDecode runs before splitting, so encoded '|' characters act as separators.
                // Element 0 is the content and element 1 the type, so the value must contain a
                // '|'.
                string[] inparam = HttpUtility.HtmlDecode(Request.QueryString["code"].ToString()).Split('|');

                string BarCode = "";
                string srring = "";
                string alname = "";
                switch (inparam[1])
                {
                    case "1":
                        BarCode = "1";
                        srring = "条形码";
                        alname = inparam[0];
                        break;
                    case "2":
                        BarCode = "2";
                        srring = "二维码";
                        alname = inparam[0];
                        break;
                    case "3":
                        BarCode = "3";
                        srring = "信息标签";
                        // For information tags the caption is the text after the last '=', so
                        // "a=b=c|3" shows "c". Content without '=' is shown whole.
                        if (inparam[0].Contains('='))
                        {
                            alname = (inparam[0]).Substring(inparam[0].LastIndexOf('=') + 1, inparam[0].Length - (inparam[0].LastIndexOf('=') + 1));
                        }
                        else
                        {
                            alname = inparam[0];
                        }

                        break;
                }
                // These defaults are used when the type is not 1, 2 or 3, or when the layout
                // lookup fails or returns no rows.
                int fontsize = 12;
                int space = 0;
                string codewidth = "100";

                if (!string.IsNullOrWhiteSpace(srring))
                {
                    //查询条码 二维码 平面设计
                    dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(lscodeBLL.SelectCode(srring));
                    if (dsinfo.strException == null && dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        codewidth = dsinfo.ds.Tables[0].Rows[0]["codewidth"].ToString();
                        // Layout values that are not numeric or fall outside the Int16 range make
                        // Convert.ToInt16 throw.
                        fontsize = Convert.ToInt16(dsinfo.ds.Tables[0].Rows[0]["fontsize"].ToString(), mg.cu());
                        space = Convert.ToInt16(dsinfo.ds.Tables[0].Rows[0]["space"].ToString(), mg.cu());
                    }
                }
                Panel1.Attributes.Add("style", "margin-top :" + space.ToString() + "px;");
                Label1.Font.Size = fontsize;
                Label1.Text = Server.HtmlEncode(alname);

                // UrlEncode keeps the '|' separators intact inside the query value. An unknown
                // type sends an empty type segment, as in "X||100".
                Image1.ImageUrl = "imgcode2dn.aspx?code=" + Server.UrlEncode(inparam[0] + "|" + BarCode + "|" + codewidth);
            }
        }
    }
}
