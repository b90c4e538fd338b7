/*
 * Business logic for staff evaluation records: paged and summary queries, a per-period report of
 * departments with no submitted data, import of edited score sheets, management of evaluation
 * periods and of the project fields of the kh_evaluation table, and the final scoring run done
 * when a period is locked. Imports and the locking run both save through Addlevaluation, which
 * updates the record already held for a staff number, period and leveler code or else inserts one.
 * The instance fields dsinfo and trinfo are reassigned as scratch results by the methods, so one
 * instance should not serve overlapping calls.
 */
using System;
using System.Linq;
using System.Text;

using KH.DAL_SQL;

using GARTATRO.BLL;
using GARTATRO.DAL_SQL;

namespace KH.BLL
{
    /// <summary>
    /// 考核信息
    /// </summary>
    public class KH_Evaluation
    {
        /// <summary>
        /// The data-access objects and the KH_Level helper are created with each instance and
        /// shared by all of its methods; levelBLL provides the grade thresholds that
        /// lockevaluationdate matches scores against.
        /// </summary>
        KH.DAL_SQL.kh_evaluationDAO evaluationDAO = new KH.DAL_SQL.kh_evaluationDAO();
        GARTATRO.DAL_SQL.ls_publicclass publicclassDAO = new GARTATRO.DAL_SQL.ls_publicclass();
        GARTATRO.DAL_SQL.ls_departmentDAO departmentDAO = new GARTATRO.DAL_SQL.ls_departmentDAO();
        GARTATRO.DAL_SQL.ls_staffDAO staffDAO = new GARTATRO.DAL_SQL.ls_staffDAO();
        KH.DAL_SQL.kh_projectB_DAO projectB_DAO = new KH.DAL_SQL.kh_projectB_DAO();
        KH_Level levelBLL = new KH_Level();
        /// <summary>
        /// Reads period settings; lockevaluationdate takes departmentratio from its first row when
        /// blending leveler-1 scores.
        /// </summary>
        KH.DAL_SQL.kh_evaluationsetDAO eveluationsetDAO = new KH.DAL_SQL.kh_evaluationsetDAO();

        /// <summary>
        /// Scratch results that methods overwrite and return; paged selectEvaluation and
        /// distinctdepartlist read or set fields on them across several steps.
        /// </summary>
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
       
        /// <summary>
        /// 查询内容
        /// </summary>
        /// <param name="Record_Per_Page">设置每一页显示的记录数</param>
        /// <param name="nPage">当前页数</param>
        /// <param name="strStaff">职工</param>
        /// <param name="strDepartment">部门</param>
        /// <param name="strEvaluationdate1">考核日期1</param>
        /// <param name="strEvaluationdate2">考核日期2</param>
        /// <param name="strLeveler">考核人等级，1为直接上级，0为分级上级，-1为直接上级修改后</param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectEvaluation(int Record_Per_Page, int nPage, string strStaff, string strDepartment, int strEvaluationdate1, int strEvaluationdate2, string strLeveler)
        {
            // Counts the matching rows first so paging can be worked out from the total; the count
            // is kept in trinfo.rowscount and copied onto the result at the end.
            trinfo.rowscount = evaluationDAO.selectconnDep(strStaff, strDepartment, strEvaluationdate1, strEvaluationdate2, strLeveler);
            if (trinfo.strException != null)
            {
                dsinfo.strException = trinfo.strException;
                return dsinfo;
            }

            GARTATRO.BLL.LS_Allowpaging allowpaging = new GARTATRO.BLL.LS_Allowpaging();
            // Allowpage turns total rows, page size and page number into the start offset
            // nPageStart; an nException above zero is treated as a paging failure and only a
            // message is returned.
            GARTATRO.Model.allowpaging allowpagingInfo = allowpaging.Allowpage(trinfo.rowscount, Record_Per_Page, nPage);
            if (allowpagingInfo.nException > 0)
            {
                dsinfo.strException = "分页异常。";
                return dsinfo;
            }

            //查询内容
            dsinfo = evaluationDAO.selectevaluationDep(allowpagingInfo.nPageStart, Record_Per_Page, strStaff, strDepartment, strEvaluationdate1, strEvaluationdate2, strLeveler);
            // The page query returns at most one page of rows, so the full count from the first
            // query is attached for page totals.
            dsinfo.dsrowscount = trinfo.rowscount;

            return dsinfo;
        }
        /// <summary>
        /// 查询内容
        /// </summary>
        /// <param name="strStaff">职工</param>
        /// <param name="strDepartment">部门</param>
        /// <param name="strEvaluationdate1">考核日期1</param>
        /// <param name="strEvaluationdate2">考核日期2</param>
        /// <param name="strLeveler">考核人等级，1为直接上级，0为分级上级，-1为直接上级修改后</param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectEvaluation(string strStaff, string strDepartment, int strEvaluationdate1, int strEvaluationdate2, string strLeveler)
        {
            // Unpaged variant with the same filters as the paged overload; no start offset or page
            // size is passed and no count is attached.
            dsinfo = new GARTATRO.Model.datasetinfo();

            dsinfo = evaluationDAO.selectevaluationDep(strStaff, strDepartment, strEvaluationdate1, strEvaluationdate2, strLeveler);

            return dsinfo;
        }

        /// <summary>
        /// 查询内容
        /// </summary>
        /// <param name="strStaff">职工</param>
        /// <param name="strDepartment">部门</param>
        /// <param name="strEvaluationdate1">考核日期1</param>
        /// <param name="strEvaluationdate2">考核日期2</param>
        /// <param name="strLeveler">考核人等级，1为直接上级，0为分级上级，-1为直接上级修改后</param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectEvaluation_tongji(string strStaff, string strDepartment, int strEvaluationdate1, int strEvaluationdate2, string strLeveler)
        {
            //查询本人考核数据
            dsinfo = evaluationDAO.selectevaluationDep(strStaff, strDepartment, strEvaluationdate1, strEvaluationdate2, strLeveler);
            // Keeps the detail rows' DataSet before dsinfo is reassigned to the grade query, whose
            // result object is returned with this DataSet swapped in.
            System.Data.DataSet ds = dsinfo.ds;

            //查询考核等级
            dsinfo = evaluationDAO.selectevaluationRankDep(strStaff, strDepartment, strEvaluationdate1, strEvaluationdate2, strLeveler);

            //添加新列
            System.Data.DataTable dt = ds.Tables.Add("tongji");
            // Each row of the grade query's first table gives one grade name from its first
            // column, which becomes a string column of the new tongji table; a repeated name makes
            // Columns.Add throw.
            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
            {
                System.Data.DataColumn dc = dt.Columns.Add(dsinfo.ds.Tables[0].Rows[i][0].ToString(), typeof(string));
            }
            System.Data.DataRow dr = dt.NewRow();
            // One row holds, for each grade in query order, how many detail rows carry that grade
            // in 考核等第; for grades 优秀 and 良好 and detail grades 优秀, 优秀, 良好 the row is 2, 1.
            // Compute's integer count is stored as text in the string column.
            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
            {
                dr[i] = ds.Tables[0].Compute("count([考核等第])", "[考核等第]='" + dsinfo.ds.Tables[0].Rows[i][0].ToString() + "'");
            }
            dt.Rows.Add(dr);
            // Drops the detail table so the caller gets only the counts; this relies on the detail
            // result holding one table, which leaves tongji as table 0.
            ds.Tables.RemoveAt(0);

            // The returned object is the grade query's result with its DataSet replaced, so its
            // other fields come from that query.
            dsinfo.ds = ds;

            return dsinfo;
        }

        /// <summary>
        /// 查询内容
        /// </summary>
        /// <param name="strStaff">职工</param>
        /// <param name="strEvaluationdate1">考核日期1</param>
        /// <param name="strEvaluationdate2">考核日期2</param>
        /// <param name="strLeveler">考核人等级，1为直接上级，0为分级上级，-1为直接上级修改后</param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectEvaluation_tongji(string strStaff, int strEvaluationdate1, int strEvaluationdate2, string strLeveler)
        {
            //查询本人考核数据
            dsinfo = evaluationDAO.selectEvaluation(strStaff, strEvaluationdate1, strEvaluationdate2, strLeveler);
            // Same counting as the department overload, filtered by staff and dates only; the
            // grade query here does not receive strLeveler.
            System.Data.DataSet ds = dsinfo.ds;

            //查询考核等级
            dsinfo = evaluationDAO.selectevaluation_rank(strStaff, strEvaluationdate1, strEvaluationdate2);

            //添加新列
            System.Data.DataTable dt = ds.Tables.Add("tongji");
            // One string column per grade name, in grade-query order, filled by the single counts
            // row below.
            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
            {
                System.Data.DataColumn dc = dt.Columns.Add(dsinfo.ds.Tables[0].Rows[i][0].ToString(), typeof(string));
            }
            System.Data.DataRow dr = dt.NewRow();
            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
            {
                dr[i] = ds.Tables[0].Compute("count([考核等第])", "[考核等第]='" + dsinfo.ds.Tables[0].Rows[i][0].ToString() + "'");
            }
            dt.Rows.Add(dr);
            ds.Tables.RemoveAt(0);

            dsinfo.ds = ds;

            return dsinfo;
        }

        /// <summary>
        /// 查询内容
        /// </summary>
        /// <param name="strStaff">职工</param>
        /// <param name="strEvaluationdate1">考核日期1</param>
        /// <param name="strEvaluationdate2">考核日期2</param>
        /// <param name="strLeveler">考核人等级，1为直接上级，0为分级上级，-1为直接上级修改后</param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectEvaluation_staff(string strStaff, int strEvaluationdate1, int strEvaluationdate2, string strLeveler)
        {
            // Pass-through to the staff-and-dates query, with no paging or counting.
            dsinfo = evaluationDAO.selectEvaluation(strStaff, strEvaluationdate1, strEvaluationdate2, strLeveler);
            return dsinfo;
        }

        /// <summary>
        /// 查询部门是否都已经提交数据。
        /// </summary>
        /// <param name="strEvaluationdate">考核周期</param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo distinctdepartlist(string strEvaluationdate)
        {
            // Takes the evaluation rows for the period; only their first column is compared, as
            // department text, with the first column of the department list.
            dsinfo = evaluationDAO.selectEvaluation(strEvaluationdate);
            if (dsinfo.strException != null)
            {
                trinfo.strException = dsinfo.strException;
                return trinfo;
            }
            System.Data.DataTable dtplanM = dsinfo.ds.Tables[0];
            // Clearing the collection detaches the table from its DataSet, and the local reference
            // still holds the rows after dsinfo is reassigned.
            dsinfo.ds.Tables.Clear();

            dsinfo = departmentDAO.selectdepartment();
            if (dsinfo.strException != null)
            {
                trinfo.strException = dsinfo.strException;
                return trinfo;
            }
            System.Data.DataTable dtM = dsinfo.ds.Tables[0];
            dsinfo.ds.Tables.Clear();

            System.Text.StringBuilder strName = new System.Text.StringBuilder();
            int flag = 0;
            // For each department, scans every evaluation row for a trimmed first-column match;
            // departments with none are joined with 、. With departments A, B and C and rows only
            // from A, the message lists B、C.
            for (int i = 0; i < dtM.Rows.Count; i++)
            {
                flag = 0;
                for (int j = 0; j < dtplanM.Rows.Count; j++)
                {
                    if (dtplanM.Rows[j][0].ToString().Trim() == dtM.Rows[i][0].ToString().Trim())
                    {
                        flag = 1;
                        break;
                    }
                }
                if (flag == 0) strName.Append(dtM.Rows[i][0].ToString().Trim() + "、"); //所查询的数据存储到字符串中
            }
            // Both outcomes are reported through strFail, not strException; the trailing 、 is
            // trimmed off the list.
            if (strName.Length == 0) trinfo.strFail = strEvaluationdate + "周期，所有部门都已经提交数据。";
            else trinfo.strFail = strEvaluationdate + "周期，未提交数据的部门有：" + strName.ToString().TrimEnd(new char[] { '、' }) + "。";

            return trinfo;
        }

        /// <summary>
        /// 修改信息
        /// </summary>
        /// <param name="ds">数据</param>
        /// <param name="strDate">考核日期</param>
        /// <param name="strDepartment">部门</param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo updateevaluation(System.Data.DataSet ds, string strDate, string strDepartment)
        {
            // Number of rows saved through Addlevaluation, returned as dsrowscount.
            int nresult = 0;

            // The sheet has five non-project columns, read below as 人员编号, 姓名, 部门, 考核得分 and 考核等第,
            // plus one per project, so the project arrays are sized by the remainder.
            string[] project = new string[ds.Tables[0].Columns.Count - 5];
            double[] detail = new double[ds.Tables[0].Columns.Count - 5];
            string strZhengjian, strName, strSum = "", strLevel = "";

            // Imported rows are saved under leveler code 1.
            string strLeveler = "1";

            dsinfo = projectB_DAO.selectField(strDepartment);
            if (dsinfo.strException != null)
            {
                return dsinfo;
            }

            System.Data.DataTable dtproject = dsinfo.ds.Tables[0];
            // Rejects the sheet unless its column count is exactly the department's project count
            // plus five; 8 projects need 13 columns.
            if (ds.Tables[0].Columns.Count!= dtproject.Rows.Count + 5)
            {
                dsinfo.strException = "导入项目与系统设定不一致。";
                return dsinfo;
            }

            // 列名 is the evaluation column a project is stored in, while 字段名称 below is the header
            // the imported sheet uses for it.
            for (int i = 0; i < dtproject.Rows.Count; i++)
            {
                project[i] = dtproject.Rows[i]["列名"].ToString();
            }

            // Reads rows from the table named all but deletes from Tables[0], so the sheet table
            // must be both.
            for (int i = 0; i < ds.Tables["all"].Rows.Count; i++)
            {
                strZhengjian = ds.Tables["all"].Rows[i]["人员编号"].ToString();
                strName = ds.Tables["all"].Rows[i]["姓名"].ToString();
                strDepartment = ds.Tables["all"].Rows[i]["部门"].ToString();
                strSum = ds.Tables["all"].Rows[i]["考核得分"].ToString();
                strLevel = ds.Tables["all"].Rows[i]["考核等第"].ToString();

                //按照项目列名，得到考核得分明细项目的数据
                for (int j = 0; j < dtproject.Rows.Count; j++)
                {
                    detail[j] = Convert.ToDouble(ds.Tables["all"].Rows[i][dtproject.Rows[j]["字段名称"].ToString()].ToString());
                }

                // Updates an existing leveler-1 record for this staff number and date or inserts
                // one; a save error stops the loop and returns the message.
                trinfo = Addlevaluation(project, detail, strZhengjian, strDate, strLeveler, strSum, strLevel);
                if (trinfo.strException != null)
                {
                    dsinfo.strException = trinfo.strException;
                    return dsinfo;
                }
                // A saved row is deleted; when Delete removes it from the collection (a row still
                // in the Added state), the index steps back so the row that shifted into its place
                // is read next, leaving only unsaved rows in the returned DataSet.
                if (trinfo.rowsnum > 0)
                {
                    nresult++;
                    ds.Tables[0].Rows[i].Delete();
                    i--;
                }
            }
            dsinfo.ds = ds;
            dsinfo.dsrowscount = nresult;
            return dsinfo;
        }
        
        /// <summary>
        /// 查询内容
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectevaluationdate()
        {
            dsinfo = evaluationDAO.selectevaluationdate();
            return dsinfo;
        }

        /// <summary>
        /// 查询内容
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectevaluationdate_y()
        {
            dsinfo = evaluationDAO.selectevaluationdate_y();
            return dsinfo;
        }

        /// <summary>
        /// 查询内容
        /// </summary>
        /// <param name="strEvaluationdate">考核日期</param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectevaluationdate(string strEvaluationdate)
        {
            dsinfo = evaluationDAO.selectevaluationdate(strEvaluationdate);
            return dsinfo;
        }

        /// <summary>
        /// 新增
        /// </summary>
        /// <param name="strScope"></param>
        /// <param name="strEvaluationdate"></param>
        /// <param name="nRatio">部门预算计算权重</param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo addevaluationdate(string strEvaluationdate, string strScope, int nRatio)
        {
            // An existing period (rowscount above zero) or a failed check returns that result
            // unchanged, so the caller tells duplicates apart by rowscount; only a new period is
            // added with its scope and weight.
            trinfo = evaluationDAO.selectevaluationdateconn(strEvaluationdate);
            if (trinfo.strException != null || trinfo.rowscount > 0) return trinfo;

            trinfo = evaluationDAO.addevaluationdate(strEvaluationdate, strScope, nRatio);

            return trinfo;
        }
        /// <summary>
        /// 锁定/解锁
        /// </summary>
        /// <param name="strLock"></param>
        /// <param name="nEvaluationdate"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo lockevaluationdate(int nEvaluationdate, string strLock)
        {
            // Only the literal 锁 triggers the scoring run; any other value goes straight to the
            // DAO call that records strLock for the period.
            if (strLock =="锁")
            {
                string strSum = "";
                string strLevel = "";

                // Period settings; row 0's departmentratio is the percentage given to the
                // leveler-1 record when blending, and indexing row 0 throws if the period has no
                // settings row.
                dsinfo = eveluationsetDAO.selectevaluationdate(nEvaluationdate.ToString());
                if (dsinfo.strException != null)
                {
                    trinfo.strException = dsinfo.strException;
                    return trinfo;
                }
                System.Data.DataTable dtratio = dsinfo.ds.Tables[0];

                dsinfo = departmentDAO.selectdepartment();
                if (dsinfo.strException != null)
                {
                    trinfo.strException = dsinfo.strException;
                    return trinfo;
                }
                System.Data.DataTable dt2 = dsinfo.ds.Tables[0];

                for (int i = 0; i < dt2.Rows.Count; i++)
                {
                    // Per department: 列名 gives the evaluation column of each project, and the
                    // dtproject column named after the department holds that project's weight for
                    // it.
                    dsinfo = projectB_DAO.selectField(dt2.Rows[i]["department"].ToString());
                    if (dsinfo.strException != null)
                    {
                        trinfo.strException = dsinfo.strException;
                        return trinfo;
                    }
                    System.Data.DataTable dtproject = dsinfo.ds.Tables[0];

                    string[] project = new string[dtproject.Rows.Count];
                    double[] detail = new double[dtproject.Rows.Count];
                    
                    for (int j = 0; j < dtproject.Rows.Count; j++)
                    {
                        project[j] = dtproject.Rows[j]["列名"].ToString();
                    }

                    dsinfo = staffDAO.selectstaff_Department(dt2.Rows[i]["department"].ToString());
                    if (dsinfo.strException != null)
                    {
                        trinfo.strException = dsinfo.strException;
                        return trinfo;
                    }
                    // Departments with no staff are skipped and nothing is written for them.
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        System.Data.DataTable dtStaff = dsinfo.ds.Tables[0];

                        for (int k = 0; k < dtStaff.Rows.Count; k++)
                        {
                            // detail is shared by every staff member of the department, so it is
                            // reset to zero before the leveler -1 values are summed into it.
                            for (int a1 = 0; a1 < detail.Count(); a1++)
                            {
                                detail[a1] = 0;
                            }

                            // dt1 holds this staff member's leveler-1 records for the period and
                            // dt the leveler -1 records; the four branches below choose what to
                            // save from which of the two are non-empty.
                            dsinfo = evaluationDAO.selectEvaluationTongji(dtStaff.Rows[k]["人员编号"].ToString(), nEvaluationdate, "1");
                            if (dsinfo.strException != null)
                            {
                                trinfo.strException = dsinfo.strException;
                                return trinfo;
                            }
                            System.Data.DataTable dt1 = dsinfo.ds.Tables[0];

                            dsinfo = evaluationDAO.selectEvaluationTongji(dtStaff.Rows[k]["人员编号"].ToString(), nEvaluationdate, "-1");
                            if (dsinfo.strException != null)
                            {
                                trinfo.strException = dsinfo.strException;
                                return trinfo;
                            }
                            System.Data.DataTable dt = dsinfo.ds.Tables[0];

                            if (dt.Rows.Count>0 && dt1.Rows.Count>0)
                            {
                                #region //有本人考核数据，直接上级修改过
                                // Averages each project over all leveler -1 records and rounds to
                                // two places, so values 4 and 5 give 4.5. Cells are parsed with
                                // Convert.ToInt32, so a decimal value throws FormatException.
                                for (int j = 0; j < dt.Rows.Count; j++)
                                {
                                    for (int n = 0; n < detail.Count(); n++)
                                    {
                                        detail[n] = detail[n] + Convert.ToInt32(dt.Rows[j][project[n]].ToString());
                                    }
                                }
                                for (int n = 0; n < detail.Count(); n++)
                                {
                                    detail[n] = Math.Round(detail[n] / dt.Rows.Count, 2);
                                }

                                // Weighted score on a 20-point scale per unit: 20 × Σ(value ×
                                // weight) / Σweight. Weights 3 and 2 with averages 4 and 5 give
                                // js1 = 5, js2 = 22 and a score of 88. If every weight is 0 the
                                // double division gives NaN instead of throwing.
                                double js1 = 0, js2 = 0;
                                for (int n = 0; n < detail.Count(); n++)
                                {
                                    js1 = js1 + Convert.ToInt32(dtproject.Rows[n][dt2.Rows[i]["department"].ToString()].ToString().Trim());
                                    js2 = js2 + detail[n] * Convert.ToInt32(dtproject.Rows[n][dt2.Rows[i]["department"].ToString()].ToString().Trim());
                                }
                                // dScore stays unrounded for grading while only the saved total is
                                // rounded, so 87.996 misses a threshold of 88 though its saved
                                // total reads 88.
                                double dScore = 20 * js2 / js1;
                                strSum = System.Math.Round(dScore, 2).ToString();

                                //等级
                                dsinfo = levelBLL.selectlevel();
                                // The first grade row whose levelnum the score reaches wins, so
                                // the grade list must come in descending levelnum order; with 优秀
                                // at 90 and 良好 at 80, a score of 88 gets 良好.
                                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                                {
                                    for (int n = 0; n < dsinfo.ds.Tables[0].Rows.Count; n++)
                                    {
                                        if (dScore >= Convert.ToInt32(dsinfo.ds.Tables[0].Rows[n]["levelnum"].ToString().Trim()))
                                        {
                                            strLevel = dsinfo.ds.Tables[0].Rows[n]["levelname"].ToString().Trim();
                                            break;
                                        }
                                    }
                                }

                                //增加直接上级考核记录
                                trinfo = Addlevaluation(project, detail, dtStaff.Rows[k]["人员编号"].ToString(), nEvaluationdate.ToString(), "2", strSum, strLevel);
                                // The averaged result is stored as leveler code 2 before detail is
                                // overwritten by the blend below.
                                if (trinfo.strException != null) return trinfo;

                                // Blends each average with the first leveler-1 record using
                                // departmentratio r percent: value × (1 − r/100) + leveler-1 value
                                // × r/100. With r = 30, 4 and 5 give 4.3.
                                for (int j = 0; j < detail.Count(); j++)
                                {
                                    detail[j] = detail[j] * (1 - Convert.ToInt32(dtratio.Rows[0]["departmentratio"].ToString()) / 100d) + (double)Convert.ToInt32(dt1.Rows[0][project[j]].ToString()) * (double)Convert.ToInt32(dtratio.Rows[0]["departmentratio"].ToString()) / 100d;
                                }

                                // The blended values are rescored and regraded the same way and
                                // saved as leveler code 0.
                                js1 = 0;
                                js2 = 0;
                                for (int n = 0; n < detail.Count(); n++)
                                {
                                    js1 = js1 + Convert.ToInt32(dtproject.Rows[n][dt2.Rows[i]["department"].ToString()].ToString().Trim());
                                    js2 = js2 + detail[n] * Convert.ToInt32(dtproject.Rows[n][dt2.Rows[i]["department"].ToString()].ToString().Trim());
                                }
                                dScore = 20 * js2 / js1;
                                strSum = System.Math.Round(dScore, 2).ToString();

                                //等级
                                dsinfo = levelBLL.selectlevel();
                                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                                {
                                    for (int n = 0; n < dsinfo.ds.Tables[0].Rows.Count; n++)
                                    {
                                        if (dScore >= Convert.ToInt32(dsinfo.ds.Tables[0].Rows[n]["levelnum"].ToString().Trim()))
                                        {
                                            strLevel = dsinfo.ds.Tables[0].Rows[n]["levelname"].ToString().Trim();
                                            break;
                                        }
                                    }
                                }
                                #endregion

                                //增加分级上级考核记录
                                trinfo = Addlevaluation(project, detail, dtStaff.Rows[k]["人员编号"].ToString(), nEvaluationdate.ToString(), "0", strSum, strLevel);
                                if (trinfo.strException != null) return trinfo;
                            }
                            else if (dt.Rows.Count <= 0 && dt1.Rows.Count > 0)
                            {
                                #region //没有本人相关考核数据，且本人考核过
                                // Without leveler -1 records, the first leveler-1 record's project
                                // values, total and grade are copied unchanged into the leveler 0
                                // record.
                                for (int j = 0; j < detail.Count(); j++)
                                {
                                    detail[j] = Convert.ToDouble(dt1.Rows[0][project[j]].ToString());
                                }
                                // Total and grade are taken as stored text, not recomputed from
                                // the weights.
                                strSum = dt1.Rows[0]["考核得分"].ToString();
                                strLevel = dt1.Rows[0]["考核等第"].ToString();

                                trinfo = Addlevaluation(project, detail, dtStaff.Rows[k]["人员编号"].ToString(), nEvaluationdate.ToString(), "0", strSum, strLevel);
                                if (trinfo.strException != null) return trinfo;
                                #endregion
                            }
                            else if (dt.Rows.Count > 0 && dt1.Rows.Count <= 0)
                            {
                                #region //没有本人考核数据，直接上级有考核且修改过
                                // Same averaging, scoring and grading as the first branch, but
                                // with no leveler-1 record to blend, the same values are saved as
                                // both leveler 2 and leveler 0.
                                for (int j = 0; j < dt.Rows.Count; j++)
                                {
                                    for (int n = 0; n < detail.Count(); n++)
                                    {
                                        detail[n] = detail[n] + Convert.ToInt32(dt.Rows[j][project[n]].ToString());
                                    }
                                }
                                for (int n = 0; n < detail.Count(); n++)
                                {
                                    detail[n] = Math.Round(detail[n] / dt.Rows.Count, 2);
                                }

                                double js1 = 0, js2 = 0;
                                for (int n = 0; n < detail.Count(); n++)
                                {
                                    js1 = js1 + Convert.ToInt32(dtproject.Rows[n][dt2.Rows[i]["department"].ToString()].ToString().Trim());
                                    js2 = js2 + detail[n] * Convert.ToInt32(dtproject.Rows[n][dt2.Rows[i]["department"].ToString()].ToString().Trim());
                                }
                                double dScore = 20 * js2 / js1;
                                strSum = System.Math.Round(dScore, 2).ToString();

                                //等级
                                dsinfo = levelBLL.selectlevel();
                                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                                {
                                    for (int n = 0; n < dsinfo.ds.Tables[0].Rows.Count; n++)
                                    {
                                        if (dScore >= Convert.ToInt32(dsinfo.ds.Tables[0].Rows[n]["levelnum"].ToString().Trim()))
                                        {
                                            strLevel = dsinfo.ds.Tables[0].Rows[n]["levelname"].ToString().Trim();
                                            break;
                                        }
                                    }
                                }

                                //增加直接上级考核记录
                                trinfo = Addlevaluation(project, detail, dtStaff.Rows[k]["人员编号"].ToString(), nEvaluationdate.ToString(), "2", strSum, strLevel);
                                if (trinfo.strException != null) return trinfo;

                                //增加直接上级分级上级考核记录
                                trinfo = Addlevaluation(project, detail, dtStaff.Rows[k]["人员编号"].ToString(), nEvaluationdate.ToString(), "0", strSum, strLevel);
                                if (trinfo.strException != null) return trinfo;

                                #endregion
                            }
                            else
                            {
                                #region //没有本人考核数据，本人和直接上级没有考核
                                // With neither record, the leveler 0 record gets -1 for every
                                // project and for the total, and the grade 无等级.
                                for (int j = 0; j < detail.Count(); j++)
                                {
                                    detail[j] = -1;
                                }
                                strSum = "-1";
                                strLevel = "无等级";

                                trinfo = Addlevaluation(project, detail, dtStaff.Rows[k]["人员编号"].ToString(), nEvaluationdate.ToString(), "0", strSum, strLevel);
                                if (trinfo.strException != null) return trinfo;
                                #endregion
                            }
                        }
                    }
                }
            }

            // The lock flag is set only after every department loop finishes, and any error above
            // returns early and leaves the period unlocked. A failed Addlevaluation save also
            // returns early before the lock.
            trinfo = evaluationDAO.lockevaluationdate(nEvaluationdate, strLock);
            return trinfo;
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="strEvaluationdate">考核日期</param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo delevaluationdate(string strEvaluationdate)
        {
            // Deletes the period through the DAO with no check here, including whether it is
            // locked.
            trinfo = evaluationDAO.delevaluationdate(strEvaluationdate);
            return trinfo;
        }

        /// <summary>
        /// 查询内容
        /// </summary>
        /// <param name="strLock">锁lock，未锁unlock</param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectevaluationdate_lock(string strLock)
        {
            // strLock selects locked or unlocked periods and is passed on as given.
            dsinfo = evaluationDAO.selectevaluationdate_lock(strLock);
            return dsinfo;
        }

        /// <summary>
        /// 添加指标项
        /// </summary>
        /// <param name="strproject"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo insproject(string strproject)
        {
            //查询表是否有与参数重复的字段名称
            trinfo = publicclassDAO.selectproject("kh_evaluation", strproject);
            // A column that already exists comes back with columnscount above zero, and nothing is
            // added.
            if (trinfo.strException != null || trinfo.columnscount > 0) return trinfo;

            trinfo = evaluationDAO.insproject(strproject);
            if (trinfo.strException != null) return trinfo;

            //查询有没有该字段名称（查询不区分大小写）！
            trinfo = publicclassDAO.selectproject("kh_evaluation", strproject);
            if (trinfo.strException != null) return trinfo;
            // A column found after the add is reported as columnscount 0 with columnsnum 1, which
            // sets it apart from the duplicate case above.
            if (trinfo.columnscount > 0)
            {
                trinfo.columnscount = 0;
                trinfo.columnsnum = 1;
            }

            return trinfo;
        }
        /// <summary>
        /// Drops a project field, then rechecks the table: columnsnum becomes 1 when the field is
        /// gone and 0 when it is still present, and columnscount is reset to 0 once the check
        /// succeeds.
        /// </summary>
        public GARTATRO.Model.transitinfo delproject(string strProject)
        {
            //调用数据库接口
            trinfo = evaluationDAO.delproject(strProject);
            if (trinfo.strException != null) return trinfo;

            //查询有没有该字段名称（查询不区分大小写）！
            trinfo = publicclassDAO.selectproject("kh_evaluation", strProject);
            if (trinfo.strException != null) return trinfo;
            if (trinfo.columnscount > 0) trinfo.columnsnum = 0;
            else trinfo.columnsnum = 1;
            trinfo.columnscount = 0;

            return trinfo;
        }

        public GARTATRO.Model.datasetinfo selectevaluationdate_year(string strEvaluationdate)
        {
            dsinfo = evaluationDAO.selectevaluationdate_year(strEvaluationdate);
            return dsinfo;
        }

        /// <summary>
        /// 查询内容
        /// </summary>
        /// <param name="strEvaluationdate">考核日期</param>
        /// <param name="strDepartment">部门</param>
        /// <param name="strLeveler">姓名</param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectEvaluation(string strEvaluationdate, string strDepartment, string strLeveler)
        {
            dsinfo = evaluationDAO.selectEvaluation(strEvaluationdate, strDepartment, strLeveler);
            return dsinfo;
        }

        /// <summary>
        /// 新增
        /// </summary>
        /// <param name="strDate">考核时间</param>
        /// <param name="strLeveler">考核人等级，1为直接上级，0为分级上级，-1为直接上级修改后</param>
        /// <param name="strSum">总得分</param>
        /// <param name="strLevel">考核等级</param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo Addlevaluation(string[] arrProject, double[] arrDetail, string strZhengjian,  string strDate, string strLeveler,string strSum,string strLevel)
        {
            //判断人员是否已经考核过了
            dsinfo = evaluationDAO.selectEvaluation_leveler(strZhengjian, strDate, strLeveler);
            // A lookup error is passed back through trinfo.strException.
            if (dsinfo.strException != null)
            {
                trinfo.strException = dsinfo.strException;
                return trinfo;
            }
            // For an existing record, the first match's id is updated with the project values,
            // total and grade; staff name and department are not rewritten.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
                trinfo = evaluationDAO.Updateevaluation(arrProject, arrDetail, dsinfo.ds.Tables[0].Rows[0]["id"].ToString().Trim(), strSum, strLevel);
            else
            {
                //查询人员姓名部门
                dsinfo = staffDAO.selectstaff_zhengjian(strZhengjian);
                // For a new record, name and department come from the first staff-table match for
                // the staff number.
                if (dsinfo.strException != null)
                {
                    trinfo.strException = dsinfo.strException;
                    return trinfo;
                }

                // If the staff number is unknown, nothing is inserted and an empty trinfo is
                // returned.
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    trinfo = evaluationDAO.Addevaluation(arrProject, arrDetail, strZhengjian, dsinfo.ds.Tables[0].Rows[0]["姓名"].ToString().Trim(), dsinfo.ds.Tables[0].Rows[0]["部门"].ToString().Trim(), strDate, strLeveler, strSum, strLevel);
                else
                    trinfo = new GARTATRO.Model.transitinfo();
            }
            return trinfo;
        }
    }
}
