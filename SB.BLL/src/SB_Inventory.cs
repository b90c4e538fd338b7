/*
 * Creates and updates stock-take tasks. Inventory decides, for one category or for the literal
 * "所有" (all), whether tasks are still missing by asking inventoryDAO.Rows, and only then has
 * Inventory_cate copy the matching storage rows into the inventory table row by row. upInventory
 * adds counts to a device's task and sets it to "完成" once the count matches the expected stock.
 * All methods share the trinfo and dsinfo fields, so each call overwrites what the previous one
 * left.
 */
using System;
using System.Data;
using GARTATRO.BLL;
using GARTATRO.Model;
using SB.DAL_SQL;
using CALDATO.DAL_SQL;


namespace SB.BLL
{
    public class SB_Inventory
    {
        sb_categoriesDAO sb_categoriesDAO = new sb_categoriesDAO();
        mg mg = new mg();

        /// <summary>
        /// Methods assign DAO results to these fields and return them; a method that runs no DAO
        /// write returns whatever an earlier call left in trinfo.
        /// </summary>
        transitinfo trinfo = new transitinfo();
        datasetinfo dsinfo = new datasetinfo();

        sb_inventoryDAO inventoryDAO = new sb_inventoryDAO();
        sb_storageDAO storageDAO = new sb_storageDAO();
        /// <summary>
        /// 写入盘点任务，一天只插一次，可插一或多个设备类型。
        /// </summary>
        /// <param name="strCategories"></param>
        /// <returns></returns>
        public transitinfo Inventory(string strCategories)
        {
            // For "所有", an empty inventory table gets one pass over all storage; otherwise each
            // category is checked on its own so only categories without tasks are filled in.
            if (strCategories == "所有")
            {
                if (inventoryDAO.Rows()==0)
                {
                    trinfo = Inventory_cate(strCategories);
                }
                else
                {
                    dsinfo = sb_categoriesDAO.selectCategories();
                    if (dsinfo.strException != null)
                    {
                        trinfo.strException = dsinfo.strException;
                        return trinfo;
                    }
                    DataTable table = dsinfo.ds.Tables[0];

                    // Each pass overwrites trinfo, so the caller sees the result of the last
                    // category inserted; an error in one category does not stop later ones.
                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        if (inventoryDAO.Rows(table.Rows[i]["categories"].ToString()) == 0)
                        { trinfo = Inventory_cate(table.Rows[i]["categories"].ToString()); }
                    }
                }
            }
            else
            {
                if (inventoryDAO.Rows(strCategories) == 0)
                { trinfo = Inventory_cate(strCategories); }
            }
                return trinfo;
        }
        /// <summary>
        /// 查询盘点表
        /// </summary>
        /// <param name="strCategories"></param>
        /// <param name="strInventorystate"></param>
        /// <param name="strDevicenumber"></param>
        /// <param name="dtStar"></param>
        /// <param name="dtEnd"></param>
        /// <returns></returns>
        public datasetinfo SelectInventory(string strCategories, string strInventorystate, string strDevicenumber, DateTime dtStar, DateTime dtEnd)
        {
            dsinfo = inventoryDAO.SelectInventory(strCategories,  strInventorystate, strDevicenumber, dtStar,  dtEnd);
            return dsinfo;
        }
        /// <summary>
        /// 写入盘点任务，只处理一个类别。
        /// </summary>
        /// <param name="strCategories"></param>
        /// <returns></returns>
        protected transitinfo Inventory_cate(string strCategories)
        {
            if (strCategories == "所有")
            {
                dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SBStorageDAO().SelectStorageM());
            }
            else
            {
                dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SBStorageDAO().SelectStorageM(strCategories));
            }
            if (dsinfo.strException != null)
            {
                trinfo.strException = dsinfo.strException;
                return trinfo;
            }
            // Each storage row becomes one task with its ten columns copied as text; the loop
            // returns at the first insert that reports an exception, with earlier rows already
            // written. An empty table inserts nothing.
            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
            {
                trinfo = inventoryDAO.insInventory(dsinfo.ds.Tables[0].Rows[i]["devicenumber"].ToString(), dsinfo.ds.Tables[0].Rows[i]["devicename"].ToString(), dsinfo.ds.Tables[0].Rows[i]["categories"].ToString(),
                    dsinfo.ds.Tables[0].Rows[i]["type"].ToString(), dsinfo.ds.Tables[0].Rows[i]["configuration"].ToString(), dsinfo.ds.Tables[0].Rows[i]["unit"].ToString(),
                    dsinfo.ds.Tables[0].Rows[i]["actualinventory"].ToString(), dsinfo.ds.Tables[0].Rows[i]["sn"].ToString(), dsinfo.ds.Tables[0].Rows[i]["location"].ToString(),
                    dsinfo.ds.Tables[0].Rows[i]["state"].ToString());
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 查询盘点任务
        /// </summary>
        /// <param name="strCategories"></param>
        /// <returns></returns>
        public datasetinfo SelectInventory(string strCategories)
        {
            dsinfo = inventoryDAO.SelectInventory(strCategories);
            return dsinfo;
        }
        /// <summary>
        /// 更新盘点任务
        /// </summary>
        /// <param name="strDevicenamber"></param>
        /// <param name="nNumber"></param>
        /// <param name="strManager"></param>
        /// <returns></returns>
        public transitinfo upInventory(string strDevicenamber, int nNumber, string strManager)
        {
            // 查到任务表Id
            dsinfo = inventoryDAO.select_Inventory_device(strDevicenamber);
            if (dsinfo.strException != null)
            {
                trinfo.strException = dsinfo.strException;
                return trinfo;
            }
            // No matching task means the device is not in the stock-take; with several matches
            // only the first row is used.
            if (dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                trinfo.strException = "此设备未在盘点列表中。";
                return trinfo;
            }
            string strId = dsinfo.ds.Tables[0].Rows[0]["id"].ToString();
            // 累计盘点实操数
            try
            {
            // The stored count is added to the new one: a stored checknumber of 3 and nNumber 2
            // write 5, and an empty stored value writes nNumber as given. A parse failure is
            // discarded, leaving nNumber unchanged.
            if (dsinfo.ds.Tables[0].Rows[0]["checknumber"].ToString() != "")
            {
                nNumber = nNumber + Convert.ToInt16(dsinfo.ds.Tables[0].Rows[0]["checknumber"].ToString(), (IFormatProvider)mg.cu());
            }
            }
            catch (Exception)
            {
               
            }
            // 更新盘点实操数
            trinfo=inventoryDAO.upInventory(strId, nNumber, strManager);
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            // 查到本数据
            dsinfo = inventoryDAO.select_Inventory_id(strId);
            if (dsinfo.strException != null)
            {
                trinfo.strException = dsinfo.strException;
                return trinfo;
            }
            // 盘点实操数=应有数
            if (dsinfo.ds.Tables[0].Rows[0]["actualinventory"].ToString() == dsinfo.ds.Tables[0].Rows[0]["checknumber"].ToString())
            {
                // 更新盘点状态
                trinfo = inventoryDAO.upInventory(strId, "完成");
            }
            return trinfo;
        }
        /// <summary>
        /// Sets state, remarks and manager for a task by id, without the count comparison of the
        /// overload above.
        /// </summary>
        public transitinfo upInventory(string strId, string strInventorystate, string strRemarks, string strManager)
        {
            trinfo = inventoryDAO.upInventory(strId, strInventorystate, strRemarks, strManager);
            return trinfo;
        }
    }
}
