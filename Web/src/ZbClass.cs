/*
 * Fills ASP.NET drop-down lists with the filter options used by the quota search pages. Four
 * methods clear a list, load code and name rows through the shared ZBSystem instance, add one item
 * per row and then insert a catch-all entry at index 0. ShowChecker follows the same steps with
 * staff rows for a given role. ShowYears appends the loaded years without clearing the list and
 * preselects the current year. Every loading method writes its query result into the shared dsinfo
 * field, so that field holds whichever result was loaded last.
 */
namespace Web
{
    using GARTATRO.BLL;
    using GARTATRO.Model;
    using System;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using ZB.BLL;

    internal class ZbClass
    {
        public void ShowDisbursetype(DropDownList Ddl)
        {
            // Clearing first means repeated calls on the same list do not duplicate items.
            Ddl.Items.Clear();
            dsinfo = ZBSystemBLL.SelectDisbursetype();
            // A non-null StrException skips all rows. The catch-all item is still inserted, so the
            // list is never left empty.
            if (dsinfo.StrException == null)
            {
                for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                {
                    // Each item keeps the code as its value and shows the code and name with a
                    // space between them. For example, code 01 with name X gives the text "01 X".
                    ListItem li = new ListItem
                    {
                        Value = dsinfo.Ds.Tables[0].Rows[i]["code"].ToString(),
                        Text = dsinfo.Ds.Tables[0].Rows[i]["code"].ToString() + " " + dsinfo.Ds.Tables[0].Rows[i]["name"].ToString()
                    };
                    Ddl.Items.Add(li);
                }
            }
            // Insert with a plain string creates an item whose Value equals its Text. Callers can
            // therefore detect the catch-all by comparing the selected value with this string.
            Ddl.Items.Insert(0, "所有支付方式");
        }

        public void ShowEconomicCategory(DropDownList Ddl)
        {
            Ddl.Items.Clear();
            // Same steps as ShowDisbursetype, using the economic category rows.
            dsinfo = ZBSystemBLL.SelectEconomicCategory();
            if (dsinfo.StrException == null)
            {
                for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                {
                    ListItem li = new ListItem
                    {
                        Value = dsinfo.Ds.Tables[0].Rows[i]["code"].ToString(),
                        Text = dsinfo.Ds.Tables[0].Rows[i]["code"].ToString() + " " + dsinfo.Ds.Tables[0].Rows[i]["name"].ToString()
                    };
                    Ddl.Items.Add(li);
                }
            }
            Ddl.Items.Insert(0, "所有经济分类");
        }

        public void ShowFunctionalCategory(DropDownList Ddl)
        {
            Ddl.Items.Clear();
            // Same steps as ShowDisbursetype, using the functional category rows.
            dsinfo = ZBSystemBLL.SelectFunctionalCategory();
            if (dsinfo.StrException == null)
            {
                for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                {
                    ListItem li = new ListItem
                    {
                        Value = dsinfo.Ds.Tables[0].Rows[i]["code"].ToString(),
                        Text = dsinfo.Ds.Tables[0].Rows[i]["code"].ToString() + " " + dsinfo.Ds.Tables[0].Rows[i]["name"].ToString()
                    };
                    Ddl.Items.Add(li);
                }
            }
            Ddl.Items.Insert(0, "所有功能分类");
        }

        public void ShowFundCategory(DropDownList Ddl)
        {
            Ddl.Items.Clear();
            // Same steps as ShowDisbursetype, using the fund category rows.
            dsinfo = ZBSystemBLL.SelectFundCategory();
            if (dsinfo.StrException == null)
            {
                for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                {
                    ListItem li = new ListItem
                    {
                        Value = dsinfo.Ds.Tables[0].Rows[i]["code"].ToString(),
                        Text = dsinfo.Ds.Tables[0].Rows[i]["code"].ToString() + " " + dsinfo.Ds.Tables[0].Rows[i]["name"].ToString()
                    };
                    Ddl.Items.Add(li);
                }
            }
            Ddl.Items.Insert(0, "所有资金性质");
        }

        public void ShowYears(DropDownList Ddl)
        {
            string[] years = ZBQuotaBLL.GetYears();

            // This list is not cleared, so items already in the markup or from an earlier call
            // stay ahead of the loaded years.
            for (Int32 i = 0; i < years.Length; i++)
            {
                ListItem li = new ListItem
                {
                    Text = years[i] + "年",
                    Value = years[i]
                };
                Ddl.Items.Add(li);
            }
            // The fallback runs only when the list is still empty, counting any items that were
            // already present.
            if (Ddl.Items.Count == 0)
            {
                //默认当前年
                ListItem iy = new ListItem
                {
                    Text = DateTime.Now.Year.ToString(mg.Cu()) + "年",
                    Value = DateTime.Now.Year.ToString(mg.Cu())
                };
                Ddl.Items.Add(iy);
            }
            // The match is on the displayed text, the year followed by 年. If no item has that
            // text, the list keeps its existing selection.
            ListItem li1 = Ddl.Items.FindByText(DateTime.Now.Year + "年");
            if (li1 != null)
            {
                Ddl.SelectedIndex = Ddl.Items.IndexOf(li1);
            }
        }

        public void ShowChecker(DropDownList Ddl, string Role)
        {
            Ddl.Items.Clear();
            // Staff rows use staffid as the value and staffname as the text, with no code prefix.
            dsinfo = ZBAgencyBLL.SelectDisStaff(Role);
            if (dsinfo.StrException == null)
            {
                for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                {
                    ListItem li = new ListItem
                    {
                        Value = dsinfo.Ds.Tables[0].Rows[i]["staffid"].ToString(),
                        Text = dsinfo.Ds.Tables[0].Rows[i]["staffname"].ToString()
                    };
                    Ddl.Items.Add(li);
                }
            }
            // The catch-all text embeds Role, so a role R gives 所有R人员.
            Ddl.Items.Insert(0, "所有" + Role + "人员");
        }

        /// <summary>
        /// 定义变量
        /// </summary>
        private readonly Mg mg = new Mg();
        private readonly ZBQuota ZBQuotaBLL = new ZBQuota();
        private readonly ZBSystem ZBSystemBLL = new ZBSystem();
        private readonly ZBAgency ZBAgencyBLL = new ZBAgency();
        /// <summary>
        /// Shared result holder that every list-filling method overwrites.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
    }
}
