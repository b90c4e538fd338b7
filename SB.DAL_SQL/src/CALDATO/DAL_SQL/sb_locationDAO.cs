/*
 * Maintains the sb_location table of storage places, where each row pairs a locationname with a
 * locationid that the list query sorts by. Inserts, renames and deletes each run one parameterised
 * statement on a per-call connection, whose string is the configured "lsstring" entry passed
 * through configstringDAO.Decryplssting. They report affected rows in a fresh transitinfo. The two
 * selectconn overloads count existing rows and turn a nonzero count into a duplicate message in
 * strException, while selectconn_id returns the raw count instead. The write methods do not check
 * for duplicates themselves, and failures are handed to exlog.insexception and surfaced only
 * through strException.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;

namespace CALDATO.DAL_SQL
{
    /// <summary>
    /// Keeps trinfo and dsinfo as fields but replaces them with new objects at the start of each
    /// method that uses them, so earlier results are not altered.
    /// </summary>
    public class sb_locationDAO
    {

        /// <summary>
        /// Used only as the second argument of the Convert.ToInt32 calls in the three count
        /// methods.
        /// </summary>
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

        //转移信息
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();

        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();

        //创建异常记录对象
        GARTATRO.DAL_SQL.ls_exception exlog = new GARTATRO.DAL_SQL.ls_exception();

        //创建ls_configstring数据访问层对象
        GARTATRO.DAL_SQL.ls_configstring configstringDAO = new GARTATRO.DAL_SQL.ls_configstring();
        /// <summary>
        /// 插入存放地点
        /// </summary>
        /// <returns>转移信息</returns>
        public GARTATRO.Model.transitinfo insLocation(string strLocation, string strLocationid)
        {
            // Adds one row with both values exactly as given. Uniqueness of name or id is not
            // enforced here, so refusing duplicates depends on selectconn(name, id) or on the
            // table itself.
            trinfo = new GARTATRO.Model.transitinfo();
            //创建数据库对象
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();  //创建DB数据库命令对象
                //SQL数据库
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "INSERT INTO sb_location (locationname,locationid) VALUES (@locationname,@locationid)";
                //防注入
                cmd.Parameters.AddWithValue("@locationname", strLocation);
                cmd.Parameters.AddWithValue("@locationid", strLocationid);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        
                        conn.Open();
                    }
                    // rowscount receives the affected-row count, normally 1.
                    trinfo.rowscount = cmd.ExecuteNonQuery();
                }
                //收到异常，则输出异常信息
                catch (Exception ee)
                {
                    exlog.insexception("sb_locationDAO.cs insLocation", ee.Message);
                    trinfo.strException = "插入存放地点异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 修改存放地点
        /// </summary>
        /// <returns>转移信息</returns>
        public GARTATRO.Model.transitinfo updateLocation(string strOld, string strnew)
        {
            // strOld is matched against locationid, not against the old name. The row with that id
            // gets strnew as its locationname, and the id itself stays unchanged.
            trinfo = new GARTATRO.Model.transitinfo();
            //创建数据库对象
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();  //创建DB数据库命令对象
                //SQL数据库
                cmd.CommandType = CommandType.Text;
                // No duplicate check runs here, so renaming to a name another row already has is
                // not refused by this method; selectconn(name) reports such a clash.
                cmd.CommandText = "UPDATE sb_location SET locationname=@strNew where locationid=@strOld";
                //防注入
                cmd.Parameters.AddWithValue("@strNew", strnew);
                cmd.Parameters.AddWithValue("@strOld", strOld);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        
                        conn.Open();
                    }
                    // A count of 0 means no row had that id. This is not treated as an error, so
                    // strException stays unset.
                    trinfo.rowscount = cmd.ExecuteNonQuery();
                }
                //收到异常，则输出异常信息
                catch (Exception ee)
                {
                    exlog.insexception("sb_locationDAO.cs updateLocation", ee.Message);
                    trinfo.strException = "修改存放地点异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 删除存放地点
        /// </summary>
        /// <returns>转移信息</returns>
        public GARTATRO.Model.transitinfo delLocation(string strLocationid)
        {
            // Deletes every row with the given id. The DELETE form without FROM is accepted by SQL
            // Server.
            trinfo = new GARTATRO.Model.transitinfo();
            //创建数据库对象
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();  //创建DB数据库命令对象
                //SQL数据库
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "DELETE sb_location where locationid=@locationid";
                //防注入
                cmd.Parameters.AddWithValue("@locationid", strLocationid);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        
                        conn.Open();
                    }
                    // The count goes to rowsnum here, while the insert and rename use rowscount,
                    // so callers read rowsnum to learn how many rows were removed. A value of 0
                    // means nothing matched.
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                //收到异常，则输出异常信息
                catch (Exception ee)
                {
                    exlog.insexception("sb_locationDAO.cs delLocation", ee.Message);
                    trinfo.strException = "删除存放地点异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }



        /// <summary>
        /// 查找地址条件是否重复
        /// </summary>
        /// <returns>转移信息</returns>
        public GARTATRO.Model.transitinfo selectconn(string strLocation, string strLocationid)
        {

            // Duplicate check for a new place: an existing row clashes if either its name or its
            // id matches. Example: an existing row ("A", "02") checked against ("A", "05") gives
            // count 1 and the duplicate message, while ("B", "05") gives 0 and strException stays
            // unset.
            trinfo = new GARTATRO.Model.transitinfo();
            //创建数据库对象
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                //SQL数据库
                SqlCommand cmd = conn.CreateCommand();  //创建DB数据库命令对象

                cmd.CommandText = "select count(*) from sb_location where locationname=@locationname OR locationid=@locationid";
                cmd.Parameters.AddWithValue("@locationname", strLocation);
                cmd.Parameters.AddWithValue("@locationid", strLocationid);
                cmd.CommandType = CommandType.Text;
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    int count = Convert.ToInt32(cmd.ExecuteScalar(), mg.cu());
                    // A duplicate and a query failure are both reported through strException and
                    // differ only in the message text, so a non-null strException alone does not
                    // tell them apart.
                    if (count > 0)
                    {
                        trinfo.strException = "存放地点或编码有重复。";
                        return trinfo;
                    }
                }
                //收到异常，则输出异常信息
                catch (Exception ee)
                {
                    exlog.insexception("sb_locationDAO.cs selectconn", ee.Message);
                    trinfo.strException = "存放地点查询异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 查找地址条件是否重复
        /// </summary>
        /// <returns>转移信息</returns>
        public GARTATRO.Model.transitinfo selectconn(string strLocation)
        {

            // Same duplicate check on the name alone; ids are not compared, so a clash on id does
            // not trigger the message.
            trinfo = new GARTATRO.Model.transitinfo();
            //创建数据库对象
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                //SQL数据库
                SqlCommand cmd = conn.CreateCommand();  //创建DB数据库命令对象

                cmd.CommandText = "select count(*) from sb_location where locationname=@locationname";
                cmd.Parameters.AddWithValue("@locationname", strLocation);
                cmd.CommandType = CommandType.Text;
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    int count = Convert.ToInt32(cmd.ExecuteScalar(), mg.cu());
                    // Any existing row with this exact name counts, including the row being edited
                    // if its name is passed unchanged.
                    if (count > 0)
                    {
                        trinfo.strException = "存放地点有重复。";
                        return trinfo;
                    }
                }
                //收到异常，则输出异常信息
                catch (Exception ee)
                {
                    exlog.insexception("sb_locationDAO.cs selectconn", ee.Message);
                    trinfo.strException = "放地点查询异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 查找存放地点编码的数量
        /// </summary>
        /// <returns>转移信息</returns>
        public GARTATRO.Model.transitinfo selectconn_id(string strLocationid)
        {

            // Returns the number of rows using this id in rowscount without judging it. A count of
            // 0 means the id is unused, and strException is set only on failure.
            trinfo = new GARTATRO.Model.transitinfo();
            //创建数据库对象
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                //SQL数据库
                SqlCommand cmd = conn.CreateCommand();  //创建DB数据库命令对象

                cmd.CommandText = "select count(*) from sb_location where locationid=@locationid";
                cmd.Parameters.AddWithValue("@locationid", strLocationid);
                cmd.CommandType = CommandType.Text;
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    int count = Convert.ToInt32(cmd.ExecuteScalar(), mg.cu());
                    trinfo.rowscount = count;
                }
                //收到异常，则输出异常信息
                catch (Exception ee)
                {
                    // Logged under the same selectconn tag as the two duplicate checks.
                    exlog.insexception("sb_locationDAO.cs selectconn", ee.Message);
                    trinfo.strException = "放地点查询异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 查找所有地址
        /// </summary>
        /// <returns>存放地点数据集信息</returns>
        public GARTATRO.Model.datasetinfo selectLocation()
        {
            // Lists every place. The adapter is built directly from the SQL text and the
            // connection, since the query has no parameters; Fill opens and closes the connection
            // itself.
            dsinfo = new GARTATRO.Model.datasetinfo();
            //创建数据库对象
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter da = new SqlDataAdapter("select * from [sb_location]  Order by locationid", conn);
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    // An empty table still gives an assigned ds with no rows, not an error.
                    dsinfo.ds = ds;
                }
                //收到异常，则输出异常信息
                catch (Exception ee)
                {
                    exlog.insexception("sb_locationDAO.cs selectLocation", ee.Message);
                    dsinfo.strException = "查询存放地点异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查找存在地址
        /// </summary>
        /// <returns>存放地点数据集信息</returns>
        public GARTATRO.Model.datasetinfo selectLocation(string strLocation)
        {
            // Exact match on locationname. It returns an empty table when no place has that name
            // and every matching row otherwise.
            dsinfo = new GARTATRO.Model.datasetinfo();
            //创建数据库对象
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();  //创建DB数据库命令对象
                //SQL数据库
                cmd.CommandText = "select * from [sb_location] where locationname=@locationname";
                //防注入
                cmd.Parameters.AddWithValue("@locationname", strLocation);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                //收到异常，则输出异常信息
                catch (Exception ee)
                {
                    exlog.insexception("sb_locationDAO.cs selectLocation 2", ee.Message);
                    dsinfo.strException = "查询存放地点异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查找对应id的地址
        /// </summary>
        /// <returns>存放地点数据集信息</returns>
        public GARTATRO.Model.datasetinfo selectLocation_id(string strLocationid)
        {
            // Exact match on locationid. All matching rows are returned, so more than one appears
            // if duplicate ids were ever inserted.
            dsinfo = new GARTATRO.Model.datasetinfo();
            //创建数据库对象
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();  //创建DB数据库命令对象
                //SQL数据库
                cmd.CommandText = "select * from [sb_location] where locationid=@locationid";
                //防注入
                cmd.Parameters.AddWithValue("@locationid", strLocationid);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                //收到异常，则输出异常信息
                catch (Exception ee)
                {
                    // The failure message matches the other two list queries, so only the log tag
                    // shows which lookup failed.
                    exlog.insexception("sb_locationDAO.cs selectLocation_id", ee.Message);
                    dsinfo.strException = "查询存放地点异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        //存放地点表 locationname存放地点 locationid排序编号
    }
}
