/*
 * Lets a user manage the field lists of each project table for the departments that user may
 * handle: add fields, choose which fields a department shows, reorder them, and run a field check
 * across all tables. Page_Load binds the department and project lists on the first request,
 * selects the first item of each, and calls GvList. GvList fills the field checkbox list for the
 * chosen project and then calls GvList2. GvList2 binds GridView2 to that department's chosen
 * fields and ticks the matching checkboxes. The button handlers write through the GZProjectB
 * business object, check most results' StrException through trinfo or dsinfo, and finish by
 * rerunning GvList or GvList2 so the page shows what was stored.
 */
using System;
using System.Linq;
using System.Web.UI.WebControls;
using GARTATRO.Model;

namespace Web.gz.show{
    public partial class ProjectB:System.Web.UI.Page{
        private readonly GARTATRO.BLL.LSPermission lsPBLL = new GARTATRO.BLL.LSPermission();
        private readonly GZ.BLL.GZProjectB projectB_BLL = new GZ.BLL.GZProjectB();
        private readonly GZ.BLL.GZProject projectBLL = new GZ.BLL.GZProject();
        /// <summary>
        /// Each query replaces dsinfo whole, so its Ds and StrException always belong to the latest
        /// call.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// These are the field names BtAddProjectClick refuses to add; the input must match one
        /// exactly after trimming.
        /// </summary>
        private readonly string[] Arr = { "人员编号", "姓名", "所属机构", "日期" };
        private Mg mg = new Mg();
        protected void Page_Load(object sender, EventArgs e){
            // The cast on the next statement needs an Mg object in the session, so a visitor
            // without one is sent to the start page.
            if (Session["mg"] == null){
                Response.Redirect("/Default.aspx");
            }

            mg = (Mg) Session["mg"];
            // An empty result means this user manages no department, and the response ends with a
            // no-permission alert.
            var d = lsPBLL.GetDepartment(mg.MgId, "工资"); //查询权限
            if (d.Length != 0){
                // Binding and selection happen only on the first request; on a postback, view
                // state keeps the lists and the user's choices.
                if (!Page.IsPostBack){
                    rblDepartment.DataSource = d;
                    rblDepartment.DataBind();
                    // Selecting the first department lets GvList2 get past its guard on
                    // rblDepartment.Text.
                    rblDepartment.Items[0].Selected = true;
                    projectB_BLL.UpdateProjectBDepartment(); //添加字段
                    projectB_BLL.UpdateProjectBProjectA(); //添加字段
                    dsinfo = projectBLL.SelectTree();
                    if (dsinfo.StrException != null){
                        Page.ClientScript.RegisterStartupScript(GetType(), "",
                            "<script>alert('" + dsinfo.StrException + "')</script>");
                        return;
                    }

                    // Table 0 of SelectTree gives the project names through its "project" column.
                    rblProjectA.DataSource = dsinfo.Ds.Tables[0];
                    rblProjectA.DataTextField = "project";
                    rblProjectA.DataBind();
                    // With no project, GvList never runs, so both field lists stay empty.
                    if (rblProjectA.Items.Count > 0){
                        rblProjectA.Items[0].Selected = true;
                        GvList();
                    }
                    else{
                        Page.ClientScript.RegisterStartupScript(GetType(), "",
                            "<script>alert('请到联系管理员添加模块')</script>");
                    }
                }
            }
            else{
                Response.Write("<script>alert('您没有管理权限。')</script>");
                Response.End();
            }
        }

        //切换表
        protected void DdlProjectASelectedIndexChanged(object sender, EventArgs e){
            GvList();
        }

        //添加字段按钮
        protected void BtAddProjectClick(object sender, EventArgs e){
            if (Arr.Contains(tbAddField.Text.Trim())){
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('这个字段不需要添加。')</script>");
                return;
            }

            // The new field is stored under the selected project, and then Up runs; success is
            // shown only if Up reports no exception.
            projectB_BLL.Ins(rblProjectA.Text.Trim(), tbAddField.Text.Trim());
            trinfo = projectB_BLL.Up();
            if (trinfo.StrException != null){
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }

            lbAddMessage.Text = "字段：" + tbAddField.Text + " 添加成功！";
            tbAddField.Text = "";
            GvList();
        }


        //设置字段菜单按钮
        protected void BtSetFieldListClick(object sender, EventArgs e){
            // An item's position sets its order. A ticked item at index i is saved with order i +
            // 1, so the third item gets "3". Unticked items get "0".
            for (var i = 0; i < cblField.Items.Count; i++){
                if (cblField.Items[i].Selected){
                    projectB_BLL.UpAndDepartment(rblProjectA.Text.Trim(), cblField.Items[i].ToString().Trim(),
                        rblDepartment.Text.Trim(), (i + 1).ToString(mg.Cu()));
                }
                else{
                    projectB_BLL.UpAndDepartment(rblProjectA.Text.Trim(), cblField.Items[i].ToString().Trim(),
                        rblDepartment.Text.Trim(), "0");
                }
            }

            // Only GvList2 reruns, so the checkbox items stay in place and are ticked again from
            // the stored list.
            GvList2();
        }

        //刷新菜单字段
        void GvList(){
            // Ds is cleared before the query, so an earlier table cannot carry over into this
            // binding.
            dsinfo.Ds = null;
            dsinfo = projectB_BLL.SelectFieldListView(rblProjectA.Text.Trim());
            if (dsinfo.StrException != null){
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            cblField.Items.Clear();
            // Column 2 of table 0 holds the field name that each checkbox shows.
            for (var i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++){
                cblField.Items.Add(dsinfo.Ds.Tables[0].Rows[i][2].ToString());
            }

            GvList2();
        }


        //刷新菜单字段顺序
        void GvList2(){
            // With no department selected there is nothing to show, and GridView2 keeps whatever
            // it was last bound to.
            if (rblDepartment.Items.Count == 0 || string.IsNullOrWhiteSpace(rblDepartment.Text)){
                return;
            }

            dsinfo.Ds = null;
            dsinfo = projectB_BLL.SelectFieldListView(rblProjectA.Text.Trim(), rblDepartment.Text);
            if (dsinfo.StrException != null){
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            GridView2.DataSource = dsinfo.Ds;
            GridView2.DataBind();
            cbChoose.Checked = false;
            // Ticks are cleared and then rebuilt from the stored rows by matching on the field
            // name text, so any ticks the user has not saved are dropped.
            cblField.ClearSelection();
            if (GridView2.Rows.Count > 0){
                btMove.Visible = true;
                for (var i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++){
                    if (cblField.Items.FindByText(dsinfo.Ds.Tables[0].Rows[i]["字段名称"].ToString()) != null){
                        cblField.Items.FindByText(dsinfo.Ds.Tables[0].Rows[i]["字段名称"].ToString()).Selected = true;
                    }
                }
            }
            else{
                // The move button shows only when the department has at least one chosen field.
                btMove.Visible = false;
            }
        }


        //移动字段按钮
        protected void BtMoveClick(object sender, EventArgs e){
            for (var i = 0; i < GridView2.Rows.Count; i++){
                int id;
                int down;
                try{
                    // Cell 0 holds the row id, and control 1 of cell 3 is the text box for the new
                    // order.
                    id = Convert.ToInt32(GridView2.Rows[i].Cells[0].Text.Trim(), mg.Cu());
                    down = Convert.ToInt32(((TextBox) GridView2.Rows[i].Cells[3].Controls[1]).Text.Trim(), mg.Cu());
                }
                catch{
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请在字段顺序列填入数字。')</script>");
                    return;
                }

                // Each row is saved on its own against the selected department, and the first
                // failure stops the rest.
                trinfo = projectB_BLL.UpId(id, down, rblDepartment.SelectedValue);
                if (trinfo.StrException != null){
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
            }

            GvList2();
        }

        //根据检查修改字段按钮
        protected void BtUpFieldClick(object sender, EventArgs e){
            // Up must succeed before the per-project passes run.
            trinfo = projectB_BLL.Up();
            if (trinfo.StrException != null){
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }

            for (var i = 0; i < rblProjectA.Items.Count; i++){
                // The results of this pass are not checked. It runs for every project before the
                // second pass starts.
                projectB_BLL.UpdateProjectBFieldAdd(rblProjectA.Items[i].Text.Trim());
            }

            for (var i = 0; i < rblProjectA.Items.Count; i++){
                // The second pass stops at the first project that reports an exception, so later
                // projects are left untouched.
                trinfo = projectB_BLL.UpdateProjectBField(rblProjectA.Items[i].Text.Trim());
                if (trinfo.StrException != null){
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
            }

            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('检查修改字段设置成功。')</script>");
        }

        //切换表
        protected void RblProjectASelectedIndexChanged(object sender, EventArgs e){
            GvList();
        }

        /// <summary>
        /// Ticking or unticking all boxes only changes the page until BtSetFieldListClick saves it.
        /// </summary>
        protected void CbChooseCheckedChanged(object sender, EventArgs e){
            if (cbChoose.Checked){
                for (var i = 0; i < cblField.Items.Count; i++){
                    cblField.Items[i].Selected = true;
                }
            }
            else{
                cblField.ClearSelection();
            }
        }

        protected void RblDepartmentSelectedIndexChanged(object sender, EventArgs e){
            GvList2();
        }

        protected void GridView2RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e){
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division splits the width evenly, so three cells get 33% each and the total
            // can fall short of 100.
            var width = 100 / e.Row.Cells.Count;
            for (var i = 0; i < e.Row.Cells.Count; i++){
                e.Row.Cells[i].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");
            }
        }
    }
}
