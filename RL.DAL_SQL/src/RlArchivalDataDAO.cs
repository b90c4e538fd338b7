/*
 * Reads and writes rows of table rl_archivaldata, which the updates and deletes address by column
 * A1. Each public method that reaches the database opens its own SqlConnection from the string
 * returned by configstringDAO.DecryptLsString, runs one parameterized command, and disposes the
 * connection when its using block ends. Queries return a DataSetInfo whose Ds holds the filled
 * DataSet, and writes return a TransitInfo whose SuccessRows holds the affected row count. A
 * caught exception is logged through exlog.InsException with a location label, and a fixed message
 * is put in StrException; the partly filled result is returned instead of rethrowing, so callers
 * must check StrException. SelectListTiaojian relies on SqlXiangmu and SqlTiaojian to turn
 * page-supplied column lists and conditions into bracketed identifiers and bound parameters.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;

using System.Data;
using System.Data.SqlClient;

namespace RL.DAL_SQL
{
    /// <summary>
    /// Apart from the two result fields, every method builds all it needs from its arguments, so
    /// calls do not depend on each other's order.
    /// </summary>
    public class RlArchivalDataDAO
    {
        /// <summary>
        /// Receives a location label and the exception message from every catch block in this
        /// class, for example "rl_archivaldataDAO.cs update_jiben".
        /// </summary>
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        /// <summary>
        /// DecryptLsString is called once per method call, so each connection is built from a
        /// connection string obtained for that call.
        /// </summary>
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();


        /// <summary>
        /// Each query method replaces this with a new DataSetInfo at its start, so a later call
        /// never reuses an object a caller already holds. Only Ds or StrException is set on it.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();

        /// <summary>
        /// Each write method replaces this with a new TransitInfo at its start. Only SuccessRows or
        /// StrException is set on it.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();

        public DataSetInfo SelectList(string strStaff, string strDepartment, string strZaizhi)
        {
            dsinfo = new DataSetInfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand comm = conn.CreateCommand();
                // The same strStaff feeds an exact match on A1 and a substring match on A2, so
                // "12" finds A1 = '12' as well as any A2 containing 12. A4 and A34 must then match
                // exactly. Only the eight listed columns come back, ordered by id.
                comm.CommandText = " select id,A1,A2,A3,A4,A5,A8,A33 from rl_archivaldata  where ([A1]=@staffid OR [A2] LIKE @staff) AND [A4]=@A4 AND [A34]=@A34 order by [id]";
                comm.Parameters.AddWithValue("@staffid", strStaff);
                // Wrapping the text in % makes a contains-search. An empty strStaff gives '%%',
                // which matches every non-null A2, so the search reduces to the department and A34
                // conditions.
                comm.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                comm.Parameters.AddWithValue("@A4", strDepartment);
                comm.Parameters.AddWithValue("@A34", strZaizhi);
                da.SelectCommand = comm;

                try
                {
                    // Fill opens the closed connection itself and closes it afterwards, which is
                    // why the query methods never call Open.
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_archivaldataDAO.cs selectList", ex.Message);
                    // Ds stays unset on failure, so callers must tell failure from an empty result
                    // by StrException, not by the row count.
                    dsinfo.StrException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }


        /// <summary>
        /// select * from rl_archivaldata  where ([A1]=@staffid OR [A2] LIKE @staff) order by [id]
        /// </summary>
        public DataSetInfo SelectList(string strStaff)//返回员工列表
        {
            dsinfo = new DataSetInfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand comm = conn.CreateCommand();
                // This is the same search as the three-argument overload without the department
                // and A34 filters, so it spans all departments and every A34 value.
                comm.CommandText = " select id,A1,A2,A3,A4,A5,A8,A33 from rl_archivaldata  where ([A1]=@staffid OR [A2] LIKE @staff) order by [id]";
                comm.Parameters.AddWithValue("@staffid", strStaff);
                comm.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                da.SelectCommand = comm;

                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    // All four staff searches share this log label, so the log alone does not tell
                    // which overload failed.
                    exlog.InsException("rl_archivaldataDAO.cs selectList", ex.Message);
                    dsinfo.StrException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }


        public DataSetInfo SelectListZaizhi(string strStaff, string strZaizhi)//返回员工列表
        {
            dsinfo = new DataSetInfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand comm = conn.CreateCommand();
                // This staff search is restricted by A34 only; the department column A4 is not
                // filtered.
                comm.CommandText = " select id,A1,A2,A3,A4,A5,A8,A33 from rl_archivaldata  where ([A1]=@staffid OR [A2] LIKE @staff) AND [A34]=@A34 order by [id]";
                comm.Parameters.AddWithValue("@staffid", strStaff);
                comm.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                comm.Parameters.AddWithValue("@A34", strZaizhi);
                da.SelectCommand = comm;

                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_archivaldataDAO.cs selectList", ex.Message);
                    dsinfo.StrException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }


        public DataSetInfo SelectListDepart(string strStaff, string strDepartment)//返回员工列表
        {
            dsinfo = new DataSetInfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand comm = conn.CreateCommand();
                // This staff search is restricted by department A4 only; A34 is not filtered.
                comm.CommandText = " select id,A1,A2,A3,A4,A5,A8,A33 from rl_archivaldata  where ([A1]=@staffid OR [A2] LIKE @staff) AND [A4]=@A4  order by [id]";
                comm.Parameters.AddWithValue("@staffid", strStaff);
                comm.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                comm.Parameters.AddWithValue("@A4", strDepartment);
                da.SelectCommand = comm;

                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_archivaldataDAO.cs selectList", ex.Message);
                    dsinfo.StrException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// Runs a free-form search built from a condition and a column list. A1 and A2 always come
        /// first, and rows are ordered by A1.
        /// </summary>
        public DataSetInfo SelectListTiaojian(string strTiaojian, string strXiangmu)//返回员工列表
        {
            dsinfo = new DataSetInfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                try
                {
                    // The adapter creates its SelectCommand here, so SqlTiaojian can add its @t
                    // parameters to that same command before Fill runs.
                    SqlDataAdapter sda = new SqlDataAdapter("", conn);
                    // For example, strXiangmu ",A5,A8" and strTiaojian "[A4]='HR' AND [A34]='1'"
                    // give "select A1,A2 ,[A5],[A8] from rl_archivaldata where 1=1 AND [A4]=@t0
                    // AND [A34]=@t1 order by [A1]". Here @t0 is bound to HR and @t1 to 1.
                    sda.SelectCommand.CommandText = "select A1,A2 " + SqlXiangmu(strXiangmu, "") + " from rl_archivaldata  where " + SqlTiaojian(sda.SelectCommand, strTiaojian, "") + "  order by [A1]";
                    DataSet ds = new DataSet();
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    // A condition that SqlTiaojian refuses raises ArgumentException inside the
                    // try, so it ends up here. It is logged and reported as a query error and
                    // never thrown to the caller.
                    exlog.InsException("rl_archivaldataDAO.cs selectList_tiaojian", ex.Message);
                    dsinfo.StrException = "查询数据异常。";
                    return dsinfo;
                }

            }
            return dsinfo;
        }

        // The pages hand the condition as [column]='value' terms joined by AND (or 1=1) and the
        // columns as ",column,...", each column after strTable ("" or "rl_otherinfo."). Each column
        // goes in bracket-quoted and each value as a parameter, so no text of either can change the
        // query; a condition of any other form is refused.
        internal static string SqlTiaojian(SqlCommand comm, string strTiaojian, string strTable)
        {
            // One term is the strTable prefix (escaped, so its dot is literal), an optionally
            // bracketed word-character column, one of >=, <= or =, and a single-quoted value in
            // which a quote is written as two quotes. Any other operator, such as <, >, <> or
            // LIKE, makes the match fail.
            string term = Regex.Escape(strTable) + @"\[?(?<c>\w+)\]?\s*(?<o>>=|<=|=)\s*'(?<v>(?:[^']|'')*)'";
            // The pattern is anchored at both ends, so the whole string must be exactly 1=1 or one
            // or more terms joined by AND. Matching is case-sensitive, so a lowercase "and" is
            // refused. 1=1 can only stand alone and cannot be combined with terms.
            Match m = Regex.Match(strTiaojian, @"^\s*(1=1|" + term + @"(\s*AND\s*" + term + @")*)\s*$");
            if (!m.Success) throw new ArgumentException("查询条件格式不对。", nameof(strTiaojian));
            // Starting from 1=1 lets every term be appended with a leading AND. It also leaves a
            // valid WHERE body when the input is just 1=1 and no term was captured.
            StringBuilder sb = new StringBuilder("1=1");
            // .NET keeps one capture per repetition of a group, so Captures[i] of c, o and v all
            // belong to the i-th term, in order of appearance.
            for (int i = 0; i < m.Groups["c"].Captures.Count; i++)
            {
                // Only the captured \w+ name goes between the brackets, so the column text cannot
                // contain a bracket or a quote. For example, the second term becomes " AND
                // [A34]=@t1".
                sb.Append(" AND " + strTable + "[" + m.Groups["c"].Captures[i].Value + "]" + m.Groups["o"].Captures[i].Value + "@t" + i);
                // Doubled quotes are turned back into single ones before binding, so 'O''Neil' is
                // sent as O'Neil. Each value is bound as a string.
                comm.Parameters.AddWithValue("@t" + i, m.Groups["v"].Captures[i].Value.Replace("''", "'"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Turns a comma-separated column list into ",[col],[col]..." for appending after an
        /// existing select list. A null list yields an empty string.
        /// </summary>
        internal static string SqlXiangmu(string strXiangmu, string strTable)
        {
            StringBuilder sb = new StringBuilder();
            // RemoveEmptyEntries drops the empty piece before the leading comma and any doubled
            // comma, so ",A5,,A8" gives two columns.
            foreach (string s in (strXiangmu ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // A name that already carries the strTable prefix loses it here and gets it back
                // outside the brackets. With "rl_otherinfo.", both "rl_otherinfo.A5" and "A5"
                // become rl_otherinfo.[A5]. With strTable "", StartsWith always succeeds and
                // Substring(0) keeps the name whole.
                string c = s.StartsWith(strTable, StringComparison.Ordinal) ? s.Substring(strTable.Length) : s;
                // Doubling ] keeps the name inside one bracketed identifier whatever it contains.
                // Spaces are not trimmed, so " A5" names a column with a leading space.
                sb.Append("," + strTable + "[" + c.Replace("]", "]]") + "]");
            }
            return sb.ToString();
        }

        /// <summary>
        /// select * from rl_archivaldata  where A1=@A1
        /// </summary>
        public DataSetInfo SelectListA1(string strA1)
        {
            dsinfo = new DataSetInfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand comm = conn.CreateCommand();
                // Returns every column of the rows whose A1 equals strA1. An unknown A1 gives an
                // empty table rather than StrException.
                comm.CommandText = " select * from rl_archivaldata  where A1=@A1";
                comm.Parameters.AddWithValue("@A1", strA1);
                da.SelectCommand = comm;

                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_archivaldataDAO.cs selectListA1", ex.Message);
                    dsinfo.StrException = "查询数据异常。";
                    return dsinfo;
                }

            }
            return dsinfo;
        }

        /// <summary>
        /// select A1 from rl_archivaldata
        /// </summary>
        public DataSetInfo SelectListA1()//获取全部A1
        {
            dsinfo = new DataSetInfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                try
                {
                    // This query has no parameters and no ORDER BY, so the A1 values come back in
                    // whatever order the server produces.
                    SqlDataAdapter sda = new SqlDataAdapter("select A1 from rl_archivaldata ", conn);
                    DataSet ds = new DataSet();
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_archivaldataDAO.cs selectListA1", ex.Message);
                    dsinfo.StrException = "查询数据异常。";
                    return dsinfo;
                }

            }
            return dsinfo;
        }

        /// <summary>
        /// Overwrites A2 to A19 plus pic, pica3a and pica3b on the rows whose A1 equals A1; A1
        /// itself is only the key and is never changed. Every listed column is written, so a caller
        /// must pass the current value of any field it does not mean to change.
        /// </summary>
        public TransitInfo UpdateJiben(string A1, string A2, string A3, string A4, string A5,
                                        string A6, string A7, string A8, string A9, string A10,
                                        string A11, string A12, string A13, string A14, string A15,
                                        string A16, string A17, string A18, string A19, string pic,
            string pica3a, string pica3b)
        {
            trinfo = new TransitInfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand comm = conn.CreateCommand();
                comm.CommandType = CommandType.Text;
                comm.CommandText = "UPDATE rl_archivaldata SET A2=@A2,A3=@A3,A4=@A4,A5=@A5,A6=@A6,A7=@A7,A8=@A8,A9=@A9,A10=@A10,A11=@A11,A12=@A12,A13=@A13,A14=@A14,A15=@A15,A16=@A16,A17=@A17,A18=@A18,A19=@A19,pic=@pic,pica3a=@pica3a,pica3b=@pica3b WHERE A1=@A1";
                comm.Parameters.AddWithValue("@A1", A1);
                comm.Parameters.AddWithValue("@A2", A2);
                comm.Parameters.AddWithValue("@A3", A3);
                comm.Parameters.AddWithValue("@A4", A4);
                comm.Parameters.AddWithValue("@A5", A5);
                comm.Parameters.AddWithValue("@A6", A6);
                comm.Parameters.AddWithValue("@A7", A7);
                comm.Parameters.AddWithValue("@A8", A8);
                comm.Parameters.AddWithValue("@A9", A9);
                comm.Parameters.AddWithValue("@A10", A10);
                comm.Parameters.AddWithValue("@A11", A11);
                comm.Parameters.AddWithValue("@A12", A12);
                comm.Parameters.AddWithValue("@A13", A13);
                comm.Parameters.AddWithValue("@A14", A14);
                comm.Parameters.AddWithValue("@A15", A15);
                comm.Parameters.AddWithValue("@A16", A16);
                comm.Parameters.AddWithValue("@A17", A17);
                comm.Parameters.AddWithValue("@A18", A18);
                comm.Parameters.AddWithValue("@A19", A19);
                comm.Parameters.AddWithValue("@pic", pic);
                comm.Parameters.AddWithValue("@pica3a", pica3a);
                comm.Parameters.AddWithValue("@pica3b", pica3b);

                try
                {
                    // A connection created in this using block is still closed here, so Open
                    // always runs. Unlike Fill, ExecuteNonQuery needs the connection to be open
                    // already.
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }

                    // This is the number of rows changed. A value of 0 means no row has that A1,
                    // and that case sets no StrException.
                    trinfo.SuccessRows = comm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_archivaldataDAO.cs update_jiben", ex.Message);
                    trinfo.StrException = "更新数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }



        /// <summary>
        /// Writes A20 to A28 together with pica20 and pica25 on the rows keyed by A1. It follows
        /// the same open, execute and log pattern as UpdateJiben for another block of columns.
        /// </summary>
        public TransitInfo UpdatXueli(string A1, string A20, string A21, string A22, string A23,
                                        string A24, string A25, string A26, string A27, string A28
            , string pica20, string pica25)
        {
            trinfo = new TransitInfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand comm = conn.CreateCommand();
                comm.CommandType = CommandType.Text;
                comm.CommandText = "UPDATE rl_archivaldata SET A20=@A20,A21=@A21, A22=@A22,A23=@A23,A24=@A24,A25=@A25,A26=@A26,A27=@A27,A28=@A28,pica20=@pica20,pica25=@pica25 WHERE A1=@A1";
                comm.Parameters.AddWithValue("@A1", A1);
                comm.Parameters.AddWithValue("@A20", A20);
                comm.Parameters.AddWithValue("@A21", A21);
                comm.Parameters.AddWithValue("@A22", A22);
                comm.Parameters.AddWithValue("@A23", A23);
                comm.Parameters.AddWithValue("@A24", A24);
                comm.Parameters.AddWithValue("@A25", A25);
                comm.Parameters.AddWithValue("@A26", A26);
                comm.Parameters.AddWithValue("@A27", A27);
                comm.Parameters.AddWithValue("@A28", A28);
                comm.Parameters.AddWithValue("@pica20", pica20);
                comm.Parameters.AddWithValue("@pica25", pica25);

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }

                    trinfo.SuccessRows = comm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_archivaldataDAO.cs update_xueli", ex.Message);
                    trinfo.StrException = "更新数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }


        /// <summary>
        /// Writes A29 to A46 plus pica35 on the rows keyed by A1. A34 is among these columns, and
        /// the staff searches filter on it, so this call can move a row into or out of their
        /// results.
        /// </summary>
        public TransitInfo UpdateGongzuo(string A1, string A29, string A30, string A31, string A32,
                        string A33, string A34, string A35, string A36, string A37,
                        string A38, string A39, string A40, string A41, string A42,
                        string A43, string A44, string A45, string A46
            , string pica35)
        {
            trinfo = new TransitInfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand comm = conn.CreateCommand();
                comm.CommandType = CommandType.Text;
                comm.CommandText = "UPDATE rl_archivaldata SET A29=@A29,A30=@A30,A31=@A31, A32=@A32,A33=@A33,A34=@A34,A35=@A35,A36=@A36,A37=@A37,A38=@A38,A39=@A39,A40=@A40,A41=@A41,A42=@A42,A43=@A43,A44=@A44,A45=@A45,A46=@A46,pica35=@pica35 WHERE A1=@A1";
                comm.Parameters.AddWithValue("@A1", A1);
                comm.Parameters.AddWithValue("@A29", A29);
                comm.Parameters.AddWithValue("@A30", A30);
                comm.Parameters.AddWithValue("@A31", A31);
                comm.Parameters.AddWithValue("@A32", A32);
                comm.Parameters.AddWithValue("@A33", A33);
                comm.Parameters.AddWithValue("@A34", A34);
                comm.Parameters.AddWithValue("@A35", A35);
                comm.Parameters.AddWithValue("@A36", A36);
                comm.Parameters.AddWithValue("@A37", A37);
                comm.Parameters.AddWithValue("@A38", A38);
                comm.Parameters.AddWithValue("@A39", A39);
                comm.Parameters.AddWithValue("@A40", A40);
                comm.Parameters.AddWithValue("@A41", A41);
                comm.Parameters.AddWithValue("@A42", A42);
                comm.Parameters.AddWithValue("@A43", A43);
                comm.Parameters.AddWithValue("@A44", A44);
                comm.Parameters.AddWithValue("@A45", A45);
                comm.Parameters.AddWithValue("@A46", A46);
                comm.Parameters.AddWithValue("@pica35", pica35);

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }

                    trinfo.SuccessRows = comm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_archivaldataDAO.cs update_gongzuo", ex.Message);
                    trinfo.StrException = "更新数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }


        /// <summary>
        /// Writes A47 to A57 plus pica47, pica52 and pica54 on the rows keyed by A1. Every listed
        /// column is overwritten, including those passed unchanged.
        /// </summary>
        public TransitInfo UpdateZhicheng(string A1, string A47, string A48, string A49, string A50,
                                        string A51, string A52, string A53, string A54, string A55,
                                        string A56, string A57, string pica47, string pica52, string pica54)
        {
            trinfo = new TransitInfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand comm = conn.CreateCommand();
                comm.CommandType = CommandType.Text;
                comm.CommandText = "UPDATE rl_archivaldata SET A47=@A47,A48=@A48,A49=@A49,A50=@A50,A51=@A51,A52=@A52,A53=@A53,A54=@A54,A55=@A55,A56=@A56,A57=@A57," +
                    "pica47=@pica47,pica52=@pica52,pica54=@pica54 WHERE A1=@A1";
                comm.Parameters.AddWithValue("@A1", A1);
                comm.Parameters.AddWithValue("@A47", A47);
                comm.Parameters.AddWithValue("@A48", A48);
                comm.Parameters.AddWithValue("@A49", A49);
                comm.Parameters.AddWithValue("@A50", A50);
                comm.Parameters.AddWithValue("@A51", A51);
                comm.Parameters.AddWithValue("@A52", A52);
                comm.Parameters.AddWithValue("@A53", A53);
                comm.Parameters.AddWithValue("@A54", A54);
                comm.Parameters.AddWithValue("@A55", A55);
                comm.Parameters.AddWithValue("@A56", A56);
                comm.Parameters.AddWithValue("@A57", A57);
                comm.Parameters.AddWithValue("@pica47", pica47);
                comm.Parameters.AddWithValue("@pica52", pica52);
                comm.Parameters.AddWithValue("@pica54", pica54);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }

                    trinfo.SuccessRows = comm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_archivaldataDAO.cs update_zhicheng", ex.Message);
                    trinfo.StrException = "更新数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        //更新卡片人事职务情况
        public TransitInfo UpdateStaff(string strStaffnumber, string strProjetid, string strProjectcontentid)
        {
            trinfo = new TransitInfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand comm = conn.CreateCommand();
                comm.CommandType = CommandType.Text;
                // The caller chooses one column: strProjetid is the column name, bracketed with ]
                // doubled so it stays one identifier, and the value is bound as a parameter. For
                // example, "A30" gives UPDATE rl_archivaldata SET [A30]=@strProjectcontentid WHERE
                // A1=@A1.
                comm.CommandText = "UPDATE rl_archivaldata SET [" + (strProjetid ?? string.Empty).Replace("]", "]]") + "]=@strProjectcontentid WHERE A1=@A1";
                comm.Parameters.AddWithValue("@A1", strStaffnumber);
                comm.Parameters.AddWithValue("@strProjectcontentid", strProjectcontentid);
               

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }

                    trinfo.SuccessRows = comm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_archivaldataDAO.cs update_Staff", ex.Message);
                    trinfo.StrException = "更新数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }


        //插入岗位人员
        public TransitInfo InsStaff(string strA1, string strA2, string strA4, string strA34)
        {
            trinfo = new TransitInfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand comm = conn.CreateCommand();
                comm.CommandType = CommandType.Text;
                // Creates a row with only A1, A2, A4 and A34 filled; the other columns get
                // whatever the table supplies. No check for an existing A1 is made here, and every
                // later update or delete keyed on A1 acts on all rows that share it.
                comm.CommandText = "INSERT INTO  rl_archivaldata (A1,A2,A4,A34) VALUES(@A1,@A2,@A4,@A34)";
                comm.Parameters.AddWithValue("@A1", strA1);
                comm.Parameters.AddWithValue("@A2", strA2);
                comm.Parameters.AddWithValue("@A4", strA4);
                comm.Parameters.AddWithValue("@A34", strA34);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }

                    trinfo.SuccessRows = comm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_archivaldataDAO.cs insstaff", ex.Message);
                    trinfo.StrException = "添加数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }



        /// <summary>
        /// DELETE rl_archivaldata WHERE A1=@A1
        /// </summary>
        public TransitInfo DelStaff(string strA1)
        {
            trinfo = new TransitInfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand comm = conn.CreateCommand();
                comm.CommandType = CommandType.Text;
                // Removes every row with this A1. SuccessRows is 0 when no such row existed.
                comm.CommandText = "DELETE rl_archivaldata WHERE A1=@A1";
                comm.Parameters.AddWithValue("@A1", strA1);

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }

                    trinfo.SuccessRows = comm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_archivaldataDAO.cs delstaff", ex.Message);
                    trinfo.StrException = "删除数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Updates any set of columns in one statement. arrA holds column names, and arrStrA holds
        /// the values at the same positions.
        /// </summary>
        public TransitInfo UpdateAll(string[] arrA, string[] arrStrA)
        {
            trinfo = new TransitInfo();
            StringBuilder sb = new StringBuilder();
            // Index 0 of both arrays is the key: arrStrA[0] is the A1 value, and arrA[0] becomes a
            // column only when it is the sole entry. Mismatched lengths or an empty arrA return an
            // untouched TransitInfo with no database call and no StrException. A null array throws
            // here, outside any try, so the exception reaches the caller.
            if(arrA.Length!=0&&arrA.Length==arrStrA.Length)
            {
                // Every column from index 1 up to the one before the last gets a trailing comma;
                // the last is appended alone below, so the SET list has no dangling comma. For
                // example, arrA {A1, A2, A5} gives "A2=@v1,A5=@v2".
                for(int i=1; i<arrA.Length-1;i++)
                {
                    sb.Append(arrA[i] + "=@v" + i + ",");
                }
                // For a single-element arrA this appends arrA[0]=@v0, which is why @v0 is bound
                // below.
                sb.Append(arrA[arrA.Length - 1] + "=@v" + (arrA.Length - 1));
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    

                    SqlCommand comm = conn.CreateCommand();
                    comm.CommandType = CommandType.Text;
                    // Column names are placed in the SQL as given, without brackets, so each entry
                    // must be a plain column name.
                    comm.CommandText = "UPDATE rl_archivaldata SET "+sb.ToString()+" WHERE A1=@A1";
                    comm.Parameters.AddWithValue("@A1", arrStrA[0]);
                    for (int i = 1; i < arrA.Length; i++)
                    {
                        // A null value becomes an empty string, so UpdateAll sets a column to ''
                        // and never to NULL.
                        comm.Parameters.AddWithValue("@v" + i, arrStrA[i] ?? string.Empty);
                    }
                    if (arrA.Length == 1)
                    {
                        // With one entry the key value is also the value written, so the column
                        // named by arrA[0] is set to arrStrA[0] on the rows whose A1 equals that
                        // value.
                        comm.Parameters.AddWithValue("@v0", arrStrA[0] ?? string.Empty);
                    }

                    try
                    {
                        if (conn.State == ConnectionState.Closed)
                        {
                            conn.Open();
                        }

                        trinfo.SuccessRows = comm.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        exlog.InsException("rl_archivaldataDAO.cs update_all", ex.Message);
                        trinfo.StrException = "更新数据异常。";
                        return trinfo;
                    }
                }
            }
            return trinfo;
        }


        /// <summary>
        /// Runs the same query as SelectListA1(string) but logs under its own label. The whole row
        /// is returned, including the pic columns that UpdateJiben and the other updates write.
        /// </summary>
        public DataSetInfo SelecPhotoA1(string strA1)
        {
            dsinfo = new DataSetInfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand comm = conn.CreateCommand();
                // An A1 with no row yields an empty table. A1 values that several rows share yield
                // all of those rows.
                comm.CommandText = " select * from rl_archivaldata  where A1=@A1";
                comm.Parameters.AddWithValue("@A1", strA1);
                da.SelectCommand = comm;

                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_archivaldataDAO.cs selecPhotoA1", ex.Message);
                    dsinfo.StrException = "查询数据异常。";
                    return dsinfo;
                }

            }
            return dsinfo;
        }
    }

}
