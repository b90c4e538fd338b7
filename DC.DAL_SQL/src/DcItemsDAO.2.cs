/*
 * Maintains the dc_items table, where each row holds one itemcontent text under an id. AddItems
 * inserts a row and returns its new id, SelectItemId reads the text back by id, UpdateItem
 * rewrites it and DelItem removes it, and each call opens and disposes its own connection. The id
 * placed in RowId is the value that dc_projectitems.itemid is joined against in
 * DcProjectItemsDAO.SelectProjectItems.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace DC.DAL_SQL
{
    // 问卷调查选项数据访问类
    public class DcItemsDAO
    {
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();
        /// <summary>
        /// Replaced with a new TransitInfo at the start of every write, so a result already
        /// returned to a caller is not altered by the next call.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();

        /// <summary>
        /// 添加选项
        /// </summary>
        /// <param name="itemcontent"></param>
        /// <returns></returns>
        public TransitInfo AddItems(string itemcontent)
        {
            trinfo = new TransitInfo();
            using (var myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmd = myconn.CreateCommand();
                cmd.CommandText =
                    "INSERT INTO [dc_items] (itemcontent)VALUES (@itemcontent); SELECT SCOPE_IDENTITY()";
                cmd.Parameters.AddWithValue("@itemcontent", itemcontent);
                try
                {
                    if (myconn.State == ConnectionState.Closed) myconn.Open();
                    var getId = cmd.ExecuteScalar();
                    // The identity arrives as a decimal, so ToString gives plain digits such as
                    // "42". RowId stays unset if the scalar is null.
                    if (getId != null) trinfo.RowId = getId.ToString();
                }
                catch (Exception ep)
                {
                    exlog.InsException("dcItemsDAO.cs AddItems", ep.Message);
                    trinfo.StrException = "添加一个选项异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }

        /// <summary>
        /// 查询选项
        /// </summary>
        /// <param name="itemId"></param>
        /// <returns></returns>
        public string SelectItemId(string itemId)
        {
            // Returns "" for an id with no row, for a NULL itemcontent (DBNull.ToString() is
            // empty) and for a failed query, so an empty result alone cannot tell these cases
            // apart.
            var returnString = "";
            using (var myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmd = myconn.CreateCommand();
                cmd.CommandText =
                    "select itemcontent from [dc_items] where id=@id";
                cmd.Parameters.AddWithValue("@id", itemId);
                try
                {
                    if (myconn.State == ConnectionState.Closed) myconn.Open();
                    var drValue = cmd.ExecuteScalar();
                    if (drValue != null) returnString = drValue.ToString();
                }
                catch (Exception ep)
                {
                    exlog.InsException("dcItemsDAO.cs selectItems", ep.Message);
                    returnString = "";
                    return returnString;
                }
            }

            return returnString;
        }


        /// <summary>
        /// 删除一行数据
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public TransitInfo DelItem(string id)
        {
            trinfo = new TransitInfo();
            using (var myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmd = myconn.CreateCommand();
                // Only the dc_items row is deleted. dc_projectitems rows whose itemid equals this
                // id stay, and SelectProjectItems then returns them with a NULL itemcontent
                // through its left join, unless DcProjectItemsDAO.DelProjectItems is also called
                // with the same id.
                cmd.CommandText =
                    "DELETE  dc_items  WHERE id=@id";
                cmd.Parameters.AddWithValue("@id", id);
                try
                {
                    if (myconn.State == ConnectionState.Closed) myconn.Open();
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }

                catch (Exception ep)
                {
                    exlog.InsException("dcItemsDAO.cs delItem", ep.Message);
                    trinfo.StrException = "删除一行异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }

        /// <summary>
        /// 修改选项
        /// </summary>
        /// <param name="id"></param>
        /// <param name="itemcontent"></param>
        /// <returns></returns>
        public TransitInfo UpdateItem(string id, string itemcontent)
        {
            trinfo = new TransitInfo();
            using (var myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmd = myconn.CreateCommand();
                // Links in dc_projectitems refer to the item by id, so the new text appears under
                // every project linked to this item. SuccessRows is 0 when the id does not exist.
                cmd.CommandText =
                    "UPDATE dc_items SET [itemcontent]=@itemcontent WHERE [id]= @id ";
                cmd.Parameters.AddWithValue("@itemcontent", itemcontent);
                cmd.Parameters.AddWithValue("@id", id);
                try
                {
                    if (myconn.State == ConnectionState.Closed) myconn.Open();
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }

                catch (Exception ep)
                {
                    exlog.InsException("dcItemsDAO.cs updateItem", ep.Message);
                    trinfo.StrException = "修改选项异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }
    }
}
