/*
 * Keeps the option texts of questions in the dc_items table: it adds an option and returns its new
 * id, reads an option's text by id, changes that text, and deletes an option. Each method opens
 * its own connection from the decrypted "lsstring" connection string, runs one parameterized
 * statement, and catches every exception, logging it through exlog. Failures come back as
 * strException on a transitinfo or as an empty string. Options are tied to questions only through
 * the itemid column of dc_projectitems, which the join in dcprojectitemsDAO matches against
 * dc_items.id.
 */
using System;
using System.Data;
using System.Configuration;
using System.Data.SqlClient;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;

namespace DC.DAL_SQL
{
    public class dcItemsDAO
    {
        ls_configstring configstringDAO = new ls_configstring();
        transitinfo trinfo = new transitinfo();
        datasetinfo dsinfo = new datasetinfo();
        ls_exception exlog = new ls_exception();
        /// <summary>
        /// 添加选项
        /// </summary>
        /// <param name="itemcontent">选项</param>
        /// <returns>传对象trinfo返回新选项ID与是否异常</returns>
        public transitinfo AddItems(string itemcontent)
        {
            // A new instance keeps an earlier call's strTable, rowsnum or strException from
            // showing up in this result.
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand comm = conn.CreateCommand();
                // Running the INSERT and SCOPE_IDENTITY() in one batch keeps both in the same
                // scope. The id read back is therefore the one created by this insert and not one
                // created in another session.
                comm.CommandText = "INSERT INTO [dc_items] (itemcontent)VALUES (@itemcontent); SELECT SCOPE_IDENTITY()";
                comm.Parameters.AddWithValue("@itemcontent", itemcontent);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    // SCOPE_IDENTITY() returns a decimal, so an id of 17 arrives as the decimal 17
                    // and ToString turns it into the text "17".
                    object objResult = comm.ExecuteScalar();//返回查询结果中的第一行的第一列
                    // strTable carries the new option id as text and not a table name. It is the
                    // value to store as itemid in dc_projectitems.
                    if (objResult != null) trinfo.strTable = objResult.ToString();
                }
                catch (Exception ex) //捕获到异常信息
                {
                    exlog.insexception("dcItemsDAO.cs AddItems", ex.Message);
                    trinfo.strException = "添加一个选项异常。";
                    return trinfo;
                }
                finally
                {
                }
                return trinfo;
            }
        }
        /// <summary>
        /// 根据选项ID查询选项内容
        /// </summary>
        /// <param name="itemId">选项ID</param>
        /// <returns>返回选项内容</returns>
        public string selectItemId(string itemId)
        {
            // "" is returned both when no row has this id and when the query fails, so the caller
            // cannot tell the two apart.
            string strRet = "";
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand comm = conn.CreateCommand();
                comm.CommandText = "select itemcontent from [dc_items] where id=@id";
                comm.Parameters.AddWithValue("@id", itemId);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();

                    // ExecuteScalar returns null when no row matches, so strRet stays "". A NULL
                    // itemcontent comes back as DBNull, and DBNull.ToString also gives "".
                    object objResult = comm.ExecuteScalar();//返回查询结果中的第一行的第一列
                    if (objResult != null)
                    {
                        strRet = objResult.ToString();
                    }
                }
                catch (Exception ex) //捕获到异常信息
                {
                    exlog.insexception("dcItemsDAO.cs selectItems", ex.Message);
                    strRet = "";
                    return strRet;
                }
                finally
                {
                }
                return strRet;
            }
        }

        /// <summary>
        /// 删除一个选项
        /// </summary>
        /// <param name="id">选项ID</param>
        /// <returns>传对象trinfo返回影响行数与是否异常</returns>
        public transitinfo delItem(string id)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand comm = conn.CreateCommand();
                // Deletes only the option text. Link rows in dc_projectitems that point to this id
                // remain, and the left joins in dcprojectitemsDAO then return NULL itemcontent for
                // them.
                comm.CommandText = "DELETE  dc_items  WHERE id=@id";
                comm.Parameters.AddWithValue("@id", id);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    trinfo.rowsnum = comm.ExecuteNonQuery();

                }
                catch (Exception ex) //捕获到异常信息
                {
                    exlog.insexception("dcItemsDAO.cs delItem", ex.Message);
                    trinfo.strException = "删除一行异常。";
                    return trinfo;
                }
                finally
                {
                }
                return trinfo;
            }
        }
        /// <summary>
        /// 修改选项
        /// </summary>
        /// <param name="id">选项ID</param>
        /// <param name="itemcontent">选项</param>
        /// <returns>传对象trinfo返回影响行数与是否异常</returns>
        public transitinfo updateItem(string id, string itemcontent)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand comm = conn.CreateCommand();
                // Changes the text in place. Every question linked to this option id shows the new
                // text, because the link rows store only the id.
                comm.CommandText = "UPDATE dc_items SET [itemcontent]=@itemcontent WHERE [id]= @id ";
                comm.Parameters.AddWithValue("@itemcontent", itemcontent);
                comm.Parameters.AddWithValue("@id", id);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    // rowsnum is 0 when no option has this id. The statement still counts as a
                    // success, so strException stays unset.
                    trinfo.rowsnum = comm.ExecuteNonQuery();
                }
                catch (Exception ex) //捕获到异常信息
                {
                    exlog.insexception("dcItemsDAO.cs updateItem", ex.Message);
                    trinfo.strException = "修改选项异常。";
                    return trinfo;
                }
                finally
                {
                }
                return trinfo;
            }
        }



    }
}
