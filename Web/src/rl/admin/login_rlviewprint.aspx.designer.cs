namespace Web.rl.admin {
    
    
    public partial class login_rlviewprint {
        
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        
        /// <summary>
        /// form1 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        
        protected global::System.Web.UI.WebControls.Label lbTitle;
        
        protected global::System.Web.UI.WebControls.Label A1;
        
        protected global::System.Web.UI.WebControls.Image img;
        
        protected global::System.Web.UI.WebControls.Label A2;
        
        protected global::System.Web.UI.WebControls.Label A3;
        
        protected global::System.Web.UI.WebControls.Label A4;
        
        protected global::System.Web.UI.WebControls.Label A5;
        
        protected global::System.Web.UI.WebControls.Label A6;
        
        protected global::System.Web.UI.WebControls.Label A7;
        
        protected global::System.Web.UI.WebControls.Label A8;
        
        protected global::System.Web.UI.WebControls.Label A9;
        
        protected global::System.Web.UI.WebControls.Label A10;
        
        protected global::System.Web.UI.WebControls.Label A11;
        
        protected global::System.Web.UI.WebControls.Label A12;
        
        protected global::System.Web.UI.WebControls.Label A13;
        
        protected global::System.Web.UI.WebControls.Label A14;
        
        protected global::System.Web.UI.WebControls.Label A15;
        
        protected global::System.Web.UI.WebControls.Label A16;
        
        protected global::System.Web.UI.WebControls.Label A18;
        
        protected global::System.Web.UI.WebControls.Label A19;
        
        protected global::System.Web.UI.WebControls.Label A20_t;
        
        protected global::System.Web.UI.WebControls.Label A21;
        
        protected global::System.Web.UI.WebControls.Label A22;
        
        protected global::System.Web.UI.WebControls.Label A23;
        
        protected global::System.Web.UI.WebControls.Label A24;
        
        protected global::System.Web.UI.WebControls.Label A25_t;
        
        protected global::System.Web.UI.WebControls.Label A26;
        
        protected global::System.Web.UI.WebControls.Label A27;
        
        protected global::System.Web.UI.WebControls.Label A28;
        
        protected global::System.Web.UI.WebControls.Label A29;
        
        protected global::System.Web.UI.WebControls.Label A30;
        
        protected global::System.Web.UI.WebControls.Label A31;
        
        protected global::System.Web.UI.WebControls.Label A32;
        
        protected global::System.Web.UI.WebControls.Label A33;
        
        protected global::System.Web.UI.WebControls.Label A34;
        
        protected global::System.Web.UI.WebControls.Label A35_t;
        
        protected global::System.Web.UI.WebControls.Label A36;
        
        protected global::System.Web.UI.WebControls.Label A37;
        
        protected global::System.Web.UI.WebControls.Label A38;
        
        protected global::System.Web.UI.WebControls.Label A39;
        
        protected global::System.Web.UI.WebControls.Label A40;
        
        protected global::System.Web.UI.WebControls.Label A41;
        
        protected global::System.Web.UI.WebControls.Label A42;
        
        protected global::System.Web.UI.WebControls.Label A43;
        
        protected global::System.Web.UI.WebControls.Label A44;
        
        protected global::System.Web.UI.WebControls.Label A45;
        
        protected global::System.Web.UI.WebControls.Label A46;
        
        protected global::System.Web.UI.WebControls.Label A47_t;
        
        protected global::System.Web.UI.WebControls.Label A48;
        
        protected global::System.Web.UI.WebControls.Label A49;
        
        protected global::System.Web.UI.WebControls.Label A50;
        
        protected global::System.Web.UI.WebControls.Label A51;
        
        protected global::System.Web.UI.WebControls.Label A52_t;
        
        protected global::System.Web.UI.WebControls.Label A53;
        
        protected global::System.Web.UI.WebControls.HyperLink hla52;
        
        protected global::System.Web.UI.WebControls.Label A54_t;
        
        protected global::System.Web.UI.WebControls.Label A55;
        
        protected global::System.Web.UI.WebControls.Label A56;
        
        protected global::System.Web.UI.WebControls.Label A57;
        
        protected global::System.Web.UI.HtmlControls.HtmlTable tablekaohe;
        
        protected global::System.Web.UI.WebControls.GridView gvAssess;
        
        protected global::System.Web.UI.HtmlControls.HtmlTable table1;
        
        protected global::System.Web.UI.WebControls.GridView gvJianli;
        
        protected global::System.Web.UI.HtmlControls.HtmlTable table3;
        
        protected global::System.Web.UI.WebControls.DetailsView dvOtherinfo;
        
        protected global::System.Web.UI.HtmlControls.HtmlTable table4;
        
        protected global::System.Web.UI.WebControls.GridView gvcontract;
    }
}
