/*
 * Builds a TreeView of projects from the first table that SelectProject returns. Rows with grade
 * "0" become expanded top-level nodes. Every other row becomes a collapsed child of the node whose
 * id matches its parentid. A SortedList keyed by id holds every node made so far, so each row can
 * find its parent.
 */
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
            // Clearing first means a failed query (StrException set) leaves the tree empty instead
            // of showing earlier nodes.
            Tv.Nodes.Clear();
            dsinfo = DEVProjectBLL.SelectProject();
            if (dsinfo.StrException != null)
                return;
            DataTable dt = dsinfo.Ds.Tables[0];
            // tree maps each id string to its TreeNode so that later rows can look up their
            // parent.
            SortedList tree = new SortedList(); TreeNode Root = new TreeNode();
            if (dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    if (dt.Rows[i]["grade"].ToString() == "0")
                    {
                        TreeNode TreeRoot = new TreeNode { Text = dt.Rows[i]["projectname"].ToString(), Value = dt.Rows[i]["id"].ToString(), Expanded = true };
                        tree.Add(TreeRoot.Value, TreeRoot);
                        Tv.Nodes.Add(TreeRoot);
                    }
                    else
                    {
                        // If parentid is not yet a key, IndexOfKey returns -1 and GetByIndex
                        // throws, so a parent row must come before its children.
                        TreeNode TreeParent = (TreeNode)tree.GetByIndex(tree.IndexOfKey(dt.Rows[i]["parentid"].ToString()));
                        TreeNode TreeChild = new TreeNode { Text = dt.Rows[i]["projectname"].ToString(), Value = dt.Rows[i]["id"].ToString(), Expanded = false };
                        // SortedList.Add throws ArgumentException on a repeated id.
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
