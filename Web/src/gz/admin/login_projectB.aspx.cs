using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GZ.BLL;
using GARTATRO.Model;
using System.Data;
using KQ.BLL;
using GARTATRO.BLL;

namespace Web.gz.admin
{
    public partial class login_projectB : System.Web.UI.Page
    {
        GZ_ProjectB projectB_BLL = new GZ_ProjectB();
        GZ_Project projectBLL = new GZ_Project();
        datasetinfo dsinfo = new datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        string[] Arr = new string[]{ "人员编号", "姓名", "所属机构","日期" };    
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("工资管理员"))
            {
                if (this.IsPostBack)
                {
                    Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                    Response.End();
                }
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                return;
            }
            if (!this.IsPostBack)
            {
                upDepartment();
                dsinfo = projectBLL.selecttree();
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (mg.mgrank.Contains("工资管理员"))
                {
                    rblProjectA.Items.Clear();
                    for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                    {
                        string[] managers = dsinfo.ds.Tables[0].Rows[i]["managers"].ToString().Split(',');
                        for (int j = 0; j < managers.Count(); j++)
                        {
                            if (managers[j] == mg.mglogin)
                            {
                                rblProjectA.Items.Add(dsinfo.ds.Tables[0].Rows[i]["project"].ToString());

                                break;
                            }
                        }
                    }
                    if (rblProjectA.Items.Count > 0)
                    {
                        rblProjectA.Items[0].Selected = true;
                        dsinfo = projectB_BLL.selectField();
                        if (dsinfo.strException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                            return;
                        }

                        rblDepartment.DataSource = dsinfo.ds.Tables[0];
                        rblDepartment.DataTextField = "name";
                        rblDepartment.DataBind();
                        rblDepartment.Items[0].Selected = true;

                        gvlist();
                    }
                    else
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('您暂时还没有管理权限，请联系超级管理员设置。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                        return;
                    }

                }

                else
                {
                    rblProjectA.DataSource = dsinfo.ds.Tables[0];
                    rblProjectA.DataTextField = "project";
                    rblProjectA.DataBind();
                    if (rblProjectA.Items.Count > 0)
                    {
                        rblProjectA.Items[0].Selected = true;
                        dsinfo = projectB_BLL.selectField();
                        if (dsinfo.strException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                            return;
                        }

                        rblDepartment.DataSource = dsinfo.ds.Tables[0];
                        rblDepartment.DataTextField = "name";
                        rblDepartment.DataBind();
                        rblDepartment.Items[0].Selected = true;

                        gvlist();
                    }
                    else
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请到模块管理中添加模块');window.location.href='login_projectA.aspx'</script>");
                    }
                }

            }
        }
        protected void rblProjectA_SelectedIndexChanged(object sender, EventArgs e)
        {
            gvlist();
        }
        protected void GridView1_RowEditing(object sender, GridViewEditEventArgs e)
        {
            GridView1.EditIndex = e.NewEditIndex;
            gvlist();

            //记录原来选定类别
            DropDownList dp = (DropDownList)GridView1.Rows[e.NewEditIndex].Cells[4].FindControl("DropDownList1");
            Label lb = (Label)GridView1.Rows[e.NewEditIndex].Cells[4].FindControl("Label10");
            for (int i = 0; i < dp.Items.Count; i++)
            {
                if (dp.Items[i].Text == lb.Text)
                {
                    dp.Items[i].Selected = true;
                }
            }
        }
        protected void GridView1_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            GridView1.EditIndex = -1;
            gvlist();
        }
        //编辑字段
        protected void GridView1_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {

            string NewFieldName = ((TextBox)GridView1.Rows[e.RowIndex].Cells[3].FindControl("TextBox8")).Text;
            string NewFieldType = ((DropDownList)GridView1.Rows[e.RowIndex].Cells[4].FindControl("DropDownList1")).Text;
            trinfo = projectB_BLL.updateField(GridView1.Rows[e.RowIndex].Cells[1].Text, NewFieldName, NewFieldType);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            GridView1.EditIndex = -1;
            gvlist();


        }
        protected void btAddProject_Click(object sender, EventArgs e)
        {
            //判断是否利用系统设定的名称。
            if (Arr.Contains(tbAddField.Text.Trim()))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('这个字段不需要添加。')</script>");
                return;
            }
            trinfo = projectB_BLL.insField(rblProjectA.Text.Trim(), tbAddField.Text.Trim());
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            //更新所有模块与字段的关系表
            trinfo = projectB_BLL.upField();
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            lbAddMessage.Text = "字段：" + tbAddField.Text + " 添加成功！";
            tbAddField.Text = "";
            gvlist();
        }
        protected void btSetFieldList_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < cblField.Items.Count; i++)
            {
                if (cblField.Items[i].Selected)
                {
                    trinfo = projectB_BLL.updataFieldAndDepartment(rblProjectA.Text.Trim(), cblField.Items[i].ToString().Trim(), rblDepartment.Text.Trim(), (i + 1).ToString());
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                }
                else
                {
                    trinfo = projectB_BLL.updataFieldAndDepartment(rblProjectA.Text.Trim(), cblField.Items[i].ToString().Trim(), rblDepartment.Text.Trim(), "0");
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                }
            }
            gvlist2();
        }
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        private void upDepartment()
        {
            trinfo = projectB_BLL.UpdateProjectB_Department();
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            trinfo = projectB_BLL.UpdateProjectB_ProjectA();
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
        }
        private void gvlist()
        {
            dsinfo.ds = null;
            dsinfo = projectB_BLL.selectFieldList_view(rblProjectA.Text.Trim());
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
            if (GridView1.Rows.Count > 0)
            {
                btDelAll.Visible = true;
            }
            else
            {
                btDelAll.Visible = false;
            }

            cblField.Items.Clear();
            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
            {

                cblField.Items.Add(dsinfo.ds.Tables[0].Rows[i][2].ToString());
            }
            gvlist2();
        }
        private void gvlist2()
        {
            if (rblDepartment.Items.Count > 0 && rblDepartment.Text != "")
            {
                dsinfo.ds = null;
                dsinfo = projectB_BLL.selectFieldList_view(rblProjectA.Text.Trim(), rblDepartment.Text);
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                GridView2.DataSource = dsinfo.ds;
                GridView2.DataBind();
                cblField.ClearSelection();
                cbChoose.Checked = false;

                if (GridView2.Rows.Count > 0)
                {
                    btMove.Visible = true;
                    for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                    {
                        if (cblField.Items.FindByText(dsinfo.ds.Tables[0].Rows[i]["字段名称"].ToString()) != null)
                        {
                            cblField.Items.FindByText(dsinfo.ds.Tables[0].Rows[i]["字段名称"].ToString()).Selected = true;
                        }
                    }

                }
                else
                {
                    btMove.Visible = false;
                }
            }
        }
        protected void CheckBox2_CheckedChanged(object sender, EventArgs e)
        {
            if (((CheckBox)GridView1.HeaderRow.FindControl("CheckBox2")).Checked)
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = true;

                }

            }
            else
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = false;

                }
            }
        }
        protected void btDelAll_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked)
                {
                    trinfo = projectB_BLL.delField(GridView1.Rows[i].Cells[1].Text.Trim());
                    if (trinfo.strException != null)
                    {

                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }

                }
            }

            //更新所有模块与字段的关系表
            trinfo = projectB_BLL.UpdateProjectB_Field(rblProjectA.Text.Trim());
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }



            gvlist();

        }
        protected void rblDepartment_SelectedIndexChanged(object sender, EventArgs e)
        {
            gvlist2();
        }
        protected void btMove_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < GridView2.Rows.Count; i++)
            {
                int fieldcode = 0;
                int fieldid = 0;
                try
                {
                    fieldcode = Convert.ToInt32(GridView2.Rows[i].Cells[0].Text.Trim(), mg.cu());
                    fieldid = Convert.ToInt32(((TextBox)GridView2.Rows[i].Cells[3].Controls[1]).Text.Trim(), mg.cu());
                }
                catch
                {

                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请在字段顺序列填入数字。')</script>");
                    return;
                }

                trinfo = projectB_BLL.updateFieldId(fieldcode, fieldid, rblDepartment.SelectedValue);
                if (trinfo.strException != null)
                {

                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
            }
            gvlist2();
        }

        //更新字段基础参数用
        protected void btUpField_Click(object sender, EventArgs e)
        {
            trinfo = projectB_BLL.upField();
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            for (int i = 0; i < rblProjectA.Items.Count; i++)
            {
                trinfo = projectB_BLL.UpdateProjectB_FieldAdd(rblProjectA.Items[i].Text.Trim());
                if (trinfo.strException != null)
                {

                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
            }

            for (int i = 0; i < rblProjectA.Items.Count; i++)
            {
                trinfo = projectB_BLL.UpdateProjectB_Field(rblProjectA.Items[i].Text.Trim());
                if (trinfo.strException != null)
                {

                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
            }
            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('检查修改字段设置成功。')</script>");
        }
        //判断全选
        protected void cbChoose_CheckedChanged(object sender, EventArgs e)
        {

            if (cbChoose.Checked)
            {
                for (int i = 0; i < cblField.Items.Count; i++)
                {
                    cblField.Items[i].Selected = true;
                }
            }
            else
            {
                cblField.ClearSelection();
            }
        }


    }
}
