/*
 * Builds and updates stock-count records. Inventory copies stock rows from SBStorageDAO into
 * SBInventoryDAO as count entries. UpInventory adds counted quantities to an entry and sets its
 * state to "完成" once the count reaches the recorded stock. The other methods pass queries and
 * updates straight to SBInventoryDAO. All methods share the dsinfo and trinfo fields, so each call
 * overwrites what the last one left there.
 */
using GARTATRO.Model;
using SB.DAL_SQL;
using System;


namespace SB.BLL
{
    /// <summary>
    /// 得到盘点库存
    /// </summary>
    public class SBInventory
    {
        #region 得到库存
        /// <summary>
        /// 得到盘点库存
        /// </summary>
        /// <param name="strCategories">类别</param>
        /// <returns></returns>
        public TransitInfo Inventory(string strCategories)
        {
            //得到全部type为M的库存
            if (string.Equals(strCategories, "所有", StringComparison.Ordinal))
            {
                // The "所有" value selects the overload without a category filter; any other string,
                // including null or empty, is passed on as a category.
                dsinfo = storageDAO.SelectStorageM();

            }
            else
            {
                dsinfo = storageDAO.SelectStorageM(strCategories);
            }

            //生成待盘库存
            if (dsinfo.StrException == null)
            {
                for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                {
                    // A device number that already has an inventory row is skipped, so running
                    // Inventory again adds only devices not yet present.
                    if (inventoryDAO.RowsDeviceNumber(dsinfo.Ds.Tables[0].Rows[i]["devicenumber"].ToString()) == 0)
                    {
                        trinfo = inventoryDAO.InsInventory(dsinfo.Ds.Tables[0].Rows[i]["devicenumber"].ToString(), dsinfo.Ds.Tables[0].Rows[i]["devicename"].ToString(), dsinfo.Ds.Tables[0].Rows[i]["categories"].ToString(), dsinfo.Ds.Tables[0].Rows[i]["type"].ToString(), dsinfo.Ds.Tables[0].Rows[i]["configuration"].ToString(), dsinfo.Ds.Tables[0].Rows[i]["unit"].ToString(), dsinfo.Ds.Tables[0].Rows[i]["actualinventory"].ToString(), dsinfo.Ds.Tables[0].Rows[i]["sn"].ToString(), dsinfo.Ds.Tables[0].Rows[i]["location"].ToString(), dsinfo.Ds.Tables[0].Rows[i]["state"].ToString());
                        // The first failed insert stops the loop and returns its error; rows
                        // inserted before it remain.
                        if (trinfo.StrException != null) { return trinfo; }
                    }
                }
            }
            else
            {
                trinfo = new TransitInfo { StrException = dsinfo.StrException };
            }

            // If the stock query fails, its error is returned; if nothing new is inserted, the
            // shared trinfo from an earlier call is returned.
            return trinfo;
        }
        #endregion

        #region CRUD
        /// <summary>
        /// 查找
        /// </summary>
        /// <param name="strCategories">类别</param>
        /// <param name="strInventorystate">状态</param>
        /// <param name="strDevicenumber">物品编号</param>
        /// <param name="dtStar">起始时间</param>
        /// <param name="dtEnd">截至时间</param>
        /// <returns></returns>
        public DataSetInfo SelectInventory(string strCategories, string strInventorystate, string strDevicenumber, DateTime dtStar, DateTime dtEnd)
        {
            dsinfo = inventoryDAO.SelectInventory(strCategories, strInventorystate, strDevicenumber, dtStar, dtEnd);
            return dsinfo;
        }

        /// <summary>
        /// 以类别搜索
        /// </summary>
        /// <param name="strCategories"></param>
        /// <returns></returns>
        public DataSetInfo SelectInventory(string strCategories)
        {
            return inventoryDAO.SelectInventory(strCategories);
        }

        /// <summary>
        /// 确认物品
        /// </summary>
        /// <param name="Devicenamber">物品编号</param>
        /// <param name="Number">确认数量</param>
        /// <param name="Manager">办理人</param>
        /// <returns></returns>
        public TransitInfo UpInventory(string Devicenamber, decimal Number, string Manager)
        {
            dsinfo = inventoryDAO.SelectInventoryDevice(Devicenamber);
            // Starts from a TransitInfo holding the lookup error. It is returned as is when the
            // lookup fails or finds no row, and in the no-row case its StrException is null.
            trinfo = new TransitInfo { StrException = dsinfo.StrException };

            if (dsinfo.StrException == null && dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                string strId = dsinfo.Ds.Tables[0].Rows[0]["id"].ToString();

                //计算盘点数量
                if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["checknumber"].ToString()))
                { Number += Convert.ToDecimal(dsinfo.Ds.Tables[0].Rows[0]["checknumber"].ToString(), mg.Cu()); }

                trinfo = inventoryDAO.UpInventory(strId, Number, Manager);

                //如果盘点数量大于等于实际库存数量，更新为已完成状态
                dsinfo = inventoryDAO.SelectInventoryId(strId);
                // The row is reread after the update and set to "完成" when its stored count is at
                // least the actual inventory, for example 5 against 5. The state update's result
                // then replaces the count update's result.
                if (dsinfo.StrException == null && Convert.ToDecimal(dsinfo.Ds.Tables[0].Rows[0]["checknumber"].ToString()) >= Convert.ToDecimal(dsinfo.Ds.Tables[0].Rows[0]["actualinventory"].ToString()))
                {
                    trinfo = inventoryDAO.UpInventory(strId, "完成");
                }
            }

            return trinfo;
        }

        ///<summary>
        ///物品核验
        /// </summary>
        /// <param name="strId">ID</param>
        /// <param name="strInventorystate">状态</param>
        /// <param name="strRemarks">备注说明</param>
        /// <param name="strManager">办理人</param>
        /// <returns></returns>
        public TransitInfo UpInventory(string strId, string strInventorystate, string strRemarks, string strManager)
        {
            trinfo = inventoryDAO.UpInventory(strId, strInventorystate, strRemarks, strManager);
            return trinfo;
        }

        /// <summary>
        /// 用于mg.Cu()
        /// </summary>
        private readonly Mg mg = new Mg();
        #endregion

        #region 用于Inventory类

        TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly SBInventoryDAO inventoryDAO = new SBInventoryDAO();
        private readonly SBStorageDAO storageDAO = new SBStorageDAO();
        #endregion
    }
}
