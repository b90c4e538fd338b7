/*
 * Maintains the sb_locationuser table. Each row has its own id, links a location name and
 * locationid, and names a manager through managerid and the manager name. Every method opens its
 * own SqlConnection from the connection string configstringDAO supplies and runs one parameterized
 * statement inside a using block. Exceptions raised there are logged through exlog rather than
 * thrown. Writes return a TransitInfo, listings return a DataSetInfo, and scalar queries return a
 * plain value that falls back to an empty string or 0. InsLocation takes the locationid from its
 * caller, and GetLocationMaxId reports the highest one stored.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace SB.DAL_SQL
{
    public class SBLocationUserDAO
    {
        /// <summary>
        /// Only SelectLocationDistinctStaff uses this field, as the IFormatProvider passed to
        /// Convert.ToInt16.
        /// </summary>
        readonly GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        readonly GARTATRO.DAL_SQL.LSExceptionDAO exlog = new GARTATRO.DAL_SQL.LSExceptionDAO();
        readonly GARTATRO.DAL_SQL.LSConfigStringDAO configstringDAO = new GARTATRO.DAL_SQL.LSConfigStringDAO();

        //插入使用地点
        public GARTATRO.Model.TransitInfo InsLocation(string Location, string LocationId)
        {
            trinfo = new GARTATRO.Model.TransitInfo();
            string strsqlconn = configstringDAO.DecryptLsString();
            using (SqlConnection sqlconn = new SqlConnection(strsqlconn))
            {
                SqlCommand sqlcmd = sqlconn.CreateCommand();
                sqlcmd.CommandType = CommandType.Text;
                // Only location and locationid are set here. managerid and manager are left to the
                // table's defaults until UpdateLocation fills them.
                sqlcmd.CommandText = "INSERT INTO sb_locationuser (location,locationid) VALUES (@location,@locationid)";
                sqlcmd.Parameters.AddWithValue("@location", Location);
                sqlcmd.Parameters.AddWithValue("@locationid", LocationId);

                try
                {
                    if (sqlconn.State == ConnectionState.Closed) sqlconn.Open();
                    trinfo.SuccessRows = sqlcmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBLocationUserDAO.cs InsLocation", ex.Message);
                    trinfo.StrException = "插入使用地点异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        //修改使用责任人
        public GARTATRO.Model.TransitInfo UpdateLocation(string strUserlocationid, string strUserid,string strUsername, string Location)
        {
            trinfo = new GARTATRO.Model.TransitInfo();
            string strsqlconn = configstringDAO.DecryptLsString();
            using (SqlConnection sqlconn = new SqlConnection(strsqlconn))
            {
                SqlCommand sqlcmd = sqlconn.CreateCommand();
                sqlcmd.CommandType = CommandType.Text;
                // Matches on the id column, while DelLocation matches on locationid, so
                // strUserlocationid has to be a row id. The location name is rewritten together
                // with the manager fields.
                sqlcmd.CommandText = "UPDATE sb_locationuser SET managerid=@managerid,manager=@manager,location=@location where id=@locationid";
                sqlcmd.Parameters.AddWithValue("@locationid", strUserlocationid);
                sqlcmd.Parameters.AddWithValue("@managerid", strUserid);
                sqlcmd.Parameters.AddWithValue("@manager", strUsername);
                sqlcmd.Parameters.AddWithValue("@location", Location);

                try
                {
                    if (sqlconn.State == ConnectionState.Closed) sqlconn.Open();
                    trinfo.SuccessRows = sqlcmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBLocationUserDAO.cs UpdateLocation", ex.Message);
                    trinfo.StrException = "修改责任人异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        //删除使用地点
        public GARTATRO.Model.TransitInfo DelLocation(string strLocationid)
        {
            trinfo = new GARTATRO.Model.TransitInfo();
            string strsqlconn = configstringDAO.DecryptLsString();
            using (SqlConnection sqlconn = new SqlConnection(strsqlconn))
            {
                SqlCommand sqlcmd = sqlconn.CreateCommand();
                sqlcmd.CommandType = CommandType.Text;
                // Removes every row carrying this locationid. If one locationid appears in several
                // rows, all of them are deleted and SuccessRows counts them.
                sqlcmd.CommandText = "DELETE sb_locationuser where locationid=@locationid";
                sqlcmd.Parameters.AddWithValue("@locationid", strLocationid);

                try
                {
                    if (sqlconn.State == ConnectionState.Closed) sqlconn.Open();
                    trinfo.SuccessRows = sqlcmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBLocationUserDAO.cs DelLocation", ex.Message);
                    trinfo.StrException = "删除使用地点异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        //获取最大使用地点编号
        public string GetLocationMaxId()
        {
            string strid = string.Empty;
            string strsqlconn = configstringDAO.DecryptLsString();
            using (SqlConnection conn = new SqlConnection(strsqlconn))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Returns the largest locationid under the column's own sort order. An empty table
                // makes ExecuteScalar return null, and the method then returns an empty string.
                cmd.CommandText = "select top 1 locationid from [sb_locationuser] Order by [locationid] desc";
                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    object obj = cmd.ExecuteScalar();
                    if (obj != null)
                    {
                        strid = obj.ToString();
                    }
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBLocationUserDAO.cs GetLocationMaxId", ex.Message);
                    return strid;
                }
            }
            return strid;
        }

        //查询使用地点
        public GARTATRO.Model.DataSetInfo SelectLocation()
        {
            dsinfo = new GARTATRO.Model.DataSetInfo();
            string strsqlconn = configstringDAO.DecryptLsString();
            using (SqlConnection sqlconn = new SqlConnection(strsqlconn))
            {
                // Returns all rows ordered by location name. Fill handles opening and closing the
                // connection.
                SqlDataAdapter da = new SqlDataAdapter("select * from [sb_locationuser]  Order by location",
                    sqlconn);
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBLocationUserDAO.cs SelectLocation", ex.Message);
                    dsinfo.StrException = "查询使用地点异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        //查询责任人位置
        public GARTATRO.Model.DataSetInfo SelectLocationStaff(string strStaff)
        {
            dsinfo = new GARTATRO.Model.DataSetInfo();
            string strsqlconn = configstringDAO.DecryptLsString();
            using (SqlConnection sqlconn = new SqlConnection(strsqlconn))
            {
                SqlCommand sqlcmd = sqlconn.CreateCommand();
                // A row matches when managerid equals the input exactly or the manager name
                // contains it anywhere. Example: input '12' matches managerid '12' and also any
                // manager name containing '12'.
                sqlcmd.CommandText = "select * from [sb_locationuser] where managerid=@managerid OR manager like @manager";
                sqlcmd.Parameters.AddWithValue("@managerid", strStaff);
                // Only the wrapping % signs are added. Any % or _ already in strStaff still act as
                // LIKE wildcards.
                sqlcmd.Parameters.AddWithValue("@manager", "%" + strStaff + "%");

                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                sda.SelectCommand = sqlcmd;
                try
                {
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBLocationUserDAO.cs SelectLocationStaff", ex.Message);
                    dsinfo.StrException = "查询存放地点异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        //统计匹配的责任人数量
        public int SelectLocationDistinctStaff(string strStaff)
        {
            int intrus = 0;
            string strsqlconn = configstringDAO.DecryptLsString();
            using (SqlConnection sqlconn = new SqlConnection(strsqlconn))
            {
                SqlCommand sqlcmd = sqlconn.CreateCommand();
                // Uses the same filter as SelectLocationStaff but counts distinct managerid values
                // among the matching rows. Example: matching rows with managerids 7, 7 and 9 give
                // 2, and rows whose managerid is NULL are not counted.
                sqlcmd.CommandText = "select COUNT(distinct managerid) from [sb_locationuser] where managerid=@managerid OR manager like @manager";
                sqlcmd.Parameters.AddWithValue("@managerid", strStaff);
                sqlcmd.Parameters.AddWithValue("@manager", "%" + strStaff + "%");

                try
                {
                    if (sqlconn.State == ConnectionState.Closed) sqlconn.Open();
                    object obj = sqlcmd.ExecuteScalar();
                    if (obj != null)
                    {
                        // Convert.ToInt16 holds counts up to 32767. A larger value throws into the
                        // catch, which returns 0.
                        intrus = Convert.ToInt16(obj, mg.Cu());
                    }
                    // The using block still disposes the connection after this Close. On the catch
                    // path, that disposal is the only thing that releases it.
                    sqlconn.Close();
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBLocationUserDAO.cs SelectLocationDistinctStaff", ex.Message);
                    return intrus;
                }
            }
            return intrus;
        }
    }
}
