/*
 * Reads and writes performance-evaluation data in two SQL Server tables: kh_evaluation, which
 * holds one score row per staff member, period and evaluator, and kh_evaluationset, which holds
 * one settings row per period. Each method opens its own connection, runs parameterized statements
 * and returns a DataSetInfo, a TransitInfo or a count. Exceptions caught in its try blocks are
 * logged through exlog. Many queries first fetch project rows from projectB_DAO, add each row's 列名
 * to the select list, and then rename those result columns to the row's 字段名称. InsProject and
 * DelProject add and drop those project columns. LockEvaluationDate sets the [数据锁定] flag that the
 * personal result queries require.
 */
using System;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.Data;

namespace KH.DAL_SQL
{
    /// <summary>
    /// Keeps no open connection between calls. The state it carries across calls is the helper
    /// objects below and the two result fields. Every method reassigns one of those two fields at
    /// its start, so an object returned by an earlier call is not written to by a later one.
    /// </summary>
    public class KhEvaluationDAO
    {
        private readonly GARTATRO.Model.CultureProvider mg = new GARTATRO.Model.CultureProvider();
        /// <summary>
        /// Result object for the insert, update, delete, lock and existence-check methods. Each of
        /// them assigns a new TransitInfo here before running its statement and returns that same
        /// instance, setting SuccessRows, RowsCount or StrException as its code dictates.
        /// </summary>
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        /// <summary>
        /// Result object for the query methods. Methods that need project columns first hold
        /// projectB_DAO's result here and copy its first table into a local. After that, some
        /// replace this field with a new DataSetInfo and others keep the projectB_DAO object, so
        /// the shape of a failure result depends on the method.
        /// </summary>
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        /// <summary>
        /// Every catch block passes a location tag and ex.Message here. For exceptions raised
        /// inside a try block, the caller receives only the fixed Chinese text placed in
        /// StrException, or a count of 0, rather than the exception object.
        /// </summary>
        private readonly GARTATRO.DAL_SQL.LSExceptionDAO exlog = new GARTATRO.DAL_SQL.LSExceptionDAO();
        /// <summary>
        /// Supplies the project-definition tables. This class relies on two string columns of their
        /// first table. 列名 is appended to SELECT lists as a column reference of kh_evaluation. 字段名称
        /// becomes the name of the matching column in the returned DataTable.
        /// </summary>
        private readonly KHProjectBDAO projectB_DAO = new KHProjectBDAO();
        /// <summary>
        /// DecryptLsString() supplies the connection string. It is called once per method, and the
        /// SqlConnection built from it lives only inside that method's using block.
        /// </summary>
        private readonly GARTATRO.DAL_SQL.LSConfigStringDAO configstringDAO = new GARTATRO.DAL_SQL.LSConfigStringDAO();

        /// <summary>
        /// 按条件查询
        /// </summary>
        /// <param name="strZhengjin">人员编号</param>
        /// <param name="strEvaluationdate">考核周期</param>
        public GARTATRO.Model.DataSetInfo SelectEvaluation(string strZhengjin, string strEvaluationdate)
        {
            // Returns all columns of every kh_evaluation row for one staff number and one period,
            // whichever evaluator wrote them. When nothing matches, the result is an empty table
            // rather than an error.
            dsinfo = new GARTATRO.Model.DataSetInfo();

            // The using block disposes the connection on every exit, including the early return
            // from the catch, because that return sits inside the block.
            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcmd = sqlconn.CreateCommand();

                sqlcmd.CommandText = "select *  from [kh_evaluation] where [人员编号]=@staffid AND [考核周期]=@evaluationdate";
                sqlcmd.Parameters.AddWithValue("@staffid", strZhengjin);
                sqlcmd.Parameters.AddWithValue("@evaluationdate", strEvaluationdate);

                // The adapter needs only SelectCommand. That command already belongs to sqlconn,
                // so the adapter uses that connection without further setup.
                SqlDataAdapter sqlda = new SqlDataAdapter();
                DataSet ds = new DataSet();

                sqlda.SelectCommand = sqlcmd;

                try
                {
                    // Fill opens the closed connection itself and closes it again when done, which
                    // is why this method never calls Open. On success Ds holds a DataSet whose
                    // first table contains the matching rows.
                    sqlda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    // On failure Ds is not assigned in this call; the caller gets the generic text
                    // and the log keeps the real message.
                    exlog.InsException("kh_evaluationDAO.cs selectEvaluation", ex.Message);
                    dsinfo.StrException = "查询记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// Same lookup as SelectEvaluation(staff, period), narrowed by an exact match on [评价人]. It
        /// returns only the rows that one evaluator stored for that person in that period, with all
        /// columns.
        /// </summary>
        public GARTATRO.Model.DataSetInfo SelectEvaluationLeveler(string strZhengjin, string strEvaluationdate, string strLeveler)
        {
            dsinfo = new GARTATRO.Model.DataSetInfo();

            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcmd = sqlconn.CreateCommand();

                sqlcmd.CommandText = "select *  from [kh_evaluation] where [人员编号]=@staffid AND [考核周期]= @evaluationdate AND [评价人]=@leveler";
                sqlcmd.Parameters.AddWithValue("@staffid", strZhengjin);
                sqlcmd.Parameters.AddWithValue("@evaluationdate", strEvaluationdate);
                sqlcmd.Parameters.AddWithValue("@leveler", strLeveler);

                SqlDataAdapter sqlda = new SqlDataAdapter();
                DataSet ds = new DataSet();

                sqlda.SelectCommand = sqlcmd;

                try
                {
                    sqlda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("kh_evaluationDAO.cs selectEvaluation_leveler", ex.Message);
                    dsinfo.StrException = "查询记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询绩效考核按机构（单位）
        /// </summary>
        /// <param name="strEvaluationdate">考核周期</param>
        /// <param name="strDepartment">机构（单位）</param>
        /// <param name="strLeveler">评价人</param>
        public GARTATRO.Model.DataSetInfo SelectEvaluation(string strEvaluationdate, string strDepartment, string strLeveler)
        {
            // Builds one department's score sheet for a period and an evaluator. The result has
            // six fixed columns, followed by one column per project row that projectB_DAO.Select
            // returns for that department.
            dsinfo = new GARTATRO.Model.DataSetInfo();

            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                // The project lookup replaces the new object from the line above, so every later
                // exit returns the projectB_DAO result object. If the fill further down fails,
                // that object still carries the project table in Ds next to the error text.
                dsinfo = projectB_DAO.Select(strDepartment);
                if (dsinfo.StrException != null)
                {
                    return dsinfo;
                }
                // dt keeps the project rows. The same row order drives both the select list built
                // next and the renaming loop after the fill, which is what ties result column 6 +
                // i to project row i.
                DataTable dt = dsinfo.Ds.Tables[0];
                StringBuilder str = new StringBuilder();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Each 列名 goes into the SQL text exactly as stored, after a comma, so it must
                    // already be a usable column reference of kh_evaluation. For example, with two
                    // project rows the statement selects 6 + 2 = 8 columns. With no project rows
                    // it selects only the six fixed ones.
                    str.Append("," + dt.Rows[i]["列名"].ToString());
                }

                SqlCommand sqlcmd = sqlconn.CreateCommand();

                // The fixed list has exactly six columns, so project columns begin at index 6. Any
                // change to this fixed list needs the same change to the offset in the renaming
                // loop below.
                sqlcmd.CommandText = "select [人员编号],[姓名],[所属机构],[考核周期],[考核得分],[考核等第] " + str.ToString()
                                          + " from kh_evaluation where [所属机构]=@department AND [考核周期]=@evaluationdate AND [评价人]=@leveler";
                sqlcmd.Parameters.AddWithValue("@department", strDepartment);
                sqlcmd.Parameters.AddWithValue("@evaluationdate", strEvaluationdate);
                sqlcmd.Parameters.AddWithValue("@leveler", strLeveler);

                SqlDataAdapter sqlda = new SqlDataAdapter();
                DataSet ds = new DataSet();

                sqlda.SelectCommand = sqlcmd;

                try
                {
                    // Any SQL error here, such as a 列名 naming a column that kh_evaluation does not
                    // have, is caught and logged.
                    sqlda.Fill(ds);
                }
                catch (Exception ex)
                {
                    exlog.InsException("kh_evaluationDAO.cs selectEvaluation", ex.Message);
                    dsinfo.StrException = "查询记录异常。";
                    return dsinfo;
                }

                // Renames result columns 6, 7, … to the 字段名称 of project rows 0, 1, …; with three
                // project rows, columns 6, 7 and 8 are renamed. This loop runs outside the try. An
                // exception raised here reaches the caller instead of being logged, for example a
                // 字段名称 that repeats a name already in the table.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    ds.Tables[0].Columns[i + 6].ColumnName = dt.Rows[i]["字段名称"].ToString();
                }

                dsinfo.Ds = ds;
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询考核周期下的查询科室
        /// </summary>
        /// <param name="strEvaluationdate">考核周期</param>
        public GARTATRO.Model.DataSetInfo SelectEvaluation(string strEvaluationdate)
        {
            // Lists the departments that have at least one kh_evaluation row in the given period.
            // distinct returns each department once. No ORDER BY is given, so the row order is
            // whatever the server produces.
            dsinfo = new GARTATRO.Model.DataSetInfo();

            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcmd = sqlconn.CreateCommand();

                sqlcmd.CommandText = "select distinct [所属机构] from [kh_evaluation] where [考核周期]=@evaluationdate";
                sqlcmd.Parameters.AddWithValue("@evaluationdate", strEvaluationdate);

                SqlDataAdapter sqlda = new SqlDataAdapter();
                DataSet ds = new DataSet();

                sqlda.SelectCommand = sqlcmd;

                try
                {
                    sqlda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("kh_evaluationDAO.cs selectEvaluation", ex.Message);
                    dsinfo.StrException = "查询所属机构异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 绩效考核查询（个人）考核结果：必须一级评价之后进行二级评价有结果信息后才可有结果查询菜单。
        /// </summary>
        /// <param name="strStaff">人员编号</param>
        /// <param name="strEvaluationdate1">考核周期起始</param>
        /// <param name="strEvaluationdate2">考核周期结束</param>
        public GARTATRO.Model.DataSetInfo SelectEvaluationA(string strStaff, int strEvaluationdate1, int strEvaluationdate2)
        {
            // Two-step query for one person's locked results over an inclusive period range. Rows
            // whose evaluator is '0', '1' or '2' are left out. It first finds the departments
            // involved, then reads the score rows together with the project columns of those
            // departments.
            dsinfo = new GARTATRO.Model.DataSetInfo();

            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcmd = sqlconn.CreateCommand();

                // Bounds 10 and 12 accept periods 10, 11 and 12; a first bound greater than the
                // second matches nothing. The != tests also drop rows whose [评价人] is NULL, because
                // a comparison with NULL is never true in SQL.
                sqlcmd.CommandText = "select distinct  [所属机构] from [kh_evaluation] where [人员编号]=@staffid AND [考核周期]>=@evaluationdate1 AND  [考核周期]<=@evaluationdate2 AND [数据锁定]='锁' AND [评价人]!='0' AND [评价人]!='1' AND [评价人]!='2' ";
                sqlcmd.Parameters.AddWithValue("@evaluationdate1", strEvaluationdate1);
                sqlcmd.Parameters.AddWithValue("@evaluationdate2", strEvaluationdate2);
                sqlcmd.Parameters.AddWithValue("@staffid", strStaff);

                SqlDataAdapter sqlda = new SqlDataAdapter();
                DataSet ds = new DataSet();

                sqlda.SelectCommand = sqlcmd;

                try
                {
                    // This first result is not returned. It only lists departments and is handed
                    // to projectB_DAO.SelectDs, which decides which project columns the second
                    // statement selects.
                    sqlda.Fill(ds);
                    //检查项目表是否发生更改
                    GARTATRO.Model.DataSetInfo dsinfo1 = projectB_DAO.SelectDs(ds);
                    // On a lookup error the lookup's own object is returned, not dsinfo, so the
                    // caller sees its StrException and whatever Ds it carries.
                    if (dsinfo1.StrException != null)
                    {
                        return dsinfo1;
                    }
                    DataTable dt = dsinfo1.Ds.Tables[0];
                    StringBuilder str = new StringBuilder();
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        str.Append("," + dt.Rows[i]["列名"].ToString());
                    }

                    // The second command uses the same connection, which the next Fill opens
                    // again. Its WHERE clause repeats the first statement's, so every returned row
                    // belongs to one of the departments whose projects were just looked up.
                    SqlCommand sqlcmd1 = sqlconn.CreateCommand();
                    // Ordered by period so one person's results come out in time order. The six
                    // fixed columns match the earlier department query, which is why the rename
                    // offset below is again 6.
                    sqlcmd1.CommandText = "select [人员编号],[姓名],[所属机构],[考核周期],[考核得分],[考核等第] " + str.ToString()
                                              + " from kh_evaluation where [人员编号]=@staffid AND [考核周期]>=@evaluationdate1 AND  [考核周期]<=@evaluationdate2 AND [数据锁定]='锁' AND [评价人]!='0' AND [评价人]!='1' AND [评价人]!='2' order by [考核周期]";
                    sqlcmd1.Parameters.AddWithValue("@evaluationdate1", strEvaluationdate1);
                    sqlcmd1.Parameters.AddWithValue("@evaluationdate2", strEvaluationdate2);
                    sqlcmd1.Parameters.AddWithValue("@staffid", strStaff);

                    SqlDataAdapter sqlda1 = new SqlDataAdapter();
                    DataSet ds1 = new DataSet();

                    sqlda1.SelectCommand = sqlcmd1;

                    sqlda1.Fill(ds1);

                    // Unlike the department overload above, this renaming runs inside the try. A
                    // failure here is therefore logged and turned into the generic message.
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        ds1.Tables[0].Columns[i + 6].ColumnName = dt.Rows[i]["字段名称"].ToString();
                    }

                    dsinfo.Ds = ds1;
                }
                catch (Exception ex)
                {
                    exlog.InsException("kh_evaluationDAO.cs selectEvaluation", ex.Message);
                    dsinfo.StrException = "查询记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 绩效考核查询（个人）考核项目：必须一级评价之后进行二级评价有结果信息后才可有结果查询菜单。
        /// </summary>
        /// <param name="strStaff">人员编号</param>
        /// <param name="strEvaluationdate1">考核周期起始</param>
        /// <param name="strEvaluationdate2">考核周期结束</param>
        public GARTATRO.Model.DataSetInfo SelectEvaluation(string strStaff, int strEvaluationdate1, int strEvaluationdate2)
        {
            // Same two-step flow as SelectEvaluationA(staff, from, to), but without the evaluator
            // exclusion. Every locked row of the person in the range is returned, whoever wrote
            // it.
            dsinfo = new GARTATRO.Model.DataSetInfo();

            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcmd = sqlconn.CreateCommand();

                // [数据锁定]='锁' keeps only rows whose flag has been set, which LockEvaluationDate
                // does for a whole period at once. Rows inserted by Addevaluation start as '未锁'
                // and stay out of this result until their period is locked.
                sqlcmd.CommandText = "select distinct  [所属机构] from [kh_evaluation] where [人员编号]=@staffid AND [考核周期]>=@evaluationdate1 AND  [考核周期]<=@evaluationdate2 AND [数据锁定]='锁'";
                sqlcmd.Parameters.AddWithValue("@evaluationdate1", strEvaluationdate1);
                sqlcmd.Parameters.AddWithValue("@evaluationdate2", strEvaluationdate2);
                sqlcmd.Parameters.AddWithValue("@staffid", strStaff);

                SqlDataAdapter sqlda = new SqlDataAdapter();
                DataSet ds = new DataSet();

                sqlda.SelectCommand = sqlcmd;

                try
                {
                    sqlda.Fill(ds);
                    //检查项目表是否发生更改
                    GARTATRO.Model.DataSetInfo dsinfo1 = projectB_DAO.SelectDs(ds);
                    if (dsinfo1.StrException != null)
                    {
                        return dsinfo1;
                    }
                    DataTable dt = dsinfo1.Ds.Tables[0];
                    StringBuilder str = new StringBuilder();
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        str.Append("," + dt.Rows[i]["列名"].ToString());
                    }

                    SqlCommand sqlcmd1 = sqlconn.CreateCommand();
                    sqlcmd1.CommandText = "select [人员编号],[姓名],[所属机构],[考核周期],[考核得分],[考核等第] " + str.ToString()
                                              + " from kh_evaluation where [人员编号]=@staffid AND [考核周期]>=@evaluationdate1 AND  [考核周期]<=@evaluationdate2 AND [数据锁定]='锁' order by [考核周期]";
                    sqlcmd1.Parameters.AddWithValue("@evaluationdate1", strEvaluationdate1);
                    sqlcmd1.Parameters.AddWithValue("@evaluationdate2", strEvaluationdate2);
                    sqlcmd1.Parameters.AddWithValue("@staffid", strStaff);

                    SqlDataAdapter sqlda1 = new SqlDataAdapter();
                    DataSet ds1 = new DataSet();

                    sqlda1.SelectCommand = sqlcmd1;

                    sqlda1.Fill(ds1);

                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // Same offset of 6 as the sibling overloads. With no project rows the loop
                        // does nothing and the table keeps its six columns.
                        ds1.Tables[0].Columns[i + 6].ColumnName = dt.Rows[i]["字段名称"].ToString();
                    }

                    dsinfo.Ds = ds1;
                }
                catch (Exception ex)
                {
                    exlog.InsException("kh_evaluationDAO.cs selectEvaluation", ex.Message);
                    dsinfo.StrException = "查询记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 绩效考核查询：考核结果可选项（查询评价人）
        /// </summary>
        /// <param name="strStaff">人员编号</param>
        /// <param name="strEvaluationdate1">考核周期起始</param>
        /// <param name="strEvaluationdate2">考核周期结束</param>
        /// <param name="strLeveler">评价人</param>
        public GARTATRO.Model.DataSetInfo SelectEvaluation(string strStaff, int strEvaluationdate1, int strEvaluationdate2, string strLeveler)
        {
            // Same two-step flow, restricted to one evaluator in both statements so that the
            // department list and the score rows come from the same subset.
            dsinfo = new GARTATRO.Model.DataSetInfo();

            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {

                SqlCommand sqlcmd = sqlconn.CreateCommand();

                // Both the department query and the row query below include the evaluator
                // condition. Without it in either one, the project columns could come from
                // departments that have no rows in the final result.
                sqlcmd.CommandText = "select distinct  [所属机构] from [kh_evaluation] where [人员编号]=@staffid AND [考核周期]>=@evaluationdate1 AND  [考核周期]<=@evaluationdate2 AND [数据锁定]='锁'AND [评价人]=@leveler";
                sqlcmd.Parameters.AddWithValue("@evaluationdate1", strEvaluationdate1);
                sqlcmd.Parameters.AddWithValue("@evaluationdate2", strEvaluationdate2);
                sqlcmd.Parameters.AddWithValue("@staffid", strStaff);
                sqlcmd.Parameters.AddWithValue("@leveler", strLeveler);

                SqlDataAdapter sqlda = new SqlDataAdapter();
                DataSet ds = new DataSet();

                sqlda.SelectCommand = sqlcmd;

                try
                {
                    sqlda.Fill(ds);
                    //检查项目表是否发生更改
                    GARTATRO.Model.DataSetInfo dsinfo1 = projectB_DAO.SelectDs(ds);
                    if (dsinfo1.StrException != null)
                    {
                        return dsinfo1;
                    }
                    DataTable dt = dsinfo1.Ds.Tables[0];
                    StringBuilder str = new StringBuilder();
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        str.Append("," + dt.Rows[i]["列名"].ToString());
                    }

                    SqlCommand sqlcmd1 = sqlconn.CreateCommand();
                    sqlcmd1.CommandText = "select [人员编号],[姓名],[所属机构],[考核周期],[考核得分],[考核等第] " + str.ToString()
                                              + " from kh_evaluation where [人员编号]=@staffid AND [考核周期]>=@evaluationdate1 AND  [考核周期]<=@evaluationdate2 AND [数据锁定]='锁' AND [评价人]=@leveler order by [考核周期]";
                    sqlcmd1.Parameters.AddWithValue("@evaluationdate1", strEvaluationdate1);
                    sqlcmd1.Parameters.AddWithValue("@evaluationdate2", strEvaluationdate2);
                    sqlcmd1.Parameters.AddWithValue("@staffid", strStaff);
                    sqlcmd1.Parameters.AddWithValue("@leveler", strLeveler);

                    SqlDataAdapter sqlda1 = new SqlDataAdapter();
                    DataSet ds1 = new DataSet();

                    sqlda1.SelectCommand = sqlcmd1;

                    sqlda1.Fill(ds1);

                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        ds1.Tables[0].Columns[i + 6].ColumnName = dt.Rows[i]["字段名称"].ToString();
                    }

                    dsinfo.Ds = ds1;

                }
                catch (Exception ex)
                {
                    exlog.InsException("kh_evaluationDAO.cs selectEvaluation", ex.Message);
                    dsinfo.StrException = "查询记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 绩效考核统计
        /// </summary>
        /// <param name="strStaff">人员编号</param>
        /// <param name="nEvaluationdate">考核周期</param>
        /// <param name="strLeveler">评价人：一级，二级，机构负责人，领导</param>
        public GARTATRO.Model.DataSetInfo SelectEvaluationTongji(string strStaff, int nEvaluationdate, string strLeveler)
        {
            // Returns all columns of one person's rows in one period written by one evaluator. The
            // period is bound as an int here, whereas SelectEvaluationLeveler binds the same
            // filter from a string.
            dsinfo = new GARTATRO.Model.DataSetInfo();

            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {

                SqlCommand sqlcmd = sqlconn.CreateCommand();

                sqlcmd.CommandText = "select * from [kh_evaluation] where [人员编号]=@staffid AND [考核周期]=@evaluationdate AND [评价人]=@leveler";
                sqlcmd.Parameters.AddWithValue("@evaluationdate", nEvaluationdate);
                sqlcmd.Parameters.AddWithValue("@staffid", strStaff);
                sqlcmd.Parameters.AddWithValue("@leveler", strLeveler);

                SqlDataAdapter sqlda = new SqlDataAdapter();
                DataSet ds = new DataSet();

                sqlda.SelectCommand = sqlcmd;

                try
                {
                    sqlda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("kh_evaluationDAO.cs selectEvaluation_tongji", ex.Message);
                    dsinfo.StrException = "按条件查询记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 绩效考核统计
        /// </summary>
        /// <param name="strStaff">人员编号</param>
        /// <param name="nEvaluationdate">考核周期</param>
        public GARTATRO.Model.DataSetInfo SelectEvaluationTongji(string strStaff, int nEvaluationdate)
        {
            // Returns all of one person's rows in one period except those whose evaluator is '0',
            // '1' or '2'. Rows with a NULL evaluator are dropped too, since those comparisons are
            // not true.
            dsinfo = new GARTATRO.Model.DataSetInfo();

            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {

                SqlCommand sqlcmd = sqlconn.CreateCommand();

                sqlcmd.CommandText = "select * from [kh_evaluation] where [人员编号]=@staffid AND [考核周期]=@evaluationdate  AND [评价人]!='0' AND [评价人]!='1' AND [评价人]!='2'";
                sqlcmd.Parameters.AddWithValue("@evaluationdate", nEvaluationdate);
                sqlcmd.Parameters.AddWithValue("@staffid", strStaff);

                SqlDataAdapter sqlda = new SqlDataAdapter();
                DataSet ds = new DataSet();

                sqlda.SelectCommand = sqlcmd;

                try
                {
                    sqlda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("kh_evaluationDAO.cs selectEvaluation_tongji", ex.Message);
                    dsinfo.StrException = "按条件查询记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 添加绩效考核记录
        /// </summary>
        /// <param name="arrProject">项目数组</param>
        /// <param name="arrDetail">项目分数数组</param>
        /// <param name="strZhengjian">人员编号</param>
        /// <param name="strStaffName">姓名</param>
        /// <param name="strDepartment">部门</param>
        /// <param name="strDate">考核周期</param>
        /// <param name="strLeveler">评价人</param>
        /// <param name="strSum">总分</param>
        /// <param name="strLevel">等第</param>
        public GARTATRO.Model.TransitInfo Addevaluation(string[] arrProject, decimal[] arrDetail, string strZhengjian, string strStaffName, string strDepartment,
                                                   string strDate, string strLeveler, string strSum, string strLevel)
        {
            // Inserts one score row made of eight fixed columns plus one column per project name,
            // with [数据锁定] always written as '未锁'. Project names become column identifiers. Scores
            // become the parameters @detail0, @detail1, … in the same order.
            trinfo = new GARTATRO.Model.TransitInfo();

            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                StringBuilder str = new StringBuilder();
                for (int i = 0; i < arrProject.Length; i++)
                {
                    // Each name is wrapped in brackets with any ']' doubled, so the server reads
                    // it as one identifier: a]b becomes [a]]b]. A null entry is treated as an
                    // empty name.
                    str.Append(",[" + (arrProject[i] ?? "").Replace("]", "]]") + "]");
                }
                StringBuilder strS = new StringBuilder();
                for (int i = 0; i < arrDetail.Length; i++)
                {
                    // Parameter names follow array position, so three scores add
                    // ,@detail0,@detail1,@detail2 to VALUES. arrProject and arrDetail must have
                    // the same length. Otherwise the column and value counts differ, and the
                    // insert fails inside the try.
                    strS.Append(",@detail" + i.ToString());
                }
                SqlCommand sqlcmd = sqlconn.CreateCommand();

                // The fixed columns and the fixed values line up one to one: '未锁' for [数据锁定], then
                // @zhengjian, @staff, @department, @date, @leveler, @sum and @level.
                sqlcmd.CommandText = "insert into [kh_evaluation] ([数据锁定],[人员编号],[姓名],[所属机构],[考核周期],[评价人],[考核得分],[考核等第] " + str.ToString() + ") values" +
                                    "( '未锁',@zhengjian,@staff,@department,@date,@leveler,@sum,@level " + strS.ToString() + ")";
                sqlcmd.Parameters.AddWithValue("@zhengjian", strZhengjian);
                sqlcmd.Parameters.AddWithValue("@staff", strStaffName);
                sqlcmd.Parameters.AddWithValue("@department", strDepartment);
                sqlcmd.Parameters.AddWithValue("@date", strDate);
                sqlcmd.Parameters.AddWithValue("@leveler", strLeveler);
                sqlcmd.Parameters.AddWithValue("@sum", strSum);
                sqlcmd.Parameters.AddWithValue("@level", strLevel);
                for (int i = 0; i < arrDetail.Length; i++)
                {
                    // arrDetail holds decimals, so AddWithValue binds decimal parameters. Project
                    // columns created by InsProject are float, and the server converts each value
                    // on insert.
                    sqlcmd.Parameters.AddWithValue("@detail" + i.ToString(), arrDetail[i]);
                }

                try
                {
                    // A connection created in this method is still closed here, so the check
                    // always opens it. ExecuteNonQuery, unlike Fill, needs an open connection.
                    if (sqlconn.State == ConnectionState.Closed)
                    {
                        sqlconn.Open();
                    }
                    // A successful single-row insert sets SuccessRows to 1.
                    trinfo.SuccessRows = sqlcmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // Failure is recorded only in the log and StrException stays unset. A caller
                    // can detect it only because SuccessRows keeps the value it had when the
                    // TransitInfo was constructed.
                    exlog.InsException("kh_evaluationDAO.cs Addevaluation", ex.Message);
                }
            }
            return trinfo;
        }


        /// <summary>
        /// 更新绩效考核记录
        /// </summary>
        /// <param name="arrProject">项目数组</param>
        /// <param name="arrDetail">项目分数数组</param>
        /// <param name="strId">记录ID</param>
        /// <param name="strSum">总分</param>
        /// <param name="strLevel">等第</param>
        public GARTATRO.Model.TransitInfo Updateevaluation(string[] arrProject, decimal[] arrDetail, string strId, string strSum,string strLevel)
        {
            // Rewrites the total, the grade and the listed project scores of the one row whose
            // [id] equals strId. Project columns not named in arrProject keep their current
            // values.
            trinfo = new GARTATRO.Model.TransitInfo();

            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                StringBuilder str = new StringBuilder();
                for (int i = 0; i < arrProject.Length; i++)
                {
                    // Produces pairs such as ,[name]=@detail0, using the same bracket escaping as
                    // Addevaluation. Appended after the two fixed assignments, they form a single
                    // SET list.
                    str.Append(",[" + (arrProject[i] ?? "").Replace("]", "]]") + "]=@detail" + i.ToString());
                }
                SqlCommand sqlcmd = sqlconn.CreateCommand();

                sqlcmd.CommandText = "UPDATE kh_evaluation SET [考核得分]=@sum,[考核等第]=@level " + str.ToString() + " WHERE [id]=@id";
                
                // @id is bound as a string. An id that matches no row runs without error and
                // leaves SuccessRows at 0.
                sqlcmd.Parameters.AddWithValue("@id", strId);
                sqlcmd.Parameters.AddWithValue("@sum", strSum);
                sqlcmd.Parameters.AddWithValue("@level", strLevel);
                // The loop bound comes from arrProject, so arrDetail needs at least as many
                // entries and any extra ones are ignored. A shorter arrDetail throws
                // IndexOutOfRangeException here, before the try, and that exception reaches the
                // caller.
                for (int i = 0; i < arrProject.Length; i++)
                {
                    sqlcmd.Parameters.AddWithValue("@detail" + i.ToString(), arrDetail[i]);
                }

                try
                {
                    if (sqlconn.State == ConnectionState.Closed)
                    {
                        sqlconn.Open();
                    }
                    trinfo.SuccessRows = sqlcmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // As in Addevaluation, a failed update is only logged. StrException stays
                    // unset, and SuccessRows keeps its initial value.
                    exlog.InsException("kh_evaluationDAO.cs Updateevaluation", ex.Message);
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 添加考核周期
        /// </summary>
        /// <param name="strEvaluationdate">考核周期</param>
        /// <param name="strScope">考核周期范围</param>
        /// <param name="nRatio">科室权重</param>
        public GARTATRO.Model.TransitInfo AddEvaluationDate(string strEvaluationdate, string strScope, int nRatio)
        {
            // Creates the settings row of a new period, unlocked from the start. Nothing here
            // checks for an existing row with the same period; SelectEvaluationDateConn returns
            // that count.
            trinfo = new GARTATRO.Model.TransitInfo();

            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {

                SqlCommand sqlcmd = sqlconn.CreateCommand();
                sqlcmd.CommandType = CommandType.Text;
                sqlcmd.CommandText = "INSERT INTO kh_evaluationset (evaluationdate,lock,scope,departmentratio) VALUES (@evaluationdate,@lock,@scope,@departmentratio)";
                sqlcmd.Parameters.AddWithValue("@evaluationdate", strEvaluationdate);
                sqlcmd.Parameters.AddWithValue("@lock", "未锁");
                sqlcmd.Parameters.AddWithValue("@scope", strScope);
                // nRatio is bound as an int into departmentratio; lock is a fixed '未锁' rather than
                // a caller value.
                sqlcmd.Parameters.AddWithValue("@departmentratio", nRatio);

                try
                {
                    if (sqlconn.State == ConnectionState.Closed)
                    {
                        sqlconn.Open();
                    }
                    trinfo.SuccessRows = sqlcmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("kh_evaluationDAO.cs addevaluationdate", ex.Message);
                    // Unlike Addevaluation and Updateevaluation, this failure is both logged and
                    // reported through StrException.
                    trinfo.StrException = "添加考核周期异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 查询考核周期是否存在
        /// </summary>
        /// <param name="strEvaluationdate">考核周期</param>
        public GARTATRO.Model.TransitInfo SelectEvaluationDateConn(string strEvaluationdate)
        {
            // Counts the settings rows of one period. A result of 0 means the period has no
            // settings row yet; a result above 1 means it was inserted more than once.
            trinfo = new GARTATRO.Model.TransitInfo();

            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcmd = sqlconn.CreateCommand();

                sqlcmd.CommandText = "select count(*) from kh_evaluationset where evaluationdate=@evaluationdate";
                sqlcmd.Parameters.AddWithValue("@evaluationdate", strEvaluationdate);
                sqlcmd.CommandType = CommandType.Text;

                try
                {
                    if (sqlconn.State == ConnectionState.Closed)
                    {
                        sqlconn.Open();
                    }
                    // ExecuteScalar returns the single count(*) value, which is converted to int
                    // for RowsCount. On failure RowsCount is not set and StrException carries the
                    // message, so a caller must check StrException before treating 0 as "absent".
                    trinfo.RowsCount = Convert.ToInt32(sqlcmd.ExecuteScalar(), mg.Cu());
                }
                catch (Exception ex)
                {
                    exlog.InsException("kh_evaluationDAO.cs selectevaluationdateconn", ex.Message);
                    trinfo.StrException = "查询考核周期异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 返回考核周期
        /// </summary>
        public GARTATRO.Model.DataSetInfo SelectEvaluationDate()
        {
            // Returns every settings row in ascending period order. The adapter is built directly
            // from the query text and the connection, and Fill opens and closes that connection.
            dsinfo = new GARTATRO.Model.DataSetInfo();

            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlDataAdapter sqlda = new SqlDataAdapter("select * from [kh_evaluationset] order by evaluationdate", sqlconn);
                DataSet ds = new DataSet();

                try
                {

                    sqlda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("kh_evaluationDAO.cs selectevaluationdate", ex.Message);
                    dsinfo.StrException = "查询考核管理设置异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        public GARTATRO.Model.DataSetInfo SelectEvaluationDateY()
        {
            // Returns only the evaluationdate column, with each period once and in ascending
            // order. distinct also collapses any duplicated settings rows.
            dsinfo = new GARTATRO.Model.DataSetInfo();

            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlDataAdapter sqlda = new SqlDataAdapter("select distinct evaluationdate from [kh_evaluationset] order by evaluationdate", sqlconn);
                DataSet ds = new DataSet();

                try
                {

                    sqlda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("kh_evaluationDAO.cs selectevaluationdate_y", ex.Message);
                    dsinfo.StrException = "查询绩效考核年度列表异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 按考核周期查询
        /// </summary>
        /// <param name="strEvaluationdate">考核周期</param>
        public GARTATRO.Model.DataSetInfo SelectEvaluationDate(string strEvaluationdate)
        {
            // Returns the settings rows of one period with all columns. The result is empty for an
            // unknown period and has more than one row if the period was added twice.
            // SelectEvaluationDateYear runs the identical statement.
            dsinfo = new GARTATRO.Model.DataSetInfo();

            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcmd = sqlconn.CreateCommand();

                sqlcmd.CommandText = "select * from [kh_evaluationset] where evaluationdate=@evaluationdate";
                sqlcmd.Parameters.AddWithValue("@evaluationdate", strEvaluationdate);



                SqlDataAdapter sqlda = new SqlDataAdapter();
                DataSet ds = new DataSet();

                sqlda.SelectCommand = sqlcmd;

                try
                {
                    sqlda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("kh_evaluationDAO.cs selectevaluationdate", ex.Message);
                    dsinfo.StrException = "查询绩效考核状态异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 按lock状态查询考核周期
        /// </summary>
        /// <param name="strLock">lock状态：在用或锁定</param>
        public GARTATRO.Model.DataSetInfo SelectEvaluationDateLock(string strLock)
        {
            // Matches lock exactly against strLock. This class itself writes '未锁' in
            // AddEvaluationDate and whatever value LockEvaluationDate is given.
            dsinfo = new GARTATRO.Model.DataSetInfo();

            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcmd = sqlconn.CreateCommand();

                sqlcmd.CommandText = "select * from [kh_evaluationset] where lock =@lock order by evaluationdate";
                sqlcmd.Parameters.AddWithValue("@lock", strLock);

                SqlDataAdapter sqlda = new SqlDataAdapter();
                DataSet ds = new DataSet();

                sqlda.SelectCommand = sqlcmd;

                try
                {
                    sqlda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("kh_evaluationDAO.cs selectevaluationdate_lock", ex.Message);
                    dsinfo.StrException = "查询考核管理设置异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 删除考核周期,并删除该周期的所有考核数据
        /// </summary>
        /// <param name="strEvaluationdate">考核周期</param>
        public GARTATRO.Model.TransitInfo DelEvaluationDate(string strEvaluationdate)
        {
            // Deletes the period's settings row and then every kh_evaluation row of that period,
            // as two statements on one open connection.
            trinfo = new GARTATRO.Model.TransitInfo();

            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcmd = sqlconn.CreateCommand();
                sqlcmd.CommandType = CommandType.Text;
                // DELETE without FROM is accepted by T-SQL. Both commands bind the same period
                // text.
                sqlcmd.CommandText = "DELETE kh_evaluationset where evaluationdate=@evaluationdate ";
                sqlcmd.Parameters.AddWithValue("@evaluationdate", strEvaluationdate);

                SqlCommand sqlcmd1 = sqlconn.CreateCommand();
                sqlcmd1.CommandType = CommandType.Text;
                sqlcmd1.CommandText = "DELETE kh_evaluation where [考核周期]=@evaluationdate";
                sqlcmd1.Parameters.AddWithValue("@evaluationdate", strEvaluationdate);

                try
                {
                    if (sqlconn.State == ConnectionState.Closed)
                    {
                        sqlconn.Open();
                    }
                  
                    // SuccessRows reports only the settings-row delete; the count of score rows
                    // removed next is discarded. No transaction wraps the two statements, so if
                    // the second fails the settings row is already gone. In that case the method
                    // returns StrException with SuccessRows already set.
                    trinfo.SuccessRows = sqlcmd.ExecuteNonQuery();
                    sqlcmd1.ExecuteNonQuery();

                }
                catch (Exception ex)
                {
                    exlog.InsException("kh_evaluationDAO.cs delevaluationdate", ex.Message);
                    trinfo.StrException = "删除考核数据异常。";
                    return trinfo;
                }
            }
            return trinfo;

        }
        /// <summary>
        /// 锁定考核周期，同时更新kh_evaluation表中数据锁定状态
        /// </summary>
        /// <param name="nEvaluationdate">考核周期</param>
        /// <param name="strLock">锁或未锁</param>
        public GARTATRO.Model.TransitInfo LockEvaluationDate(int nEvaluationdate, string strLock)
        {
            // Writes the same lock value to the period's settings row and to all of its score
            // rows. Writing '锁' makes those rows visible to the personal result queries that
            // require [数据锁定]='锁'; writing '未锁' removes them from those results again.
            trinfo = new GARTATRO.Model.TransitInfo();

            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcmd = sqlconn.CreateCommand();
                sqlcmd.CommandType = CommandType.Text;
                sqlcmd.CommandText = "UPDATE kh_evaluationset SET lock=@lock where evaluationdate=@evaluationdate";
                sqlcmd.Parameters.AddWithValue("@lock", strLock);
                // The int period is turned into a string before binding, and the same conversion
                // is used for both statements, so both updates match on the same value.
                sqlcmd.Parameters.AddWithValue("@evaluationdate", nEvaluationdate.ToString(mg.Cu()));

                SqlCommand sqlcmd1 = sqlconn.CreateCommand();
                sqlcmd1.CommandType = CommandType.Text;
                sqlcmd1.CommandText = "UPDATE kh_evaluation SET [数据锁定]=@lock where [考核周期]=@evaluationdate";
                sqlcmd1.Parameters.AddWithValue("@lock", strLock);
                sqlcmd1.Parameters.AddWithValue("@evaluationdate", nEvaluationdate.ToString(mg.Cu()));

                try
                {
                    if (sqlconn.State == ConnectionState.Closed)
                    {
                        sqlconn.Open();
                    }
                    // SuccessRows counts only the settings-row update, yet the score-row update
                    // below runs regardless. A period that has score rows but no settings row
                    // therefore still has its rows relocked, while SuccessRows stays 0.
                    trinfo.SuccessRows = sqlcmd.ExecuteNonQuery();
                    sqlcmd1.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("kh_evaluationDAO.cs lockevaluationdate", ex.Message);
                    trinfo.StrException = "锁定考核周期异常。";
                    return trinfo;
                }
            }
            return trinfo;

        }

        /// <summary>
        /// 插入项目kh_evaluation
        /// </summary>
        /// <param name="strproject">项目</param>
        public GARTATRO.Model.TransitInfo InsProject(string strproject)
        {
            // Adds one nullable float column to kh_evaluation, named after the project; existing
            // rows get NULL in it. The bracketing matches Addevaluation and Updateevaluation, so
            // all three address the same identifier for the same name.
            trinfo = new GARTATRO.Model.TransitInfo();

            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcmd = sqlconn.CreateCommand();
                sqlcmd.CommandType = CommandType.Text;
                sqlcmd.CommandText = "alter table [kh_evaluation] add [" + (strproject ?? "").Replace("]", "]]") + "] [float] null";

                try
                {
                    if (sqlconn.State == ConnectionState.Closed)
                    {
                        sqlconn.Open();
                    }
                    // The DDL row count is not kept, so SuccessRows stays as constructed. Success
                    // shows only as StrException remaining unset. Adding a name that already
                    // exists fails and is reported through the catch.
                    sqlcmd.ExecuteNonQuery();

                }
                catch (Exception ex)
                {
                    exlog.InsException("evaluationDAO.cs insproject", ex.Message);
                    trinfo.StrException = "插入项目异常。";
                    return trinfo;
                }
            }
            return trinfo;

        }
        /// <summary>
        /// 删除项目kh_evaluation
        /// </summary>
        /// <param name="strProject">项目</param>
        public GARTATRO.Model.TransitInfo DelProject(string strProject)
        {
            // Drops the named project column together with every score stored in it. Afterwards,
            // any project-definition row whose 列名 still names that column makes the methods that
            // append 列名 fail at their fill.
            trinfo = new GARTATRO.Model.TransitInfo();

            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcmd = sqlconn.CreateCommand();
                sqlcmd.CommandType = CommandType.Text;
                // The escaping is the same as in InsProject, so a name passes through both methods
                // unchanged and reaches the same column.
                sqlcmd.CommandText = "alter table [kh_evaluation] drop column [" + (strProject ?? "").Replace("]", "]]") + "] ";

                try
                {
                    if (sqlconn.State == ConnectionState.Closed)
                    {
                        sqlconn.Open();
                    }
                    sqlcmd.ExecuteNonQuery();

                }
                catch (Exception ex)
                {
                    exlog.InsException("evaluationDAO.cs delproject", ex.Message);
                    trinfo.StrException = "删除项目异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 按考核周期返回考核周期设置
        /// </summary>
        /// <param name="strEvaluationdate">考核周期</param>
        public GARTATRO.Model.DataSetInfo SelectEvaluationDateYear(string strEvaluationdate)
        {
            // Same statement and result shape as SelectEvaluationDate(string), including the
            // logged tag. Only the text placed in StrException differs.
            dsinfo = new GARTATRO.Model.DataSetInfo();

            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcmd = sqlconn.CreateCommand();

                sqlcmd.CommandText = "select * from [kh_evaluationset] where evaluationdate=@evaluationdate";
                sqlcmd.Parameters.AddWithValue("@evaluationdate", strEvaluationdate);

                SqlDataAdapter sqlda = new SqlDataAdapter();
                DataSet ds = new DataSet();

                sqlda.SelectCommand = sqlcmd;

                try
                {

                    sqlda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("kh_evaluationDAO.cs selectevaluationdate", ex.Message);
                    dsinfo.StrException = "查询考核周期异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }


        /// <summary>
        /// 考核管理前台:检查date 和人员编号是否存在，
        /// </summary>
        /// <param name="strStaff">人员编号</param>
        /// <param name="strEvaluationdate1">考核周期起始</param>
        /// <param name="strEvaluationdate2">考核周期结束</param>
        /// <param name="strLeveler">评价人</param>
        public int SelectConn(String strStaff, int strEvaluationdate1, int strEvaluationdate2, string strLeveler)
        {
            // Counts one evaluator's rows in an inclusive period range whose staff number equals
            // strStaff or whose name contains it. Its WHERE clause is the one used by the paged
            // SelectEvaluation overload that takes an evaluator, so the count and the pages
            // describe the same rows.
            int n = 0;
            trinfo = new GARTATRO.Model.TransitInfo();

            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcmd = sqlconn.CreateCommand();

                // strStaff "12" matches staff number "12" exactly, or any name containing "12". An
                // empty strStaff gives the pattern "%%", which every non-NULL name satisfies, so
                // the count then covers everyone in the range. '%' and '_' inside strStaff keep
                // their LIKE meaning.
                sqlcmd.CommandText = "select count(*) from kh_evaluation where (([人员编号]=@staff) OR ([姓名] LIKE @staffname)) AND [考核周期]>=@date1 AND [考核周期]<=@date2 AND [评价人]=@leveler";
                sqlcmd.Parameters.AddWithValue("@staff", strStaff);
                sqlcmd.Parameters.AddWithValue("@staffname", "%" + strStaff + "%");
                sqlcmd.Parameters.AddWithValue("@date1", strEvaluationdate1);
                sqlcmd.Parameters.AddWithValue("@date2", strEvaluationdate2);
                sqlcmd.Parameters.AddWithValue("@leveler", strLeveler);
                sqlcmd.CommandType = CommandType.Text;




                try
                {
                    if (sqlconn.State == ConnectionState.Closed)
                    {
                        sqlconn.Open();
                    }
                    n = Convert.ToInt32(sqlcmd.ExecuteScalar(), mg.Cu());
                }
                catch (Exception ex)
                {
                    exlog.InsException("kh_evaluationDAO.cs.cs selectconn", ex.Message);
                    // A failure is logged and returns 0, the same value as "no matching rows".
                    return 0;
                }
            }
            return n;
        }

        /// <summary>
        /// 协助对象：检查date 和人员编号是否存在，
        /// </summary>
        /// <param name="strStaff">人员编号</param>
        /// <param name="strEvaluationdate1">考核周期起始</param>
        /// <param name="strEvaluationdate2">考核周期结束</param>
        public int SelectConn(String strStaff, int strEvaluationdate1, int strEvaluationdate2)
        {
            // The same count without the evaluator condition. It uses the filter of the
            // five-argument paged SelectEvaluation.
            int n = 0;
            trinfo = new GARTATRO.Model.TransitInfo();

            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcmd = sqlconn.CreateCommand();
                sqlcmd.CommandText = "select count(*) from kh_evaluation where (([人员编号]=@staff) OR ([姓名] LIKE @staffname)) AND [考核周期]>=@date1 AND [考核周期]<=@date2";
                sqlcmd.Parameters.AddWithValue("@staff", strStaff);
                sqlcmd.Parameters.AddWithValue("@staffname", "%" + strStaff + "%");
                sqlcmd.Parameters.AddWithValue("@date1", strEvaluationdate1);
                sqlcmd.Parameters.AddWithValue("@date2", strEvaluationdate2);
                sqlcmd.CommandType = CommandType.Text;




                try
                {
                    if (sqlconn.State == ConnectionState.Closed)
                    {
                        sqlconn.Open();
                    }
                    n = Convert.ToInt32(sqlcmd.ExecuteScalar(), mg.Cu());
                }
                catch (Exception ex)
                {
                    exlog.InsException("kh_evaluationDAO.cs.cs selectconn", ex.Message);
                    return 0;
                }
            }
            return n;
        }

        /// <summary>
        /// 考核管理，查询一级评价情况
        /// </summary>
        /// <param name="strStaff">人员编号</param>
        /// <param name="strEvaluationdate1">考核周期起始</param>
        /// <param name="strEvaluationdate2">考核周期结束</param>
        public int SelectConnA(String strStaff, int strEvaluationdate1, int strEvaluationdate2)
        {
            // Person-and-range count that leaves out evaluators '0', '1' and '2', and NULL. It
            // uses the filter of the paged SelectEvaluationA.
            int n = 0;
            trinfo = new GARTATRO.Model.TransitInfo();

            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcmd = sqlconn.CreateCommand();

                sqlcmd.CommandText = "select count(*) from kh_evaluation where (([人员编号]=@staff) OR ([姓名] LIKE @staffname)) AND [考核周期]>=@date1 AND [考核周期]<=@date2 AND [评价人]!='0' AND [评价人]!='1' AND [评价人]!='2'";
                sqlcmd.Parameters.AddWithValue("@staff", strStaff);
                sqlcmd.Parameters.AddWithValue("@staffname", "%" + strStaff + "%");
                sqlcmd.Parameters.AddWithValue("@date1", strEvaluationdate1);
                sqlcmd.Parameters.AddWithValue("@date2", strEvaluationdate2);
                sqlcmd.CommandType = CommandType.Text;




                try
                {
                    if (sqlconn.State == ConnectionState.Closed)
                    {
                        sqlconn.Open();
                    }
                    n = Convert.ToInt32(sqlcmd.ExecuteScalar(), mg.Cu());
                }
                catch (Exception ex)
                {
                    exlog.InsException("kh_evaluationDAO.cs.cs selectconn", ex.Message);
                    return 0;
                }
            }
            return n;
        }

        /// <summary>
        /// 考核管理:检查date 和人员编号(部门编号)是否存在，
        /// </summary>
        /// <param name="strStaff">人员编号</param>
        /// <param name="strDepartment">部门编号</param>
        /// <param name="strEvaluationdate1">考核周期起始</param>
        /// <param name="strEvaluationdate2">考核周期结束</param>
        /// <param name="strLeveler">评价人</param>
        public int SelectConnDep(String strStaff, string strDepartment, int strEvaluationdate1, int strEvaluationdate2, string strLeveler)
        {
            // Adds an exact department match to the one-evaluator count. It uses the filter that
            // the seven-argument SelectEvaluationDep pages through.
            int n = 0;
            trinfo = new GARTATRO.Model.TransitInfo();

            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcmd = sqlconn.CreateCommand();

                sqlcmd.CommandText = "select count(*) from kh_evaluation where (([人员编号]=@staff) OR ([姓名] LIKE @staffname)) AND [考核周期]>=@date1 AND [考核周期]<=@date2 AND [所属机构]=@department AND [评价人]=@leveler";
                sqlcmd.Parameters.AddWithValue("@staff", strStaff);
                sqlcmd.Parameters.AddWithValue("@staffname", "%" + strStaff + "%");
                sqlcmd.Parameters.AddWithValue("@date1", strEvaluationdate1);
                sqlcmd.Parameters.AddWithValue("@date2", strEvaluationdate2);
                sqlcmd.Parameters.AddWithValue("@department", strDepartment);
                sqlcmd.Parameters.AddWithValue("@leveler", strLeveler);
                sqlcmd.CommandType = CommandType.Text;



                try
                {
                    if (sqlconn.State == ConnectionState.Closed)
                    {
                        sqlconn.Open();
                    }
                    n = Convert.ToInt32(sqlcmd.ExecuteScalar(), mg.Cu());
                }
                catch (Exception ex)
                {
                    exlog.InsException("kh_evaluationDAO.cs.cs selectconn", ex.Message);
                    return 0;
                }
            }
            return n;
        }
        /// <summary>
        /// 机构负责人前台:检查date 和人员编号(部门编号)是否存在，
        /// </summary>
        /// <param name="strStaff">人员编号</param>
        /// <param name="strDepartment">部门编号</param>
        /// <param name="strEvaluationdate1">考核周期起始</param>
        /// <param name="strEvaluationdate2">考核周期结束</param>
        public int SelectConnDep(String strStaff, string strDepartment, int strEvaluationdate1, int strEvaluationdate2)
        {
            // Department-and-person count with no evaluator condition. It pairs with the
            // six-argument paged SelectEvaluationDep.
            int n = 0;
            trinfo = new GARTATRO.Model.TransitInfo();

            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcmd = sqlconn.CreateCommand();

                sqlcmd.CommandText = "select count(*) from kh_evaluation where (([人员编号]=@staff) OR ([姓名] LIKE @staffname)) AND [考核周期]>=@date1 AND [考核周期]<=@date2 AND [所属机构]=@department";
                sqlcmd.Parameters.AddWithValue("@staff", strStaff);
                sqlcmd.Parameters.AddWithValue("@staffname", "%" + strStaff + "%");
                sqlcmd.Parameters.AddWithValue("@date1", strEvaluationdate1);
                sqlcmd.Parameters.AddWithValue("@date2", strEvaluationdate2);
                sqlcmd.Parameters.AddWithValue("@department", strDepartment);
                sqlcmd.CommandType = CommandType.Text;



                try
                {
                    if (sqlconn.State == ConnectionState.Closed)
                    {
                        sqlconn.Open();
                    }
                    n = Convert.ToInt32(sqlcmd.ExecuteScalar(), mg.Cu());
                }
                catch (Exception ex)
                {
                    exlog.InsException("kh_evaluationDAO.cs.cs selectconn", ex.Message);
                    return 0;
                }
            }
            return n;
        }
        /// <summary>
        /// 查询一级评价的记录
        /// </summary>
        /// <param name="strStaff">人员编号</param>
        /// <param name="strDepartment">部门编号</param>
        /// <param name="strEvaluationdate1">考核周期起始</param>
        /// <param name="strEvaluationdate2">考核周期结束</param>
        public int SelectConnDepA(String strStaff, string strDepartment, int strEvaluationdate1, int strEvaluationdate2)
        {
            // Department-and-person count that excludes evaluators '0', '1' and '2'. It pairs with
            // the paged SelectEvaluationDepA.
            int n = 0;
            trinfo = new GARTATRO.Model.TransitInfo();

            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcmd = sqlconn.CreateCommand();

                sqlcmd.CommandText = "select count(*) from kh_evaluation where (([人员编号]=@staff) OR ([姓名] LIKE @staffname)) AND [考核周期]>=@date1 AND [考核周期]<=@date2 AND [所属机构]=@department AND [评价人]!='0' AND [评价人]!='1' AND [评价人]!='2'";
                sqlcmd.Parameters.AddWithValue("@staff", strStaff);
                sqlcmd.Parameters.AddWithValue("@staffname", "%" + strStaff + "%");
                sqlcmd.Parameters.AddWithValue("@date1", strEvaluationdate1);
                sqlcmd.Parameters.AddWithValue("@date2", strEvaluationdate2);
                sqlcmd.Parameters.AddWithValue("@department", strDepartment);
                sqlcmd.CommandType = CommandType.Text;



                try
                {
                    if (sqlconn.State == ConnectionState.Closed)
                    {
                        sqlconn.Open();
                    }
                    n = Convert.ToInt32(sqlcmd.ExecuteScalar(), mg.Cu());
                }
                catch (Exception ex)
                {
                    exlog.InsException("kh_evaluationDAO.cs.cs selectconn", ex.Message);
                    return 0;
                }
            }
            return n;
        }

        /// <summary>
        /// 考核管理前台:查询按科室查询记录
        /// </summary>
        /// <param name="nStar">起始行</param>
        /// <param name="Record_Per_Page">记录数</param>
        /// <param name="strStaff">人员编号</param>
        /// <param name="strDepartment">部门编号</param>     
        /// <param name="strEvaluationdate1">考核周期起始</param>
        /// <param name="strEvaluationdate2">考核周期结束</param>
        /// <param name="strLeveler">评价人</param>
        public GARTATRO.Model.DataSetInfo SelectEvaluationDep(int nStar, int Record_Per_Page, String strStaff, string strDepartment, int strEvaluationdate1, int strEvaluationdate2, string strLeveler)
        {

            // Returns one page of a department's rows for one evaluator, highest id first. Each
            // row has eight fixed columns followed by the department's project columns.
            dsinfo = projectB_DAO.Select(strDepartment);
            if (dsinfo.StrException != null)
            {
                return dsinfo;
            }
            StringBuilder str = new StringBuilder();
            // The project table is read through dsinfo before the field is replaced. dt keeps a
            // reference to that same table for the renaming step after the fill.
            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                str.Append("," + dsinfo.Ds.Tables[0].Rows[i]["列名"].ToString());
            }
            DataTable dt = dsinfo.Ds.Tables[0];
            // From here on the field holds a new object. A failed fill therefore returns no
            // project table, unlike SelectEvaluation(period, department, evaluator).
            dsinfo = new GARTATRO.Model.DataSetInfo();

            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {

                SqlCommand sqlcmd = sqlconn.CreateCommand();

                // Paging works by exclusion. The inner TOP nStar picks the nStar highest ids that
                // pass the filter, NOT IN removes them, and the outer TOP Record_Per_Page takes
                // the next highest ids. For example, nStar 20 and Record_Per_Page 10 return rows
                // 21 to 30 in descending id order, while nStar 0 excludes nothing. Both ints are
                // written into the text, and a negative value makes the statement fail inside the
                // try.
                sqlcmd.CommandText = "select TOP " + Record_Per_Page.ToString() + " [数据锁定],[id],[人员编号],[姓名],[所属机构],[考核周期],[考核得分],[考核等第] " + str.ToString()
                                          + " from kh_evaluation where ((([人员编号]=@staff) OR ([姓名] LIKE @staffname)) AND [考核周期]>=@date1 AND [考核周期]<=@date2 AND [所属机构]=@department AND [评价人]=@leveler) " +
                                             " AND ( [id] not in (select TOP " + nStar.ToString()
                                                                       + " [id] from kh_evaluation where ((([人员编号]=@staff) OR ([姓名] LIKE @staffname)) AND [考核周期]>=@date1 AND [考核周期]<=@date2 AND [所属机构]=@department AND [评价人]=@leveler) Order by [id] desc))" +
                                            " order by [id] desc";
                // Inner and outer filters read the same parameters, so each value is bound once
                // and used twice. Keeping both filters identical keeps the skipped ids drawn from
                // the same rows as the page.
                sqlcmd.Parameters.AddWithValue("@staff", strStaff);
                sqlcmd.Parameters.AddWithValue("@staffname", "%" + strStaff + "%");
                sqlcmd.Parameters.AddWithValue("@date1", strEvaluationdate1);
                sqlcmd.Parameters.AddWithValue("@date2", strEvaluationdate2);
                sqlcmd.Parameters.AddWithValue("@department", strDepartment);
                sqlcmd.Parameters.AddWithValue("@leveler", strLeveler);

                SqlDataAdapter sqlda = new SqlDataAdapter();
                sqlda.SelectCommand = sqlcmd;
                DataSet ds = new DataSet();

                try
                {
                    sqlda.Fill(ds);
                    for (var i = 0; i < dt.Rows.Count; i++)
                    {
                        // Eight fixed columns, [数据锁定] and [id] ahead of the usual six, put the
                        // first project column at index 8. With two project rows, columns 8 and 9
                        // are renamed.
                        ds.Tables[0].Columns[i + 8].ColumnName = dt.Rows[i]["字段名称"].ToString();
                    }
                    dsinfo.Ds = ds;


                }
                catch (Exception ex)
                {
                    exlog.InsException("kh_evaluationDAO.cs.cs selectevaluation", ex.Message);
                    dsinfo.StrException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 机构负责人前台:查询按科室查询记录
        /// </summary>
        /// <param name="nStar">起始行</param>
        /// <param name="Record_Per_Page">记录数</param>
        /// <param name="strStaff">人员编号</param>
        /// <param name="strDepartment">部门编号</param>
        /// <param name="strEvaluationdate1">考核周期起始</param>
        /// <param name="strEvaluationdate2">考核周期结束</param>
        public GARTATRO.Model.DataSetInfo SelectEvaluationDep(int nStar, int Record_Per_Page, String strStaff, string strDepartment, int strEvaluationdate1, int strEvaluationdate2)
        {

            // Same paging as the overload above, without the evaluator condition in either the
            // inner or the outer filter.
            dsinfo = projectB_DAO.Select(strDepartment);
            if (dsinfo.StrException != null)
            {
                return dsinfo;
            }
            StringBuilder str = new StringBuilder();
            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                str.Append("," + dsinfo.Ds.Tables[0].Rows[i]["列名"].ToString());
            }
            DataTable dt = dsinfo.Ds.Tables[0];
            dsinfo = new GARTATRO.Model.DataSetInfo();

            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {

                SqlCommand sqlcmd = sqlconn.CreateCommand();

                sqlcmd.CommandText = "select TOP " + Record_Per_Page.ToString() + " [数据锁定],[id],[人员编号],[姓名],[所属机构],[考核周期],[考核得分],[考核等第] " + str.ToString()
                                          + " from kh_evaluation where ((([人员编号]=@staff) OR ([姓名] LIKE @staffname)) AND [考核周期]>=@date1 AND [考核周期]<=@date2 AND [所属机构]=@department) " +
                                             " AND ( [id] not in (select TOP " + nStar.ToString()
                                                                       + " [id] from kh_evaluation where ((([人员编号]=@staff) OR ([姓名] LIKE @staffname)) AND [考核周期]>=@date1 AND [考核周期]<=@date2 AND [所属机构]=@department) Order by [id] desc))" +
                                            " order by [id] desc";
                sqlcmd.Parameters.AddWithValue("@staff", strStaff);
                sqlcmd.Parameters.AddWithValue("@staffname", "%" + strStaff + "%");
                sqlcmd.Parameters.AddWithValue("@date1", strEvaluationdate1);
                sqlcmd.Parameters.AddWithValue("@date2", strEvaluationdate2);
                sqlcmd.Parameters.AddWithValue("@department", strDepartment);

                SqlDataAdapter sqlda = new SqlDataAdapter();
                sqlda.SelectCommand = sqlcmd;
                DataSet ds = new DataSet();

                try
                {
                    sqlda.Fill(ds);
                    for (var i = 0; i < dt.Rows.Count; i++)
                    {
                        // Offset 8 again, since the select list starts with the same eight fixed
                        // columns.
                        ds.Tables[0].Columns[i + 8].ColumnName = dt.Rows[i]["字段名称"].ToString();
                    }
                    dsinfo.Ds = ds;


                }
                catch (Exception ex)
                {
                    exlog.InsException("kh_evaluationDAO.cs.cs selectevaluation", ex.Message);
                    dsinfo.StrException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询一级评价按科室查询记录
        /// </summary>
        /// <param name="nStar">起始</param>
        /// <param name="Record_Per_Page">记录数</param>
        /// <param name="strStaff">人员编号</param>
        /// <param name="strDepartment">部门编号</param>
        /// <param name="strEvaluationdate1">考核周期起始</param>
        /// <param name="strEvaluationdate2">考核周期结束</param>
        public GARTATRO.Model.DataSetInfo SelectEvaluationDepA(int nStar, int Record_Per_Page, String strStaff, string strDepartment, int strEvaluationdate1, int strEvaluationdate2)
        {

            // Same paging with evaluators '0', '1' and '2' excluded in both filters, so the
            // skipped ids and the page come from the same set of rows.
            dsinfo = projectB_DAO.Select(strDepartment);
            if (dsinfo.StrException != null)
            {
                return dsinfo;
            }
            StringBuilder str = new StringBuilder();
            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                str.Append("," + dsinfo.Ds.Tables[0].Rows[i]["列名"].ToString());
            }
            DataTable dt = dsinfo.Ds.Tables[0];
            dsinfo = new GARTATRO.Model.DataSetInfo();

            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {

                SqlCommand sqlcmd = sqlconn.CreateCommand();

                sqlcmd.CommandText = "select TOP " + Record_Per_Page.ToString() + " [数据锁定],[id],[人员编号],[姓名],[所属机构],[考核周期],[考核得分],[考核等第] " + str.ToString()
                                          + " from kh_evaluation where ((([人员编号]=@staff) OR ([姓名] LIKE @staffname)) AND [考核周期]>=@date1 AND [考核周期]<=@date2 AND [所属机构]=@department AND [评价人]!='0' AND [评价人]!='1' AND [评价人]!='2') " +
                                             " AND ( [id] not in (select TOP " + nStar.ToString()
                                                                       + " [id] from kh_evaluation where ((([人员编号]=@staff) OR ([姓名] LIKE @staffname)) AND [考核周期]>=@date1 AND [考核周期]<=@date2 AND [所属机构]=@department AND [评价人]!='0' AND [评价人]!='1' AND [评价人]!='2') Order by [id] desc))" +
                                            " order by [id] desc";
                sqlcmd.Parameters.AddWithValue("@staff", strStaff);
                sqlcmd.Parameters.AddWithValue("@staffname", "%" + strStaff + "%");
                sqlcmd.Parameters.AddWithValue("@date1", strEvaluationdate1);
                sqlcmd.Parameters.AddWithValue("@date2", strEvaluationdate2);
                sqlcmd.Parameters.AddWithValue("@department", strDepartment);

                SqlDataAdapter sqlda = new SqlDataAdapter();
                sqlda.SelectCommand = sqlcmd;
                DataSet ds = new DataSet();

                try
                {
                    sqlda.Fill(ds);
                    for (var i = 0; i < dt.Rows.Count; i++)
                    {
                        ds.Tables[0].Columns[i + 8].ColumnName = dt.Rows[i]["字段名称"].ToString();
                    }
                    dsinfo.Ds = ds;


                }
                catch (Exception ex)
                {
                    exlog.InsException("kh_evaluationDAO.cs.cs selectevaluation", ex.Message);
                    dsinfo.StrException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询绩效考核数据(分页)-评价人
        /// </summary>
        /// <param name="nStar">起始行</param>
        /// <param name="Record_Per_Page">记录数</param>
        /// <param name="strStaff">人员编号</param>
        /// <param name="strEvaluationdate1">考核周期起始</param>
        /// <param name="strEvaluationdate2">考核周期结束</param>
        /// <param name="strLeveler">评价人</param>
        public GARTATRO.Model.DataSetInfo SelectEvaluation(int nStar, int Record_Per_Page, String strStaff, int strEvaluationdate1, int strEvaluationdate2, string strLeveler)
        {

            // Pages one evaluator's rows across all departments. The project columns come from
            // projectB_DAO.SelectAll instead of a per-department list, so every row carries the
            // full set of project columns.
            dsinfo = projectB_DAO.SelectAll();
            if (dsinfo.StrException != null)
            {
                return dsinfo;
            }
            StringBuilder str = new StringBuilder();
            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                str.Append("," + dsinfo.Ds.Tables[0].Rows[i]["列名"].ToString());
            }
            DataTable dt = dsinfo.Ds.Tables[0];
            dsinfo = new GARTATRO.Model.DataSetInfo();

            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {

                SqlCommand sqlcmd = sqlconn.CreateCommand();

                sqlcmd.CommandText = "select TOP " + Record_Per_Page.ToString() + " [数据锁定],[id],[人员编号],[姓名],[所属机构],[考核周期],[考核得分],[考核等第] " + str.ToString()
                                          + " from kh_evaluation where ((([人员编号]=@staff) OR ([姓名] LIKE @staffname)) AND [考核周期]>=@date1 AND [考核周期]<=@date2 AND [评价人]=@leveler) " +
                                             " AND ( [id] not in (select TOP " + nStar.ToString()
                                                                       + " [id] from kh_evaluation where ((([人员编号]=@staff) OR ([姓名] LIKE @staffname)) AND [考核周期]>=@date1 AND [考核周期]<=@date2 AND [评价人]=@leveler) Order by [id] desc))" +
                                             " order by [id] desc";
                sqlcmd.Parameters.AddWithValue("@staff", strStaff);
                sqlcmd.Parameters.AddWithValue("@staffname", "%" + strStaff + "%");
                sqlcmd.Parameters.AddWithValue("@date1", strEvaluationdate1);
                sqlcmd.Parameters.AddWithValue("@date2", strEvaluationdate2);
                sqlcmd.Parameters.AddWithValue("@leveler", strLeveler);

                SqlDataAdapter sqlda = new SqlDataAdapter();
                sqlda.SelectCommand = sqlcmd;
                DataSet ds = new DataSet();

                try
                {
                    sqlda.Fill(ds);
                    for (var i = 0; i < dt.Rows.Count; i++)
                    {
                        // With SelectAll, the number of renamed columns equals the total number of
                        // project rows, starting again at index 8.
                        ds.Tables[0].Columns[i + 8].ColumnName = dt.Rows[i]["字段名称"].ToString();
                    }
                    dsinfo.Ds = ds;


                }
                catch (Exception ex)
                {
                    exlog.InsException("kh_evaluationDAO.cs.cs selectevaluation", ex.Message);
                    dsinfo.StrException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        ///查询绩效考核数据(分页)
        /// </summary>
        /// <param name="nStar">起始行</param>
        /// <param name="Record_Per_Page">记录数</param>
        /// <param name="strStaff">人员编号</param>
        /// <param name="strEvaluationdate1">考核周期起始</param>
        /// <param name="strEvaluationdate2">考核周期结束</param>
        public GARTATRO.Model.DataSetInfo SelectEvaluation(int nStar, int Record_Per_Page, String strStaff, int strEvaluationdate1, int strEvaluationdate2)
        {

            // Pages all of one person's rows in the range, every evaluator and every department,
            // using the full project column set.
            dsinfo = projectB_DAO.SelectAll();
            if (dsinfo.StrException != null)
            {
                return dsinfo;
            }
            StringBuilder str = new StringBuilder();
            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                str.Append("," + dsinfo.Ds.Tables[0].Rows[i]["列名"].ToString());
            }
            DataTable dt = dsinfo.Ds.Tables[0];
            dsinfo = new GARTATRO.Model.DataSetInfo();

            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {

                SqlCommand sqlcmd = sqlconn.CreateCommand();

                sqlcmd.CommandText = "select TOP " + Record_Per_Page.ToString() + " [数据锁定],[id],[人员编号],[姓名],[所属机构],[考核周期],[考核得分],[考核等第] " + str.ToString()
                                          + " from kh_evaluation where ((([人员编号]=@staff) OR ([姓名] LIKE @staffname)) AND [考核周期]>=@date1 AND [考核周期]<=@date2) " +
                                             " AND ( [id] not in (select TOP " + nStar.ToString()
                                                                       + " [id] from kh_evaluation where ((([人员编号]=@staff) OR ([姓名] LIKE @staffname)) AND [考核周期]>=@date1 AND [考核周期]<=@date2) Order by [id] desc))" +
                                             " order by [id] desc";
                sqlcmd.Parameters.AddWithValue("@staff", strStaff);
                sqlcmd.Parameters.AddWithValue("@staffname", "%" + strStaff + "%");
                sqlcmd.Parameters.AddWithValue("@date1", strEvaluationdate1);
                sqlcmd.Parameters.AddWithValue("@date2", strEvaluationdate2);

                SqlDataAdapter sqlda = new SqlDataAdapter();
                sqlda.SelectCommand = sqlcmd;
                DataSet ds = new DataSet();

                try
                {
                    sqlda.Fill(ds);
                    for (var i = 0; i < dt.Rows.Count; i++)
                    {
                        ds.Tables[0].Columns[i + 8].ColumnName = dt.Rows[i]["字段名称"].ToString();
                    }
                    dsinfo.Ds = ds;


                }
                catch (Exception ex)
                {
                    exlog.InsException("kh_evaluationDAO.cs.cs selectevaluation", ex.Message);
                    dsinfo.StrException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询绩效考核数据(分页)-协助对象=》非一级
        /// </summary>
        /// <param name="nStar">起始行</param>
        /// <param name="Record_Per_Page">记录数</param>
        /// <param name="strStaff">人员编号</param>
        /// <param name="strEvaluationdate1">考核周期起始</param>
        /// <param name="strEvaluationdate2">考核周期结束</param>
        public GARTATRO.Model.DataSetInfo SelectEvaluationA(int nStar, int Record_Per_Page, String strStaff, int strEvaluationdate1, int strEvaluationdate2)
        {

            // Pages one person's rows in the range excluding evaluators '0', '1' and '2', both in
            // the skipped ids and in the page, with the full project column set.
            dsinfo = projectB_DAO.SelectAll();
            if (dsinfo.StrException != null)
            {
                return dsinfo;
            }
            StringBuilder str = new StringBuilder();
            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                str.Append("," + dsinfo.Ds.Tables[0].Rows[i]["列名"].ToString());
            }
            DataTable dt = dsinfo.Ds.Tables[0];
            dsinfo = new GARTATRO.Model.DataSetInfo();

            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {

                SqlCommand sqlcmd = sqlconn.CreateCommand();

                sqlcmd.CommandText = "select TOP " + Record_Per_Page.ToString() + " [数据锁定],[id],[人员编号],[姓名],[所属机构],[考核周期],[考核得分],[考核等第] " + str.ToString()
                                          + " from kh_evaluation where ((([人员编号]=@staff) OR ([姓名] LIKE @staffname)) AND [考核周期]>=@date1 AND [考核周期]<=@date2 AND [评价人]!='0' AND [评价人]!='1' AND [评价人]!='2') " +
                                             " AND ( [id] not in (select TOP " + nStar.ToString()
                                                                       + " [id] from kh_evaluation where ((([人员编号]=@staff) OR ([姓名] LIKE @staffname)) AND [考核周期]>=@date1 AND [考核周期]<=@date2 AND [评价人]!='0' AND [评价人]!='1' AND [评价人]!='2') Order by [id] desc))" +
                                             " order by [id] desc";
                sqlcmd.Parameters.AddWithValue("@staff", strStaff);
                sqlcmd.Parameters.AddWithValue("@staffname", "%" + strStaff + "%");
                sqlcmd.Parameters.AddWithValue("@date1", strEvaluationdate1);
                sqlcmd.Parameters.AddWithValue("@date2", strEvaluationdate2);

                sqlcmd.Parameters.AddWithValue("@Record_Per_Page", Record_Per_Page);
                sqlcmd.Parameters.AddWithValue("@nStar", nStar);

                SqlDataAdapter sqlda = new SqlDataAdapter();
                sqlda.SelectCommand = sqlcmd;
                DataSet ds = new DataSet();

                try
                {
                    sqlda.Fill(ds);
                    for (var i = 0; i < dt.Rows.Count; i++)
                    {
                        ds.Tables[0].Columns[i + 8].ColumnName = dt.Rows[i]["字段名称"].ToString();
                    }
                    dsinfo.Ds = ds;


                }
                catch (Exception ex)
                {
                    exlog.InsException("kh_evaluationDAO.cs.cs selectevaluation", ex.Message);
                    dsinfo.StrException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        ///考核管理前台:查询按机构(科室)考核结果可选项
        ///项目结果可选项：查询员工对某科室在考核期间（2个起始周期）评价结果中的机构列表，		
        /// </summary>
        /// <param name="strStaff">人员编号</param>
        /// <param name="strDepartment">部门编号</param>
        /// <param name="strEvaluationdate1">考核周期起始</param>
        /// <param name="strEvaluationdate2">考核周期结束</param>
        /// <param name="strLeveler">评价人</param>
        public GARTATRO.Model.DataSetInfo SelectEvaluationDep(string strStaff, string strDepartment, int strEvaluationdate1, int strEvaluationdate2, string strLeveler)
        {

            // Returns all matching rows of one department and one evaluator, without paging and
            // without [id], ordered by period and then by grade.
            dsinfo = projectB_DAO.Select(strDepartment);
            if (dsinfo.StrException != null)
            {
                return dsinfo;
            }
            StringBuilder str = new StringBuilder();
            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                str.Append("," + dsinfo.Ds.Tables[0].Rows[i]["列名"].ToString());
            }
            DataTable dt = dsinfo.Ds.Tables[0];
            dsinfo = new GARTATRO.Model.DataSetInfo();

            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {

                SqlCommand sqlcmd = sqlconn.CreateCommand();

                // select[数据锁定] without a space is still valid T-SQL. The fixed list here has seven
                // columns, so project columns start at index 7. Each appended 列名 already begins
                // with a comma, so no separator is missing.
                sqlcmd.CommandText = "select[数据锁定],[人员编号],[姓名],[所属机构],[考核周期],[考核得分],[考核等第]" + str.ToString()
                                          + " from kh_evaluation where (([人员编号]=@staff) OR ([姓名] LIKE @staffname)) AND [考核周期]>=@date1 AND [考核周期]<=@date2 AND [所属机构]=@Department AND [评价人]=@Leveler order by [考核周期],[考核等第]";
                sqlcmd.Parameters.AddWithValue("@staff", strStaff);
                sqlcmd.Parameters.AddWithValue("@staffname", "%" + strStaff + "%");
                sqlcmd.Parameters.AddWithValue("@date1", strEvaluationdate1);
                sqlcmd.Parameters.AddWithValue("@date2", strEvaluationdate2);
                sqlcmd.Parameters.AddWithValue("@Department", strDepartment);
                sqlcmd.Parameters.AddWithValue("@Leveler", strLeveler);

                SqlDataAdapter sqlda = new SqlDataAdapter();
                sqlda.SelectCommand = sqlcmd;
                DataSet ds = new DataSet();

                try
                {
                    sqlda.Fill(ds);
                    for (var i = 0; i < dt.Rows.Count; i++)
                    {
                        // With two project rows, columns 7 and 8 are renamed to their 字段名称.
                        ds.Tables[0].Columns[i + 7].ColumnName = dt.Rows[i]["字段名称"].ToString();
                    }
                    dsinfo.Ds = ds;


                }
                catch (Exception ex)
                {
                    exlog.InsException("kh_evaluationDAO.cs selectevaluation", ex.Message);
                    dsinfo.StrException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        ///机构负责人前台:查询按机构(科室)考核结果可选项
        ///项目结果可选项：查询员工对某科室在考核期间（2个起始周期）评价结果中的机构列表，		
        /// </summary>
        /// <param name="strStaff">人员编号</param>
        /// <param name="strDepartment">部门编号</param>
        /// <param name="strEvaluationdate1">考核周期起始</param>
        /// <param name="strEvaluationdate2">考核周期结束</param>
        public GARTATRO.Model.DataSetInfo SelectEvaluationDep(string strStaff, string strDepartment, int strEvaluationdate1, int strEvaluationdate2)
        {

            // Unpaged department query for one person with no evaluator condition, using the
            // seven-column layout and the same ordering.
            dsinfo = projectB_DAO.Select(strDepartment);
            if (dsinfo.StrException != null)
            {
                return dsinfo;
            }
            StringBuilder str = new StringBuilder();
            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                str.Append("," + dsinfo.Ds.Tables[0].Rows[i]["列名"].ToString());
            }
            DataTable dt = dsinfo.Ds.Tables[0];
            dsinfo = new GARTATRO.Model.DataSetInfo();

            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {

                SqlCommand sqlcmd = sqlconn.CreateCommand();

                sqlcmd.CommandText = "select[数据锁定],[人员编号],[姓名],[所属机构],[考核周期],[考核得分],[考核等第]" + str.ToString()
                                          + " from kh_evaluation where (([人员编号]=@staff) OR ([姓名] LIKE @staffname)) AND [考核周期]>=@date1 AND [考核周期]<=@date2 AND [所属机构]=@Department order by [考核周期],[考核等第]";
                sqlcmd.Parameters.AddWithValue("@staff", strStaff);
                sqlcmd.Parameters.AddWithValue("@staffname", "%" + strStaff + "%");
                sqlcmd.Parameters.AddWithValue("@date1", strEvaluationdate1);
                sqlcmd.Parameters.AddWithValue("@date2", strEvaluationdate2);
                sqlcmd.Parameters.AddWithValue("@Department", strDepartment);

                SqlDataAdapter sqlda = new SqlDataAdapter();
                sqlda.SelectCommand = sqlcmd;
                DataSet ds = new DataSet();

                try
                {
                    sqlda.Fill(ds);
                    for (var i = 0; i < dt.Rows.Count; i++)
                    {
                        ds.Tables[0].Columns[i + 7].ColumnName = dt.Rows[i]["字段名称"].ToString();
                    }
                    dsinfo.Ds = ds;


                }
                catch (Exception ex)
                {
                    exlog.InsException("kh_evaluationDAO.cs selectevaluation", ex.Message);
                    dsinfo.StrException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        ///协助对象-查询按机构(科室)考核结果可选项【非一级】
        ///项目结果可选项：查询员工对某科室在考核期间（2个起始周期）评价结果中的机构列表，		
        /// </summary>
        /// <param name="strStaff">人员编号</param>
        /// <param name="strDepartment">部门编号</param>
        /// <param name="strEvaluationdate1">考核周期起始</param>
        /// <param name="strEvaluationdate2">考核周期结束</param>
        public GARTATRO.Model.DataSetInfo SelectEvaluationDepA(string strStaff, string strDepartment, int strEvaluationdate1, int strEvaluationdate2)
        {

            // Unpaged department query that excludes evaluators '0', '1' and '2', using the
            // seven-column layout.
            dsinfo = projectB_DAO.Select(strDepartment);
            if (dsinfo.StrException != null)
            {
                return dsinfo;
            }
            StringBuilder str = new StringBuilder();
            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                str.Append("," + dsinfo.Ds.Tables[0].Rows[i]["列名"].ToString());
            }
            DataTable dt = dsinfo.Ds.Tables[0];
            dsinfo = new GARTATRO.Model.DataSetInfo();

            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {

                SqlCommand sqlcmd = sqlconn.CreateCommand();

                sqlcmd.CommandText = "select[数据锁定],[人员编号],[姓名],[所属机构],[考核周期],[考核得分],[考核等第]" + str.ToString()
                                          + " from kh_evaluation where (([人员编号]=@staff) OR ([姓名] LIKE @staffname)) AND [考核周期]>=@date1 AND [考核周期]<=@date2 AND [所属机构]=@Department AND [评价人]!='0' AND [评价人]!='1' AND [评价人]!='2' order by [考核周期],[考核等第]";
                sqlcmd.Parameters.AddWithValue("@staff", strStaff);
                sqlcmd.Parameters.AddWithValue("@staffname", "%" + strStaff + "%");
                sqlcmd.Parameters.AddWithValue("@date1", strEvaluationdate1);
                sqlcmd.Parameters.AddWithValue("@date2", strEvaluationdate2);
                sqlcmd.Parameters.AddWithValue("@Department", strDepartment);

                SqlDataAdapter sqlda = new SqlDataAdapter();
                sqlda.SelectCommand = sqlcmd;
                DataSet ds = new DataSet();

                try
                {
                    sqlda.Fill(ds);
                    for (var i = 0; i < dt.Rows.Count; i++)
                    {
                        ds.Tables[0].Columns[i + 7].ColumnName = dt.Rows[i]["字段名称"].ToString();
                    }
                    dsinfo.Ds = ds;


                }
                catch (Exception ex)
                {
                    exlog.InsException("kh_evaluationDAO.cs selectevaluation", ex.Message);
                    dsinfo.StrException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询绩效考核数据-评价人
        /// </summary>
        /// <param name="strStaff">人员编号</param>
        /// <param name="strEvaluationdate1">考核周期起始</param>
        /// <param name="strEvaluationdate2">考核周期结束</param>
        /// <param name="strLeveler">评价人</param>
        public GARTATRO.Model.DataSetInfo SelectEvaluationA(string strStaff, int strEvaluationdate1, int strEvaluationdate2, string strLeveler)
        {

            // Unpaged query over all departments for one evaluator. Its project columns come from
            // SelectAll.
            dsinfo = projectB_DAO.SelectAll();
            if (dsinfo.StrException != null)
            {
                return dsinfo;
            }
            StringBuilder str = new StringBuilder();
            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                str.Append("," + dsinfo.Ds.Tables[0].Rows[i]["列名"].ToString());
            }
            DataTable dt = dsinfo.Ds.Tables[0];
            dsinfo = new GARTATRO.Model.DataSetInfo();

            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {

                SqlCommand sqlcmd = sqlconn.CreateCommand();

                sqlcmd.CommandText = "select[数据锁定],[人员编号],[姓名],[所属机构],[考核周期],[考核得分],[考核等第]" + str.ToString()
                                          + " from kh_evaluation where (([人员编号]=@staff) OR ([姓名] LIKE @staffname)) AND [考核周期]>=@date1 AND [考核周期]<=@date2  AND [评价人]=@leveler order by [考核周期],[考核等第]";
                sqlcmd.Parameters.AddWithValue("@staff", strStaff);
                sqlcmd.Parameters.AddWithValue("@staffname", "%" + strStaff + "%");
                sqlcmd.Parameters.AddWithValue("@date1", strEvaluationdate1);
                sqlcmd.Parameters.AddWithValue("@date2", strEvaluationdate2);
                sqlcmd.Parameters.AddWithValue("@leveler", strLeveler);

                SqlDataAdapter sqlda = new SqlDataAdapter();
                sqlda.SelectCommand = sqlcmd;
                DataSet ds = new DataSet();

                try
                {
                    sqlda.Fill(ds);
                    for (var i = 0; i < dt.Rows.Count; i++)
                    {
                        ds.Tables[0].Columns[i + 7].ColumnName = dt.Rows[i]["字段名称"].ToString();
                    }
                    dsinfo.Ds = ds;


                }
                catch (Exception ex)
                {
                    exlog.InsException("kh_evaluationDAO.cs selectevaluation", ex.Message);
                    dsinfo.StrException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        ///查询绩效考核数据-协助对象
        /// </summary>
        /// <param name="strStaff">人员编号</param>
        /// <param name="strEvaluationdate1">考核周期起始</param>
        /// <param name="strEvaluationdate2">考核周期结束</param>
        public GARTATRO.Model.DataSetInfo SelectEvaluationB(string strStaff, int strEvaluationdate1, int strEvaluationdate2)
        {

            // Unpaged query over all departments and all evaluators for one person in the range,
            // again with the SelectAll project columns and an offset of 7.
            dsinfo = projectB_DAO.SelectAll();
            if (dsinfo.StrException != null)
            {
                return dsinfo;
            }
            StringBuilder str = new StringBuilder();
            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                str.Append("," + dsinfo.Ds.Tables[0].Rows[i]["列名"].ToString());
            }
            DataTable dt = dsinfo.Ds.Tables[0];
            dsinfo = new GARTATRO.Model.DataSetInfo();

            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {

                SqlCommand sqlcmd = sqlconn.CreateCommand();

                sqlcmd.CommandText = "select[数据锁定],[人员编号],[姓名],[所属机构],[考核周期],[考核得分],[考核等第]" + str.ToString()
                                          + " from kh_evaluation where ([人员编号]=@staff OR [姓名] LIKE @staffname) AND [考核周期]>=@date1 AND [考核周期]<=@date2 order by [考核周期],[考核等第]";
                sqlcmd.Parameters.AddWithValue("@staff", strStaff);
                sqlcmd.Parameters.AddWithValue("@staffname", "%" + strStaff + "%");
                sqlcmd.Parameters.AddWithValue("@date1", strEvaluationdate1);
                sqlcmd.Parameters.AddWithValue("@date2", strEvaluationdate2);

                SqlDataAdapter sqlda = new SqlDataAdapter();
                sqlda.SelectCommand = sqlcmd;
                DataSet ds = new DataSet();

                try
                {
                    sqlda.Fill(ds);
                    for (var i = 0; i < dt.Rows.Count; i++)
                    {
                        ds.Tables[0].Columns[i + 7].ColumnName = dt.Rows[i]["字段名称"].ToString();
                    }
                    dsinfo.Ds = ds;


                }
                catch (Exception ex)
                {
                    exlog.InsException("kh_evaluationDAO.cs selectevaluation", ex.Message);
                    dsinfo.StrException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        ///考核管理前台:查询按机构(科室)考核结果可选项
        /// </summary>
        /// <param name="strStaff">人员编号</param>
        /// <param name="strDepartment">部门编号</param>
        /// <param name="strEvaluationdate1">考核周期起始</param>
        /// <param name="strEvaluationdate2">考核周期结束</param>
        /// <param name="strLeveler">评价人</param>
        public GARTATRO.Model.DataSetInfo SelectEvaluationRankDep(string strStaff, string strDepartment, int strEvaluationdate1, int strEvaluationdate2, string strLeveler)
        {
            // Lists each grade once, sorted, for the same filter as SelectEvaluationDep(staff,
            // department, from, to, evaluator). No project columns are involved, so no project
            // lookup is needed.
            dsinfo = new GARTATRO.Model.DataSetInfo();

            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {

                SqlCommand sqlcmd = sqlconn.CreateCommand();

                // As in the other LIKE filters, an empty strStaff matches every non-NULL name. In
                // that case the grade list covers the whole department and evaluator in the range.
                sqlcmd.CommandText = "select distinct [考核等第] from kh_evaluation where ([人员编号]=@staff OR [姓名] LIKE @staffname) AND [考核周期]>=@date1 AND [考核周期]<=@date2 AND [所属机构]=@Department AND [评价人]=@Leveler order by [考核等第] ";
                sqlcmd.Parameters.AddWithValue("@staff", strStaff);
                sqlcmd.Parameters.AddWithValue("@staffname", "%" + strStaff + "%");
                sqlcmd.Parameters.AddWithValue("@date1", strEvaluationdate1);
                sqlcmd.Parameters.AddWithValue("@date2", strEvaluationdate2);
                sqlcmd.Parameters.AddWithValue("@Department", strDepartment);
                sqlcmd.Parameters.AddWithValue("@Leveler", strLeveler);
                sqlcmd.CommandType = CommandType.Text;

                SqlDataAdapter sqlda = new SqlDataAdapter();
                sqlda.SelectCommand = sqlcmd;
                DataSet ds = new DataSet();

                try
                {
                    sqlda.Fill(ds);
                    dsinfo.Ds = ds;


                }
                catch (Exception ex)
                {
                    exlog.InsException("kh_evaluationDAO.cs selectevaluation", ex.Message);
                    dsinfo.StrException = "查询考核等第异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        ///机构负责人前台:查询按机构(科室)考核结果可选项
        /// </summary>
        /// <param name="strStaff">人员编号</param>
        /// <param name="strDepartment">部门编号</param>
        /// <param name="strEvaluationdate1">考核周期起始</param>
        /// <param name="strEvaluationdate2">考核周期结束</param>
        public GARTATRO.Model.DataSetInfo SelectEvaluationRankDep(string strStaff, string strDepartment, int strEvaluationdate1, int strEvaluationdate2)
        {
            // Grade list for one department and one person over the range, with no evaluator
            // condition.
            dsinfo = new GARTATRO.Model.DataSetInfo();

            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {

                SqlCommand sqlcmd = sqlconn.CreateCommand();

                sqlcmd.CommandText = "select distinct [考核等第] from kh_evaluation where ([人员编号]=@staff OR [姓名] LIKE @staffname) AND [考核周期]>=@date1 AND [考核周期]<=@date2 AND [所属机构]=@Department order by [考核等第] ";
                sqlcmd.Parameters.AddWithValue("@staff", strStaff);
                sqlcmd.Parameters.AddWithValue("@staffname", "%" + strStaff + "%");
                sqlcmd.Parameters.AddWithValue("@date1", strEvaluationdate1);
                sqlcmd.Parameters.AddWithValue("@date2", strEvaluationdate2);
                sqlcmd.Parameters.AddWithValue("@Department", strDepartment);
                sqlcmd.CommandType = CommandType.Text;

                SqlDataAdapter sqlda = new SqlDataAdapter();
                sqlda.SelectCommand = sqlcmd;
                DataSet ds = new DataSet();

                try
                {
                    sqlda.Fill(ds);
                    dsinfo.Ds = ds;


                }
                catch (Exception ex)
                {
                    exlog.InsException("kh_evaluationDAO.cs selectevaluation", ex.Message);
                    dsinfo.StrException = "查询考核等第异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        ///协助对象查询按机构(科室)考核结果可选项【非一级】
        /// </summary>
        /// <param name="strStaff">人员编号</param>
        /// <param name="strDepartment">部门编号</param>
        /// <param name="strEvaluationdate1">考核周期起始</param>
        /// <param name="strEvaluationdate2">考核周期结束</param>
        public GARTATRO.Model.DataSetInfo SelectEvaluationRankDepA(string strStaff, string strDepartment, int strEvaluationdate1, int strEvaluationdate2)
        {
            // Grade list for one department that leaves out evaluators '0', '1' and '2'; rows with
            // a NULL evaluator are also excluded by the != tests.
            dsinfo = new GARTATRO.Model.DataSetInfo();

            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {

                SqlCommand sqlcmd = sqlconn.CreateCommand();

                sqlcmd.CommandText = "select distinct [考核等第] from kh_evaluation where ([人员编号]=@staff OR [姓名] LIKE @staffname) AND [考核周期]>=@date1 AND [考核周期]<=@date2 AND [所属机构]=@Department AND [评价人]!='0' AND [评价人]!='1' AND [评价人]!='2' order by [考核等第] ";
                sqlcmd.Parameters.AddWithValue("@staff", strStaff);
                sqlcmd.Parameters.AddWithValue("@staffname", "%" + strStaff + "%");
                sqlcmd.Parameters.AddWithValue("@date1", strEvaluationdate1);
                sqlcmd.Parameters.AddWithValue("@date2", strEvaluationdate2);
                sqlcmd.Parameters.AddWithValue("@Department", strDepartment);
                sqlcmd.CommandType = CommandType.Text;

                SqlDataAdapter sqlda = new SqlDataAdapter();
                sqlda.SelectCommand = sqlcmd;
                DataSet ds = new DataSet();

                try
                {
                    sqlda.Fill(ds);
                    dsinfo.Ds = ds;


                }
                catch (Exception ex)
                {
                    exlog.InsException("kh_evaluationDAO.cs selectevaluation", ex.Message);
                    dsinfo.StrException = "查询考核等第异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        ///考核管理前台:查询按机构(科室)考核结果可选项
        /// </summary>
        /// <param name="strStaff">人员编号</param>
        /// <param name="strEvaluationdate1">考核周期起始</param>
        /// <param name="strEvaluationdate2">考核周期结束</param>
        /// <param name="strLeveler">评价人</param>
        public GARTATRO.Model.DataSetInfo SelectEvaluationRank(string strStaff, int strEvaluationdate1, int strEvaluationdate2, string strLeveler)
        {
            // Grade list for one evaluator and one person across all departments.
            dsinfo = new GARTATRO.Model.DataSetInfo();

            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {

                SqlCommand sqlcmd = sqlconn.CreateCommand();

                sqlcmd.CommandText = "select distinct [考核等第] from kh_evaluation where ([人员编号]=@staff OR [姓名] LIKE @staffname) AND [考核周期]>=@date1 AND [考核周期]<=@date2  AND [评价人]=@Leveler order by [考核等第] ";
                sqlcmd.Parameters.AddWithValue("@staff", strStaff);
                sqlcmd.Parameters.AddWithValue("@staffname", "%" + strStaff + "%");
                sqlcmd.Parameters.AddWithValue("@date1", strEvaluationdate1);
                sqlcmd.Parameters.AddWithValue("@date2", strEvaluationdate2);
                sqlcmd.Parameters.AddWithValue("@Leveler", strLeveler);
                sqlcmd.CommandType = CommandType.Text;

                SqlDataAdapter sqlda = new SqlDataAdapter();
                sqlda.SelectCommand = sqlcmd;
                DataSet ds = new DataSet();

                try
                {
                    sqlda.Fill(ds);
                    dsinfo.Ds = ds;


                }
                catch (Exception ex)
                {
                    exlog.InsException("kh_evaluationDAO.cs selectevaluation", ex.Message);
                    dsinfo.StrException = "查询考核等第异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        ///协助对象:查询按机构(科室)考核结果可选项
        /// </summary>
        /// <param name="strStaff">人员编号</param>
        /// <param name="strEvaluationdate1">考核周期起始</param>
        /// <param name="strEvaluationdate2">考核周期结束</param>
        public GARTATRO.Model.DataSetInfo SelectEvaluationRankB(string strStaff, int strEvaluationdate1, int strEvaluationdate2)
        {
            // Grade list for one person across all departments and evaluators.
            // SelectEvaluationRank(staff, from, to) runs the identical statement.
            dsinfo = new GARTATRO.Model.DataSetInfo();

            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {

                SqlCommand sqlcmd = sqlconn.CreateCommand();

                sqlcmd.CommandText = "select distinct [考核等第] from kh_evaluation where ([人员编号]=@staff OR [姓名] LIKE @staffname) AND [考核周期]>=@date1 AND [考核周期]<=@date2 order by [考核等第] ";
                sqlcmd.Parameters.AddWithValue("@staff", strStaff);
                sqlcmd.Parameters.AddWithValue("@staffname", "%" + strStaff + "%");
                sqlcmd.Parameters.AddWithValue("@date1", strEvaluationdate1);
                sqlcmd.Parameters.AddWithValue("@date2", strEvaluationdate2);

                sqlcmd.CommandType = CommandType.Text;

                SqlDataAdapter sqlda = new SqlDataAdapter();
                sqlda.SelectCommand = sqlcmd;
                DataSet ds = new DataSet();

                try
                {
                    sqlda.Fill(ds);
                    dsinfo.Ds = ds;


                }
                catch (Exception ex)
                {
                    exlog.InsException("kh_evaluationDAO.cs selectevaluation", ex.Message);
                    dsinfo.StrException = "查询考核等第异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        ///协助对象:查询按机构(科室)考核结果可选项【非一级】
        /// </summary>
        /// <param name="strStaff">人员编号</param>
        /// <param name="strEvaluationdate1">考核周期起始</param>
        /// <param name="strEvaluationdate2">考核周期结束</param>
        public GARTATRO.Model.DataSetInfo SelectEvaluationRankA(string strStaff, int strEvaluationdate1, int strEvaluationdate2)
        {
            // Grade list for one person across all departments, excluding evaluators '0', '1' and
            // '2'.
            dsinfo = new GARTATRO.Model.DataSetInfo();

            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {

                SqlCommand sqlcmd = sqlconn.CreateCommand();

                sqlcmd.CommandText = "select distinct [考核等第] from kh_evaluation where ([人员编号]=@staff OR [姓名] LIKE @staffname) AND [考核周期]>=@date1 AND [考核周期]<=@date2 AND [评价人]!='0' AND [评价人]!='1' AND [评价人]!='2' order by [考核等第] ";
                sqlcmd.Parameters.AddWithValue("@staff", strStaff);
                sqlcmd.Parameters.AddWithValue("@staffname", "%" + strStaff + "%");
                sqlcmd.Parameters.AddWithValue("@date1", strEvaluationdate1);
                sqlcmd.Parameters.AddWithValue("@date2", strEvaluationdate2);

                sqlcmd.CommandType = CommandType.Text;

                SqlDataAdapter sqlda = new SqlDataAdapter();
                sqlda.SelectCommand = sqlcmd;
                DataSet ds = new DataSet();

                try
                {
                    sqlda.Fill(ds);
                    dsinfo.Ds = ds;


                }
                catch (Exception ex)
                {
                    exlog.InsException("kh_evaluationDAO.cs selectevaluation", ex.Message);
                    dsinfo.StrException = "查询考核等第异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询考核等第
        /// </summary>
        /// <param name="strStaff">人员编号</param>
        /// <param name="strEvaluationdate1">考核周期起始</param>
        /// <param name="strEvaluationdate2">考核周期结束</param>
        public GARTATRO.Model.DataSetInfo SelectEvaluationRank(string strStaff, int strEvaluationdate1, int strEvaluationdate2)
        {
            // Runs the same statement as SelectEvaluationRankB, so identical arguments give
            // identical results.
            dsinfo = new GARTATRO.Model.DataSetInfo();

            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {

                SqlCommand sqlcmd = sqlconn.CreateCommand();

                sqlcmd.CommandText = "select distinct [考核等第] from kh_evaluation where ([人员编号]=@staff OR [姓名] LIKE @staffname) AND [考核周期]>=@date1 AND [考核周期]<=@date2 order by [考核等第] ";
                sqlcmd.Parameters.AddWithValue("@staff", strStaff);
                sqlcmd.Parameters.AddWithValue("@staffname", "%" + strStaff + "%");
                sqlcmd.Parameters.AddWithValue("@date1", strEvaluationdate1);
                sqlcmd.Parameters.AddWithValue("@date2", strEvaluationdate2);

                sqlcmd.CommandType = CommandType.Text;

                SqlDataAdapter sqlda = new SqlDataAdapter();
                sqlda.SelectCommand = sqlcmd;
                DataSet ds = new DataSet();

                try
                {
                    sqlda.Fill(ds);
                    dsinfo.Ds = ds;


                }
                catch (Exception ex)
                {
                    exlog.InsException("kh_evaluationDAO.cs selectevaluation", ex.Message);
                    dsinfo.StrException = "查询考核等第异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
    }
}
