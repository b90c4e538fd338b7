/*
 * Business logic for questionnaire answers: thin pass-throughs to dc_listDAO and related DAOs,
 * plus three report builders. selectList takes the questions of one questionnaire from
 * dcdcprojectDAO and the staff ids from dc_listDAO, and builds one table with a row per staff
 * member and a column per question, formatting each answer by the question's column type.
 * selectListSum and selectListMatrixSum build option-and-count tables from a question's options
 * and dc_listDAO.selectListCount. DAO results go into the shared trinfo and dsinfo fields, so each
 * call replaces what the previous one left.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using GARTATRO.Model;
using DC.DAL_SQL;

namespace DC.BLL
{
    public class DC_List
    {
        /// <summary>
        /// Used only in selectList, to look up the staff name for rows whose id does not start with
        /// guest.
        /// </summary>
        private GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        private GARTATRO.DAL_SQL.ls_publicclass pubDAO = new GARTATRO.DAL_SQL.ls_publicclass();
        private transitinfo trinfo = new transitinfo();
        private datasetinfo dsinfo = new datasetinfo();
        private dc_listDAO listDAO = new dc_listDAO();
        private dc_projectDAO projectDAO = new dc_projectDAO();
        private dcdcprojectDAO dcdcprojectDAO = new DC.DAL_SQL.dcdcprojectDAO();
        private dc_titleDAO dctitleDAO = new dc_titleDAO();
        /// <summary>
        /// Its selectItemId supplies the values that replace matrix rowid entries before answers
        /// are formatted.
        /// </summary>
        private DC.DAL_SQL.dcItemsDAO dcItemsDAO = new DAL_SQL.dcItemsDAO();
        private DC.DAL_SQL.dcprojectitemsDAO dcprojectitemsDAO=new DAL_SQL.dcprojectitemsDAO();

        /// <summary>
        /// Stores one answer for a staff member; all six arguments go to listDAO.insList unchanged.
        /// </summary>
        public transitinfo insList(string dcid, string projectid, string rowid, string staffid, string itemid, string itemcontent)
        {
            trinfo = listDAO.insList(dcid, projectid, rowid, staffid, itemid, itemcontent);
            return trinfo;
        }
        public datasetinfo selectListSameItemsId(string projectid, string itemid, string strStaffid)
        {
            dsinfo = listDAO.selectListSameItemsId(projectid, itemid, strStaffid);
            return dsinfo;
        }
        public datasetinfo selectListSameItemsContent(string projectid, string itemContent, string strStaffid)
        {
            dsinfo = listDAO.selectListSameItemsContent(projectid, itemContent, strStaffid);
            return dsinfo;
        }
        public transitinfo delProject(string projectid, string staffid)
        {
            trinfo = listDAO.delProject(projectid, staffid);
            return trinfo;
        }
        public datasetinfo selectList_staff(string strDcid, string strStaffid)
        {
            dsinfo = listDAO.selectList_staff(strDcid, strStaffid);
            return dsinfo;
        }
        public transitinfo rowscount(string strDcid)
        {
            // Builds the where-condition text by turning null into an empty string and doubling
            // single quotes. For a dcid of a'b the condition is [dcid]='a''b', counted against
            // dc_list.
            trinfo = pubDAO.rowscount("[dcid]='" + (strDcid ?? "").Replace("'", "''") + "'", "dc_list");
            return trinfo;
        }
        public datasetinfo selectStaffid(string dcid, DateTime dtStar, DateTime dtEnd)
        {
            dsinfo = listDAO.selectStaffid(dcid, dtStar, dtEnd);
            return dsinfo;
        }
        /// <summary>
        /// Builds the answer report. Columns A, B and C hold staff id, name and submit time,
        /// followed by one column per question named by its columnname, and the first row carries
        /// the header labels. For each staff id from selectStaffid, every question is looked up by
        /// its projectid within dtStar to dtEnd. At the first checked error the failing dsinfo is
        /// returned; otherwise the last dsinfo is returned with its tables replaced by the report.
        /// </summary>
        public datasetinfo selectList(string strDcid, DateTime dtStar, DateTime dtEnd)
        {
            System.Data.DataTable dt = new System.Data.DataTable();
            dt.Columns.Add("A");
            dt.Columns.Add("B");
            dt.Columns.Add("C");
            dsinfo = dcdcprojectDAO.selectProject(strDcid);
            if (dsinfo.strException != null) { return dsinfo; }
            // dt1 holds the questions in the order selectProject returns them, and question j maps
            // to column j + 3.
            System.Data.DataTable dt1 = dsinfo.ds.Tables[0];
            for (int i = 0; i < dt1.Rows.Count; i++)
            {
                // DataTable rejects duplicate column names, so every columnname in one
                // questionnaire has to be distinct for this loop to finish.
                dt.Columns.Add(dt1.Rows[i]["columnname"].ToString());
            }
            // Header row: the labels staff number, staff name and submit time, followed by each
            // question's projectname.
            System.Data.DataRow dr = dt.NewRow();
            dr[0] = "人员编号";
            dr[1] = "人员姓名";
            dr[2] = "提交时间";
            for (int i = 0; i < dt1.Rows.Count; i++)
            {
                dr[i + 3] = dt1.Rows[i]["projectname"].ToString();
            }
            dt.Rows.Add(dr);
            dsinfo = listDAO.selectStaffid(strDcid, dtStar, dtEnd);
            if (dsinfo.strException != null) { return dsinfo; }
            System.Data.DataTable dt2=dsinfo.ds.Tables[0];
            // One output row per staff id in dt2. A question whose type matches no case leaves its
            // cell empty.
            for (int i = 0; i < dt2.Rows.Count; i++)
            {
                System.Data.DataRow newDr = dt.NewRow();
                for (int j = 0; j < dt1.Rows.Count; j++)
                {
                    // Text and date questions read itemcontent from selectListStaffidDefault;
                    // every other listed type reads iditemcontent from selectListStaffid. A
                    // continue moves on to the next question and leaves the cell empty when no
                    // answer row exists.
                    switch (dt1.Rows[j]["columntype"].ToString())
                    {
                        case "文本":
                            dsinfo = listDAO.selectListStaffidDefault(dt1.Rows[j]["projectid"].ToString(), dt2.Rows[i]["staffid"].ToString(), dtStar, dtEnd);
                            if (dsinfo.strException != null) { return dsinfo; }
                            if (dsinfo.ds.Tables[0].Rows.Count <= 0) { continue; }
                            newDr[j + 3] = dsinfo.ds.Tables[0].Rows[0]["itemcontent"].ToString();
                            break;
                        case "单选":
                            dsinfo = listDAO.selectListStaffid(dt1.Rows[j]["projectid"].ToString(), dt2.Rows[i]["staffid"].ToString(), dtStar, dtEnd);
                            if (dsinfo.strException != null) { return dsinfo; }
                            if (dsinfo.ds.Tables[0].Rows.Count <= 0) { continue; }
                            newDr[j + 3] = dsinfo.ds.Tables[0].Rows[0]["iditemcontent"].ToString();
                            break;
                        case "图片单选":
                            dsinfo = listDAO.selectListStaffid(dt1.Rows[j]["projectid"].ToString(), dt2.Rows[i]["staffid"].ToString(), dtStar, dtEnd);
                            if (dsinfo.strException != null) { return dsinfo; }
                            if (dsinfo.ds.Tables[0].Rows.Count <= 0) { continue; }
                            newDr[j + 3] = dsinfo.ds.Tables[0].Rows[0]["iditemcontent"].ToString();
                            break;
                        // Checkbox answers: every returned row is joined with 、 and the trailing
                        // separator is trimmed, so answers a and b give a、b.
                        case "复选":
                            dsinfo = listDAO.selectListStaffid(dt1.Rows[j]["projectid"].ToString(), dt2.Rows[i]["staffid"].ToString(), dtStar, dtEnd);
                            if (dsinfo.ds.Tables[0].Rows.Count <= 0) { continue; }
                            System.Text.StringBuilder strRepeat = new System.Text.StringBuilder();
                            for (int k = 0; k < dsinfo.ds.Tables[0].Rows.Count; k++)
                            {
                                strRepeat.Append(dsinfo.ds.Tables[0].Rows[k]["iditemcontent"].ToString() + "、");
                            }
                            newDr[j + 3] = strRepeat.ToString().TrimEnd('、');
                            break;
                        case "图片复选":
                            dsinfo = listDAO.selectListStaffid(dt1.Rows[j]["projectid"].ToString(), dt2.Rows[i]["staffid"].ToString(), dtStar, dtEnd);
                            if (dsinfo.ds.Tables[0].Rows.Count <= 0) { continue; }
                            System.Text.StringBuilder strPicRepeat = new System.Text.StringBuilder();
                            for (int k = 0; k < dsinfo.ds.Tables[0].Rows.Count; k++)
                            {
                                strPicRepeat.Append(dsinfo.ds.Tables[0].Rows[k]["iditemcontent"].ToString() + "、");
                            }
                            newDr[j + 3] = strPicRepeat.ToString().TrimEnd('、');
                            break;
                        case "下拉菜单":
                            dsinfo = listDAO.selectListStaffid(dt1.Rows[j]["projectid"].ToString(), dt2.Rows[i]["staffid"].ToString(), dtStar, dtEnd);
                            if (dsinfo.strException != null) { return dsinfo; }
                            if (dsinfo.ds.Tables[0].Rows.Count <= 0) { continue; }
                            newDr[j + 3] = dsinfo.ds.Tables[0].Rows[0]["iditemcontent"].ToString();
                            break;
                        // Matrix single choice: each non-blank rowid is first replaced by the
                        // value selectItemId returns for it. Every row is then written as
                        // rowid：answer, joined by ，; rows (r1, a) and (r2, c) give r1：a，r2：c.
                        case "矩阵单选":
                            dsinfo = listDAO.selectListStaffid(dt1.Rows[j]["projectid"].ToString(), dt2.Rows[i]["staffid"].ToString(), dtStar, dtEnd);
                            for (int k = 0; k < dsinfo.ds.Tables[0].Rows.Count; k++)
                            {
				                if(!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[k]["rowid"].ToString()))
                                {
					                dsinfo.ds.Tables[0].Rows[k]["rowid"] = dcItemsDAO.selectItemId(dsinfo.ds.Tables[0].Rows[k]["rowid"].ToString());
                                }
                            }
                            if (dsinfo.ds.Tables[0].Rows.Count <= 0) { continue; }
                            System.Text.StringBuilder strMatrix = new System.Text.StringBuilder();
                            for (int k = 0; k < dsinfo.ds.Tables[0].Rows.Count; k++)
                            {
                                strMatrix.Append(dsinfo.ds.Tables[0].Rows[k]["rowid"].ToString() + "：" + dsinfo.ds.Tables[0].Rows[k]["iditemcontent"].ToString() + "，");
                            }
                            newDr[j + 3] = strMatrix.ToString().TrimEnd('，');
                            break;
                        // Matrix multiple choice: rowid values are replaced as in the
                        // single-choice case, then the answers are grouped per distinct rowid.
                        case "矩阵复选":
                            dsinfo = listDAO.selectListStaffid(dt1.Rows[j]["projectid"].ToString(), dt2.Rows[i]["staffid"].ToString(), dtStar, dtEnd);
                            for (int k = 0; k < dsinfo.ds.Tables[0].Rows.Count; k++)
                            {
                                if(!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[k]["rowid"].ToString()))
                                {
                                    dsinfo.ds.Tables[0].Rows[k]["rowid"] = dcItemsDAO.selectItemId(dsinfo.ds.Tables[0].Rows[k]["rowid"].ToString());
                                }
                            }
                            if (dsinfo.ds.Tables[0].Rows.Count <= 0) { continue; }
                            System.Text.StringBuilder strMatrix1 = new System.Text.StringBuilder();
				            System.Data.DataTable dttable= dsinfo.ds.Tables[0];
				            // ToTable with distinct set to true keeps a single row per rowid
				            // value, which drives the grouping loop.
				            System.Data.DataTable dotable =dttable.DefaultView.ToTable("Dist",true,"rowid");
				            for(int k=0;k<dotable.Rows.Count;k++)
				            {
					            if(!string.IsNullOrWhiteSpace(dotable.Rows[k]["rowid"].ToString()))
					            {
						            string rowid=dotable.Rows[k]["rowid"].ToString();
						            strMatrix1.Append(rowid+"：");
					
						            // Clone copies only the schema; the rows matching this rowid
						            // are then copied in to form the group.
						            System.Data.DataTable dttable1= dttable.Clone();
						 
						            // Single quotes in rowid are doubled so the filter expression
						            // stays valid.
						            System.Data.DataRow[] dr1 =dttable.Select("rowid ='"+rowid.Replace("'", "''")+"'");
						            foreach (System.Data.DataRow row in dr1)
							            dttable1.Rows.Add(row.ItemArray);											
                                    
						            // All answers in the group except the last are followed by 、,
						            // and the last one by ；. For example, rows (r1,a), (r1,b) and
						            // (r2,c) give r1：a、b；r2：c once the final ； is trimmed.
						            for(int k1=0;k1<dttable1.Rows.Count-1;k1++)
						            {
							            strMatrix1.Append(dttable1.Rows[k1]["iditemcontent"].ToString()+"、");
						            }
						            strMatrix1.Append(dttable1.Rows[dttable1.Rows.Count-1]["iditemcontent"].ToString()+"；");
					            }
				            }
                            newDr[j + 3] = strMatrix1.ToString().TrimEnd('；');
                            break;
                        case "日期":
                            dsinfo = listDAO.selectListStaffidDefault(dt1.Rows[j]["projectid"].ToString(), dt2.Rows[i]["staffid"].ToString(), dtStar, dtEnd);
                            if (dsinfo.strException != null) { return dsinfo; }
                            if (dsinfo.ds.Tables[0].Rows.Count <= 0) { continue; }
                            newDr[j + 3] = dsinfo.ds.Tables[0].Rows[0]["itemcontent"].ToString();
                            break;
                        default:
                            break;
                    }
                }
                string staffid = dt2.Rows[i]["staffid"].ToString();
                newDr[0] = staffid;
                // Ids that start with guest (case-sensitive) are shown as 匿名 (anonymous) instead
                // of a name lookup. The length check keeps Substring from throwing on ids shorter
                // than five characters.
                if (staffid.Length >= 5 && string.Equals(staffid.Substring(0, 5), "guest", StringComparison.Ordinal))
                {
                    newDr[1] = "匿名";
                }
                else
                {
                    newDr[1] = staffBLL.getstaffname(dt2.Rows[i]["staffid"].ToString());
                }
                // The submit time comes from selectOperationtime for this questionnaire and staff
                // id; the date range is not passed.
                newDr[2] = listDAO.selectOperationtime(strDcid, staffid);
                dt.Rows.Add(newDr);
            }
            // The last dsinfo from the loop is reused as the return value, with the report as its
            // only table.
            dsinfo.ds.Tables.Clear();
            dsinfo.ds.Tables.Add(dt);
            return dsinfo;
        }
        /// <summary>
        /// Per-option counts for one question. There is one row per option from selectProjectItems,
        /// holding its itemcontent and the selectListCount result within the range. If the option
        /// lookup fails, a table with just the three columns and no rows is returned.
        /// </summary>
        public DataTable selectListSum(string dcid, string projectid, string dimensional, DateTime dtStar, DateTime dtEnd)
        {
            System.Data.DataTable dt = new System.Data.DataTable();
            dt.Columns.Add("选项");
            dt.Columns.Add("数量");
            dt.Columns.Add("图片");
            dsinfo = dcprojectitemsDAO.selectProjectItems(projectid);
            if (dsinfo.strException != null) { return dt; }
            System.Data.DataTable dt1=dsinfo.ds.Tables[0];
            for (int i = 0; i < dt1.Rows.Count; i++)
            {
                System.Data.DataRow dr = dt.NewRow();
                dr[0] = dt1.Rows[i]["itemcontent"].ToString();
                dr[1] = listDAO.selectListCount(dcid, projectid, dt1.Rows[i]["itemid"].ToString(), dtStar, dtEnd).ToString();
                dt.Rows.Add(dr);
            }
            return dt;
        }
        /// <summary>
        /// Matrix counts. For each Row option a label row with no count is added, followed by one
        /// row per Column option counted with that Row option's itemid. With two Row and three
        /// Column options the table gets 2 + 2 × 3 = 8 rows. On an error the rows built so far are
        /// returned.
        /// </summary>
        public DataTable selectListMatrixSum(string dcid, string projectid, string dimensional, DateTime dtStar, DateTime dtEnd)
        {
            System.Data.DataTable dt = new System.Data.DataTable();
            dt.Columns.Add("选项");
            dt.Columns.Add("数量");
            dsinfo = dcprojectitemsDAO.selectProjectItems(projectid, "Row");
            if (dsinfo.strException != null) { return dt; }
            System.Data.DataTable dt1 = dsinfo.ds.Tables[0];
            for (int j = 0; j < dt1.Rows.Count; j++)
            {
                System.Data.DataRow dr1 = dt.NewRow();
                dr1[0] = dt1.Rows[j]["itemcontent"].ToString();
                dt.Rows.Add(dr1);
                string rowid = dt1.Rows[j]["itemid"].ToString();
                // The Column option list is fetched again for every Row option.
                dsinfo = dcprojectitemsDAO.selectProjectItems(projectid, "Column");
                if (dsinfo.strException != null) { return dt; }
                System.Data.DataTable dt2 = dsinfo.ds.Tables[0];
                for (int i = 0; i < dt2.Rows.Count; i++)
                {
                    System.Data.DataRow dr = dt.NewRow();
                    dr[0] = dt2.Rows[i]["itemcontent"].ToString();
                    dr[1] = listDAO.selectListCount(dcid, projectid, dt2.Rows[i]["itemid"].ToString(), dtStar, dtEnd, rowid).ToString();
                    dt.Rows.Add(dr);
                }
            }
            return dt;
        }
        public datasetinfo selectProject(string strDcid)
        {
            dsinfo = dcdcprojectDAO.selectProject(strDcid);
            return dsinfo;
        }
        /// <summary>
        /// Applies the same rowid replacement as the matrix cases of selectList, but only when the
        /// lookup succeeded.
        /// </summary>
        public datasetinfo selectListStaffid(string projectid, string strStaffId)
        {
            dsinfo = listDAO.selectListStaffid(projectid, strStaffId);
            if (dsinfo.strException != null) { return dsinfo; }
            for (int k = 0; k < dsinfo.ds.Tables[0].Rows.Count; k++)
            {
                if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[k]["rowid"].ToString()))
                {
                    dsinfo.ds.Tables[0].Rows[k]["rowid"] = dcItemsDAO.selectItemId(dsinfo.ds.Tables[0].Rows[k]["rowid"].ToString());
                }
            }
            return dsinfo;
        }
        public datasetinfo selectListStaffidDefault(string projectid, string strStaffId)
        {
            dsinfo = listDAO.selectListStaffidDefault(projectid, strStaffId);
            return dsinfo;
        }


        public datasetinfo selectList_project(string strDcid, string columnname, string strNeirong)
        {
            dsinfo = listDAO.selectList_project(strDcid,columnname,strNeirong);   
            return dsinfo;
        }
    }
}
