/*
 * Manages dc_projectitems, the link table that ties a question (projectid) to its options (itemid)
 * for a given dimensional value. It counts, adds, reads, repoints and deletes these links. Two of
 * the reads left-join dc_items to bring in each option's text, ordered by the link row's id.
 * Nothing here checks for duplicates before inserting: selectItemCount is the query that reports
 * whether a projectid, dimensional and itemid triple already exists, and AddProjectItems inserts
 * without looking. Every method uses its own connection from the decrypted "lsstring" connection
 * string and turns exceptions into a log entry plus a default return value or strException.
 */
using System;
using System.Data;
using System.Configuration;
using System.Data.SqlClient;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;

namespace DC.DAL_SQL
{
    public class dcprojectitemsDAO
    {
        /// <summary>
        /// Supplies the culture that Convert.ToInt32 uses to turn the scalar count into an int.
        /// </summary>
        CultureProvider culture = new CultureProvider();
        ls_configstring configstringDAO = new ls_configstring();
        transitinfo trinfo = new transitinfo();
        datasetinfo dsinfo = new datasetinfo();
        ls_exception exlog = new ls_exception();
        /// <summary>
        /// Returns how many link rows match all three values exactly. A result of 0 covers both "no
        /// such link" and a failed query, because the catch block also returns 0.
        /// </summary>
        public int selectItemCount(string projectid, string dimensional, string itemid)
        {
            int iRet = 0;
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand comm = conn.CreateCommand();
                // count(1) always returns one row, so ExecuteScalar yields the count itself, for
                // example 1 when the triple is already linked once.
                comm.CommandText = "select count(1) from [dc_projectitems] where projectid=@projectid AND dimensional=@dimensional AND itemid=@itemid";
                comm.Parameters.AddWithValue("@projectid", projectid);
                comm.Parameters.AddWithValue("@dimensional", dimensional);
                comm.Parameters.AddWithValue("@itemid", itemid);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    object objResult = comm.ExecuteScalar();//返回查询结果中的第一行的第一列
                    // The null check never triggers for a count query, but it keeps iRet at 0 if
                    // no value comes back.
                    if (objResult != null) iRet = Convert.ToInt32(objResult, culture.cu());
                }
                catch (Exception ex) //捕获到异常信息
                {
                    exlog.insexception("dcprojectitemsDAO.cs selectItems", ex.Message);
                    return 0;
                }
                finally
                {

                }
                return iRet;
            }
        }
        /// <summary>
        /// 查询题目的选项列表
        /// </summary>
        /// <param name="projectid">题目ID</param>
        /// <returns>传对象dsinfo返回选项列表与是否异常</returns>
        public datasetinfo selectProject(string projectid)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand comm = conn.CreateCommand();
                comm.CommandText = "select * from [dc_projectitems] where projectid=@projectid";
                comm.Parameters.AddWithValue("@projectid", projectid);
                SqlDataAdapter adapter = new SqlDataAdapter();
                adapter.SelectCommand = comm;
                DataSet ds = new DataSet();
                try
                {
                    // Fill opens and closes the connection itself. On failure ds is never
                    // assigned, and only strException is set.
                    adapter.Fill(ds);
                }
                catch (Exception ex) //捕获到异常信息
                {
                    exlog.insexception("dcprojectitemsDAO.cs selectProjectItems", ex.Message);
                    dsinfo.strException = "查询题干与选项的关联异常。";
                    return dsinfo;
                }
                dsinfo.ds = ds;
            }
            return dsinfo;
        }
        /// <summary>
        /// 添加关联题干与选项
        /// </summary>
        /// <param name="projectid">题干ID</param>
        /// <param name="dimensional">维度</param>
        /// <param name="itemid">选项ID</param>
        /// <returns>传对象trinfo返回影响行数与是否异常</returns>
        public transitinfo AddProjectItems(string projectid, string dimensional, string itemid)
        {
            // A new instance makes sure rowsnum and strException describe only this insert.
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand comm = conn.CreateCommand();
                // The same triple can be inserted more than once, because nothing here checks for
                // an existing row.
                comm.CommandText = "INSERT INTO [dc_projectitems] ([projectid],[dimensional],[itemid])VALUES (@projectid,@dimensional,@itemid)";
                comm.Parameters.AddWithValue("@projectid", projectid);
                comm.Parameters.AddWithValue("@dimensional", dimensional);
                comm.Parameters.AddWithValue("@itemid", itemid);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    // rowsnum is 1 after a successful single-row insert. After a failure it is not
                    // set, and strException is set instead.
                    trinfo.rowsnum = comm.ExecuteNonQuery();
                }
                catch (Exception ex) //捕获到异常信息
                {
                    exlog.insexception("dcprojectitemsDAO.cs AddProjectItems", ex.Message);
                    trinfo.strException = "添加一个题干与选项的关联异常。";
                    return trinfo;
                }
                finally
                {
                }
                return trinfo;
            }
        }
        /// <summary>
        /// 根据题干与维度查询选项
        /// </summary>
        /// <param name="projectid">题干ID</param>
        /// <param name="dimensional">维度</param>
        /// <returns>传对象dsinfo返回选项列表与是否异常</returns>
        public datasetinfo selectProjectItems(string projectid, string dimensional)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand comm = conn.CreateCommand();
                // The left join keeps link rows whose itemid has no dc_items row, with itemcontent
                // NULL. Ordering by the link id gives the options in the order of that column's
                // values.
                comm.CommandText = "select dc_projectitems.*,dc_items.itemcontent from [dc_projectitems] left join dc_items on dc_projectitems.itemid=dc_items.id where dc_projectitems.projectid=@projectid AND dc_projectitems.dimensional=@dimensional order by dc_projectitems.id";
                comm.Parameters.AddWithValue("@projectid", projectid);
                comm.Parameters.AddWithValue("@dimensional", dimensional);
                SqlDataAdapter adapter = new SqlDataAdapter();
                adapter.SelectCommand = comm;
                DataSet ds = new DataSet();
                try
                {
                    adapter.Fill(ds);
                }
                catch (Exception ex) //捕获到异常信息
                {
                    exlog.insexception("dcprojectitemsDAO.cs selectProjectItems", ex.Message);
                    dsinfo.strException = "查询题干与选项的关联异常。";
                    return dsinfo;
                }
                dsinfo.ds = ds;
            }
            return dsinfo;
        }
        /// <summary>
        /// /根据题干查询所有维度选项
        /// </summary>
        /// <param name="projectid">题干ID</param>
        /// <returns>传对象dsinfo返回选项列表与是否异常</returns>
        public datasetinfo selectProjectItems(string projectid)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand comm = conn.CreateCommand();
                comm.CommandText = "select dc_projectitems.*,dc_items.itemcontent from [dc_projectitems] left join dc_items on dc_projectitems.itemid=dc_items.id where dc_projectitems.projectid=@projectid order by dc_projectitems.id";
                comm.Parameters.AddWithValue("@projectid", projectid);
                SqlDataAdapter adapter = new SqlDataAdapter();
                adapter.SelectCommand = comm;
                DataSet ds = new DataSet();
                try
                {
                    adapter.Fill(ds);
                }
                catch (Exception ex) //捕获到异常信息
                {
                    exlog.insexception("dcprojectitemsDAO.cs selectProjectItems", ex.Message);
                    dsinfo.strException = "查询题干与选项的关联异常。";
                    return dsinfo;
                }
                dsinfo.ds = ds;
            }
            return dsinfo;
        }
        /// <summary>
        /// 修改关联
        /// </summary>
        /// <param name="id">关系ID</param>
        /// <param name="itemid">选项ID</param>
        /// <returns>传对象trinfo返回影响行数与是否异常</returns>
        public transitinfo updateItem(string id, string itemid)
        {
            // Repoints one link row, chosen by its own id, to a different option. projectid and
            // dimensional stay as they are.
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand comm = conn.CreateCommand();
                // Matching on the link id touches at most one row when id is the table's key.
                // rowsnum 0 means no link row had that id.
                comm.CommandText = "UPDATE dc_projectitems SET [itemid]=@itemid WHERE [id]= @id ";
                comm.Parameters.AddWithValue("@itemid", itemid);
                comm.Parameters.AddWithValue("@id", id);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    trinfo.rowsnum = comm.ExecuteNonQuery();
                }
                catch (Exception ex) //捕获到异常信息
                {
                    exlog.insexception("dcprojectitemsDAO.cs updateItem", ex.Message);
                    trinfo.strException = "修改选项异常。";
                    return trinfo;
                }
                finally
                {
                }
                return trinfo;
            }
        }
        /// <summary>
        /// 删除题干与选项的关联
        /// </summary>
        /// <param name="itemid">选项ID</param>
        /// <returns>传对象trinfo返回影响行数与是否异常</returns>
        public transitinfo delprojectitems(string itemid)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand comm = conn.CreateCommand();
                // Only link rows are removed. The option text in dc_items stays until
                // dcItemsDAO.delItem deletes it.
                comm.CommandText = "DELETE dc_projectitems WHERE [itemid]= @itemid";
                comm.Parameters.AddWithValue("@itemid", itemid);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    trinfo.rowsnum = comm.ExecuteNonQuery();
                }
                catch (Exception ex) //捕获到异常信息
                {
                    exlog.insexception("dc_projectDAO.cs delItemid", ex.Message);
                    trinfo.strException = "删除问卷选项异常。";
                    return trinfo;
                }
                finally
                {
                }
                return trinfo;
            }
        }
        /// <summary>
        /// 删除题干的全部选项关联
        /// </summary>
        /// <param name="projectid">题干ID</param>
        /// <returns>传对象trinfo返回影响行数与是否异常</returns>
        public transitinfo delproject(string projectid)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand comm = conn.CreateCommand();
                // Removes every link of the question, across all dimensional values. It does not
                // delete the dc_items rows those links pointed to.
                comm.CommandText = "DELETE dc_projectitems WHERE [projectid]= @projectid";
                comm.Parameters.AddWithValue("@projectid", projectid);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    trinfo.rowsnum = comm.ExecuteNonQuery();
                }
                catch (Exception ex) //捕获到异常信息
                {
                    exlog.insexception("dc_projectDAO.cs delproject", ex.Message);
                    trinfo.strException = "删除问卷选题异常。";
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
