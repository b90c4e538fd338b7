using System;
using System.Configuration;

namespace Web
{
    public partial class Foot : System.Web.UI.UserControl
    {
        private readonly GARTATRO.BLL.LSOA01 OA01 = new GARTATRO.BLL.LSOA01();
        protected void Page_Load(object sender, EventArgs e)
        {
            GARTATRO.Model.LSOA01info d = OA01.OA01yrfjkyrddeyg59();
            if (string.IsNullOrWhiteSpace(d.Copyright))
                copyright.Text = System.Configuration.ConfigurationManager.AppSettings["copyright"];
            else
                copyright.Text = d.Copyright + new GARTATRO.BLL.LSPublic().Banquan();
        }
    }
}
