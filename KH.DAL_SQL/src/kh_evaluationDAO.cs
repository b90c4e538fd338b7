/*
 * Reads and writes SQL Server evaluation data: the per-person score rows in kh_evaluation, the
 * per-period settings rows in kh_evaluationset, and the extra float columns of kh_evaluation, one
 * per scoring project. Every method opens its own SqlConnection, runs its commands, and on error
 * passes the exception message to exlog. Most methods report failure through strException on a
 * datasetinfo or transitinfo; the count methods return 0 instead. Queries that show project scores
 * first get a field table from projectB_DAO, append its 列名 values to a fixed column list, then
 * rename the extra result columns by position to the matching 字段名称 values. Period locking links
 * the parts: Addevaluation stores rows as '未锁', lockevaluationdate writes one lock value into both
 * tables, and the range queries that require [数据锁定]='锁' only see a period's rows once it has been
 * locked with that value.
 */
using GARTATRO.Model;
using GARTATRO.DAL_SQL;
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
namespace KH.DAL_SQL
{
    /// <summary>
    /// Each public method is a complete round trip to the database. No method depends on another
    /// having run first on the same instance, so they can be called in any order. The only instance
    /// state is the helper objects and the last result objects held in the fields below.
    /// </summary>
    public class kh_evaluationDAO
    {
        private mg mg = new mg();
        /// <summary>
        /// Result holder for the write and count methods. Each of them replaces it with a new
        /// transitinfo at the start. The object a method returns therefore stays referenced here
        /// only until the next such call on this instance.
        /// </summary>
        private transitinfo trinfo = new transitinfo();
        /// <summary>
        /// Result holder for the query methods, replaced at the start of each one. The score
        /// queries also park the field lookup's result here for a moment, before swapping in a
        /// fresh datasetinfo for the real result.
        /// </summary>
        private datasetinfo dsinfo = new datasetinfo();
        /// <summary>
        /// Error sink for every catch block in the class. Each catch passes a label naming the file
        /// and method, plus ex.Message, to insexception instead of rethrowing.
        /// </summary>
        private ls_exception exlog = new ls_exception();
        /// <summary>
        /// Source of the field tables the score queries splice into their column lists. Each
        /// returned table has rows with a 列名 value and a 字段名称 value. selectField takes a
        /// department, selectField_All takes no argument, and selectField_ds takes a DataSet of
        /// departments.
        /// </summary>
        private kh_projectB_DAO projectB_DAO = new kh_projectB_DAO();
        /// <summary>
        /// Every method builds its SqlConnection from the "lsstring" configuration entry, after
        /// passing that string through Decryplssting on this instance.
        /// </summary>
        private ls_configstring configstringDAO = new ls_configstring();

        #region 考核数据
        /// <summary>
        /// 按条件查询考核数据
        /// </summary>
        /// <param name="strZhengjin">人员id</param>
        /// <param name="strEvaluationdate">考核周期</param>
        /// <returns>返回datasetinfo</returns>
        public datasetinfo selectEvaluation(string strZhengjin, string strEvaluationdate)
        {
            // Returns every column of the kh_evaluation rows for one person and one period,
            // whatever their 评价人 value. If nothing matches, the first table of ds has zero rows
            // and strException stays unset, so an empty result is not an error.
            dsinfo = new datasetinfo();
            // The using block disposes the connection on every exit path, including the early
            // return inside the catch.
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select *  from [kh_evaluation] where [人员编号]=@staffid AND [考核周期]=@evaluationdate";
                cmd.Parameters.AddWithValue("@staffid", strZhengjin);
                cmd.Parameters.AddWithValue("@evaluationdate", strEvaluationdate);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    // Fill opens the closed connection for the call and closes it again
                    // afterwards. That is why no explicit Open appears in the query methods that
                    // use an adapter.
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("kh_evaluationDAO.cs selectEvaluation", ex.Message);
                    // On failure ds stays unset and only strException carries the message text.
                    // Callers must therefore test strException before touching ds.
                    dsinfo.strException = "查询记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 按条件查询考核数据
        /// </summary>
        /// <param name="strZhengjin">人员id</param>
        /// <param name="strEvaluationdate">考核周期</param>
        /// <param name="strLeveler">评价人标识</param>
        /// <returns>返回datasetinfo</returns>
        public datasetinfo selectEvaluation_leveler(string strZhengjin, string strEvaluationdate,string strLeveler)
        {
            // Same lookup as the two-argument selectEvaluation, narrowed to one 评价人 value. Rows
            // from other evaluators for the same person and period are left out.
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select *  from [kh_evaluation] where [人员编号]=@staffid AND [考核周期]= @evaluationdate AND [评价人]=@leveler";
                cmd.Parameters.AddWithValue("@staffid", strZhengjin);
                cmd.Parameters.AddWithValue("@evaluationdate", strEvaluationdate);
                cmd.Parameters.AddWithValue("@leveler", strLeveler);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("kh_evaluationDAO.cs selectEvaluation_leveler", ex.Message);
                    dsinfo.strException = "查询记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 按条件查询考核数据
        /// </summary>
        /// <param name="strEvaluationdate">考核周期</param>
        /// <param name="strDepartment">部门</param>
        /// <returns>返回datasetinfo</returns>
        public datasetinfo selectEvaluation(string strEvaluationdate,string strDepartment,string strLeveler)
        {
            // Builds one department's score sheet for a period and evaluator. The empty
            // datasetinfo created here is replaced as soon as the field lookup returns.
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {

                // The field list depends on the department, so two departments can produce
                // different extra columns. If the lookup fails, its datasetinfo is returned as it
                // is, carrying the lookup's strException, and no evaluation query runs.
                dsinfo = projectB_DAO.selectField(strDepartment);
                if (dsinfo.strException != null)
                {
                    return dsinfo;
                }
                // dt is kept past the query so that the rename loop below walks the same rows in
                // the same order as the loop that builds the column list.
                DataTable dt = dsinfo.ds.Tables[0];
                StringBuilder strb = new StringBuilder();
                for (int num = 0; num < dt.Rows.Count; num++)
                {
                    // Each 列名 value enters the SELECT as raw text after a leading comma. Two field
                    // rows therefore add two select items after [考核等第].
                    strb.Append("," + dt.Rows[num]["列名"].ToString());
                }

                SqlCommand cmd = conn.CreateCommand();
                // The six fixed columns fill result positions 0 to 5. The first spliced column
                // therefore lands at index 6, which is the offset the rename loop uses.
                cmd.CommandText = "select [人员编号],[姓名],[所属机构],[考核周期],[考核得分],[考核等第] " + strb.ToString() + " from kh_evaluation where [所属机构]=@department AND [考核周期]=@evaluationdate AND [评价人]=@leveler";
                cmd.Parameters.AddWithValue("@department", strDepartment);
                cmd.Parameters.AddWithValue("@evaluationdate", strEvaluationdate);
                cmd.Parameters.AddWithValue("@leveler", strLeveler);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                }
                catch (Exception ex)
                {
                    exlog.insexception("kh_evaluationDAO.cs selectEvaluation", ex.Message);
                    dsinfo.strException = "查询记录异常。";
                    return dsinfo;
                }
                // Renames by position: with two field rows, result columns 6 and 7 take the first
                // and second 字段名称 values. This loop runs after the try block. An exception here,
                // such as the result having fewer extra columns than dt has rows, reaches the
                // caller instead of the log.
                for (int num = 0; num < dt.Rows.Count; num++)
                {
                    ds.Tables[0].Columns[num + 6].ColumnName = dt.Rows[num]["字段名称"].ToString();
                }
                // ds is attached only after renaming, so the caller receives display names rather
                // than raw column names.
                dsinfo.ds = ds;
            }
            return dsinfo;
        }


        /// <summary>
        /// 按条件查询所属机构
        /// </summary>
        /// <param name="strEvaluationdate">考核周期</param>
        /// <returns>返回datasetinfo</returns>
        public datasetinfo selectEvaluation(string strEvaluationdate)
        {
            // Lists each distinct [所属机构] that has at least one kh_evaluation row in the given
            // period. There is no ORDER BY, so row order is whatever SQL Server returns.
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select distinct [所属机构] from [kh_evaluation] where [考核周期]=@evaluationdate";
                cmd.Parameters.AddWithValue("@evaluationdate", strEvaluationdate);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("kh_evaluationDAO.cs selectEvaluation", ex.Message);
                    dsinfo.strException = "查询所属机构异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 按条件查询考核数据
        /// </summary>
        /// <param name="strStaff">人员id</param>
        /// <param name="strEvaluationdate1">考核周期</param>
        /// <param name="strEvaluationdate2">考核周期</param>
        /// <returns>返回datasetinfo</returns> 
        public datasetinfo selectEvaluationA(string strStaff, int strEvaluationdate1, int strEvaluationdate2)
        {
            // Two-step range query for one person. The first step finds the departments where the
            // person has rows locked with '锁' between the two periods, leaving out 评价人 values '0',
            // '1' and '2'. The second step returns those same rows with the project columns of
            // those departments.
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Both period bounds are inclusive. With 3 and 5, periods 3, 4 and 5 qualify; if
                // the first bound is larger than the second, no row does.
                cmd.CommandText = "select distinct  [所属机构] from [kh_evaluation] where [人员编号]=@staffid AND [考核周期]>=@evaluationdate1 AND  [考核周期]<=@evaluationdate2 AND [数据锁定]='锁' AND [评价人]!='0' AND [评价人]!='1' AND [评价人]!='2' ";
                cmd.Parameters.AddWithValue("@evaluationdate1", strEvaluationdate1);
                cmd.Parameters.AddWithValue("@evaluationdate2", strEvaluationdate2);
                cmd.Parameters.AddWithValue("@staffid", strStaff);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    // selectField_ds receives the department DataSet itself. Which project columns
                    // appear therefore depends on the departments the first query found for this
                    // person and range.
                    datasetinfo dsinfoProject = projectB_DAO.selectField_ds(ds);
                    if (dsinfo.strException != null)
                    {
                        return dsinfoProject;
                    }
                    DataTable dt = dsinfoProject.ds.Tables[0];
                    StringBuilder strb = new StringBuilder();
                    for (int num = 0; num < dt.Rows.Count; num++)
                    {
                        strb.Append("," + dt.Rows[num]["列名"].ToString());
                    }
                    SqlCommand cmdEvaluation = conn.CreateCommand();
                    // Repeats the first query's WHERE clause, so the rows fetched come from the
                    // departments the field list was built from. order by [考核周期] returns them in
                    // ascending period order.
                    cmdEvaluation.CommandText = "select [人员编号],[姓名],[所属机构],[考核周期],[考核得分],[考核等第] " + strb.ToString() + " from kh_evaluation where [人员编号]=@staffid AND [考核周期]>=@evaluationdate1 AND  [考核周期]<=@evaluationdate2 AND [数据锁定]='锁' AND [评价人]!='0' AND [评价人]!='1' AND [评价人]!='2' order by [考核周期]";
                    cmdEvaluation.Parameters.AddWithValue("@evaluationdate1", strEvaluationdate1);
                    cmdEvaluation.Parameters.AddWithValue("@evaluationdate2", strEvaluationdate2);
                    cmdEvaluation.Parameters.AddWithValue("@staffid", strStaff);
                    SqlDataAdapter daEvaluation = new SqlDataAdapter();
                    DataSet dsEvaluation = new DataSet();
                    daEvaluation.SelectCommand = cmdEvaluation;
                    // This second Fill opens the connection again on its own, because the first
                    // Fill closed it when it finished.
                    daEvaluation.Fill(dsEvaluation);
                    for (int num = 0; num < dt.Rows.Count; num++)
                    {
                        // Same positional rename as elsewhere: index 6 is the first column after
                        // the six fixed ones. Here the loop sits inside the try, so a count
                        // mismatch is logged and reported through strException.
                        dsEvaluation.Tables[0].Columns[num + 6].ColumnName = dt.Rows[num]["字段名称"].ToString();
                    }
                    dsinfo.ds = dsEvaluation;
                }
                catch (Exception ex)
                {
                    exlog.insexception("kh_evaluationDAO.cs selectEvaluation", ex.Message);
                    dsinfo.strException = "查询记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 按条件查询考核数据
        /// </summary>
        /// <param name="strStaff">人员id</param>
        /// <param name="strEvaluationdate1">考核周期</param>
        /// <param name="strEvaluationdate2">考核周期</param>
        /// <returns>返回datasetinfo</returns>
        public datasetinfo selectEvaluation(string strStaff, int strEvaluationdate1, int strEvaluationdate2)
        {
            // Same two-step sequence as selectEvaluationA but without the 评价人 exclusion. Locked
            // rows from every evaluator in the range are returned.
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // [数据锁定]='锁' limits both steps to rows that lockevaluationdate has set to that
                // value. Rows still marked '未锁' by Addevaluation stay out of the result.
                cmd.CommandText = "select distinct  [所属机构] from [kh_evaluation] where [人员编号]=@staffid AND [考核周期]>=@evaluationdate1 AND  [考核周期]<=@evaluationdate2 AND [数据锁定]='锁'";
                cmd.Parameters.AddWithValue("@evaluationdate1", strEvaluationdate1);
                cmd.Parameters.AddWithValue("@evaluationdate2", strEvaluationdate2);
                cmd.Parameters.AddWithValue("@staffid", strStaff);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    datasetinfo dsinfoProject = projectB_DAO.selectField_ds(ds);
                    if (dsinfo.strException != null)
                    {
                        return dsinfoProject;
                    }
                    DataTable dt = dsinfoProject.ds.Tables[0];
                    StringBuilder strb = new StringBuilder();
                    for (int num = 0; num < dt.Rows.Count; num++)
                    {
                        strb.Append("," + dt.Rows[num]["列名"].ToString());
                    }
                    SqlCommand cmdEvaluation = conn.CreateCommand();
                    cmdEvaluation.CommandText = "select [人员编号],[姓名],[所属机构],[考核周期],[考核得分],[考核等第] " + strb.ToString() + " from kh_evaluation where [人员编号]=@staffid AND [考核周期]>=@evaluationdate1 AND  [考核周期]<=@evaluationdate2 AND [数据锁定]='锁' order by [考核周期]";
                    cmdEvaluation.Parameters.AddWithValue("@evaluationdate1", strEvaluationdate1);
                    cmdEvaluation.Parameters.AddWithValue("@evaluationdate2", strEvaluationdate2);
                    cmdEvaluation.Parameters.AddWithValue("@staffid", strStaff);
                    SqlDataAdapter daEvaluation = new SqlDataAdapter();
                    DataSet dsEvaluation = new DataSet();
                    daEvaluation.SelectCommand = cmdEvaluation;
                    daEvaluation.Fill(dsEvaluation);
                    for (int num = 0; num < dt.Rows.Count; num++)
                    {
                        dsEvaluation.Tables[0].Columns[num + 6].ColumnName = dt.Rows[num]["字段名称"].ToString();
                    }
                    dsinfo.ds = dsEvaluation;
                }
                catch (Exception ex)
                {
                    exlog.insexception("kh_evaluationDAO.cs selectEvaluation", ex.Message);
                    dsinfo.strException = "查询记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 按条件查询考核数据
        /// </summary>
        /// <param name="strStaff">人员id</param>
        /// <param name="strEvaluationdate1">考核周期</param>
        /// <param name="strEvaluationdate2">考核周期</param>
        /// <param name="strLeveler">评价人标识</param>
        /// <returns>返回datasetinfo</returns>
        public datasetinfo selectEvaluation(string strStaff, int strEvaluationdate1, int strEvaluationdate2,string strLeveler)
        {
            // Same two-step sequence restricted to a single 评价人 value. The value is bound as
            // @leveler in both commands, so the department list and the rows agree.
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // There is no space between '锁' and AND. T-SQL still parses this, because the
                // string literal ends at its closing quote.
                cmd.CommandText = "select distinct  [所属机构] from [kh_evaluation] where [人员编号]=@staffid AND [考核周期]>=@evaluationdate1 AND  [考核周期]<=@evaluationdate2 AND [数据锁定]='锁'AND [评价人]=@leveler";
                cmd.Parameters.AddWithValue("@evaluationdate1", strEvaluationdate1);
                cmd.Parameters.AddWithValue("@evaluationdate2", strEvaluationdate2);
                cmd.Parameters.AddWithValue("@staffid", strStaff);
                cmd.Parameters.AddWithValue("@leveler", strLeveler);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    datasetinfo dsinfoProject = projectB_DAO.selectField_ds(ds);
                    if (dsinfo.strException != null)
                    {
                        return dsinfoProject;
                    }
                    DataTable dt = dsinfoProject.ds.Tables[0];
                    StringBuilder strb = new StringBuilder();
                    for (int num = 0; num < dt.Rows.Count; num++)
                    {
                        strb.Append("," + dt.Rows[num]["列名"].ToString());
                    }

                    SqlCommand cmdEvaluation = conn.CreateCommand();
                    // Same filters as the department query above plus order by [考核周期]. The rows
                    // therefore line up with the field list built from the departments it found.
                    cmdEvaluation.CommandText = "select [人员编号],[姓名],[所属机构],[考核周期],[考核得分],[考核等第] " + strb.ToString() + " from kh_evaluation where [人员编号]=@staffid AND [考核周期]>=@evaluationdate1 AND  [考核周期]<=@evaluationdate2 AND [数据锁定]='锁' AND [评价人]=@leveler order by [考核周期]";
                    cmdEvaluation.Parameters.AddWithValue("@evaluationdate1", strEvaluationdate1);
                    cmdEvaluation.Parameters.AddWithValue("@evaluationdate2", strEvaluationdate2);
                    cmdEvaluation.Parameters.AddWithValue("@staffid", strStaff);
                    cmdEvaluation.Parameters.AddWithValue("@leveler", strLeveler);
                    SqlDataAdapter daEvaluation = new SqlDataAdapter();
                    DataSet dsEvaluation = new DataSet();
                    daEvaluation.SelectCommand = cmdEvaluation;
                    daEvaluation.Fill(dsEvaluation);
                    for (int num = 0; num < dt.Rows.Count; num++)
                    {
                        // Project columns start at index 6 here as well, after the six fixed
                        // columns listed in the SELECT.
                        dsEvaluation.Tables[0].Columns[num + 6].ColumnName = dt.Rows[num]["字段名称"].ToString();
                    }
                    dsinfo.ds = dsEvaluation;
                }
                catch (Exception ex)
                {
                    exlog.insexception("kh_evaluationDAO.cs selectEvaluation", ex.Message);
                    dsinfo.strException = "查询记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 按条件查询统计考核数据
        /// </summary>
        /// <param name="strStaff">人员id</param>
        /// <param name="nEvaluationdate">考核周期</param>
        /// <param name="strLeveler">评价人标识</param>
        /// <returns>返回datasetinfo</returns>
        public datasetinfo selectEvaluationTongji(string strStaff, int nEvaluationdate, string strLeveler)
        {
            // Returns all columns of one person's rows for a single integer period and one
            // evaluator. There is no lock filter, so rows still marked '未锁' are included.
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select * from [kh_evaluation] where [人员编号]=@staffid AND [考核周期]=@evaluationdate AND [评价人]=@leveler";
                cmd.Parameters.AddWithValue("@evaluationdate", nEvaluationdate);
                cmd.Parameters.AddWithValue("@staffid", strStaff);
                cmd.Parameters.AddWithValue("@leveler", strLeveler);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("kh_evaluationDAO.cs selectEvaluation_tongji", ex.Message);
                    dsinfo.strException = "按条件查询记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }


        /// <summary>
        /// 按条件查询统计考核数据
        /// </summary>
        /// <param name="strStaff">人员id</param>
        /// <param name="nEvaluationdate">考核周期</param>
        /// <returns>返回datasetinfo</returns>
        public datasetinfo selectEvaluationTongji(string strStaff, int nEvaluationdate)
        {
            // Same single-period lookup without a chosen evaluator, but with 评价人 values '0', '1'
            // and '2' left out, unlike the three-argument selectEvaluationTongji.
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select * from [kh_evaluation] where [人员编号]=@staffid AND [考核周期]=@evaluationdate  AND [评价人]!='0' AND [评价人]!='1' AND [评价人]!='2'";
                cmd.Parameters.AddWithValue("@evaluationdate", nEvaluationdate);
                cmd.Parameters.AddWithValue("@staffid", strStaff);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    // The log label names selectEvaluation_tongji, so log entries from both
                    // selectEvaluationTongji overloads look the same.
                    exlog.insexception("kh_evaluationDAO.cs selectEvaluation_tongji", ex.Message);
                    dsinfo.strException = "按条件查询记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }


        /// <summary>
        /// 添加考核记录
        /// </summary>
        /// <param name="arrProject">项目名称数组</param>
        /// <param name="arrDetail">项目详细数据</param>
        /// <param name="strZhengjian">考核人证件号</param>
        /// <param name="strStaffName">考核人姓名</param>
        /// <param name="strDepartment">考核人单位/部门</param>
        /// <param name="strDate">考核周期</param>
        /// <param name="strLeveler">评价人标识</param>
        /// <param name="strSum">总计</param>
        /// <param name="strLevel">考核等第</param>
        /// <returns>返回 transitinfo</returns>
        public transitinfo Addevaluation(string[] arrProject, double[] arrDetail, string strZhengjian, string strStaffName, string strDepartment, string strDate,string strLeveler,string strSum,string strLevel)
        {
            // Inserts one kh_evaluation row. The fixed columns come from the parameters, and there
            // is one extra column per project name, each set to the value at the same index of
            // arrDetail.
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                StringBuilder arr = new StringBuilder();
                // Each name is wrapped in brackets with any ']' doubled, so a]b becomes [a]]b] and
                // stays a single identifier. A null entry becomes the empty bracketed name [].
                for (int num = 0; num < arrProject.Count(); num++)
                {
                    arr.Append(",[" + (arrProject[num] ?? string.Empty).Replace("]", "]]") + "]");
                }
                StringBuilder arr1 = new StringBuilder();
                // Scores go into the statement as the literal text of double.ToString(), not as
                // parameters: for {80, 90.5} the list is ",80,90.5". arrProject and arrDetail must
                // have the same length. Otherwise the column and value counts differ and the
                // INSERT fails inside the try.
                for (int num = 0; num < arrDetail.Count(); num++)
                {
                    arr1.Append("," + arrDetail[num].ToString()); ;
                }
                SqlCommand cmd = conn.CreateCommand();
                // Every new row starts as '未锁' in [数据锁定]. It stays out of the range queries that
                // require '锁' until lockevaluationdate sets that value for its period.
                cmd.CommandText = "insert into [kh_evaluation] ([数据锁定],[人员编号],[姓名],[所属机构],[考核周期],[评价人],[考核得分],[考核等第] " + arr.ToString() + ") values( '未锁',@zhengjian,@staff,@department,@date,@leveler,@sum,@level " + arr1.ToString() + ")";
                cmd.Parameters.AddWithValue("@zhengjian", strZhengjian);
                cmd.Parameters.AddWithValue("@staff", strStaffName);
                cmd.Parameters.AddWithValue("@department", strDepartment);
                cmd.Parameters.AddWithValue("@date", strDate);
                cmd.Parameters.AddWithValue("@leveler", strLeveler);
                cmd.Parameters.AddWithValue("@sum", strSum);
                cmd.Parameters.AddWithValue("@level", strLevel);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // rowsnum receives the affected-row count, which is 1 when the single-row
                    // insert succeeds.
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // The catch only logs and leaves strException unset. A caller can detect this
                    // failure only through rowsnum keeping whatever value a new transitinfo has.
                    exlog.insexception("kh_evaluationDAO.cs Addevaluation", ex.Message);
                }
                return trinfo;
            }
        }

        /// <summary>
        /// 修改考核记录
        /// </summary>
        /// <param name="arrProject">文件中的已有项目</param>
        /// <param name="arrDetail">文件中的已有项目数值</param>
        /// <param name="strId">考核记录id</param>
        /// <param name="strSum">总计</param>
        /// <param name="strLevel">考核等第</param>
        /// <returns>返回 transitinfo</returns>
        public transitinfo Updateevaluation(string[] arrProject, double[] arrDetail,string strId,string strSum,string strLevel)
        {
            // Updates the score, the grade and the listed project columns of the kh_evaluation row
            // whose [id] equals strId.
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                StringBuilder strb = new StringBuilder();
                // Walks arrProject and reads arrDetail at the same index, so arrDetail needs at
                // least as many entries. This loop is outside the try, so an
                // IndexOutOfRangeException reaches the caller. Each pair becomes text such as
                // ,[p]='85.5', with the name bracketed and ']' doubled as in Addevaluation.
                for (int num = 0; num < arrProject.Count(); num++)
                {
                    strb.Append(",[" + (arrProject[num] ?? string.Empty).Replace("]", "]]") + "]='" + arrDetail[num].ToString() +"'");
                }
                SqlCommand cmd = conn.CreateCommand();
                // Project columns not named in arrProject keep their stored values, so a partial
                // array updates only part of the row.
                cmd.CommandText = "UPDATE kh_evaluation SET [考核得分]=@sum,[考核等第]=@level " + strb.ToString() + " WHERE [id]=@id";
                cmd.Parameters.AddWithValue("@id", strId);
                cmd.Parameters.AddWithValue("@sum", strSum);
                cmd.Parameters.AddWithValue("@level", strLevel);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // rowsnum is 0 when no row has that id, and otherwise counts the rows whose
                    // [id] matched.
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // As in Addevaluation, the catch only logs, so rowsnum is the only sign of
                    // failure.
                    exlog.insexception("kh_evaluationDAO.cs Updateevaluation", ex.Message);
                }
                return trinfo;
            }
        }

        #endregion
        #region 考核管理
        /// <summary>
        /// 添加考核周期
        /// </summary>
        /// <param name="strEvaluationdate">考核周期</param>
        /// <param name="strScope">考核范围</param>
        /// <returns>返回transitinfo</returns>
        public transitinfo addevaluationdate(string strEvaluationdate,string strScope,int nRatio)
        {
            // Creates the settings row for a period with lock '未锁', the given scope and an integer
            // departmentratio. Nothing here checks for an existing row; selectevaluationdateconn
            // returns how many rows a period already has.
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "INSERT INTO kh_evaluationset (evaluationdate,lock,scope,departmentratio) VALUES (@evaluationdate,@lock,@scope,@departmentratio)";
                cmd.Parameters.AddWithValue("@evaluationdate", strEvaluationdate);
                cmd.Parameters.AddWithValue("@lock", "未锁");
                cmd.Parameters.AddWithValue("@scope",strScope);
                cmd.Parameters.AddWithValue("@departmentratio",nRatio);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("kh_evaluationDAO.cs addevaluationdate", ex.Message);
                    // On failure rowsnum stays as a new transitinfo has it, and strException
                    // carries the message text.
                    trinfo.strException = "添加考核周期异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 查询绩效考核周期连接
        /// </summary>
        /// <param name="strEvaluationdate">考核周期</param>
        /// <returns>返回数量 transitinfo</returns>
        public transitinfo selectevaluationdateconn(string strEvaluationdate)
        {
            // Counts the kh_evaluationset rows for one period and returns the number in rowscount.
            // A result of 0 means the period has no settings row.
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select count(*) from kh_evaluationset where evaluationdate=@evaluationdate";
                cmd.Parameters.AddWithValue("@evaluationdate", strEvaluationdate);
                cmd.CommandType = CommandType.Text;
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // ExecuteScalar returns the single count(*) value. It is converted to int with
                    // mg.cu() passed as the format provider argument.
                    trinfo.rowscount = Convert.ToInt32(cmd.ExecuteScalar(), mg.cu());
                }
                catch (Exception ex)
                {
                    exlog.insexception("kh_evaluationDAO.cs selectevaluationdateconn", ex.Message);
                    // On failure rowscount is not assigned, so strException must be checked before
                    // the count is trusted.
                    trinfo.strException = "查询考核周期异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }


        /// <summary>
        /// 查询绩效考核状态
        /// </summary>
        /// <returns>返回数据集 datasetinfo</returns>
        public datasetinfo selectevaluationdate()
        {
            // Returns every settings row with all its columns, sorted by evaluationdate ascending.
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
               // Building the adapter from command text and a connection creates its
               // SelectCommand, so the same Fill-opens-and-closes behaviour applies.
               SqlDataAdapter da = new SqlDataAdapter("select * from [kh_evaluationset] order by evaluationdate", conn);
                DataSet ds = new DataSet();

                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("kh_evaluationDAO.cs selectevaluationdate", ex.Message);
                    dsinfo.strException = "查询考核管理设置异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }


        /// <summary>
        /// 查询绩效考核年度列表
        /// </summary>
        /// <returns>返回数据集 datasetinfo</returns>
        public datasetinfo selectevaluationdate_y()
        {
            // Returns only the distinct evaluationdate values, sorted. A period stored twice
            // appears once here, while the no-argument selectevaluationdate lists both rows.
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter  da = new SqlDataAdapter("select distinct evaluationdate from [kh_evaluationset] order by evaluationdate", conn);
                DataSet  ds = new DataSet();

                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("kh_evaluationDAO.cs selectevaluationdate_y", ex.Message);
                    dsinfo.strException = "查询绩效考核年度列表异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 根据考核周期 查询绩效考核状态
        /// </summary>
        /// <param name="strEvaluationdate">考核周期</param>
        /// <returns>返回数据集 datasetinfo</returns>
        public datasetinfo selectevaluationdate(string  strEvaluationdate)
        {
            // Returns all settings columns for one period. An unknown period gives an empty table,
            // not an error.
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select * from [kh_evaluationset] where evaluationdate=@evaluationdate";
                cmd.Parameters.AddWithValue("@evaluationdate", strEvaluationdate);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;

                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("kh_evaluationDAO.cs selectevaluationdate", ex.Message);
                    dsinfo.strException = "查询绩效考核状态异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }


        /// <summary>
        /// 查询绩效考核状态
        /// </summary>
        /// <param name="strLock">锁定状态</param>
        /// <returns>返回数据集 datasetinfo</returns>
        public datasetinfo selectevaluationdate_lock(string strLock)
        {
            // Filters settings rows by exact lock text, such as the '未锁' written by
            // addevaluationdate or whatever lockevaluationdate stored, and sorts them by period.
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select * from [kh_evaluationset] where lock =@lock order by evaluationdate";
                cmd.Parameters.AddWithValue("@lock", strLock);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;

                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("kh_evaluationDAO.cs selectevaluationdate_lock", ex.Message);
                    dsinfo.strException = "查询考核管理设置异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }


        /// <summary>
        /// 删除考核周期
        /// </summary>
        /// <param name="strEvaluationdate">考核周期</param>
        /// <returns>返回transitinfo</returns>
        public transitinfo delevaluationdate(string strEvaluationdate)
        {
            // Removes one period's settings row and then every kh_evaluation row for that period.
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "DELETE kh_evaluationset where evaluationdate=@evaluationdate ";
                cmd.Parameters.AddWithValue("@evaluationdate", strEvaluationdate);

                // cmd1 is prepared before the try so that both deletes run over the one connection
                // opened below.
                SqlCommand cmd1 = conn.CreateCommand();
                cmd1.CommandType = CommandType.Text;
                cmd1.CommandText = "DELETE kh_evaluation where [考核周期]=@evaluationdate";
                cmd1.Parameters.AddWithValue("@evaluationdate", strEvaluationdate);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // rowsnum reports only the settings rows removed; the count from the
                    // kh_evaluation delete is discarded. The statements run one after the other.
                    // If the second throws, the settings row is already gone when the catch sets
                    // strException.
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                    cmd1.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("kh_evaluationDAO.cs delevaluationdate", ex.Message);
                    trinfo.strException = "删除考核数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 锁定考核周期
        /// </summary>
        /// <param name="nEvaluationdate">考核周期</param>
        /// <returns>返回transitinfo</returns>
        public transitinfo lockevaluationdate(int nEvaluationdate,string strLock)
        {
            // Writes strLock both to the settings row of a period and to [数据锁定] of all that
            // period's evaluation rows. The same method serves for locking and unlocking.
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "UPDATE kh_evaluationset SET lock=@lock where evaluationdate=@evaluationdate";
                cmd.Parameters.AddWithValue("@lock", strLock);
                // Both commands bind the period as its string form produced with mg.cu(), so the
                // two tables are matched with the same text; for example, 202 becomes "202".
                cmd.Parameters.AddWithValue("@evaluationdate", nEvaluationdate.ToString(mg.cu()));


                SqlCommand cmd1 = conn.CreateCommand();
                cmd1.CommandType = CommandType.Text;
                cmd1.CommandText = "UPDATE kh_evaluation SET [数据锁定]=@lock where [考核周期]=@evaluationdate";
                cmd1.Parameters.AddWithValue("@lock", strLock);
                cmd1.Parameters.AddWithValue("@evaluationdate", nEvaluationdate.ToString(mg.cu()));
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // rowsnum counts the settings rows only. As in delevaluationdate, the second
                    // update runs only after the first succeeded, and its count is discarded.
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                    cmd1.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("kh_evaluationDAO.cs lockevaluationdate", ex.Message);
                    trinfo.strException = "锁定考核周期异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }


        /// <summary>
        /// 添加考核项目
        /// </summary>
        /// <param name="strproject">项目名称</param>
        /// <returns>返回transitinfo</returns>
        public transitinfo insproject(string strproject)
        {
            // Adds a nullable float column named after the project to kh_evaluation, and existing
            // rows get NULL in it. These columns are the ones that Addevaluation and
            // Updateevaluation address through arrProject and that the field tables list.
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // DDL cannot take an identifier as a parameter, so the name is concatenated. It is
                // bracketed with ']' doubled, as in Addevaluation, and a null name becomes the
                // empty identifier.
                cmd.CommandText = "alter table [kh_evaluation] add [" + (strproject ?? string.Empty).Replace("]", "]]") + "] [float] null";
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // The ExecuteNonQuery result is not kept, so rowsnum stays as a new
                    // transitinfo has it. Only strException signals failure, for example when a
                    // column with that name already exists.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("evaluationDAO.cs insproject", ex.Message);
                    trinfo.strException = "插入项目异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 删除考核项目
        /// </summary>
        /// <param name="strProject">项目名称</param>
        /// <returns>返回transitinfo</returns>
        public transitinfo delproject(string strProject)
        {
            // Drops the project column, and with it that project's values for every person and
            // period. Dropping a column that does not exist fails and is reported through
            // strException.
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // The name is escaped the same way as in insproject, so a name added there can be
                // dropped here with the same string.
                cmd.CommandText = "alter table [kh_evaluation] drop column [" + (strProject ?? string.Empty).Replace("]", "]]") +"] ";
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("evaluationDAO.cs delproject", ex.Message);
                    trinfo.strException = "删除项目异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        #endregion
        /// <summary>
        /// 根据考核周期 查询绩效考核信息
        /// </summary>
        /// <param name="strEvaluationdate">考核周期</param>
        /// <returns>返回数据集 datasetinfo</returns>
        public datasetinfo selectevaluationdate_year(string strEvaluationdate)
        {
            // Runs the same one-period settings lookup as selectevaluationdate with a string
            // argument. Only the error text it reports differs.
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select * from [kh_evaluationset] where evaluationdate=@evaluationdate";
                cmd.Parameters.AddWithValue("@evaluationdate", strEvaluationdate);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;

                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("kh_evaluationDAO.cs selectevaluationdate", ex.Message);
                    dsinfo.strException = "查询考核周期异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        #region 考核查询权限设置
        /// <summary>
        /// 查询数量
        /// </summary>
        /// <param name="strStaff">考核人员</param>
        /// <param name="strEvaluationdate1">考核周期</param>
        /// <param name="strEvaluationdate2">考核周期</param>
        /// <param name="strLeveler">评论性</param>
        /// <returns>返回 int</returns>
        public int selectconn(string strStaff,int strEvaluationdate1,int strEvaluationdate2,string strLeveler)
        {
            // Counts kh_evaluation rows matched by id or name, period range and evaluator. The
            // WHERE is the same as in the paged selectevaluation that takes a 评价人, so the count
            // equals the number of rows that overload can page through.
            int a = 0;
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // The parentheses around the id-or-name test keep OR from binding looser than the
                // AND chain. Without them, a name match alone would bypass the period and
                // evaluator conditions.
                cmd.CommandText = "select count(*) from kh_evaluation where (([人员编号]=@staff) OR ([姓名] LIKE @staffname)) AND [考核周期]>=@date1 AND [考核周期]<=@date2 AND [评价人]=@leveler";
                cmd.Parameters.AddWithValue("@staff", strStaff);
                // The LIKE pattern wraps the input in %, so it matches any name containing the
                // text. An empty strStaff gives '%%', which matches every non-null name, and the
                // filter then reduces to the range and evaluator.
                cmd.Parameters.AddWithValue("@staffname", "%" + strStaff + "%");
                // Range bounds are inclusive, as in the other queries: 4 to 6 covers 4, 5 and 6.
                cmd.Parameters.AddWithValue("@date1", strEvaluationdate1);
                cmd.Parameters.AddWithValue("@date2", strEvaluationdate2);
                cmd.Parameters.AddWithValue("@leveler", strLeveler);
                cmd.CommandType = CommandType.Text;
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    a = Convert.ToInt32(cmd.ExecuteScalar(), mg.cu());
                }
                catch (Exception ex)
                {
                    exlog.insexception("kh_evaluationDAO.cs.cs selectconn", ex.Message);
                    // A failure returns 0 after logging, which a caller cannot tell apart from a
                    // search with no matching rows.
                    return 0;
                }
            }
            return a;
        }

        /// <summary>
        /// 查询数量
        /// </summary>
        /// <param name="strStaff">考核人员</param>
        /// <param name="strEvaluationdate1">考核周期</param>
        /// <param name="strEvaluationdate2">考核周期</param>
        /// <returns>返回 int</returns>
        public int selectconn(string strStaff, int strEvaluationdate1, int strEvaluationdate2)
        {
            // Same count without an evaluator condition. It pairs with the paged selectevaluation
            // that takes no 评价人.
            int a = 0;
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select count(*) from kh_evaluation where (([人员编号]=@staff) OR ([姓名] LIKE @staffname)) AND [考核周期]>=@date1 AND [考核周期]<=@date2";
                cmd.Parameters.AddWithValue("@staff", strStaff);
                cmd.Parameters.AddWithValue("@staffname", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@date1", strEvaluationdate1);
                cmd.Parameters.AddWithValue("@date2", strEvaluationdate2);
                cmd.CommandType = CommandType.Text;
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    a = Convert.ToInt32(cmd.ExecuteScalar(), mg.cu());
                }
                catch (Exception ex)
                {
                    exlog.insexception("kh_evaluationDAO.cs.cs selectconn", ex.Message);
                    return 0;
                }
            }
            return a;
        }

        /// <summary>
        /// 查询数量
        /// </summary>
        /// <param name="strStaff">考核人员</param>
        /// <param name="strEvaluationdate1">考核周期</param>
        /// <param name="strEvaluationdate2">考核周期</param>
        /// <returns>返回 int</returns>
        public int selectconnA(string strStaff, int strEvaluationdate1, int strEvaluationdate2)
        {
            // Same count with 评价人 values '0', '1' and '2' excluded. It pairs with the paged
            // selectevaluationA.
            int a = 0;
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select count(*) from kh_evaluation where (([人员编号]=@staff) OR ([姓名] LIKE @staffname)) AND [考核周期]>=@date1 AND [考核周期]<=@date2 AND [评价人]!='0' AND [评价人]!='1' AND [评价人]!='2'";
                cmd.Parameters.AddWithValue("@staff", strStaff);
                cmd.Parameters.AddWithValue("@staffname", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@date1", strEvaluationdate1);
                cmd.Parameters.AddWithValue("@date2", strEvaluationdate2);
                cmd.CommandType = CommandType.Text;
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    a = Convert.ToInt32(cmd.ExecuteScalar(), mg.cu());
                }
                catch (Exception ex)
                {
                    exlog.insexception("kh_evaluationDAO.cs.cs selectconn", ex.Message);
                    return 0;
                }
            }
            return a;
        }

        /// <summary>
        /// 查询数量
        /// </summary>
        /// <param name="strStaff">考核人员</param>
        /// <param name="strDepartment">部门</param>
        /// <param name="strEvaluationdate1">考核周期</param>
        /// <param name="strEvaluationdate2">考核周期</param>
        /// <param name="strLeveler">评论性</param>
        /// <returns>返回 int</returns>
        public int selectconnDep(string strStaff,string strDepartment, int strEvaluationdate1, int strEvaluationdate2,string strLeveler)
        {
            // Adds an exact [所属机构] match to the count filter. It pairs with the paged
            // selectevaluationDep that takes a 评价人.
            int a = 0;
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select count(*) from kh_evaluation where (([人员编号]=@staff) OR ([姓名] LIKE @staffname)) AND [考核周期]>=@date1 AND [考核周期]<=@date2 AND [所属机构]=@department AND [评价人]=@leveler";
                cmd.Parameters.AddWithValue("@staff", strStaff);
                cmd.Parameters.AddWithValue("@staffname", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@date1", strEvaluationdate1);
                cmd.Parameters.AddWithValue("@date2", strEvaluationdate2);
                cmd.Parameters.AddWithValue("@department", strDepartment);
                cmd.Parameters.AddWithValue("@leveler", strLeveler);
                cmd.CommandType = CommandType.Text;
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    a = Convert.ToInt32(cmd.ExecuteScalar(), mg.cu());
                }
                catch (Exception ex)
                {
                    exlog.insexception("kh_evaluationDAO.cs.cs selectconn", ex.Message);
                    // As in the other count methods, 0 here can mean either no match or a logged
                    // failure.
                    return 0;
                }
            }
            return a;
        }

        /// <summary>
        /// 查询数量
        /// </summary>
        /// <param name="strStaff">考核人员</param>
        /// <param name="strDepartment">部门</param>
        /// <param name="strEvaluationdate1">考核周期</param>
        /// <param name="strEvaluationdate2">考核周期</param>
        /// <returns>返回 int</returns>
        public int selectconnDep(string strStaff, string strDepartment, int strEvaluationdate1, int strEvaluationdate2)
        {
            // Department count without an evaluator condition. It pairs with the paged
            // selectevaluationDep that takes no 评价人.
            int a = 0;
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select count(*) from kh_evaluation where (([人员编号]=@staff) OR ([姓名] LIKE @staffname)) AND [考核周期]>=@date1 AND [考核周期]<=@date2 AND [所属机构]=@department";
                cmd.Parameters.AddWithValue("@staff", strStaff);
                cmd.Parameters.AddWithValue("@staffname", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@date1", strEvaluationdate1);
                cmd.Parameters.AddWithValue("@date2", strEvaluationdate2);
                cmd.Parameters.AddWithValue("@department", strDepartment);
                cmd.CommandType = CommandType.Text;
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    a = Convert.ToInt32(cmd.ExecuteScalar(), mg.cu());
                }
                catch (Exception ex)
                {
                    exlog.insexception("kh_evaluationDAO.cs.cs selectconn", ex.Message);
                    return 0;
                }
            }
            return a;
        }


        /// <summary>
        /// 查询数量
        /// </summary>
        /// <param name="strStaff">考核人员</param>
        /// <param name="strDepartment">部门</param>
        /// <param name="strEvaluationdate1">考核周期</param>
        /// <param name="strEvaluationdate2">考核周期</param>
        /// <returns>返回 int</returns>
        public int selectconnDepA(string strStaff, string strDepartment, int strEvaluationdate1, int strEvaluationdate2)
        {
            // Department count with 评价人 values '0', '1' and '2' excluded. It pairs with the paged
            // selectevaluationDepA.
            int a = 0;
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select count(*) from kh_evaluation where (([人员编号]=@staff) OR ([姓名] LIKE @staffname)) AND [考核周期]>=@date1 AND [考核周期]<=@date2 AND [所属机构]=@department AND [评价人]!='0' AND [评价人]!='1' AND [评价人]!='2'";
                cmd.Parameters.AddWithValue("@staff", strStaff);
                cmd.Parameters.AddWithValue("@staffname", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@date1", strEvaluationdate1);
                cmd.Parameters.AddWithValue("@date2", strEvaluationdate2);
                cmd.Parameters.AddWithValue("@department", strDepartment);
                cmd.CommandType = CommandType.Text;
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    a = Convert.ToInt32(cmd.ExecuteScalar(), mg.cu());
                }
                catch (Exception ex)
                {
                    exlog.insexception("kh_evaluationDAO.cs.cs selectconn", ex.Message);
                    return 0;
                }
            }
            return a;
        }

        /// <summary>
        /// 查询数据
        /// </summary>
        /// <param name="nStar">第一条数据</param>
        /// <param name="Record_Per_Page">要显示的记录数</param>
        /// <param name="strStaff">考核人员</param>
        /// <param name="strDepartment">部门</param>
        /// <param name="strEvaluationdate1">考核周期</param>
        /// <param name="strEvaluationdate2">考核周期</param>
        /// <param name="strLeveler">评论性</param>
        /// <returns>返回datasetinfo</returns>
        public datasetinfo selectevaluationDep(int nStar, int Record_Per_Page,string strStaff, string strDepartment, int strEvaluationdate1, int strEvaluationdate2, string strLeveler)
        {
            // Fetches one page of a department's rows, newest id first, filtered by id or name,
            // period range and evaluator. The project columns come from that department's field
            // list.
            dsinfo = projectB_DAO.selectField(strDepartment);
            // A failed field lookup is returned directly, carrying that lookup's strException, and
            // no evaluation query runs.
            if (dsinfo.strException != null)
            {
                return dsinfo;
            }
            StringBuilder strb = new StringBuilder();
            for (int num = 0; num < dsinfo.ds.Tables[0].Rows.Count; num++)
            {
                strb.Append("," + dsinfo.ds.Tables[0].Rows[num]["列名"].ToString());
            }
            // dt keeps the field table for the rename loop. dsinfo is replaced next, so the field
            // lookup's DataSet is not what the caller receives.
            DataTable dt = dsinfo.ds.Tables[0];
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Pages by exclusion. The inner TOP nStar picks the nStar highest ids under the
                // same filter, and the outer TOP Record_Per_Page takes the next ones in descending
                // id order. With nStar 20 and Record_Per_Page 10, the rows ranked 21 to 30 by id
                // are returned. nStar 0 gives the first page, because NOT IN over an empty list
                // excludes nothing.
                cmd.CommandText = "select TOP " + Record_Per_Page.ToString() + " [数据锁定],[id],[人员编号],[姓名],[所属机构],[考核周期],[考核得分],[考核等第] " + strb.ToString() + " from kh_evaluation where ((([人员编号]=@staff) OR ([姓名] LIKE @staffname)) AND [考核周期]>=@date1 AND [考核周期]<=@date2 AND [所属机构]=@department AND [评价人]=@leveler)  AND ( [id] not in (select TOP " + nStar.ToString() + " [id] from kh_evaluation where ((([人员编号]=@staff) OR ([姓名] LIKE @staffname)) AND [考核周期]>=@date1 AND [考核周期]<=@date2 AND [所属机构]=@department AND [评价人]=@leveler) Order by [id] desc)) order by [id] desc";
                // The parameters are bound once but referenced in both the outer query and the
                // subquery, so both apply identical filter values.
                cmd.Parameters.AddWithValue("@staff", strStaff);
                cmd.Parameters.AddWithValue("@staffname", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@date1", strEvaluationdate1);
                cmd.Parameters.AddWithValue("@date2", strEvaluationdate2);
                cmd.Parameters.AddWithValue("@department",strDepartment);
                cmd.Parameters.AddWithValue("@leveler", strLeveler);
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    for (int num = 0; num < dt.Rows.Count; num++)
                    {
                        // Eight fixed columns, [数据锁定] through [考核等第], occupy positions 0 to 7, so
                        // the first project column is index 8. With three field rows, columns 8, 9
                        // and 10 are renamed.
                        ds.Tables[0].Columns[num + 8].ColumnName = dt.Rows[num]["字段名称"].ToString();
                    }
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("kh_evaluationDAO.cs.cs selectevaluation", ex.Message);
                    // The rename loop is inside this try, so a mismatch between field rows and
                    // returned columns is logged and reported here.
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询数据
        /// </summary>
        /// <param name="nStar">第一条数据</param>
        /// <param name="Record_Per_Page">要显示的记录数</param>
        /// <param name="strStaff">考核人员</param>
        /// <param name="strDepartment">部门</param>
        /// <param name="strEvaluationdate1">考核周期</param>
        /// <param name="strEvaluationdate2">考核周期</param>
        /// <returns></returns>
        public datasetinfo selectevaluationDep(int nStar, int Record_Per_Page, string strStaff, string strDepartment, int strEvaluationdate1, int strEvaluationdate2)
        {
            // Same exclusion paging as the overload above, without the 评价人 condition.
            dsinfo = projectB_DAO.selectField(strDepartment);
            if (dsinfo.strException != null)
            {
                return dsinfo;
            }
            StringBuilder strb = new StringBuilder();
            for (int num = 0; num < dsinfo.ds.Tables[0].Rows.Count; num++)
            {
                strb.Append("," + dsinfo.ds.Tables[0].Rows[num]["列名"].ToString());
            }
            DataTable dt = dsinfo.ds.Tables[0];
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // The inner query carries the same WHERE as the outer one. The skipped ids are
                // therefore exactly the rows earlier pages showed.
                cmd.CommandText = "select TOP " + Record_Per_Page.ToString() + " [数据锁定],[id],[人员编号],[姓名],[所属机构],[考核周期],[考核得分],[考核等第] " + strb.ToString() + " from kh_evaluation where ((([人员编号]=@staff) OR ([姓名] LIKE @staffname)) AND [考核周期]>=@date1 AND [考核周期]<=@date2 AND [所属机构]=@department)  AND ( [id] not in (select TOP " + nStar.ToString() + " [id] from kh_evaluation where ((([人员编号]=@staff) OR ([姓名] LIKE @staffname)) AND [考核周期]>=@date1 AND [考核周期]<=@date2 AND [所属机构]=@department) Order by [id] desc)) order by [id] desc";
                cmd.Parameters.AddWithValue("@staff", strStaff);
                cmd.Parameters.AddWithValue("@staffname", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@date1", strEvaluationdate1);
                cmd.Parameters.AddWithValue("@date2", strEvaluationdate2);
                cmd.Parameters.AddWithValue("@department", strDepartment);
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    for (int num = 0; num < dt.Rows.Count; num++)
                    {
                        // Project columns start at index 8 because [数据锁定] and [id] precede the six
                        // columns used in the unpaged queries.
                        ds.Tables[0].Columns[num + 8].ColumnName = dt.Rows[num]["字段名称"].ToString();
                    }
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("kh_evaluationDAO.cs.cs selectevaluation", ex.Message);
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }


        /// <summary>
        /// 查询数据
        /// </summary>
        /// <param name="nStar">第一条数据</param>
        /// <param name="Record_Per_Page">要显示的记录数</param>
        /// <param name="strStaff">考核人员</param>
        /// <param name="strDepartment">部门</param>
        /// <param name="strEvaluationdate1">考核周期</param>
        /// <param name="strEvaluationdate2">考核周期</param>
        /// <returns></returns>
        public datasetinfo selectevaluationDepA(int nStar, int Record_Per_Page, string strStaff, string strDepartment, int strEvaluationdate1, int strEvaluationdate2)
        {
            // Same paging with 评价人 values '0', '1' and '2' excluded in both the outer and the
            // inner query. If only one of them had the exclusion, the skipped ids would not match
            // the earlier pages.
            dsinfo = projectB_DAO.selectField(strDepartment);
            if (dsinfo.strException != null)
            {
                return dsinfo;
            }
            StringBuilder strb = new StringBuilder();
            for (int num = 0; num < dsinfo.ds.Tables[0].Rows.Count; num++)
            {
                strb.Append("," + dsinfo.ds.Tables[0].Rows[num]["列名"].ToString());
            }
            DataTable dt = dsinfo.ds.Tables[0];
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select TOP " + Record_Per_Page.ToString() + " [数据锁定],[id],[人员编号],[姓名],[所属机构],[考核周期],[考核得分],[考核等第] " + strb.ToString() + " from kh_evaluation where ((([人员编号]=@staff) OR ([姓名] LIKE @staffname)) AND [考核周期]>=@date1 AND [考核周期]<=@date2 AND [所属机构]=@department AND [评价人]!='0' AND [评价人]!='1' AND [评价人]!='2')  AND ( [id] not in (select TOP " + nStar.ToString() + " [id] from kh_evaluation where ((([人员编号]=@staff) OR ([姓名] LIKE @staffname)) AND [考核周期]>=@date1 AND [考核周期]<=@date2 AND [所属机构]=@department AND [评价人]!='0' AND [评价人]!='1' AND [评价人]!='2') Order by [id] desc)) order by [id] desc";
                cmd.Parameters.AddWithValue("@staff", strStaff);
                cmd.Parameters.AddWithValue("@staffname", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@date1", strEvaluationdate1);
                cmd.Parameters.AddWithValue("@date2", strEvaluationdate2);
                cmd.Parameters.AddWithValue("@department", strDepartment);
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    for (int num = 0; num < dt.Rows.Count; num++)
                    {
                        ds.Tables[0].Columns[num + 8].ColumnName = dt.Rows[num]["字段名称"].ToString();
                    }
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("kh_evaluationDAO.cs.cs selectevaluation", ex.Message);
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询数据
        /// </summary>
        /// <param name="nStar">第一条数据</param>
        /// <param name="Record_Per_Page">要显示的记录数</param>
        /// <param name="strStaff">考核人员</param>
        /// <param name="strEvaluationdate1">考核周期</param>
        /// <param name="strEvaluationdate2">考核周期</param>
        /// <param name="strLeveler">评论性</param>
        /// <returns>返回datasetinfo</returns>
        public datasetinfo selectevaluation(int nStar, int Record_Per_Page,string strStaff, int strEvaluationdate1, int strEvaluationdate2,string strLeveler)
        {
            // Pages across all departments. The field list comes from selectField_All, so every
            // project column listed there is selected, whatever department a row belongs to.
            dsinfo = projectB_DAO.selectField_All();
            if (dsinfo.strException != null)
            {
                return dsinfo;
            }
            StringBuilder strb = new StringBuilder();
            for (int num = 0; num < dsinfo.ds.Tables[0].Rows.Count; num++)
            {
                strb.Append("," + dsinfo.ds.Tables[0].Rows[num]["列名"].ToString());
            }
            DataTable dt = dsinfo.ds.Tables[0];
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Same exclusion paging as selectevaluationDep, with the department condition left
                // out of both the outer query and the subquery.
                cmd.CommandText = "select TOP " + Record_Per_Page.ToString() + " [数据锁定],[id],[人员编号],[姓名],[所属机构],[考核周期],[考核得分],[考核等第] " + strb.ToString() + " from kh_evaluation where ((([人员编号]=@staff) OR ([姓名] LIKE @staffname)) AND [考核周期]>=@date1 AND [考核周期]<=@date2 AND [评价人]=@leveler)  AND ( [id] not in (select TOP " + nStar.ToString() + " [id] from kh_evaluation where ((([人员编号]=@staff) OR ([姓名] LIKE @staffname)) AND [考核周期]>=@date1 AND [考核周期]<=@date2 AND [评价人]=@leveler) Order by [id] desc)) order by [id] desc";
                cmd.Parameters.AddWithValue("@staff", strStaff);
                cmd.Parameters.AddWithValue("@staffname", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@date1", strEvaluationdate1);
                cmd.Parameters.AddWithValue("@date2", strEvaluationdate2);
                cmd.Parameters.AddWithValue("@leveler",strLeveler);
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    for (int num = 0; num < dt.Rows.Count; num++)
                    {
                        ds.Tables[0].Columns[num + 8].ColumnName = dt.Rows[num]["字段名称"].ToString();
                    }
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("kh_evaluationDAO.cs.cs selectevaluation", ex.Message);
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询数据
        /// </summary>
        /// <param name="nStar">第一条数据</param>
        /// <param name="Record_Per_Page">要显示的记录数</param>
        /// <param name="strStaff">考核人员</param>
        /// <param name="strEvaluationdate1">考核周期</param>
        /// <param name="strEvaluationdate2">考核周期</param>
        /// <returns></returns>
        public datasetinfo selectevaluation(int nStar, int Record_Per_Page, string strStaff, int strEvaluationdate1, int strEvaluationdate2)
        {
            // Same all-department paging without an evaluator condition. It pairs with the
            // three-argument selectconn for page counts.
            dsinfo = projectB_DAO.selectField_All();
            if (dsinfo.strException != null)
            {
                return dsinfo;
            }
            StringBuilder strb = new StringBuilder();
            for (int num = 0; num < dsinfo.ds.Tables[0].Rows.Count; num++)
            {
                strb.Append("," + dsinfo.ds.Tables[0].Rows[num]["列名"].ToString());
            }
            DataTable dt = dsinfo.ds.Tables[0];
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // With nStar 0 and Record_Per_Page 15, this returns the 15 highest-id rows
                // matching the id-or-name and range filter.
                cmd.CommandText = "select TOP " + Record_Per_Page.ToString() + " [数据锁定],[id],[人员编号],[姓名],[所属机构],[考核周期],[考核得分],[考核等第] " + strb.ToString() + " from kh_evaluation where ((([人员编号]=@staff) OR ([姓名] LIKE @staffname)) AND [考核周期]>=@date1 AND [考核周期]<=@date2)  AND ( [id] not in (select TOP " + nStar.ToString() + " [id] from kh_evaluation where ((([人员编号]=@staff) OR ([姓名] LIKE @staffname)) AND [考核周期]>=@date1 AND [考核周期]<=@date2) Order by [id] desc)) order by [id] desc";
                cmd.Parameters.AddWithValue("@staff", strStaff);
                cmd.Parameters.AddWithValue("@staffname", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@date1", strEvaluationdate1);
                cmd.Parameters.AddWithValue("@date2", strEvaluationdate2);
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    for (int num = 0; num < dt.Rows.Count; num++)
                    {
                        ds.Tables[0].Columns[num + 8].ColumnName = dt.Rows[num]["字段名称"].ToString();
                    }
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("kh_evaluationDAO.cs.cs selectevaluation", ex.Message);
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询数据
        /// </summary>
        /// <param name="nStar">第一条数据</param>
        /// <param name="Record_Per_Page">要显示的记录数</param>
        /// <param name="strStaff">考核人员</param>
        /// <param name="strEvaluationdate1">考核周期</param>
        /// <param name="strEvaluationdate2">考核周期</param>
        /// <returns></returns>
        public datasetinfo selectevaluationA(int nStar, int Record_Per_Page, string strStaff, int strEvaluationdate1, int strEvaluationdate2)
        {
            // All-department paging with 评价人 values '0', '1' and '2' excluded in both the outer
            // query and the subquery. It pairs with selectconnA.
            dsinfo = projectB_DAO.selectField_All();
            if (dsinfo.strException != null)
            {
                return dsinfo;
            }
            StringBuilder strb = new StringBuilder();
            for (int num = 0; num < dsinfo.ds.Tables[0].Rows.Count; num++)
            {
                strb.Append("," + dsinfo.ds.Tables[0].Rows[num]["列名"].ToString());
            }
            DataTable dt = dsinfo.ds.Tables[0];
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // The page size and offset enter the SQL as the decimal text of the two ints, as
                // in the other paged queries.
                cmd.CommandText = "select TOP " + Record_Per_Page.ToString() + " [数据锁定],[id],[人员编号],[姓名],[所属机构],[考核周期],[考核得分],[考核等第] " + strb.ToString() + " from kh_evaluation where ((([人员编号]=@staff) OR ([姓名] LIKE @staffname)) AND [考核周期]>=@date1 AND [考核周期]<=@date2 AND [评价人]!='0' AND [评价人]!='1' AND [评价人]!='2')  AND ( [id] not in (select TOP " + nStar.ToString() + " [id] from kh_evaluation where ((([人员编号]=@staff) OR ([姓名] LIKE @staffname)) AND [考核周期]>=@date1 AND [考核周期]<=@date2 AND [评价人]!='0' AND [评价人]!='1' AND [评价人]!='2') Order by [id] desc)) order by [id] desc";
                cmd.Parameters.AddWithValue("@staff", strStaff);
                cmd.Parameters.AddWithValue("@staffname", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@date1", strEvaluationdate1);
                cmd.Parameters.AddWithValue("@date2", strEvaluationdate2);
                cmd.Parameters.AddWithValue("@Record_Per_Page", Record_Per_Page);
                cmd.Parameters.AddWithValue("@nStar", nStar);
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    for (int num = 0; num < dt.Rows.Count; num++)
                    {
                        ds.Tables[0].Columns[num + 8].ColumnName = dt.Rows[num]["字段名称"].ToString();
                    }
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("kh_evaluationDAO.cs.cs selectevaluation", ex.Message);
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询数据
        /// </summary>
        /// <param name="strStaff">考核人员</param>
        /// <param name="strDepartment">部门</param>
        /// <param name="strEvaluationdate1">考核周期</param>
        /// <param name="strEvaluationdate2">考核周期</param>
        /// <param name="strLeveler">评论性</param>
        public datasetinfo selectevaluationDep(string strStaff, string strDepartment,int strEvaluationdate1, int strEvaluationdate2,string strLeveler)
        {
            // Returns every matching row of a department without paging, sorted by period and then
            // grade. It has seven fixed columns, because [id] is not selected.
            dsinfo = projectB_DAO.selectField(strDepartment);
            if (dsinfo.strException != null)
            {
                return dsinfo;
            }
            StringBuilder strb = new StringBuilder();
            for (int num = 0; num < dsinfo.ds.Tables[0].Rows.Count; num++)
            {
                strb.Append("," + dsinfo.ds.Tables[0].Rows[num]["列名"].ToString());
            }
            DataTable dt = dsinfo.ds.Tables[0];
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // There are no spaces around the fixed column list. T-SQL accepts select[数据锁定] and
                // [考核等第],x because brackets and commas delimit the tokens.
                cmd.CommandText = "select[数据锁定],[人员编号],[姓名],[所属机构],[考核周期],[考核得分],[考核等第]" + strb.ToString() + " from kh_evaluation where (([人员编号]=@staff) OR ([姓名] LIKE @staffname)) AND [考核周期]>=@date1 AND [考核周期]<=@date2 AND [所属机构]=@Department AND [评价人]=@Leveler order by [考核周期],[考核等第]";
                cmd.Parameters.AddWithValue("@staff", strStaff);
                cmd.Parameters.AddWithValue("@staffname", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@date1", strEvaluationdate1);
                cmd.Parameters.AddWithValue("@date2", strEvaluationdate2);
                cmd.Parameters.AddWithValue("@Department", strDepartment);
                cmd.Parameters.AddWithValue("@Leveler", strLeveler);
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    for (int num = 0; num < dt.Rows.Count; num++)
                    {
                        // Seven fixed columns mean the project columns start at index 7, one lower
                        // than in the paged queries.
                        ds.Tables[0].Columns[num + 7].ColumnName = dt.Rows[num]["字段名称"].ToString();
                    }
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("kh_evaluationDAO.cs selectevaluation", ex.Message);
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询数据
        /// </summary>
        /// <param name="strStaff">考核人员</param>
        /// <param name="strDepartment">部门</param>
        /// <param name="strEvaluationdate1">考核周期</param>
        /// <param name="strEvaluationdate2">考核周期</param>
        /// <returns>返回datasetinfo</returns>
        public datasetinfo selectevaluationDep(string strStaff, string strDepartment, int strEvaluationdate1, int strEvaluationdate2)
        {
            // Same unpaged department query without an evaluator condition.
            dsinfo = projectB_DAO.selectField(strDepartment);
            if (dsinfo.strException != null)
            {
                return dsinfo;
            }
            StringBuilder strb = new StringBuilder();
            for (int num = 0; num < dsinfo.ds.Tables[0].Rows.Count; num++)
            {
                strb.Append("," + dsinfo.ds.Tables[0].Rows[num]["列名"].ToString());
            }
            DataTable dt = dsinfo.ds.Tables[0];
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select[数据锁定],[人员编号],[姓名],[所属机构],[考核周期],[考核得分],[考核等第]" + strb.ToString() + " from kh_evaluation where (([人员编号]=@staff) OR ([姓名] LIKE @staffname)) AND [考核周期]>=@date1 AND [考核周期]<=@date2 AND [所属机构]=@Department order by [考核周期],[考核等第]";
                cmd.Parameters.AddWithValue("@staff", strStaff);
                cmd.Parameters.AddWithValue("@staffname", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@date1", strEvaluationdate1);
                cmd.Parameters.AddWithValue("@date2", strEvaluationdate2);
                cmd.Parameters.AddWithValue("@Department", strDepartment);
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    for (int num = 0; num < dt.Rows.Count; num++)
                    {
                        // Index 7 again, since this SELECT has the same seven fixed columns as the
                        // overload above.
                        ds.Tables[0].Columns[num + 7].ColumnName = dt.Rows[num]["字段名称"].ToString();
                    }
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("kh_evaluationDAO.cs selectevaluation", ex.Message);
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询数据
        /// </summary>
        /// <param name="strStaff">考核人员</param>
        /// <param name="strDepartment">部门</param>
        /// <param name="strEvaluationdate1">考核周期</param>
        /// <param name="strEvaluationdate2">考核周期</param>
        /// <returns>返回datasetinfo</returns>
        public datasetinfo selectevaluationDepA(string strStaff, string strDepartment, int strEvaluationdate1, int strEvaluationdate2)
        {
            // Unpaged department query with 评价人 values '0', '1' and '2' excluded.
            dsinfo = projectB_DAO.selectField(strDepartment);
            if (dsinfo.strException != null)
            {
                return dsinfo;
            }
            StringBuilder strb = new StringBuilder();
            for (int num = 0; num < dsinfo.ds.Tables[0].Rows.Count; num++)
            {
                strb.Append("," + dsinfo.ds.Tables[0].Rows[num]["列名"].ToString());
            }
            DataTable dt = dsinfo.ds.Tables[0];
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select[数据锁定],[人员编号],[姓名],[所属机构],[考核周期],[考核得分],[考核等第]" + strb.ToString() + " from kh_evaluation where (([人员编号]=@staff) OR ([姓名] LIKE @staffname)) AND [考核周期]>=@date1 AND [考核周期]<=@date2 AND [所属机构]=@Department AND [评价人]!='0' AND [评价人]!='1' AND [评价人]!='2' order by [考核周期],[考核等第]";
                cmd.Parameters.AddWithValue("@staff", strStaff);
                cmd.Parameters.AddWithValue("@staffname", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@date1", strEvaluationdate1);
                cmd.Parameters.AddWithValue("@date2", strEvaluationdate2);
                cmd.Parameters.AddWithValue("@Department", strDepartment);
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    for (int num = 0; num < dt.Rows.Count; num++)
                    {
                        ds.Tables[0].Columns[num + 7].ColumnName = dt.Rows[num]["字段名称"].ToString();
                    }
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("kh_evaluationDAO.cs selectevaluation", ex.Message);
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询数据
        /// </summary>
        /// <param name="strStaff">考核人员</param>
        /// <param name="strEvaluationdate1">考核周期</param>
        /// <param name="strEvaluationdate2">考核周期</param>
        /// <param name="strLeveler">评论性</param>
        /// <returns>返回datasetinfo</returns>
        public datasetinfo selectevaluation(string strStaff, int strEvaluationdate1, int strEvaluationdate2,string strLeveler)
        {
            // Unpaged query across all departments for one evaluator, with the project columns
            // from selectField_All.
            dsinfo = projectB_DAO.selectField_All();
            if (dsinfo.strException != null)
            {
                return dsinfo;
            }
            StringBuilder strb = new StringBuilder();
            for (int num = 0; num < dsinfo.ds.Tables[0].Rows.Count; num++)
            {
                strb.Append("," + dsinfo.ds.Tables[0].Rows[num]["列名"].ToString());
            }
            DataTable dt = dsinfo.ds.Tables[0];
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select[数据锁定],[人员编号],[姓名],[所属机构],[考核周期],[考核得分],[考核等第]" + strb.ToString() + " from kh_evaluation where (([人员编号]=@staff) OR ([姓名] LIKE @staffname)) AND [考核周期]>=@date1 AND [考核周期]<=@date2  AND [评价人]=@leveler order by [考核周期],[考核等第]";
                cmd.Parameters.AddWithValue("@staff", strStaff);
                cmd.Parameters.AddWithValue("@staffname", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@date1", strEvaluationdate1);
                cmd.Parameters.AddWithValue("@date2", strEvaluationdate2);
                cmd.Parameters.AddWithValue("@leveler", strLeveler);
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    for (int num = 0; num < dt.Rows.Count; num++)
                    {
                        // With the full field list, every project column appears, so rows from
                        // departments that do not use a project show whatever value the column
                        // holds for them.
                        ds.Tables[0].Columns[num + 7].ColumnName = dt.Rows[num]["字段名称"].ToString();
                    }
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("kh_evaluationDAO.cs selectevaluation", ex.Message);
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询数据
        /// </summary>
        /// <param name="strStaff">考核人员</param>
        /// <param name="strEvaluationdate1">考核周期</param>
        /// <param name="strEvaluationdate2">考核周期</param>
        /// <returns>返回datasetinfo</returns>
        public datasetinfo selectevaluation(string strStaff, int strEvaluationdate1, int strEvaluationdate2)
        {
            // Unpaged query across all departments without an evaluator condition, sorted by
            // period then grade.
            dsinfo = projectB_DAO.selectField_All();
            if (dsinfo.strException != null)
            {
                return dsinfo;
            }
            StringBuilder strb = new StringBuilder();
            for (int num = 0; num < dsinfo.ds.Tables[0].Rows.Count; num++)
            {
                strb.Append("," + dsinfo.ds.Tables[0].Rows[num]["列名"].ToString());
            }
            DataTable dt = dsinfo.ds.Tables[0];
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Same id-or-name test without the extra inner parentheses. The outer pair alone
                // keeps OR from escaping the range conditions.
                cmd.CommandText = "select[数据锁定],[人员编号],[姓名],[所属机构],[考核周期],[考核得分],[考核等第]" + strb.ToString() + " from kh_evaluation where ([人员编号]=@staff OR [姓名] LIKE @staffname) AND [考核周期]>=@date1 AND [考核周期]<=@date2 order by [考核周期],[考核等第]";
                cmd.Parameters.AddWithValue("@staff", strStaff);
                cmd.Parameters.AddWithValue("@staffname", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@date1", strEvaluationdate1);
                cmd.Parameters.AddWithValue("@date2", strEvaluationdate2);
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    for (int num = 0; num < dt.Rows.Count; num++)
                    {
                        ds.Tables[0].Columns[num + 7].ColumnName = dt.Rows[num]["字段名称"].ToString();
                    }
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("kh_evaluationDAO.cs selectevaluation", ex.Message);
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// Unpaged counterpart of the paged selectevaluationA. It returns every row matched by id
        /// or name in the period range across all departments, excluding 评价人 '0', '1' and '2',
        /// sorted by period then grade. Project columns come from selectField_All and start at
        /// index 7.
        /// </summary>
        public datasetinfo selectevaluationA(string strStaff, int strEvaluationdate1, int strEvaluationdate2)
        {
            dsinfo = projectB_DAO.selectField_All();
            if (dsinfo.strException != null)
            {
                return dsinfo;
            }
            StringBuilder strb = new StringBuilder();
            for (int num = 0; num < dsinfo.ds.Tables[0].Rows.Count; num++)
            {
                strb.Append("," + dsinfo.ds.Tables[0].Rows[num]["列名"].ToString());
            }
            DataTable dt = dsinfo.ds.Tables[0];
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select[数据锁定],[人员编号],[姓名],[所属机构],[考核周期],[考核得分],[考核等第]" + strb.ToString() + " from kh_evaluation where ([人员编号]=@staff OR [姓名] LIKE @staffname) AND [考核周期]>=@date1 AND [考核周期]<=@date2 AND [评价人]!='0' AND [评价人]!='1' AND [评价人]!='2' order by [考核周期],[考核等第]";
                cmd.Parameters.AddWithValue("@staff", strStaff);
                cmd.Parameters.AddWithValue("@staffname", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@date1", strEvaluationdate1);
                cmd.Parameters.AddWithValue("@date2", strEvaluationdate2);
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    for (int num = 0; num < dt.Rows.Count; num++)
                    {
                        ds.Tables[0].Columns[num + 7].ColumnName = dt.Rows[num]["字段名称"].ToString();
                    }
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("kh_evaluationDAO.cs selectevaluation", ex.Message);
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询考核等第
        /// </summary>
        /// <param name="strStaff">考核人员</param>
        /// <param name="strDepartment">部门</param>
        /// <param name="strEvaluationdate1">考核周期</param>
        /// <param name="strEvaluationdate2">考核周期</param>
        /// <param name="strLeveler">评论性</param>
        /// <returns>返回datasetinfo</returns>
        public datasetinfo selectevaluationRankDep(string strStaff, string strDepartment, int strEvaluationdate1, int strEvaluationdate2,string strLeveler)
        {
            // Lists the distinct grades present among the rows that the unpaged
            // selectevaluationDep returns for the same arguments, sorted by grade text. It selects
            // no project columns, so no field lookup is needed.
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select distinct [考核等第] from kh_evaluation where ([人员编号]=@staff OR [姓名] LIKE @staffname) AND [考核周期]>=@date1 AND [考核周期]<=@date2 AND [所属机构]=@Department AND [评价人]=@Leveler order by [考核等第] ";
                cmd.Parameters.AddWithValue("@staff", strStaff);
                cmd.Parameters.AddWithValue("@staffname", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@date1", strEvaluationdate1);
                cmd.Parameters.AddWithValue("@date2", strEvaluationdate2);
                cmd.Parameters.AddWithValue("@Department", strDepartment);
                cmd.Parameters.AddWithValue("@Leveler", strLeveler);
                cmd.CommandType = CommandType.Text;
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("kh_evaluationDAO.cs selectevaluation", ex.Message);
                    // On failure ds stays unset and strException carries the grade-lookup message.
                    dsinfo.strException = "查询考核等第异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询考核等第
        /// </summary>
        /// <param name="strStaff">考核人员</param>
        /// <param name="strDepartment">部门</param>
        /// <param name="strEvaluationdate1">考核周期</param>
        /// <param name="strEvaluationdate2">考核周期</param>
        /// <returns>返回datasetinfo</returns>
        public datasetinfo selectevaluationRankDep(string strStaff, string strDepartment, int strEvaluationdate1, int strEvaluationdate2)
        {
            // Distinct grades for the department filter without an evaluator condition, matching
            // the four-argument unpaged selectevaluationDep.
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select distinct [考核等第] from kh_evaluation where ([人员编号]=@staff OR [姓名] LIKE @staffname) AND [考核周期]>=@date1 AND [考核周期]<=@date2 AND [所属机构]=@Department order by [考核等第] ";
                cmd.Parameters.AddWithValue("@staff", strStaff);
                cmd.Parameters.AddWithValue("@staffname", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@date1", strEvaluationdate1);
                cmd.Parameters.AddWithValue("@date2", strEvaluationdate2);
                cmd.Parameters.AddWithValue("@Department", strDepartment);
                cmd.CommandType = CommandType.Text;
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("kh_evaluationDAO.cs selectevaluation", ex.Message);
                    dsinfo.strException = "查询考核等第异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询考核等第
        /// </summary>
        /// <param name="strStaff">考核人员</param>
        /// <param name="strDepartment">部门</param>
        /// <param name="strEvaluationdate1">考核周期</param>
        /// <param name="strEvaluationdate2">考核周期</param>
        /// <returns>返回datasetinfo</returns>
        public datasetinfo selectevaluationRankDepA(string strStaff, string strDepartment, int strEvaluationdate1, int strEvaluationdate2)
        {
            // Distinct grades for the department filter with 评价人 values '0', '1' and '2' excluded,
            // matching selectevaluationDepA.
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select distinct [考核等第] from kh_evaluation where ([人员编号]=@staff OR [姓名] LIKE @staffname) AND [考核周期]>=@date1 AND [考核周期]<=@date2 AND [所属机构]=@Department AND [评价人]!='0' AND [评价人]!='1' AND [评价人]!='2' order by [考核等第] ";
                cmd.Parameters.AddWithValue("@staff", strStaff);
                cmd.Parameters.AddWithValue("@staffname", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@date1", strEvaluationdate1);
                cmd.Parameters.AddWithValue("@date2", strEvaluationdate2);
                cmd.Parameters.AddWithValue("@Department", strDepartment);
                cmd.CommandType = CommandType.Text;
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("kh_evaluationDAO.cs selectevaluation", ex.Message);
                    dsinfo.strException = "查询考核等第异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询考核等第
        /// </summary>
        /// <param name="strStaff">考核人员</param>
        /// <param name="strEvaluationdate1">考核周期</param>
        /// <param name="strEvaluationdate2">考核周期</param>
        /// <param name="strLeveler">评论性</param>
        /// <returns></returns>
        public datasetinfo selectevaluationRank(string strStaff, int strEvaluationdate1, int strEvaluationdate2,string strLeveler)
        {
            // Distinct grades across all departments for one evaluator, matching the unpaged
            // selectevaluation that takes a 评价人.
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select distinct [考核等第] from kh_evaluation where ([人员编号]=@staff OR [姓名] LIKE @staffname) AND [考核周期]>=@date1 AND [考核周期]<=@date2  AND [评价人]=@Leveler order by [考核等第] ";
                cmd.Parameters.AddWithValue("@staff", strStaff);
                cmd.Parameters.AddWithValue("@staffname", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@date1", strEvaluationdate1);
                cmd.Parameters.AddWithValue("@date2", strEvaluationdate2);
                cmd.Parameters.AddWithValue("@Leveler",strLeveler);
                cmd.CommandType = CommandType.Text;
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("kh_evaluationDAO.cs selectevaluation", ex.Message);
                    dsinfo.strException = "查询考核等第异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询考核等第
        /// </summary>
        /// <param name="strStaff">考核人员</param>
        /// <param name="strEvaluationdate1">考核周期</param>
        /// <param name="strEvaluationdate2">考核周期</param>
        /// <returns></returns>
        public datasetinfo selectevaluationRank(string strStaff, int strEvaluationdate1, int strEvaluationdate2)
        {
            // Distinct grades across all departments over the id-or-name and range filter alone.
            // An empty strStaff lists every grade used in the range.
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select distinct [考核等第] from kh_evaluation where ([人员编号]=@staff OR [姓名] LIKE @staffname) AND [考核周期]>=@date1 AND [考核周期]<=@date2 order by [考核等第] ";
                cmd.Parameters.AddWithValue("@staff", strStaff);
                cmd.Parameters.AddWithValue("@staffname", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@date1", strEvaluationdate1);
                cmd.Parameters.AddWithValue("@date2", strEvaluationdate2);
                cmd.CommandType = CommandType.Text;
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("kh_evaluationDAO.cs selectevaluation", ex.Message);
                    dsinfo.strException = "查询考核等第异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询考核等第
        /// </summary>
        /// <param name="strStaff">考核人员</param>
        /// <param name="strEvaluationdate1">考核周期</param>
        /// <param name="strEvaluationdate2">考核周期</param>
        /// <returns></returns>
        public datasetinfo selectevaluationRankA(string strStaff, int strEvaluationdate1, int strEvaluationdate2)
        {
            // Distinct grades across all departments with 评价人 values '0', '1' and '2' excluded,
            // matching the unpaged selectevaluationA.
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select distinct [考核等第] from kh_evaluation where ([人员编号]=@staff OR [姓名] LIKE @staffname) AND [考核周期]>=@date1 AND [考核周期]<=@date2 AND [评价人]!='0' AND [评价人]!='1' AND [评价人]!='2' order by [考核等第] ";
                cmd.Parameters.AddWithValue("@staff", strStaff);
                cmd.Parameters.AddWithValue("@staffname", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@date1", strEvaluationdate1);
                cmd.Parameters.AddWithValue("@date2", strEvaluationdate2);
                cmd.CommandType = CommandType.Text;
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("kh_evaluationDAO.cs selectevaluation", ex.Message);
                    dsinfo.strException = "查询考核等第异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }


        /// <summary>
        /// 查询考核等第
        /// </summary>
        /// <param name="strStaff">考核人员</param>
        /// <param name="strEvaluationdate1">考核周期</param>
        /// <param name="strEvaluationdate2">考核周期</param>
        /// <returns></returns>
        public datasetinfo selectevaluation_rank(string strStaff, int strEvaluationdate1, int strEvaluationdate2)
        {
            // Runs the same query text as the three-argument selectevaluationRank. Both return the
            // distinct grades over the id-or-name and range filter, with no evaluator condition.
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select distinct [考核等第] from kh_evaluation where ([人员编号]=@staff OR [姓名] LIKE @staffname) AND [考核周期]>=@date1 AND [考核周期]<=@date2 order by [考核等第] ";
                cmd.Parameters.AddWithValue("@staff", strStaff);
                cmd.Parameters.AddWithValue("@staffname", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@date1", strEvaluationdate1);
                cmd.Parameters.AddWithValue("@date2", strEvaluationdate2);
                cmd.CommandType = CommandType.Text;
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("kh_evaluationDAO.cs selectevaluation", ex.Message);
                    // Failure handling matches the other grade lookups: the message is logged,
                    // strException is set, and ds stays unset.
                    dsinfo.strException = "查询考核等第异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        #endregion
    }
}
