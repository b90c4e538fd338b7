/*
 * Shows one code for printing. The code query value text|mode is split on '|', and the mode
 * selects the settings row read through SelectCode. The page then sets the panel margin, the label
 * font and caption, and an image URL that asks ImgCode2DN.aspx to draw the code at the configured
 * width. For information labels the caption shows only the text after the last '='.
 */
using GARTATRO.BLL;
using GARTATRO.Model;
using System;
using System.Linq;
using System.Web.UI.WebControls;

namespace Web.share
{
    public class ImgCode2DPrint : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected Image Image1;
        protected Panel Panel1;
        protected Label Label1;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divimg;
        protected System.Web.UI.HtmlControls.HtmlInputButton Button1;

        private readonly Mg mg = new Mg();
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly LSCode lscodeBLL = new LSCode();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(Request.QueryString["code"]))
            {
                var code = Server.HtmlDecode(Request.QueryString["code"]).Split('|');
                //code[0]是要生成的字符串
                //code[1]是模式，1条形码 2二维码 3信息标签

                var mod = "";
                var str = "";
                var leastr = "";
                // An unrecognised mode leaves mod, str and leastr empty, so the defaults apply and
                // the caption is blank.
                switch (code[1])
                {
                    case "1":
                        mod= "1";
                        str = "条形码";
                        leastr = code[0];
                        break;
                    case "2":
                        mod = "2";
                        str = "二维码";
                        leastr = code[0];
                        break;
                    case "3":
                        mod = "3";
                        str = "信息标签";
                        if (code[0].Contains("="))
                        {
                            // Takes the text after the last '=', e.g. "id=7=AB12" gives "AB12"; a
                            // trailing '=' gives an empty caption.
                            leastr = code[0].Substring(code[0].LastIndexOf('=') + 1, code[0].Length - code[0].LastIndexOf('=') - 1);
                        }
                        else
                        {
                            leastr = code[0];
                        }
                        break;
                }

                //cs版2.0简化
                var fs = 12; //加载字体大小,直接取值
                var bj = 0; //自定义边距
                var w = "100"; //加载二维码宽度

                if (!string.IsNullOrWhiteSpace(str))
                {
                    dsinfo = lscodeBLL.SelectCode(str);

                    if (dsinfo.StrException == null && dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        w = dsinfo.Ds.Tables[0].Rows[0]["codewidth"].ToString();
                        // A non-numeric fontsize or space value makes Convert.ToInt16 throw and
                        // ends the page with an error.
                        fs = Convert.ToInt16(dsinfo.Ds.Tables[0].Rows[0]["fontsize"].ToString(), mg.Cu());
                        bj = Convert.ToInt16(dsinfo.Ds.Tables[0].Rows[0]["space"].ToString(), mg.Cu());
                    }
                }

                Panel1.Attributes.Add("style", "margin-top :" + bj + "px;");
                Label1.Font.Size = fs;
                // The caption is HTML-encoded because leastr comes straight from the query string.
                Label1.Text = Server.HtmlEncode(leastr);
                // The full code[0], including any prefix, is what gets encoded into the image; the
                // mode is re-sent in its normalised form, and the width comes from the settings
                // row or the default "100".
                Image1.ImageUrl = "ImgCode2DN.aspx?" +
                                  "code=" + Server.UrlEncode(code[0] + "|" + mod + "|" + w);
            }
        }
    }
}
