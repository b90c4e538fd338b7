/*
 * Reads and writes rows of the sy_labplan table, which ties a lab name, a lab date and a classid
 * to a plan id, and joins it to sy_plan, sy_course and sy_lab for detail listings. Every public
 * method follows the same path: build a fresh result object, open a SqlConnection with the string
 * from configstringDAO, run one parameterized command, and return the result. Writes report the
 * affected row count in TransitInfo.SuccessRows and reads hand back a DataSet in DataSetInfo.Ds.
 * An exception raised while executing is logged through exlog and turned into a fixed message in
 * StrException rather than rethrown. Each method replaces trinfo or dsinfo before use, so an
 * object returned by an earlier call is not changed by a later one.
 */
using System;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.Data;

namespace SY.DAL_SQL
{
    /// <summary>
    /// Callers need no setup before using an instance: each method creates, opens and disposes its
    /// own connection, so the methods can be called in any order.
    /// </summary>
    public class SYLabPlanDAO
    {
        /// <summary>
        /// Used only by Rows, where mg.Cu() is passed as the second argument of Convert.ToInt32
        /// when the count is read.
        /// </summary>
        readonly GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        /// <summary>
        /// Overwritten with a new TransitInfo at the start of every insert, update, delete and
        /// duplicate check, then returned by reference, so the caller keeps that call's object
        /// while the field moves on to the next one.
        /// </summary>
        GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        /// <summary>
        /// Overwritten with a new DataSetInfo at the start of every query; Ds is assigned only when
        /// Fill succeeds, otherwise only StrException is set by this class.
        /// </summary>
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        /// <summary>
        /// Every catch block passes it a fixed source tag and ex.Message; several of the
        /// SelectLabDetails overloads use the same tag text, so the tag alone does not say which
        /// overload failed.
        /// </summary>
        readonly GARTATRO.DAL_SQL.LSExceptionDAO exlog = new GARTATRO.DAL_SQL.LSExceptionDAO();
        /// <summary>
        /// DecryptLsString() is called again for each connection; anything it throws is raised
        /// before the try blocks and reaches the caller without being logged.
        /// </summary>
        readonly GARTATRO.DAL_SQL.LSConfigStringDAO configstringDAO = new GARTATRO.DAL_SQL.LSConfigStringDAO();
        /// <summary>
        /// 插入
        /// </summary>
        /// <param name="strLabname"></param>
        /// <param name="dtLabdate"></param>
        /// <param name="strClassid"></param>
        /// <param name="strPlanid"></param>
        /// <returns></returns>
        public GARTATRO.Model.TransitInfo Ins(string strLabname, DateTime dtLabdate, string strClassid, string strPlanid)
        {
            // Starting from a new object means SuccessRows and StrException describe only this
            // insert.
            trinfo = new GARTATRO.Model.TransitInfo();
            // The using block disposes the connection on every exit, including the early return
            // from the catch block.
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))//creat conn
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // The insert itself does not look for an existing row with the same labname,
                // labdate and classid; that lookup is Rows, which has to run before Ins if such
                // duplicates are to be kept out.
                cmd.CommandText = "INSERT INTO sy_labplan (labname,labdate,classid,planid) VALUES (@labname,@labdate,@classid,@planid)";
                cmd.Parameters.AddWithValue("@labname", strLabname);
                // AddWithValue infers the SQL parameter type from the argument, here a DateTime
                // for labdate.
                cmd.Parameters.AddWithValue("@labdate", dtLabdate);
                cmd.Parameters.AddWithValue("@classid", strClassid);
                cmd.Parameters.AddWithValue("@planid", strPlanid);
                try
                {
                    // A newly constructed SqlConnection is closed, so this branch opens it on each
                    // call; opening inside the try means connection failures are caught and logged
                    // as well.
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // ExecuteNonQuery returns the number of rows inserted, 1 for this single-row
                    // VALUES insert when it succeeds.
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_labplanDAO.cs inslabplan", ex.Message);
                    trinfo.StrException = "插入实验安排异常。";
                    // SuccessRows is not assigned on this path, because the assignment above never
                    // completed.
                    return trinfo;
                }

            }
            return trinfo;
        }
        /// <summary>
        /// 查询实验
        /// </summary>
        /// <param name="strPlanid"></param>
        /// <returns></returns>
        public GARTATRO.Model.DataSetInfo Select(string strPlanid)
        {
            // A fresh object here means that on failure the returned Ds was never set by this
            // call.
            dsinfo = new GARTATRO.Model.DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))//creat conn
            {
                SqlCommand cmd = conn.CreateCommand();
                // A plan id with no rows gives an empty result, not an exception, so callers have
                // to check the row count as well as StrException.
                cmd.CommandText = "select * from [sy_labplan] where planid=@planid";//select all
                cmd.Parameters.AddWithValue("@planid", strPlanid);
                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                sda.SelectCommand = cmd;
                try
                {
                    // Fill opens the closed connection itself and closes it again afterwards,
                    // which is why the query methods never call Open.
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_labplanDAO.cs selectlabplan", ex.Message);
                    dsinfo.StrException = "查询所有学期异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询实验
        /// </summary>
        /// <param name="strPlanid"></param>
        /// <returns></returns>
        public GARTATRO.Model.DataSetInfo SelectC(string strPlanid)
        {
            dsinfo = new GARTATRO.Model.DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))//creat conn
            {
                SqlCommand cmd = conn.CreateCommand();
                // The left join keeps every matching sy_labplan row; when no sy_lab row has the
                // same labname, categories comes back null, and when several sy_lab rows share a
                // labname the plan row appears once per match.
                cmd.CommandText = "select sy_labplan.*,sy_lab.categories from [sy_labplan] left join sy_lab on sy_labplan.labname=sy_lab.labname where sy_labplan.planid=@planid";
                cmd.Parameters.AddWithValue("@planid", strPlanid);
                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                sda.SelectCommand = cmd;
                try
                {
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_labplanDAO.cs selectlabplan_c", ex.Message);
                    dsinfo.StrException = "查询所有学期异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询安排是否重复
        /// </summary>
        /// <param name="strLabname"></param>
        /// <param name="dtLabdate"></param>
        /// <param name="strClassid"></param>
        /// <returns></returns>
        public GARTATRO.Model.TransitInfo Rows(string strLabname, DateTime dtLabdate, string  strClassid)
        {
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))//creat conn
            {
                SqlCommand cmd = conn.CreateCommand();
                // Counts rows equal on all three columns at once; labdate is compared with the
                // full DateTime value passed in.
                cmd.CommandText = "select count(*) from sy_labplan where labname=@labname AND labdate=@labdate AND classid=@classid";
                cmd.Parameters.AddWithValue("@labname", strLabname);
                cmd.Parameters.AddWithValue("@labdate", dtLabdate);
                cmd.Parameters.AddWithValue("@classid", strClassid);

                cmd.CommandType = CommandType.Text;
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // ExecuteScalar returns the count as an object; any count above zero marks the
                    // combination as already taken.
                    if (Convert.ToInt32(cmd.ExecuteScalar(), mg.Cu()) > 0)
                    {
                        // A duplicate and a query failure both fill StrException, so a caller that
                        // only tests whether it is set treats both as a reason not to insert; when
                        // the count is zero this method does not assign StrException.
                        trinfo.StrException = "安排有重复。";
                    }
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_labplanDAO.cs selectconn", ex.Message);
                    trinfo.StrException = "实验安排查询异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 按实验室查询条件
        /// </summary>
        /// <param name="strlab"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        public GARTATRO.Model.DataSetInfo SelectLab(string strlab,DateTime dt)
        {
            dsinfo = new GARTATRO.Model.DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))//creat conn
            {
                SqlCommand cmd = conn.CreateCommand();
                // Both conditions are exact matches, and with no ORDER BY the row order is
                // whatever the server returns.
                cmd.CommandText = "select * from [sy_labplan] where labname=@labname AND labdate=@dt";//select all
                cmd.Parameters.AddWithValue("@labname", strlab);
                cmd.Parameters.AddWithValue("@dt", dt);
                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                sda.SelectCommand = cmd;
                try
                {
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_labplanDAO.cs selectlab_lab", ex.Message);
                    dsinfo.StrException = "查询实验室异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 按实验室查询所有详细
        /// </summary>
        /// <param name="strlab"></param>
        /// <param name="dt"></param>
        /// <param name="strState"></param>
        /// <returns></returns>
        public GARTATRO.Model.DataSetInfo SelectLabDetails(string strlab, DateTime dt,string strState)
        {
            // Builds one OR clause per lab name so a single query can cover several labs.
            StringBuilder stb = new StringBuilder();
            string[] arrLab;
            // strlab holds lab names separated by '|', so "A|B" gives arrLab {"A","B"}; an empty
            // string gives one empty name, "A||B" includes an empty name, and a null strlab throws
            // here, outside the try, straight to the caller.
            arrLab = strlab.Split('|');
            for (int i = 0; i < arrLab.Length; i++)
            {
                // Each name gets its own placeholder; for "A|B" stb ends as "OR
                // sy_labplan.labname=@lab0 OR sy_labplan.labname=@lab1 ".
                stb.Append("OR sy_labplan.labname=@lab" + i + " ");
            }
            dsinfo = new GARTATRO.Model.DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))//creat conn
            {
                SqlCommand cmd = conn.CreateCommand();
                // Substring(2) drops the leading "OR" of the first clause, and the parentheses
                // keep the OR list from binding with the date and state conditions; because
                // sy_plan.state is compared with =, labplan rows with no matching sy_plan row drop
                // out despite the left join.
                cmd.CommandText = "select sy_labplan.*,sy_plan.coursecode,sy_plan.grade,sy_plan.classname,sy_plan.teacherid,sy_plan.teachername,sy_plan.planname,sy_plan.syzhunbei,sy_plan.state,sy_course.coursename from [sy_labplan] left join sy_plan on sy_labplan.planid= sy_plan.id left join sy_course on sy_plan.coursecode= sy_course.coursecode where sy_labplan.labdate=@dt AND (" + stb.ToString().Substring(2) + ") AND sy_plan.state =@state order by sy_labplan.classid";
                // Same bound and index as the loop that built the SQL text, so each @labN
                // placeholder gets exactly one value; changing one loop without the other leaves a
                // placeholder unbound or adds an unused parameter.
                for (int i = 0; i < arrLab.Length; i++)
                {
                    cmd.Parameters.AddWithValue("@lab" + i, arrLab[i]);
                }
                cmd.Parameters.AddWithValue("@dt", dt);
                cmd.Parameters.AddWithValue("@state", strState);
                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                sda.SelectCommand = cmd;
                try
                {
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_labDAO.cs selectlab_lab_details", ex.Message);
                    dsinfo.StrException = "查询实验室异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询所有状态
        /// </summary>
        /// <param name="strlab"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        public GARTATRO.Model.DataSetInfo SelectLabDetails(string strlab, DateTime dt)
        {
            // Builds the OR list the same way as the overload that takes strState, with the same
            // handling of '|' separators, empty names and null input.
            StringBuilder stb = new StringBuilder();
            string[] arrLab;
            arrLab = strlab.Split('|');
            for (int i = 0; i < arrLab.Length; i++)
            {
                stb.Append("OR sy_labplan.labname=@lab" + i + " ");
            }
            dsinfo = new GARTATRO.Model.DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))//creat conn
            {
                SqlCommand cmd = conn.CreateCommand();
                // Without a state condition, labplan rows whose planid has no sy_plan row are
                // kept, with null plan and course columns; all rows share one date, so sorting by
                // classid alone orders them within the day.
                cmd.CommandText = "select sy_labplan.*,sy_plan.coursecode,sy_plan.grade,sy_plan.classname,sy_plan.teacherid,sy_plan.teachername,sy_plan.planname,sy_plan.syzhunbei,sy_plan.state,sy_course.coursename from [sy_labplan] left join sy_plan on sy_labplan.planid= sy_plan.id left join sy_course on sy_plan.coursecode= sy_course.coursecode where sy_labplan.labdate=@dt AND (" + stb.ToString().Substring(2) + ") order by sy_labplan.classid";
                // Must use the same indices as the loop that wrote the placeholders into the SQL
                // text.
                for (int i = 0; i < arrLab.Length; i++)
                {
                    cmd.Parameters.AddWithValue("@lab" + i, arrLab[i]);
                }
                cmd.Parameters.AddWithValue("@dt", dt);
                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                sda.SelectCommand = cmd;
                try
                {
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_labDAO.cs selectlab_lab_details", ex.Message);
                    dsinfo.StrException = "查询实验室异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 按实验室查询条件
        /// </summary>
        /// <param name="strlab"></param>
        /// <param name="strSemester"></param>
        /// <param name="strGrade"></param>
        /// <param name="strClass"></param>
        /// <returns></returns>
        public GARTATRO.Model.DataSetInfo SelectLabDetails(string strlab, string  strSemester, string strGrade, string strClass)
        {
            // No splitting happens here, so strlab is matched as one lab name; a value like "A|B"
            // would only match a lab literally named that.
            dsinfo = new GARTATRO.Model.DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))//creat conn
            {
                SqlCommand cmd = conn.CreateCommand();
                // The explicit column list adds the pingjia_ evaluation columns; the conditions on
                // sy_plan columns drop labplan rows without a matching plan, and rows come back by
                // labdate and then classid.
                cmd.CommandText = "select sy_labplan.id,sy_labplan.planid,sy_labplan.labname, sy_labplan.labdate,sy_labplan.classid,sy_plan.coursecode,sy_plan.grade,sy_plan.classname,sy_plan.planname,sy_plan.syzhunbei,sy_plan.state,sy_plan.teacherid,sy_plan.teachername,sy_labplan.pingjia_zhu,sy_labplan.pingjia_bei,sy_labplan.pingjia_hao,sy_labplan.pingjiadate,sy_course.coursename from [sy_labplan] left join sy_plan on sy_labplan.planid= sy_plan.id left join sy_course on sy_plan.coursecode= sy_course.coursecode where sy_labplan.labname=@labname AND sy_plan.semestername=@semestername AND sy_plan.grade=@grade AND sy_plan.classname=@classname order by sy_labplan.labdate,sy_labplan.classid";
                cmd.Parameters.AddWithValue("@labname", strlab);
                cmd.Parameters.AddWithValue("@semestername", strSemester);
                cmd.Parameters.AddWithValue("@grade", strGrade);
                cmd.Parameters.AddWithValue("@classname", strClass);
                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                sda.SelectCommand = cmd;
                try
                {
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_labDAO.cs selectlab_lab_details", ex.Message);
                    dsinfo.StrException = "查询实验室异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 按实验室查询条件
        /// </summary>
        /// <param name="strlab"></param>
        /// <param name="strSemester"></param>
        /// <returns></returns>
        public GARTATRO.Model.DataSetInfo SelectLabDetails(string strlab, string strSemester)
        {
            // Narrowest filter of this group: lab and semester only, covering every grade and
            // class in that semester.
            dsinfo = new GARTATRO.Model.DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))//creat conn
            {
                SqlCommand cmd = conn.CreateCommand();
                // Same column list and ordering as the four-argument overload, minus the grade and
                // class conditions.
                cmd.CommandText = "select sy_labplan.id,sy_labplan.planid,sy_labplan.labname, sy_labplan.labdate,sy_labplan.classid,sy_plan.coursecode,sy_plan.grade,sy_plan.classname,sy_plan.planname,sy_plan.syzhunbei,sy_plan.state,sy_plan.teacherid,sy_plan.teachername,sy_labplan.pingjia_zhu,sy_labplan.pingjia_bei,sy_labplan.pingjia_hao,sy_labplan.pingjiadate,sy_course.coursename from [sy_labplan] left join sy_plan on sy_labplan.planid= sy_plan.id left join sy_course on sy_plan.coursecode= sy_course.coursecode where sy_labplan.labname=@labname AND sy_plan.semestername=@semestername order by sy_labplan.labdate,sy_labplan.classid";
                cmd.Parameters.AddWithValue("@labname", strlab);
                cmd.Parameters.AddWithValue("@semestername", strSemester);
                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                sda.SelectCommand = cmd;
                try
                {
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_labDAO.cs selectlab_lab_details", ex.Message);
                    dsinfo.StrException = "查询实验室异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 按实验室查询条件
        /// </summary>
        /// <param name="strlab"></param>
        /// <param name="strSemester"></param>
        /// <param name="strGrade"></param>
        /// <returns></returns>
        public GARTATRO.Model.DataSetInfo SelectLabDetailsG(string strlab, string strSemester,string strGrade)
        {
            // Adds a grade condition to the lab-and-semester query, still covering every class in
            // that grade.
            dsinfo = new GARTATRO.Model.DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))//creat conn
            {
                SqlCommand cmd = conn.CreateCommand();
                // Only sy_plan.grade is added to the lab-and-semester conditions, so rows with no
                // matching plan are excluded as in the other overloads.
                cmd.CommandText = "select sy_labplan.id,sy_labplan.planid,sy_labplan.labname, sy_labplan.labdate,sy_labplan.classid,sy_plan.coursecode,sy_plan.grade,sy_plan.classname,sy_plan.planname,sy_plan.syzhunbei,sy_plan.state,sy_plan.teacherid,sy_plan.teachername,sy_labplan.pingjia_zhu,sy_labplan.pingjia_bei,sy_labplan.pingjia_hao,sy_labplan.pingjiadate,sy_course.coursename from [sy_labplan] left join sy_plan on sy_labplan.planid= sy_plan.id left join sy_course on sy_plan.coursecode= sy_course.coursecode where sy_labplan.labname=@labname AND sy_plan.semestername=@semestername AND sy_plan.grade=@grade order by sy_labplan.labdate,sy_labplan.classid";
                cmd.Parameters.AddWithValue("@labname", strlab);
                cmd.Parameters.AddWithValue("@semestername", strSemester);
                cmd.Parameters.AddWithValue("@grade", strGrade);
                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                sda.SelectCommand = cmd;
                try
                {
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_labDAO.cs selectlab_lab_details", ex.Message);
                    dsinfo.StrException = "查询实验室异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 按实验室查询条件
        /// </summary>
        /// <param name="strlab"></param>
        /// <param name="strSemester"></param>
        /// <param name="strClass"></param>
        /// <returns></returns>
        public GARTATRO.Model.DataSetInfo SelectLabDetailsC(string strlab, string strSemester, string strClass)
        {
            // Filters by class name without a grade, so classes with the same name in different
            // grades all match.
            dsinfo = new GARTATRO.Model.DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))//creat conn
            {
                SqlCommand cmd = conn.CreateCommand();
                // Same column list and ordering as the other semester queries, with only
                // sy_plan.classname added.
                cmd.CommandText = "select sy_labplan.id,sy_labplan.planid,sy_labplan.labname, sy_labplan.labdate,sy_labplan.classid,sy_plan.coursecode,sy_plan.grade,sy_plan.classname,sy_plan.planname,sy_plan.syzhunbei,sy_plan.state,sy_plan.teacherid,sy_plan.teachername,sy_labplan.pingjia_zhu,sy_labplan.pingjia_bei,sy_labplan.pingjia_hao,sy_labplan.pingjiadate,sy_course.coursename from [sy_labplan] left join sy_plan on sy_labplan.planid= sy_plan.id left join sy_course on sy_plan.coursecode= sy_course.coursecode where sy_labplan.labname=@labname AND sy_plan.semestername=@semestername AND sy_plan.classname=@classname order by sy_labplan.labdate,sy_labplan.classid";

                cmd.Parameters.AddWithValue("@labname", strlab);
                cmd.Parameters.AddWithValue("@semestername", strSemester);
                cmd.Parameters.AddWithValue("@classname", strClass);
                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                sda.SelectCommand = cmd;
                try
                {
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_labDAO.cs selectlab_lab_details", ex.Message);
                    dsinfo.StrException = "查询实验室异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// Writes the three evaluation values for one sy_labplan row chosen by id and stamps
        /// pingjiadate; SuccessRows is 0 when no row has that id.
        /// </summary>
        public GARTATRO.Model.TransitInfo UpdatePingjia(string  strid,string strZhun,string strBei,string strHao)
        {
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))//creat conn
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "UPDATE sy_labplan SET pingjia_zhu=@pingjia_zhu,pingjia_bei=@pingjia_bei,pingjia_hao=@pingjia_hao,pingjiadate=@pingjiadate where id=@id";
                cmd.Parameters.AddWithValue("@pingjia_zhu", strZhun);
                cmd.Parameters.AddWithValue("@pingjia_bei", strBei);
                cmd.Parameters.AddWithValue("@pingjia_hao", strHao);
                // DateTime.Now is the local clock of the process running this code, not the
                // database server's clock.
                cmd.Parameters.AddWithValue("@pingjiadate", DateTime.Now);
                cmd.Parameters.AddWithValue("@id", strid);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // Only this ExecuteNonQuery and the Open above are inside the try; errors
                    // building the command reach the caller.
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_labplanDAO.cs updatepingjia", ex.Message);
                    trinfo.StrException = "修改异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 按日期范围删除实验安排。
        /// </summary>
        /// <param name="dt1"></param>
        /// <param name="dt2"></param>
        /// <returns></returns>
        public GARTATRO.Model.TransitInfo Del(DateTime dt1, DateTime dt2)
        {
            // Fresh result object, so SuccessRows counts only rows removed by this call.
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))//creat conn
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Both bounds are inclusive, and a dt1 later than dt2 matches nothing, leaving
                // SuccessRows at 0.
                cmd.CommandText = "DELETE sy_labplan where labdate>= @dt1 AND labdate<= @dt2";//删除一个学期的所有实验
                cmd.Parameters.AddWithValue("@dt1", dt1);
                cmd.Parameters.AddWithValue("@dt2", dt2);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_labplanDAO.cs delDataDate", ex.Message);
                    trinfo.StrException = "删除数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 获取所有数据
        /// </summary>
        /// <param name="dt1"></param>
        /// <param name="dt2"></param>
        /// <returns></returns>
        public GARTATRO.Model.DataSetInfo SelectData(DateTime dt1, DateTime dt2)
        {
            dsinfo = new GARTATRO.Model.DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))//creat conn
            {
                SqlCommand cmd = conn.CreateCommand();
                // Uses the same inclusive bounds as Del(DateTime, DateTime), so with equal
                // arguments and no changes in between it returns exactly the rows that Del would
                // remove.
                cmd.CommandText = "select * from [sy_labplan]  where labdate>=@dt1 AND labdate<=@dt2";//select all
                cmd.Parameters.AddWithValue("@dt1", dt1);
                cmd.Parameters.AddWithValue("@dt2", dt2);
                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                sda.SelectCommand = cmd;
                try
                {
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_labplanDAO.cs selectdata", ex.Message);
                    dsinfo.StrException = "查询实验室异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 按计划删除实验安排。
        /// </summary>
        /// <param name="strPlanid"></param>
        /// <returns></returns>
        public GARTATRO.Model.TransitInfo Del(string strPlanid)
        {
            // Removes every labplan row tied to one plan; SuccessRows is the number removed, 0
            // when the plan has none.
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))//creat conn
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Only the planid column is matched, so rows for all labs and dates under that
                // plan go together.
                cmd.CommandText = "DELETE sy_labplan where planid=@planid";
                cmd.Parameters.AddWithValue("@planid", strPlanid);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // A failure here is logged and reported through StrException; rows already
                    // removed are not restored by this method.
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_planDAO.cs delPlan", ex.Message);
                    trinfo.StrException = "删除异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
    }
}
