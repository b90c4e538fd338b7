using GARTATRO.Model;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
namespace Web.dev
{
    internal class DEVClass
    {
        GARTATRO.Model.DataSetInfo dsinfo = new DataSetInfo();
        readonly DEV.BLL.DEVProject DEVProjectBLL = new DEV.BLL.DEVProject();
        public void CreateTree(TreeView Tv)
        {
            Tv.Nodes.Clear();
            dsinfo = DEVProjectBLL.SelectProject();
            if (dsinfo.StrException != null)
                return;
            DataTable th = dsinfo.Ds.Tables[0];
            SortedList tree = new SortedList(); TreeNode Root = new TreeNode();
            if (th.Rows.Count > 0)
            {
                for (int i = 0; i < th.Rows.Count; i++)
                {
                    if (th.Rows[i]["grade"].ToString() == "0")
                    {
                        TreeNode TreeRoot = new TreeNode { Text = th.Rows[i]["projectname"].ToString(), Value = th.Rows[i]["id"].ToString(), Expanded = true };
                        tree.Add(TreeRoot.Value, TreeRoot);
                        Tv.Nodes.Add(TreeRoot);
                    }
                    else
                    {
                        TreeNode TreeParent = (TreeNode)tree.GetByIndex(tree.IndexOfKey(th.Rows[i]["parentid"].ToString()));
                        TreeNode TreeChild = new TreeNode { Text = th.Rows[i]["projectname"].ToString(), Value = th.Rows[i]["id"].ToString(), Expanded = false };
                        tree.Add(TreeChild.Value, TreeChild);
                        TreeParent.ChildNodes.Add(TreeChild);
                    }
                }
            }
            else
            {
                Root.Text = "空";
                Root.Value = "";
                Root.NavigateUrl = "";
                Root.Target = "";
                Root.Expanded = false;
                Root.SelectAction = TreeNodeSelectAction.SelectExpand;
            }
        }
    }
}
