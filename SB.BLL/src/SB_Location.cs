/*
 * Manages storage locations through sb_locationDAO. insLocation checks the name, then builds a new
 * "L"-prefixed id by scanning down from the table's maximum id for a free one; updateLocation
 * checks the new name before renaming; delLocation refuses a location still referenced by
 * sb_storage.
 */
using System;
using GARTATRO.BLL ;
using GARTATRO.Model;
using SB.DAL_SQL;
using GARTATRO.DAL_SQL;
using CALDATO.DAL_SQL;

namespace SB.BLL
{
    public class SB_Location
    {
        //设备管理员定义设备放置位置：
        //1.插入设备存放地点
        //2.修改设备存放地点
        //3.删除设备存放地点
        //4.选择设备存放地点
        //6.检查Id是否被占用
        //7.检查设备存放地点是否被占用
        datasetinfo dsinfo = new datasetinfo();
        transitinfo trinfo = new transitinfo();
        sb_locationDAO locationDAO = new sb_locationDAO();
        ls_publicclass publicDAO = new ls_publicclass();
        ls_publicclass publicclassDAO = new ls_publicclass();
        /// <summary>
        /// 查找库存存放地点
        /// </summary>
        /// <returns></returns>
        public datasetinfo selectLocation()
        {
            dsinfo = locationDAO.selectLocation();
            return dsinfo;
        }
        /// <summary>
        /// 插入存放地点
        /// </summary>
        /// <param name="strLocation"></param>
        /// <returns></returns>
        public transitinfo insLocation(string strLocation)
        {
            // 如果本地点没有使用
            trinfo = locationDAO.selectconn(strLocation);
            // Only an exception from the name check stops the insert; its rowscount is not read.
            if (trinfo.strException != null) { return trinfo; }
            // 如果Id未被使用
            trinfo = publicDAO.selectMaxId("id", "sb_location");
            if (trinfo.strException != null) { return trinfo; }
            // The loop tries "L"+i from the maximum down and keeps the first id selectconn_id
            // finds unused. Example: maximum 3 with L3 and L2 taken gives L1; with all three taken
            // the i == 1 branch picks L4. A maximum of 0 skips the loop and leaves "L0".
            int strId = trinfo.rowscount;
            string strLocationId = "L" + strId;
            for (int i = strId; i > 0; i--)
            {
                strLocationId = "L" + i;
                trinfo = locationDAO.selectconn_id(strLocationId);
                if (trinfo.strException != null) { return trinfo; }
                if (trinfo.rowscount == 0) {
                    break;
                }
                if (i == 1) { strLocationId = "L" + (strId + 1); }
            }
            trinfo = locationDAO.insLocation(strLocation, strLocationId);
            return trinfo;
        }
        /// <summary>
        /// 修改存放地点
        /// </summary>
        /// <param name="strOld"></param>
        /// <param name="strnew"></param>
        /// <returns></returns>
        public transitinfo updateLocation(string strOld, string strnew)
        {
            trinfo = locationDAO.selectconn(strnew);
            if (trinfo.strException != null) { return trinfo; }
            trinfo = locationDAO.updateLocation(strOld, strnew);
            return trinfo;
        }
        /// <summary>
        /// 删除库存存放地点
        /// </summary>
        /// <param name="strLocationid"></param>
        /// <returns></returns>
        public transitinfo delLocation(string strLocationid)
        {
            // Counts sb_storage rows whose location equals the id, doubling single quotes for the
            // SQL literal and treating null as empty; any match blocks deletion.
            trinfo = publicclassDAO.rowscount("location='"+ (strLocationid ?? "").Replace("'", "''") + "'", "sb_storage");
            if (trinfo.strException != null) { return trinfo; }
            if (trinfo.rowscount > 0) { trinfo.strException = "库存中已经存在此存放地点，不能删除。"; return trinfo; }
            trinfo = locationDAO.delLocation(strLocationid);
            return trinfo;
        }
    }
}
