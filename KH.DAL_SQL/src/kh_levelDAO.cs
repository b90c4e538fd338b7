/*
 * Lists, adds and deletes rows of the kh_level table, which pairs each level name with an int
 * levelnum. selectlevel fills a DataSet ordered from the highest levelnum down. inslevel and
 * delevel each run one parameterised statement on an explicitly opened connection and report the
 * affected row count in transitinfo.rowsnum. Any exception is passed to exlog.insexception and
 * turned into a strException message, and the result field is left unset.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;

namespace KH.DAL_SQL
{
    public class kh_levelDAO
    {
        private ls_exception exlog = new ls_exception();

        /// <summary>
        /// dsinfo and trinfo are each replaced at the start of the method that uses them, so
        /// results from earlier calls are left untouched.
        /// </summary>
        private datasetinfo dsinfo = new datasetinfo();
        private transitinfo trinfo = new transitinfo();
        private ls_configstring configstringDAO = new ls_configstring();

        /// <summary>
        /// 查询考核等第
        /// </summary>
        /// <returns></returns>
        public datasetinfo selectlevel()
        {
            dsinfo = new datasetinfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                // DESC puts the largest levelnum first; rows with equal levelnum come back in no
                // fixed order.
                SqlDataAdapter da = new SqlDataAdapter("select * from kh_level order by [levelnum] DESC", cn); //操作数据库
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);//创建数据集
                }
                catch (Exception doEx)
                {
                    exlog.insexception("kh_levelDAO.cs selectlevel", doEx.Message);
                    dsinfo.strException = "查询考核等第列表异常。";
                    return dsinfo;
                }
                dsinfo.ds = ds;
            }
            return dsinfo;
        }

        /// <summary>
        /// 删除考核等第
        /// </summary>
        /// <param name="strLevelname"></param>
        /// <returns></returns>
        public transitinfo delevel(string strLevelname)
        {
            trinfo = new transitinfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = cn.CreateCommand();
                cmd.CommandType = System.Data.CommandType.Text;
                // levelname is the primary key, so this removes one row or none. rowsnum 0 means
                // the name was not found, not that an error occurred.
                cmd.CommandText = "DELETE kh_level where levelname=@levelname";
                //设置参数
                cmd.Parameters.AddWithValue("@levelname", strLevelname);
                //执行
                try
                {
                    if (cn.State == ConnectionState.Closed)
                    {
                        cn.Open();
                    }
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception doEx)
                {
                    exlog.insexception("kh_levelDAO.cs delevel", doEx.Message);
                    trinfo.strException = "删除考考核等第异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 添加考核等第
        /// </summary>
        /// <param name="strLevelname"></param>
        /// <param name="strLevelnum"></param>
        /// <returns></returns>
        public transitinfo inslevel(string strLevelname, string strLevelnum)
        {
            trinfo = new transitinfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = cn.CreateCommand();
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.CommandText = "INSERT INTO kh_level (levelname,levelnum) VALUES (@levelname,@levelnum)";
                cmd.Parameters.AddWithValue("@levelname", strLevelname);
                // strLevelnum is sent as nvarchar and the server converts it into the int column.
                // "85" stores 85, while non-numeric text makes the insert fail and land in the
                // catch.
                cmd.Parameters.AddWithValue("@levelnum", strLevelnum);
                try
                {
                    if (cn.State == ConnectionState.Closed)
                    {
                        cn.Open();
                    }
                    // A duplicate levelname violates the primary key and throws. Success gives
                    // rowsnum 1, and a duplicate gives strException instead.
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception doEx)
                {
                    exlog.insexception("kh_levelDAO.cs inslevel", doEx.Message);
                    trinfo.strException = "添加考核等第异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
    }
}
