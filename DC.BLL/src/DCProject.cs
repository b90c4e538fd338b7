/*
 * Maintains the columns of a survey and their related records. Reads go straight to
 * DcDcProjectDAO. Ins registers a name through DcProjectDAO, builds a new id and inserts the
 * column. Del removes the column's answers, options, option links and column records in turn,
 * stopping at the first failure. The Up overloads change column attributes and name, or display
 * order. Results pass through the shared trinfo and dsinfo fields.
 */
using System;
using GARTATRO.Model;
using DC.DAL_SQL;

namespace DC.BLL
{
    public class DCProject
    {
        #region///变量定义
        /// <summary>
        /// Supplies the argument for formatting the random number in Ins.
        /// </summary>
        private readonly Mg mg = new Mg();
        /// <summary>
        /// DC.DAL_SQL.DcItemsDAO 实例化
        /// </summary>
        
        private readonly DcItemsDAO itemsDAO = new DcItemsDAO();

        private readonly DcProjectItemsDAO dcprojectitemsDAO = new DcProjectItemsDAO();
        /// <summary>
        /// 执行成功返回的信息
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        
        /// <summary>
        /// 执行成功返回的信息
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();

        private readonly DcProjectDAO projectDAO = new DcProjectDAO();

        private readonly DcListDAO listDAO = new DcListDAO();
        private readonly DcDcProjectDAO dcdcprojectDAO = new DcDcProjectDAO();
        #endregion


        #region///方法定义

        /// <summary>
        /// 方法：Select
        /// </summary>
        /// <param name="strDcid"></param>
        /// <returns></returns>
        public DataSetInfo Select(string strDcid)
        {
            this.dsinfo = this.dcdcprojectDAO.SelectProject(strDcid);
            return this.dsinfo;
        }
        /// <summary>
        /// 方法：Select
        /// </summary>
        /// <param name="projectid"></param>
        /// <returns></returns>
        public DataSetInfo SelecttContent(string projectid)
        {
            this.dsinfo = this.dcdcprojectDAO.SelectProjectContent(projectid);
            return this.dsinfo;
        }
        /// <summary>
        /// 方法：
        /// </summary>
        /// <param name="strDcid"></param>
        /// <returns></returns>
        public DataSetInfo SelectChoice(string strDcid)
        {
            this.dsinfo = this.dcdcprojectDAO.SelectProjectChoice(strDcid);
            return this.dsinfo;
        }

        /// <summary>
        /// 方法：Inset
        /// </summary>
        /// <param name="strDcid"></param>
        /// <param name="strProject"></param>
        /// <param name="strNecessary"></param>
        /// <param name="strRepeat"></param>
        /// <param name="strColumntype"></param>
        /// <param name="strRemarks"></param>
        /// <param name="nColumnorder"></param>
        /// <returns></returns>
        public string Ins(string strDcid, string strProject, string strNecessary, string strRepeat, string strColumntype, string strRemarks, int nColumnorder)
        {
            // The name is registered first. The value AddProjectname returns, not strProject, is
            // what the column is inserted under and what the method returns.
            string strProjectName = this.projectDAO.AddProjectname(strProject);
            // Next(9999) gives a number from 0 to 9998, and only a single digit gets a leading
            // zero. So 7 becomes "07" while 123 stays "123", and the suffix is two to four digits
            // long.
            string strN = new Random().Next(9999).ToString(mg.Cu());
            if (strN.Length==1)
            {
                strN="0"+strN;
            }

            // The id is "A", followed by the current time formatted yyyyMMddhhmmss (14
            // characters), followed by the suffix, so it is 17 to 19 characters long.
            string strProjectId = "A" + System.DateTime.Now.ToString("yyyyMMddhhmmss", mg.Cu())+strN;
            // InsProject reports failure with a non-blank string. In that case an empty string is
            // returned instead of the name, and the name registered above is not removed here.
            if (!string.IsNullOrWhiteSpace(this.dcdcprojectDAO.InsProject(strDcid, strProjectName, strProjectId, nColumnorder, strNecessary, strRepeat, strColumntype, strRemarks)))
            {
                return "";
            }
            return strProjectName;
        }
        /// <summary>
        /// 方法：Delete
        /// </summary>
        /// <param name="dcid"></param>
        /// <param name="projectid"></param>
        /// <returns></returns>
        public TransitInfo Del(string dcid, string projectid)
        {
            // The column's answers are deleted first; if that fails, nothing else is touched.
            this.trinfo = this.listDAO.DelProject0(dcid, projectid);
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            //还应该该删除 选项表 和dc_items
            this.dsinfo = this.dcprojectitemsDAO.SelectProject(projectid);
            if (dsinfo.StrException != null)
            {
                // trinfo still holds the successful answer deletion, so the read error is copied
                // into it to report the failure; the answers are already gone at this point.
                trinfo.StrException = dsinfo.StrException;
                return trinfo;
            }
            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                // Options are deleted one at a time. A failure partway leaves the remaining
                // options and every later record in place.
                trinfo = this.itemsDAO.DelItem(dsinfo.Ds.Tables[0].Rows[i]["itemid"].ToString());
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }
            // Option links are removed only after every listed option has been deleted.
            trinfo = this.dcprojectitemsDAO.DelProject(projectid);
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo = this.projectDAO.DelProject(projectid);
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo = this.dcdcprojectDAO.DelProject(projectid);
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo = this.dcdcprojectDAO.DelProject(projectid);
            return trinfo;
        }
        /// <summary>
        /// 方法：关联id
        /// </summary>
        /// <param name="id"></param>
        /// <param name="itemid"></param>
        /// <returns></returns>
        public TransitInfo UpdateItem(string id, string itemid)
        {
            return this.dcprojectitemsDAO.UpdateItem(id, itemid);
        }

        /// <summary>
        /// 方法：Update
        /// </summary>
        /// <param name="projectid"></param>
        /// <param name="strNecessary"></param>
        /// <param name="strRepeat"></param>
        /// <param name="strColumntype"></param>
        /// <param name="strRemarks"></param>
        /// <returns></returns>
        public TransitInfo Up(string projectid, string strNecessary, string strRepeat, string strColumntype, string strRemarks, string projectname)
        {
            //修改列的属性
            trinfo = this.dcdcprojectDAO.UpdateField(projectid, strNecessary, strRepeat, strColumntype, strRemarks);
            // If the attribute update fails, the name is not changed. If it succeeds and the
            // rename then fails, the new attributes stay.
            if (trinfo.StrException!=null)
            {
                return trinfo;
            }
            //修改列的名称
       
            trinfo = this.projectDAO.UpdateField(projectid, projectname);
            return trinfo;
        }
        /// <summary>
        /// 方法：修改排列顺序
        /// </summary>
        /// <param name="nOrderid"></param>
        /// <param name="strId"></param>
        /// <returns></returns>
        public TransitInfo Up(Int32 nOrderid, string strId)
        {
            // Sets the display order of the one column record whose id is strId.
            trinfo = this.dcdcprojectDAO.UpdateField(nOrderid, strId);
            return trinfo;
        }

        #endregion
        
    }
}
