/*
 * Maintains the sb_t1 table, whose rows hold a location id in A1 and a location string in A2, and,
 * once assigned, a user id in A3 and a user name in A4. Methods add, rename, assign and delete
 * rows keyed by A1, check whether an A2 or A1 value already exists, and list rows by location or
 * by user. Each call opens its own connection from the decrypted "lsstring" string and returns a
 * transitinfo or datasetinfo it has just created. On failure it logs through exlog and sets
 * strException instead of throwing.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using GARTATRO.Model;
using GARTATRO.DAL_SQL;

//创建这个类的目的是为了弥补原始数据库存放地点不规范的问题。
//在用户管理的页面中，检索存放地点。

namespace CALDATO.DAL_SQL
{
    public class sb_t1DAO
    { 
        //实体类
        private GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.DAL_SQL.ls_exception exlog = new GARTATRO.DAL_SQL.ls_exception();
        ls_configstring configstringDAO = new ls_configstring();
        
        /***************1.添加使用地点***************/
        public  GARTATRO.Model.transitinfo insLocation(string strLocation, string strLocationid)
        {
            // Stores strLocation in A2 and strLocationid in A1. No existence check is made here;
            // selectconn and selectconn_id exist for that.
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand command = conn.CreateCommand();
                command.CommandType = CommandType.Text;
                command.CommandText = "INSERT INTO sb_t1 (A2,A1) VALUES (@A2,@A1)";
                command.Parameters.AddWithValue("@A2", strLocation);
                command.Parameters.AddWithValue("@A1", strLocationid);

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // Insert and update methods report the affected-row count in rowscount, while
                    // delLocation uses rowsnum.
                    trinfo.rowscount = command.ExecuteNonQuery();
                    return trinfo;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_t1DAO.cs insLocation", ex.Message);
                    trinfo.strException = "插入使用地点异常。";
                    return trinfo;
                }
            }

        }
        
        /***************2.修改使用地点***************/
        public GARTATRO.Model.transitinfo updateLocation(string strOld, string strnew)
        {
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // strOld is compared with A1, so it is the location id, not the old location text.
                // Only A2 changes; A3 and A4 are kept.
                cmd.CommandText = "UPDATE sb_t1 SET A2=@strNew where A1=@strOld"; //旧数据同步更新;
                cmd.Parameters.AddWithValue("@strNew", strnew);
                cmd.Parameters.AddWithValue("@strOld", strOld);

                try
                {
                    //打开connection
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.rowscount = cmd.ExecuteNonQuery();
                    return trinfo;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_t1DAO.cs updateLocation", ex.Message);
                    trinfo.strException = "修改地点异常。";
                    return trinfo;
                }
            }

        }
        public GARTATRO.Model.transitinfo updateLocation(string strUserlocationid, string strUserid, string strUsername)
        {
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Assigns a user id and name to the location with id A1. An unknown id updates
                // nothing and returns rowscount 0 without setting strException.
                cmd.CommandText = "UPDATE sb_t1 SET A3=@A3,A4=@A4 where A1=@A1";
                cmd.Parameters.AddWithValue("@A1", strUserlocationid);
                cmd.Parameters.AddWithValue("@A3", strUserid);
                cmd.Parameters.AddWithValue("@A4", strUsername);

                try
                {
                    //打开connection
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.rowscount = cmd.ExecuteNonQuery();
                    return trinfo;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_t1DAO.cs updateLocation", ex.Message);
                    trinfo.strException = "修改责任人异常。";
                    return trinfo;
                }
            }

        }
        /***************3.删除使用地点***************/
        public GARTATRO.Model.transitinfo delLocation(string strLocationid)
        {
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Deletes every row with that A1 and reports the count in rowsnum, not rowscount
                // as the other writes do.
                cmd.CommandText = "DELETE sb_t1 where A1=@A1";
                cmd.Parameters.AddWithValue("@A1", strLocationid);
                
                try
                {
                    //打开connection
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                    return trinfo;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_t1DAO.cs delLocation", ex.Message);
                    trinfo.strException = "删除使用地点异常。";
                    return trinfo;
                }
            }

        }

        /***************4.检索使用地点是否有重复***************/
        public GARTATRO.Model.transitinfo selectconn(string strLocation)
        {
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select count(*) from sb_t1 where A2=@A2";
                cmd.Parameters.AddWithValue("@A2", strLocation);
                cmd.CommandType = CommandType.Text;
                try
                {
                    //打开connection
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // strException doubles as the duplicate flag: it is set to a message when any
                    // row already has this A2. Callers can tell a duplicate from a query failure
                    // only by the message text.
                    if (Convert.ToInt32(cmd.ExecuteScalar(), mg.cu()) > 0)
                    {
                        trinfo.strException = "使用地点有重复。";
                    }
                    return trinfo;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_t1DAO.cs selectconn", ex.Message);
                    trinfo.strException = "使用地点查询异常。";
                    return trinfo;
                }
            }
        }
        public GARTATRO.Model.transitinfo selectconn_id(string strLocationid)
        {
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select count(*) from sb_t1 where A1=@A1";
                cmd.Parameters.AddWithValue("@A1", strLocationid);
                cmd.CommandType = CommandType.Text;
                try
                {
                    //打开connection
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // rowscount receives the number of rows already using this A1; 0 means the id
                    // is unused.
                    trinfo.rowscount = Convert.ToInt32(cmd.ExecuteScalar(), mg.cu());
                    return trinfo;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_t1DAO.cs selectconn", ex.Message);
                    trinfo.strException = "使用地点查询异常。";
                    return trinfo;
                }
            }
        }
        
        /***************5.检索使用地点***************/
        public GARTATRO.Model.datasetinfo selectLocation()
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                // Returns the whole table sorted by location string.
                SqlDataAdapter adp = new SqlDataAdapter("select * from [sb_t1]  Order by A2", conn);

                DataSet ds = new DataSet();

                try
                {
                    adp.Fill(ds);
                    dsinfo.ds = ds;
                    return dsinfo;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_t1DAO.cs selectLocation", ex.Message);
                    dsinfo.strException = "查询使用地点异常。";
                    return dsinfo;
                }
            }
        }

        /***************6.根据工资号检索责任人对应存放地点***************/
        public GARTATRO.Model.datasetinfo selectLocation_staff(string strStaff)
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Matches an exact user id in A3 or any A4 containing the text. An empty strStaff
                // becomes "%%" and matches every row with a non-null A4, and "%" or "_" typed into
                // strStaff act as LIKE wildcards.
                cmd.CommandText = "select * from [sb_t1] where A3=@A3 OR A4 like @A4";
                cmd.Parameters.AddWithValue("@A3", strStaff);
                cmd.Parameters.AddWithValue("@A4", "%" + strStaff + "%");
                /*注意：like "%strName%"，搜索名字的时候，1) 如果在 "%strName%"中间使用空格分开的话，查询条件失效；2) 如果在 "%strName%"中间使用特殊形式的空格分开的话，查询条件失效，目前代码只能查询严格按条件输入时有效。*/

                SqlDataAdapter adp = new SqlDataAdapter();
                DataSet ds = new DataSet();

                adp.SelectCommand = cmd;
                try
                {
                    adp.Fill(ds);
                    dsinfo.ds = ds;
                    return dsinfo;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_t1DAO.cs selectLocation_staff", ex.Message);
                    dsinfo.strException = "查询存放地点异常。";
                    return dsinfo;
                }
            }
        }

        public GARTATRO.Model.datasetinfo selectLocation_distinctstaff(string strStaff)
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Same match as selectLocation_staff, but returns only distinct A3 values, one row
                // per matched user id; rows whose A3 is null collapse into a single null row.
                cmd.CommandText = "select distinct A3 from [sb_t1] where A3=@A3 OR A4 like @A4";
                cmd.Parameters.AddWithValue("@A3", strStaff);
                cmd.Parameters.AddWithValue("@A4", "%" + strStaff + "%");
                /*注意：like "%strName%"，搜索名字的时候，1) 如果在 "%strName%"中间使用空格分开的话，查询条件失效；2) 如果在 "%strName%"中间使用特殊形式的空格分开的话，查询条件失效，目前代码只能查询严格按条件输入时有效。*/

                SqlDataAdapter adp = new SqlDataAdapter();
                DataSet ds = new DataSet();

                adp.SelectCommand = cmd;
                try
                {
                    adp.Fill(ds);
                    dsinfo.ds = ds;
                    return dsinfo;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_t1DAO.cs selectLocation_staff", ex.Message);
                    dsinfo.strException = "查询存放地点异常。";
                    return dsinfo;
                }
            }
        }
    }
}
