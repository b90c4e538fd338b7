/*
 * Business layer for submitted survey answers stored through DcListDAO. Most methods pass their
 * arguments straight to a DAO and return its DataSetInfo, TransitInfo or count, keeping the latest
 * result in the shared dsinfo or trinfo field. SelectList builds a wide export table: one row of
 * labels, then one row per staff id returned for a time range, with each survey column filled
 * according to its column type. SelectListSum and SelectListMatrixSum build count tables per
 * option. The SelectListStaffId overloads replace stored rowid values with values looked up
 * through DcItemsDAO.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using GARTATRO.Model;
using DC.DAL_SQL;
using GARTATRO.BLL;

namespace DC.BLL
{
    public class DCList
    {

        #region//变量定义
        /// <summary>
        /// Supplies the argument passed to ToString when counts are written into the statistics
        /// tables.
        /// </summary>
        private readonly Mg mg = new Mg();
        /// <summary>
        /// LS.BLL.LSStaff 的实例
        /// </summary>
        private readonly LSStaff staffBLL = new LSStaff();

        /// <summary>
        /// 执行成功返回的信息
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Overwritten by every call that returns a DataSetInfo. SelectList also uses it as the
        /// container of its final result.
        /// </summary>
        private GARTATRO.Model.DataSetInfo dsinfo = new DataSetInfo();


        /// <summary>
        /// DcListDAO的实例
        /// </summary>
        private readonly DcListDAO listDAO = new DcListDAO();
        /// <summary>
        /// DC.DAL_SQL.DcDcProjectDAO 的实例
        /// </summary>
        private readonly DcDcProjectDAO dcdcprojectDAO = new DcDcProjectDAO();

        /// <summary>
        /// Its SelectItemId replaces non-blank rowid values in answer rows before they are shown or
        /// joined.
        /// </summary>
        private readonly DcItemsDAO dcItemsDAO = new DcItemsDAO();
        /// <summary>
        /// Reads the option rows of a survey column for the two statistics methods.
        /// </summary>
        private readonly DC.DAL_SQL.DcProjectItemsDAO dcprojectitemsDAO = new DC.DAL_SQL.DcProjectItemsDAO();
        #endregion

        #region//方法定义
        /// <summary>
        /// 方法：新加行
        /// </summary>
        /// <param name="dcid"></param>
        /// <param name="projectid"></param>
        /// <param name="rowid"></param>
        /// <param name="staffid"></param>
        /// <param name="itemid"></param>
        /// <param name="itemcontent"></param>
        /// <returns></returns>
        public TransitInfo Ins(string dcid, string projectid, string rowid, string staffid, string itemid, string itemcontent)
        {
            trinfo = this.listDAO.InsList(dcid, projectid, rowid, staffid, itemid, itemcontent);
            return trinfo;
        }
        /// <summary>
        /// 方法：获取具有相同itemid 的比较集
        /// </summary>
        /// <param name="projectid"></param>
        /// <param name="itemid"></param>
        /// <param name="strStaffid"></param>
        /// <returns></returns>
        public DataSetInfo SelectListSameItemsId(string projectid,string itemid, string strStaffid)
        {
            this.dsinfo = this.listDAO.SelectListSameItemsId(projectid, itemid, strStaffid);
            return this.dsinfo;
        }
        /// <summary>
        /// 方法：获取具有相同itemid 的比较集 的行数
        /// </summary>
        /// <param name="projectid"></param>
        /// <param name="itemid"></param>
        /// <param name="strStaffid"></param>
        /// <returns></returns>
        public int GetRowsItems(string projectid, string itemid, string strStaffid)
        {
            return this.listDAO.GetRowsItems(projectid, itemid, strStaffid);
        }
        /// <summary>
        /// 方法：获取具有相同itemcontent 的比较集
        /// </summary>
        /// <param name="projectid"></param>
        /// <param name="itemContent"></param>
        /// <param name="strStaffid"></param>
        /// <returns></returns>
        public DataSetInfo SelectListSameItemsContent(string projectid, string itemContent, string strStaffid)
        {
            this.dsinfo = this.listDAO.SelectListSameItemsContent(projectid, itemContent, strStaffid);
            return this.dsinfo;
        }
        /// <summary>
        /// 方法：获取具有相同itemcontent 的比较集
        /// </summary>
        /// <param name="projectid"></param>
        /// <param name="itemContent"></param>
        /// <param name="strStaffid"></param>
        /// <returns></returns>
        public int Rows(string projectid, string itemContent, string strStaffid)
        {
            return this.listDAO.Rows(projectid, itemContent, strStaffid);
        }

        /// <summary>
        /// 方法：获取重复记录
        /// </summary>
        /// <param name="dcid"></param>
        /// <param name="projectid"></param>
        /// <param name="itemcontent"></param>
        /// <returns>返回大于1为重复，否则不重复</returns>
        public int GetRepeat(string dcid, string projectid, string itemcontent)
        {
            return this.listDAO.GetRepeat(dcid, projectid, itemcontent);
        }
        /// <summary>
        /// 方法：统计数据清单提交量（个数）
        /// </summary>
        /// <param name="dcid"></param>
        /// <param name="strStaffId"></param>
        /// <returns></returns>
        public int GetDetailsSum(string dcid, string strStaffId)
        {
            return this.listDAO.GetDetailsSum(dcid, strStaffId);
        }
        /// <summary>
        /// 方法：删除指定人的提交内容
        /// </summary>
        /// <param name="projectid"></param>
        /// <param name="staffid"></param>
        /// <returns></returns>
        public TransitInfo DelProject(string projectid, string staffid)
        {
            trinfo = this.listDAO.DelProject(projectid, staffid);
            return trinfo;
        }
        /// <summary>
        /// 方法：Select
        /// </summary>
        /// <param name="strDcid"></param>
        /// <param name="strStaffid"></param>
        /// <returns></returns>
        public DataSetInfo SelectListStaff(string strDcid, string strStaffid)
        {
            this.dsinfo = this.listDAO.SelectListStaff(strDcid, strStaffid);
            return this.dsinfo;
        }
        /// <summary>
        /// 方法：次记录是否存在
        /// </summary>
        /// <param name="projectid"></param>
        /// <param name="strStaffid"></param>
        /// <returns></returns>
        public int SelectStaff(string projectid, string strStaffid)
        {
            return this.listDAO.SelectStaff(projectid, strStaffid);
        }

        /// <summary>
        /// 方法：
        /// </summary>
        /// <param name="strStaffid"></param>
        /// <returns></returns>
        public int SelectStaff(string strStaffid)
        {
            return this.listDAO.SelectStaff(strStaffid);
        }
        /// <summary>
        /// 获取时间范围内行数
        /// </summary>
        /// <param name="dcid"></param>
        /// <param name="dtStar"></param>
        /// <param name="dtEnd"></param>
        /// <returns></returns>
        public int Rows(string dcid, DateTime dtStar, DateTime dtEnd)
        {
            return this.listDAO.Rows(dcid, dtStar, dtEnd);
        }
        /// <summary>
        /// 选择时间范围内的数据
        /// </summary>
        /// <param name="strDcid"></param>
        /// <param name="dtStar"></param>
        /// <param name="dtEnd"></param>
        /// <returns></returns>
        public DataSetInfo SelectList(string strDcid, DateTime dtStar, DateTime dtEnd)
        {
            // Three fixed columns, A, B and C, hold staff id, staff name and submission time.
            // Every survey column is placed after them, which is why answer cells are written at
            // index j + 3.
            DataTable dtNew = new DataTable();
            dtNew.Columns.Add("A");
            dtNew.Columns.Add("B");
            dtNew.Columns.Add("C");

            // The survey's columns are read first. Their row order fixes both the order of the
            // extra columns and the order in which each person's answers are filled.
            dsinfo = this.dcdcprojectDAO.SelectProject(strDcid);
            if (dsinfo.StrException != null)
            {
                return dsinfo; ;
            }
            // dtProject keeps this table even after dsinfo is reassigned by the later DAO calls in
            // the loop.
            DataTable dtProject = this.dsinfo.Ds.Tables[0];
            for (int i = 0; i < dtProject.Rows.Count; i++)
            {
                // Column names come from columnname; DataTable.Columns.Add throws if two rows
                // carry the same name.
                dtNew.Columns.Add(dtProject.Rows[i]["columnname"].ToString());
            }
            // The first row added holds display labels, not answers, so readers of the table find
            // labels in row 0 and one row per person after it.
            DataRow dr = dtNew.NewRow();
            dr[0]="人员编号";
            dr[1] = "人员姓名";
            dr[2] = "提交时间";
            for (int i = 0; i < dtProject.Rows.Count; i++)
            {
                dr[i+3]=dtProject.Rows[i]["projectname"].ToString();
            }
            dtNew.Rows.Add(dr);
            
            // Each row returned here becomes one output row, keyed by its staffid.
            dsinfo = this.listDAO.SelectStaffId(strDcid, dtStar,dtEnd);
            if (dsinfo.StrException!=null)
            {
                return dsinfo;
            }

            DataTable dtList = this.dsinfo.Ds.Tables[0];
            for (int n = 0; n < dtList.Rows.Count; n++)
            {
                DataRow drnew = dtNew.NewRow();
                #region//项目，获取列数  哪些列
                //项目，获取列数  哪些列
                for (int j = 0; j < dtProject.Rows.Count; j++)
                {
                    // The column type chooses both the query and how several answers are joined. A
                    // type not listed leaves the cell empty.
                    string strColumntype = dtProject.Rows[j]["columntype"].ToString();
                    switch (strColumntype)
                    {
                        case "文本":
                            // Text answers come from SelectListStaffidDefault, and only the
                            // itemcontent of the first returned row is kept.
                            dsinfo = this.listDAO.SelectListStaffidDefault(dtProject.Rows[j]["projectid"].ToString(), dtList.Rows[n]["staffid"].ToString(), dtStar, dtEnd);
                            if (dsinfo.StrException != null)
                            {
                                return dsinfo;
                            }
                            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                            {
                                drnew[j + 3] = dsinfo.Ds.Tables[0].Rows[0]["itemcontent"].ToString();
                            }
                            break;
                        case "单选":
                            // Single-choice answers are read through SelectListStaffId, and the
                            // iditemcontent of the first row is shown.
                            dsinfo = this.listDAO.SelectListStaffId(dtProject.Rows[j]["projectid"].ToString(), dtList.Rows[n]["staffid"].ToString(), dtStar, dtEnd);
                            {
                                if (dsinfo.StrException != null)
                                {
                                    return dsinfo;
                                }
                                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                                {
                                    drnew[j + 3] = dsinfo.Ds.Tables[0].Rows[0]["iditemcontent"].ToString();
                                }
                            }
                            break;
                        case "图片单选":
                            dsinfo = this.listDAO.SelectListStaffId(dtProject.Rows[j]["projectid"].ToString(), dtList.Rows[n]["staffid"].ToString(), dtStar, dtEnd);
                            if (dsinfo.StrException != null)
                            {
                                return dsinfo;
                            }
                            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                            {
                                drnew[j + 3] = dsinfo.Ds.Tables[0].Rows[0]["iditemcontent"].ToString();
                            }
                            break;
                        case "复选":
                            // Every returned row is kept, each followed by '、', and the trailing
                            // separator is trimmed, so answers A and B become "A、B".
                            dsinfo = this.listDAO.SelectListStaffId(dtProject.Rows[j]["projectid"].ToString(), dtList.Rows[n]["staffid"].ToString(), dtStar, dtEnd);
                            {
                                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                                {
                                    StringBuilder sb = new StringBuilder();
                                    for (int t = 0; t < dsinfo.Ds.Tables[0].Rows.Count; t++)
                                    {
                                        sb.Append(dsinfo.Ds.Tables[0].Rows[t]["iditemcontent"].ToString() + "、");
                                    }
                                    drnew[j + 3] = sb.ToString().TrimEnd('、');
                                }
                            }
                            break;
                        case "图片复选":
                            dsinfo = this.listDAO.SelectListStaffId(dtProject.Rows[j]["projectid"].ToString(), dtList.Rows[n]["staffid"].ToString(), dtStar, dtEnd);
                            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                            {
                                StringBuilder sb = new StringBuilder();
                                for (int t = 0; t < dsinfo.Ds.Tables[0].Rows.Count; t++)
                                {
                                    sb.Append(dsinfo.Ds.Tables[0].Rows[t]["iditemcontent"].ToString() + "、");
                                }
                                drnew[j + 3] = sb.ToString().TrimEnd('、');
                            }
                            break;
                        case "下拉菜单":
                            dsinfo = this.listDAO.SelectListStaffId(dtProject.Rows[j]["projectid"].ToString(), dtList.Rows[n]["staffid"].ToString(), dtStar, dtEnd);
                            {
                                if (dsinfo.StrException != null)
                                {
                                    return dsinfo;
                                }
                                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                                {
                                    drnew[j + 3] = dsinfo.Ds.Tables[0].Rows[0]["iditemcontent"].ToString();
                                }
                            }
                            break;
                        case "矩阵单选":
                            // Each non-blank rowid is replaced in place by SelectItemId before
                            // joining, so the text shows the looked-up value rather than the
                            // stored id.
                            dsinfo = this.listDAO.SelectListStaffId(dtProject.Rows[j]["projectid"].ToString(), dtList.Rows[n]["staffid"].ToString(), dtStar,dtEnd);
                            for (int t = 0; t < dsinfo.Ds.Tables[0].Rows.Count; t++)
                            {
                                if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[t]["rowid"].ToString()))
                                {
                                    dsinfo.Ds.Tables[0].Rows[t]["rowid"] = this.dcItemsDAO.SelectItemId(dsinfo.Ds.Tables[0].Rows[t]["rowid"].ToString());
                                }
                            }
                            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                            {
                                StringBuilder sb = new StringBuilder();
                                for (int t = 0; t < dsinfo.Ds.Tables[0].Rows.Count; t++)
                                {
                                    // Pairs are written as rowid：answer and separated by '，'. For
                                    // example, rows (r1, A) and (r2, B) give "r1：A，r2：B". Rows
                                    // with a blank rowid are still included, with an empty label.
                                    sb.Append(dsinfo.Ds.Tables[0].Rows[t]["rowid"].ToString() + "：" + dsinfo.Ds.Tables[0].Rows[t]["iditemcontent"].ToString() + "，");
                                }
                                drnew[j + 3] = sb.ToString().TrimEnd('，');
                            }
                            break;
                        case "矩阵复选":
                            //复选按列分清，一列是一个选项
                            dsinfo = this.listDAO.SelectListStaffId(dtProject.Rows[j]["projectid"].ToString(), dtList.Rows[n]["staffid"].ToString(), dtStar, dtEnd);
                            for (int t = 0; t < dsinfo.Ds.Tables[0].Rows.Count; t++)
                            {
                                if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[t]["rowid"].ToString()))
                                {
                                    dsinfo.Ds.Tables[0].Rows[t]["rowid"] = this.dcItemsDAO.SelectItemId(dsinfo.Ds.Tables[0].Rows[t]["rowid"].ToString());
                                }
                            }
                            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                            {
                                StringBuilder sb = new StringBuilder();
                                DataTable dt = dsinfo.Ds.Tables[0];
                                // DefaultView.ToTable with distinct set to true yields each rowid
                                // once, so every matrix row is printed a single time with all of
                                // its answers grouped.
                                DataTable dtRow = dt.DefaultView.ToTable("Dist", true, new string[] { "rowid" });


                                for (int a = 0; a < dtRow.Rows.Count; a++)
                                {
                                    if (!string.IsNullOrWhiteSpace(dtRow.Rows[a]["rowid"].ToString()))
                                    {
                                        string strRow = dtRow.Rows[a]["rowid"].ToString();//行号 1，2，3
                                        sb.Append(strRow + "：");
                                        DataTable dtNo = dt.Clone();
                                        // Single quotes are doubled so that a rowid containing one
                                        // does not break the filter expression.
                                        DataRow[] dr1 = dt.Select("rowid ='" + strRow.Replace("'", "''") + "'");

                                        foreach (DataRow temp in dr1)
                                        {
                                            dtNo.Rows.Add(temp.ItemArray);
                                        }
                                        // Because strRow was taken from dt, the filter matches at
                                        // least one row, so index Count - 1 is valid. Every answer
                                        // but the last gets '、' and the last gets '；'; rows (1,
                                        // A), (1, B) and (2, C) give "1：A、B；2：C" once the final
                                        // '；' is trimmed.
                                        for (int t = 0; t < dtNo.Rows.Count - 1; t++)
                                        {
                                            sb.Append(dtNo.Rows[t]["iditemcontent"].ToString() + "、");
                                        }
                                        sb.Append(dtNo.Rows[dtNo.Rows.Count - 1]["iditemcontent"].ToString() + "；");
                                    }
                                }

                                // Only the final '；' is trimmed. Rows with a blank rowid are
                                // skipped entirely here, unlike the 矩阵单选 case.
                                drnew[j + 3] = sb.ToString().TrimEnd('；');
                            }
                            break;
                        case "日期":
                            // Date answers are read like the 文本 case, using the itemcontent of the
                            // first row.
                            dsinfo = this.listDAO.SelectListStaffidDefault(dtProject.Rows[j]["projectid"].ToString(), dtList.Rows[n]["staffid"].ToString(), dtStar, dtEnd);
                            if (dsinfo.StrException != null)
                            {
                                return dsinfo;
                            }
                            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                            {
                                drnew[j + 3] = dsinfo.Ds.Tables[0].Rows[0]["itemcontent"].ToString();
                            }
                            break;
                        default: break;
                    }
                }
                #endregion

                string strStaffid=dtList.Rows[n]["staffid"].ToString();
                drnew[0] = strStaffid;

                // Ids beginning with guest, compared case-sensitively, are shown as 匿名 without a
                // staff lookup. The length test keeps Substring from throwing on ids shorter than
                // five characters.
                if (strStaffid.Length>=5&&string.Equals(strStaffid.Substring(0,5),"guest", StringComparison.Ordinal))
                {
                    drnew[1] = "匿名";
                }
                else
                {
                    drnew[1] = this.staffBLL.GetStaffName(dtList.Rows[n]["staffid"].ToString());
                }
                // The submission time is looked up by survey and staff id only; dtStar and dtEnd
                // are not passed to this call.
                drnew[2] = this.listDAO.SelectOperationTime(strDcid, strStaffid);
                dtNew.Rows.Add(drnew);
            }
            // dsinfo holds whatever the last DAO call returned (with no staff rows, the
            // SelectStaffId result). Its tables are replaced so the caller receives the built
            // table as Tables[0].
            dsinfo.Ds.Tables.Clear();
            dsinfo.Ds.Tables.Add(dtNew);
            return this.dsinfo;
        }

        /// <summary>
        /// 获取说这为单位时间 的数据集的统计
        /// </summary>
        /// <param name="dcid"></param>
        /// <param name="projectid"></param>
        /// <param name="dtStar"></param>
        /// <param name="dtEnd"></param>
        /// <returns></returns>
        public DataTable SelectListSum(string dcid, string projectid, DateTime dtStar, DateTime dtEnd)
        {
            DataTable dtTemp = new DataTable();
            dtTemp.Columns.Add("选项");
            dtTemp.Columns.Add("数量");
            dtTemp.Columns.Add("图片");
            // On a read failure the table is returned with its columns but no rows.
            dsinfo = this.dcprojectitemsDAO.SelectProjectItems(projectid);
            if (dsinfo.StrException!=null)
            {
                return dtTemp;
            }

            DataTable dtItem = dsinfo.Ds.Tables[0];
            for (int i = 0; i < dtItem.Rows.Count; i++)
            {
                DataRow dr = dtTemp.NewRow();
                dr[0] = dtItem.Rows[i]["itemcontent"].ToString();
                // One count query is run per option, for the given survey, column and time range,
                // and the count is written as text into the 数量 column.
                dr[1] = this.listDAO.SelectListCount(dcid,projectid,dtItem.Rows[i]["itemid"].ToString(),dtStar,dtEnd).ToString(mg.Cu());
                dtTemp.Rows.Add(dr);
            }
            return dtTemp;
        }
        /// <summary>
        /// 矩阵统计
        /// </summary>
        /// <param name="dcid"></param>
        /// <param name="projectid"></param>
        /// <param name="dtStar"></param>
        /// <param name="dtEnd"></param>
        /// <returns></returns>
        public DataTable SelectListMatrixSum(string dcid, string projectid, DateTime dtStar, DateTime dtEnd)
        {
            DataTable dtTemp = new DataTable();
            dtTemp.Columns.Add("选项");
            dtTemp.Columns.Add("数量");
            // The second argument splits matrix options: Row options are read here, and Column
            // options are read inside the loop.
            dsinfo = this.dcprojectitemsDAO.SelectProjectItems(projectid, "Row");
            if (dsinfo.StrException!=null )
            {
                return dtTemp;
            }

            DataTable dtRow = dsinfo.Ds.Tables[0];
            for (int i = 0; i < dtRow.Rows.Count; i++)
            {
                // Each row option gets a heading row with an empty count, followed by one row per
                // column option with its count. With rows R1, R2 and columns C1, C2, the output
                // order is R1, C1, C2, R2, C1, C2.
                DataRow dr = dtTemp.NewRow();
                dr[0] = dtRow.Rows[i]["itemcontent"].ToString();
                dtTemp.Rows.Add(dr);
                string rowid = dtRow.Rows[i]["itemid"].ToString();
                //列：统计
                dsinfo = this.dcprojectitemsDAO.SelectProjectItems(projectid, "Column");
                if (dsinfo.StrException!=null)
                {
                    return dtTemp;
                }

                DataTable dtColunm = dsinfo.Ds.Tables[0];
                for (int j = 0; j < dtColunm.Rows.Count; j++)
                {
                    DataRow drColunm = dtTemp.NewRow();
                    drColunm[0] = dtColunm.Rows[j]["itemcontent"].ToString();
                    // The extra rowid argument limits the count to answers given for this matrix
                    // row.
                    drColunm[1] = this.listDAO.SelectListCount(dcid, projectid, dtColunm.Rows[j]["itemid"].ToString(), dtStar, dtEnd, rowid).ToString(mg.Cu());
                    dtTemp.Rows.Add(drColunm);
                }
            }
            return dtTemp;
        }
        /// <summary>
        /// Select
        /// </summary>
        /// <param name="strDcid"></param>
        /// <returns></returns>
        public DataSetInfo SelectProject(string strDcid)
        {
            this.dsinfo = this.dcdcprojectDAO.SelectProject(strDcid);
            return this.dsinfo;
        }


        /// <summary>
        /// 显示返回其记录
        /// </summary>
        /// <returns></returns>
        public DataSetInfo SelectListStaffId(string projectid, string strStaffId)
        {
            // Non-blank rowid values are replaced in place by SelectItemId, so the returned rows
            // carry the looked-up value; blank ones stay as they are.
            this.dsinfo = this.listDAO.SelectListStaffId(projectid, strStaffId);
            if (this.dsinfo.StrException != null)
            {
                return this.dsinfo;
            }
            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[i]["rowid"].ToString()))
                {
                    dsinfo.Ds.Tables[0].Rows[i]["rowid"] = this.dcItemsDAO.SelectItemId(dsinfo.Ds.Tables[0].Rows[i]["rowid"].ToString());
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 按名字查询内容
        /// </summary>
        /// <param name="projectid"></param>
        /// <param name="strStaffId"></param>
        /// <returns></returns>
        public DataSetInfo SelectListStaffId(string Dcid, string projectid, string strStaffId)
        {
            // Same rowid replacement as the two-argument overload, but the query is also filtered
            // by Dcid.
            this.dsinfo = this.listDAO.SelectListStaffId(Dcid, projectid, strStaffId);
            if (this.dsinfo.StrException != null)
            {
                return this.dsinfo;
            }
            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[i]["rowid"].ToString()))
                {
                    dsinfo.Ds.Tables[0].Rows[i]["rowid"] = dcItemsDAO.SelectItemId(dsinfo.Ds.Tables[0].Rows[i]["rowid"].ToString());
                }
            }
            return this.dsinfo;
        }
        /// <summary>
        /// 非图标并且是文本内容的人检索
        /// </summary>
        /// <param name="projectid"></param>
        /// <param name="strStaffId"></param>
        /// <returns></returns>
        public DataSetInfo SelectListStaffidDefault(string projectid, string strStaffId)
        {
            this.dsinfo = this.listDAO.SelectListStaffidDefault(projectid, strStaffId);
            return this.dsinfo;
        }
        #endregion
    }
}
