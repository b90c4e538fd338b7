/*
 * Manages dc_projectitems, the link table that attaches dc_items entries to a projectid under a
 * dimensional value. AddProjectItems adds links one at a time and SelectItemCount counts them. The
 * select methods list links, pulling itemcontent from dc_items through a left join, and UpdateItem
 * and the two delete methods retarget or remove them. Each method builds its own connection and
 * command. Failures are logged through exlog and reported through StrException, or as a return of
 * 0 in SelectItemCount.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace DC.DAL_SQL
{
    // 问卷调查题干选项关联数据访问类
    public class DcProjectItemsDAO
    {
        /// <summary>
        /// Passed to Convert.ToInt32 when SelectItemCount turns the count scalar into an int.
        /// </summary>
        private readonly CultureProvider cultureProvider = new CultureProvider();
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Shared by the three select methods, each of which replaces it with a fresh DataSetInfo
        /// before filling it.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();

        /// <summary>
        /// 查询选项设置
        /// </summary>
        /// <param name="projectid"></param>
        /// <param name="dimensional"></param>
        /// <param name="itemid"></param>
        /// <returns></returns>
        public int SelectItemCount(string projectid, string dimensional, string itemid)
        {
            // count(1) always yields one row, so the scalar is a number even when nothing matches.
            // A return of 0 means no link has all three values, but a failed query also returns 0.
            var returnInt = 0;
            using (var myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmd = myconn.CreateCommand();
                cmd.CommandText =
                    "select count(1) from [dc_projectitems] where projectid=@projectid AND dimensional=@dimensional AND itemid=@itemid";
                cmd.Parameters.AddWithValue("@projectid", projectid);
                cmd.Parameters.AddWithValue("@dimensional", dimensional);
                cmd.Parameters.AddWithValue("@itemid", itemid);
                try
                {
                    if (myconn.State == ConnectionState.Closed) myconn.Open();
                    var drValue = cmd.ExecuteScalar();
                    if (drValue != null) returnInt = Convert.ToInt32(drValue, cultureProvider.Cu());
                }
                catch (Exception ep)
                {
                    exlog.InsException("dcprojectitemsDAO.cs selectItems", ep.Message);
                    return 0;
                }
            }

            return returnInt;
        }

        /// <summary>
        /// 按projectid查询题干与选项的关联
        /// </summary>
        /// <param name="projectid"></param>
        /// <returns></returns>
        public DataSetInfo SelectProject(string projectid)
        {
            dsinfo = new DataSetInfo();
            using (var myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmd = myconn.CreateCommand();
                // Returns only the link columns, without itemcontent and in no set order.
                // SelectProjectItems(string) covers the same rows with the text added and a fixed
                // order.
                cmd.CommandText =
                    "select * from [dc_projectitems] where projectid=@projectid";
                cmd.Parameters.AddWithValue("@projectid", projectid);
                var dAdapter = new SqlDataAdapter { SelectCommand = cmd };
                var ds = new DataSet();
                try
                {
                    dAdapter.Fill(ds);
                }
                catch (Exception ep)
                {
                    exlog.InsException("dcprojectitemsDAO.cs selectProjectItems", ep.Message);
                    dsinfo.StrException = "查询题干与选项的关联异常。";
                    return dsinfo;
                }

                dsinfo.Ds = ds;
            }

            return dsinfo;
        }

        /// <summary>
        /// 添加一个题干的选项
        /// </summary>
        /// <param name="projectid"></param>
        /// <param name="dimensional"></param>
        /// <param name="itemid"></param>
        /// <returns></returns>
        public TransitInfo AddProjectItems(string projectid, string dimensional, string itemid)
        {
            trinfo = new TransitInfo();
            using (var myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmd = myconn.CreateCommand();
                // Inserts without checking for an existing identical link, so repeated calls with
                // the same three values create duplicate rows; SelectItemCount reports how many
                // already exist.
                cmd.CommandText =
                    "INSERT INTO [dc_projectitems] ([projectid],[dimensional],[itemid])VALUES (@projectid,@dimensional,@itemid)";
                cmd.Parameters.AddWithValue("@projectid", projectid);
                cmd.Parameters.AddWithValue("@dimensional", dimensional);
                cmd.Parameters.AddWithValue("@itemid", itemid);
                try
                {
                    if (myconn.State == ConnectionState.Closed) myconn.Open();
                    // SuccessRows is 1 after a successful insert; no id is read back for the new
                    // link row.
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ep)
                {
                    exlog.InsException("dcprojectitemsDAO.cs AddProjectItems", ep.Message);
                    trinfo.StrException = "添加一个题干与选项的关联异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }

        /// <summary>
        /// 按projectid和dimensional查询题干与选项的关联
        /// </summary>
        /// <param name="projectid"></param>
        /// <param name="dimensional"></param>
        /// <returns></returns>
        public DataSetInfo SelectProjectItems(string projectid, string dimensional)
        {
            dsinfo = new DataSetInfo();
            using (var myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmd = myconn.CreateCommand();
                // Ordering by the link row's id gives a repeatable order for one projectid and
                // dimensional. The left join keeps links whose itemid no longer has a dc_items
                // row, with itemcontent NULL.
                cmd.CommandText =
                    "select dc_projectitems.*,dc_items.itemcontent from [dc_projectitems] left join dc_items on dc_projectitems.itemid=dc_items.id where dc_projectitems.projectid=@projectid AND dc_projectitems.dimensional=@dimensional order by dc_projectitems.id";
                cmd.Parameters.AddWithValue("@projectid", projectid);
                cmd.Parameters.AddWithValue("@dimensional", dimensional);
                var dAdapter = new SqlDataAdapter { SelectCommand = cmd };
                var ds = new DataSet();
                try
                {
                    dAdapter.Fill(ds);
                }
                catch (Exception ep)
                {
                    exlog.InsException("dcprojectitemsDAO.cs selectProjectItems", ep.Message);
                    dsinfo.StrException = "查询题干与选项的关联异常。";
                    return dsinfo;
                }

                dsinfo.Ds = ds;
            }

            return dsinfo;
        }

        /// <summary>
        /// 按projectid查询题干与选项的关联
        /// </summary>
        /// <param name="projectid"></param>
        /// <returns></returns>
        public DataSetInfo SelectProjectItems(string projectid)
        {
            dsinfo = new DataSetInfo();
            using (var myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmd = myconn.CreateCommand();
                // Same as the two-argument overload without the dimensional filter. Links of every
                // dimensional value come back in one table, interleaved by link id instead of
                // grouped by dimensional.
                cmd.CommandText =
                    "select dc_projectitems.*,dc_items.itemcontent from [dc_projectitems] left join dc_items on dc_projectitems.itemid=dc_items.id where dc_projectitems.projectid=@projectid order by dc_projectitems.id";
                cmd.Parameters.AddWithValue("@projectid", projectid);
                var dAdapter = new SqlDataAdapter { SelectCommand = cmd };
                var ds = new DataSet();
                try
                {
                    dAdapter.Fill(ds);
                }
                catch (Exception ep)
                {
                    // All three select methods log under the same tag, so the log entry alone does
                    // not say which one failed.
                    exlog.InsException("dcprojectitemsDAO.cs selectProjectItems", ep.Message);
                    dsinfo.StrException = "查询题干与选项的关联异常。";
                    return dsinfo;
                }

                dsinfo.Ds = ds;
            }

            return dsinfo;
        }

        /// <summary>
        /// 修改选项
        /// </summary>
        /// <param name="id"></param>
        /// <param name="itemid"></param>
        /// <returns></returns>
        public TransitInfo UpdateItem(string id, string itemid)
        {
            trinfo = new TransitInfo();
            using (var myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmd = myconn.CreateCommand();
                // Keyed on the link row's own id, not on projectid or itemid, so exactly one link
                // is repointed to another dc_items row while its projectid and dimensional stay.
                // The previously linked dc_items row is left untouched.
                cmd.CommandText =
                    "UPDATE dc_projectitems SET [itemid]=@itemid WHERE [id]= @id ";
                cmd.Parameters.AddWithValue("@itemid", itemid);
                cmd.Parameters.AddWithValue("@id", id);
                try
                {
                    if (myconn.State == ConnectionState.Closed) myconn.Open();
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }

                catch (Exception ep)
                {
                    exlog.InsException("dcprojectitemsDAO.cs updateItem", ep.Message);
                    trinfo.StrException = "修改选项异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }

        /// <summary>
        /// 删除问卷选项
        /// </summary>
        /// <param name="itemid"></param>
        /// <returns></returns>
        public TransitInfo DelProjectItems(string itemid)
        {
            trinfo = new TransitInfo();
            using (var myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmd = myconn.CreateCommand();
                // Deletes every link to this itemid across all projects and dimensional values; it
                // is the counterpart to DcItemsDAO.DelItem, which removes the item row itself.
                cmd.CommandText =
                    "DELETE dc_projectitems WHERE [itemid]= @itemid";
                cmd.Parameters.AddWithValue("@itemid", itemid);
                try
                {
                    if (myconn.State == ConnectionState.Closed) myconn.Open();
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }

                catch (Exception ep)
                {
                    exlog.InsException("dc_projectDAO.cs delItemid", ep.Message);
                    trinfo.StrException = "删除问卷选项异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }

        /// <summary>
        /// 删除问卷选题
        /// </summary>
        /// <param name="projectid"></param>
        /// <returns></returns>
        public TransitInfo DelProject(string projectid)
        {
            trinfo = new TransitInfo();
            using (var myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmd = myconn.CreateCommand();
                // Deletes all links of one projectid. The dc_items rows they pointed to remain,
                // and so do the dc_dcproject rows, which DcDcProjectDAO.DelProject removes.
                cmd.CommandText =
                    "DELETE dc_projectitems WHERE [projectid]= @projectid";
                cmd.Parameters.AddWithValue("@projectid", projectid);
                try
                {
                    if (myconn.State == ConnectionState.Closed) myconn.Open();
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }

                catch (Exception ep)
                {
                    exlog.InsException("dc_projectDAO.cs delproject", ep.Message);
                    trinfo.StrException = "删除问卷选题异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }
    }
}
