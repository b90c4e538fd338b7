/*
 * Business logic for pick-up records. Most query methods pass their arguments straight to
 * SBGetDAO. PreGetAdmin either updates an existing "预领" row for a staff member and device, or
 * copies the item's details from SBStorage into a new row. Get loads every "预领" row of a staff
 * member and hands them to UpGet, which stamps each row with one shared voucher id. The dsinfo and
 * trinfo fields are shared by all methods, so each call overwrites what an earlier call left
 * there. DeviceName relabels query columns with Chinese headers for display.
 */
using GARTATRO.Model;
using SB.DAL_SQL;
using System;
using System.Data;

namespace SB.BLL
{
    /// <summary>
    /// 领用业务逻辑类
    /// </summary>
    public class SBGet
    {
        #region CRD

        /// <summary>
        /// 以领用凭证搜索
        /// </summary>
        /// <param name="strIouid"></param>
        /// <returns></returns>
        public DataSetInfo SelectGet(string strIouid)
        {
            // Stores the DAO result in the shared dsinfo field before returning it, so the next
            // method that uses dsinfo replaces it; the other dsinfo-assigning query wrappers
            // behave the same way.
            dsinfo = sb_getDAO.SelectGet(strIouid);
            return dsinfo;
        }

        /// <summary>
        /// 以领用人和领用状态搜索
        /// </summary>
        /// <param name="strGeterid"></param>
        /// <param name="strDevicestate"></param>
        /// <returns></returns>
        public DataSetInfo SelectGet(string strGeterid, string strDevicestate)
        {
            dsinfo = sb_getDAO.SelectGet(strGeterid, strDevicestate);
            return dsinfo;
        }

        /// <summary>
        /// 以领用人搜索
        /// </summary>
        /// <param name="strStaffid"></param>
        /// <returns></returns>
        public DataSetInfo SelectGetStaffId(string strStaffid)
        {
            dsinfo = sb_getDAO.SelectGetStaffid(strStaffid);
            return dsinfo;
        }

        /// <summary>
        /// 以领用人搜索
        /// </summary>
        /// <param name="strStaffid"></param>
        /// <param name="dtStar"></param>
        /// <param name="dtEnd"></param>
        /// <returns></returns>
        public DataSetInfo SelectGetStaffId(string strStaffid, DateTime dtStar, DateTime dtEnd)
        {
            dsinfo = sb_getDAO.SelectGetStaffid(strStaffid, dtStar, dtEnd);
            return dsinfo;
        }

        /// <summary>
        /// 以类别搜索
        /// </summary>
        /// <param name="Categories"></param>
        /// <param name="dtStar"></param>
        /// <param name="dtEnd"></param>
        /// <returns></returns>
        public DataSetInfo SelectGetCategories(string Categories, DateTime dtStar, DateTime dtEnd)
        {
            return sb_getDAO.SelectGetCategories(Categories, dtStar, dtEnd);
        }

        /// <summary>
        /// 为DataGridView表头命名中文
        /// </summary>
        /// <param name="dsinfoDevice"></param>
        /// <returns></returns>
        public DataSetInfo DeviceName(DataSetInfo dsinfoDevice)
        {
            // A null argument is returned unchanged. Otherwise the first table's columns are
            // renamed in place and the same instance is returned, so the caller's DataSet also
            // sees the new headers.
            if (dsinfoDevice != null)
            {
                // Every listed source column must exist, because the DataColumnCollection indexer
                // yields null for an unknown name and setting ColumnName on null throws. Calling
                // this twice on the same instance fails for the same reason, since the English
                // names are gone after the first call.
                dsinfoDevice.Ds.Tables[0].Columns["id"].ColumnName = "序号";
                dsinfoDevice.Ds.Tables[0].Columns["getdate"].ColumnName = "领用时间";
                dsinfoDevice.Ds.Tables[0].Columns["devicenumber"].ColumnName = "物品编号";
                dsinfoDevice.Ds.Tables[0].Columns["devicename"].ColumnName = "物品名称";
                dsinfoDevice.Ds.Tables[0].Columns["categories"].ColumnName = "类别";
                dsinfoDevice.Ds.Tables[0].Columns["type"].ColumnName = "型号";
                dsinfoDevice.Ds.Tables[0].Columns["configuration"].ColumnName = "物品简介";
                dsinfoDevice.Ds.Tables[0].Columns["getnumber"].ColumnName = "领用数量";
                dsinfoDevice.Ds.Tables[0].Columns["unit"].ColumnName = "单位";
                dsinfoDevice.Ds.Tables[0].Columns["getnote"].ColumnName = "领用说明";
                dsinfoDevice.Ds.Tables[0].Columns["geterid"].ColumnName = "领用人编号";
                dsinfoDevice.Ds.Tables[0].Columns["geter"].ColumnName = "领用人";
                dsinfoDevice.Ds.Tables[0].Columns["devicestate"].ColumnName = "状态";
                dsinfoDevice.Ds.Tables[0].Columns["iouid"].ColumnName = "领用凭证";
                dsinfoDevice.Ds.Tables[0].Columns["manager"].ColumnName = "办理人";
            }
            return dsinfoDevice;
        }

        /// <summary>
        /// 以型号名称搜索
        /// </summary>
        /// <param name="Device"></param>
        /// <param name="dtStar"></param>
        /// <param name="dtEnd"></param>
        /// <returns></returns>
        public DataSetInfo SelectGetDevice(string Device, DateTime dtStar, DateTime dtEnd)
        {
            return sb_getDAO.SelectGetDevice(Device, dtStar, dtEnd);
        }

        /// <summary>
        /// 以领用人搜索
        /// </summary>
        /// <param name="Geter"></param>
        /// <param name="dtStar"></param>
        /// <param name="dtEnd"></param>
        /// <returns></returns>
        public DataSetInfo SelectGeter(string Geter, DateTime dtStar, DateTime dtEnd)
        {
            return sb_getDAO.SelectGeter(Geter, dtStar, dtEnd);
        }

        /// <summary>
        /// 查询物品状态的领用
        /// </summary>
        /// <param name="strDevicestate"></param>
        /// <returns></returns>
        public DataSetInfo SelectGetState(string strDevicestate)
        {
            dsinfo = sb_getDAO.SelectGetState(strDevicestate);
            return dsinfo;
        }

        /// <summary>
        /// mg对象的实例化
        /// </summary>
        private readonly Mg mg = new Mg();
        /// <summary>
        /// Shared across all methods of this instance; each query or flow reassigns it, so its
        /// content reflects only the most recent call.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Several error paths write StrException into whatever TransitInfo this field currently
        /// holds, which may be an object returned by an earlier DAO call.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// SBGetDAO类的实例化
        /// </summary>
        private readonly SBGetDAO sb_getDAO = new SBGetDAO();
        /// <summary>
        /// SBStorageBLL类的实例化
        /// </summary>
        private readonly SBStorage sb_storageBLL = new SBStorage();
        #endregion

        #region CUD-function

        /// <summary>
        /// 添加预领物品(管理员操作)
        /// </summary>
        /// <param name="strDevicenumber"></param>
        /// <param name="nGetnumber"></param>
        /// <param name="strGeterid"></param>
        /// <param name="strGeter"></param>
        /// <param name="strGetnote"></param>
        /// <param name="strDevicestate"></param>
        /// <param name="strManager"></param>
        /// <returns></returns>
        public TransitInfo PreGetAdmin(string strDevicenumber, int nGetnumber, string strGeterid, string strGeter, string strGetnote, string strDevicestate, string strManager)
        {
            // Looks up an existing "预领" row for this staff member and device number, so repeated
            // additions go through UpGet on that row rather than inserting a second one.
            string Id = sb_getDAO.SelectGetId(strGeterid, strDevicenumber, "预领");

            if (Id != string.Empty)
            {
                //预领物品已经存在,更新。
                trinfo = sb_getDAO.UpGet(Id, strDevicenumber, nGetnumber, strManager);
            }
            else
            {
                //查询类别，名称，型号，简介，单位。
                dsinfo = sb_storageBLL.SelectStorageDevicenumber(strDevicenumber);
                // If the stock lookup failed, its error is copied into the shared trinfo and
                // nothing is inserted.
                if (dsinfo.StrException != null)
                {
                    trinfo.StrException = dsinfo.StrException;
                    return trinfo;
                }
                // Only the first matching stock row is used; an empty result table makes Rows[0]
                // throw IndexOutOfRangeException.
                string Categories = dsinfo.Ds.Tables[0].Rows[0]["categories"].ToString();
                string Name = dsinfo.Ds.Tables[0].Rows[0]["devicename"].ToString();
                string Type = dsinfo.Ds.Tables[0].Rows[0]["type"].ToString();
                string Conf = dsinfo.Ds.Tables[0].Rows[0]["configuration"].ToString();
                string Unit = dsinfo.Ds.Tables[0].Rows[0]["unit"].ToString();

                // The new row copies category, name, type, configuration and unit from stock,
                // together with the caller's count, staff fields, note, state and manager.
                trinfo = sb_getDAO.InsGet(strDevicenumber, Categories, Name, Type, Conf, Unit, nGetnumber, strGeterid, strGeter, strGetnote, strDevicestate, strManager);
            }
            return trinfo;
        }

        /// <summary>
        /// 领用物品(管理员操作)
        /// </summary>
        /// <param name="strStaffid"></param>
        /// <param name="strManager"></param>
        /// <returns></returns>
        public TransitInfo Get(string strStaffid, string strManager)
        {
            // Gets every row of this staff member still in the "预领" state; these rows become one
            // batch for UpGet.
            dsinfo = sb_getDAO.SelectGet(strStaffid, "预领");
            if (dsinfo.StrException != null)
            {
                trinfo.StrException = dsinfo.StrException;
                return trinfo;
            }

            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                trinfo = UpGet(dsinfo.Ds, strManager);
            }
            else
            {
                // With no pending rows nothing is updated, and this message is written into the
                // shared trinfo.
                trinfo.StrException = "没查到预领记录，请先添加物品到预借";
            }

            return trinfo;
        }

        /// <summary>
        /// 从预领中减掉一件物品
        /// </summary>
        /// <param name="strId"></param>
        /// <returns></returns>
        public TransitInfo DelGet(string strId)
        {
            // Reads the row by its id to get the device number, count and staff id that the
            // three-argument DAO DelGet needs.
            dsinfo = sb_getDAO.SelectGetId(strId);
            if (dsinfo.StrException != null)
            {
                trinfo.StrException = dsinfo.StrException;
                return trinfo;
            }

            // When no row matches the id, no delete runs and the shared trinfo from an earlier
            // call is returned unchanged.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                trinfo = sb_getDAO.DelGet(dsinfo.Ds.Tables[0].Rows[0]["devicenumber"].ToString(), Convert.ToInt32(dsinfo.Ds.Tables[0].Rows[0]["getnumber"].ToString(), mg.Cu()), dsinfo.Ds.Tables[0].Rows[0]["geterid"].ToString());
            }

            return trinfo;
        }

        /// <summary>
        /// 修改预领物品
        /// </summary>
        /// <param name="strDevicenumber"></param>
        /// <param name="nGetnumber"></param>
        /// <param name="strGetnote"></param>
        /// <param name="strGeterid"></param>
        /// <param name="strManager"></param>
        /// <returns></returns>
        public TransitInfo PreGetAdminUpdate(string strDevicenumber, int nGetnumber, string strGetnote, string strGeterid, string strManager)
        {
            // Finds the staff member's "预领" row for this device; only the first matching row is
            // updated.
            dsinfo = sb_getDAO.SelectGet(strGeterid, strDevicenumber, "预领");
            if (dsinfo.StrException != null)
            {
                trinfo.StrException = dsinfo.StrException;
                return trinfo;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // The DAO receives the difference between the new count and the stored count, not
                // the new count itself: stored 3 and requested 5 give dif 2, while requested 1
                // gives dif -2.
                int dif = nGetnumber - Convert.ToInt32(dsinfo.Ds.Tables[0].Rows[0]["getnumber"].ToString(), mg.Cu());
                // The DAO result is kept, so this method returns the outcome of this update.
                trinfo = sb_getDAO.UpGet(dsinfo.Ds.Tables[0].Rows[0]["id"].ToString(), strDevicenumber, dif, strGetnote, strManager);
            }

            return trinfo;

        }

        /// <summary>
        /// 取消预领物品
        /// </summary>
        /// <param name="strDevicenumber"></param>
        /// <param name="nGetnumber"></param>
        /// <param name="strGeterid"></param>
        /// <returns></returns>
        public TransitInfo DelGet(string strDevicenumber, int nGetnumber, string strGeterid)
        {
            trinfo = sb_getDAO.DelGet(strDevicenumber, nGetnumber, strGeterid);
            return trinfo;
        }

        /// <summary>
        /// 取消预领物品
        /// </summary>
        /// <param name="Devicenumber"></param>
        /// <param name="Getnumber"></param>
        /// <param name="GetId"></param>
        /// <returns></returns>
        public TransitInfo DelGet(string Devicenumber, decimal Getnumber, string GetId)
        {
            return sb_getDAO.DelGet(Devicenumber, Getnumber, GetId);
        }

        /// <summary>
        /// 更新多个物品为发放领用状态
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="strManager"></param>
        /// <returns></returns>
        public TransitInfo UpGet(DataSet ds, string strManager)
        {
            //ds为数据集
            int Id = ds.Tables[0].Rows.Count;
            // One voucher id is built from today's date in yyyy-MM-dd form, a hyphen and the first
            // row's id. ds must hold at least one row, or Rows[0] throws; Get only calls this
            // method when rows exist.
            string strIouid = DateTime.Now.ToString("yyyy-MM-dd", mg.Cu()) + "-" + ds.Tables[0].Rows[0]["id"].ToString();
            string strID;

            // Each row is updated separately with the same voucher id, and a failure does not stop
            // the loop, so later rows are still tried.
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                strID = ds.Tables[0].Rows[i]["id"].ToString();
                trinfo = sb_getDAO.UpGet(strIouid, strID, strManager);

                // A failed or zero-row update counts as a failure only when rereading the row
                // shows it still in the "预领" state; a row whose state changed anyway is counted as
                // done.
                if (trinfo.StrException != null || trinfo.SuccessRows < 1)
                {
                    dsinfo = sb_getDAO.SelectGetId(strID);
                    if (dsinfo.Ds.Tables[0].Rows[0]["devicestate"].ToString().Trim() == "预领")
                    { Id--; }
                }
            }

            // Id starts at the row count and drops once per confirmed failure: with 3 rows and 1
            // failure, Id is 2, so the counts differ and an error is reported. On full success a
            // fresh TransitInfo replaces the last DAO result.
            if (ds.Tables[0].Rows.Count == Id)
            { trinfo = new TransitInfo(); }
            else
            {
                trinfo.StrException = "未成功更新。";
                // When every row failed, the voucher id is cleared so Iouid comes back empty; on a
                // partial failure it keeps the id that the updated rows carry.
                if (Id == 0) { strIouid = ""; }
            }
            trinfo.Iouid = strIouid;
            return trinfo;
        }

        /// <summary>
        /// 查询物品状态的领用
        /// </summary>
        /// <param name="nRows"></param>
        /// <param name="strDevicestate"></param>
        /// <param name="strGeterid"></param>
        /// <returns></returns>
        public DataSetInfo SelectGetState(int nRows, string strDevicestate, string strGeterid)
        {
            dsinfo = sb_getDAO.SelectGetState(nRows, strDevicestate, strGeterid);
            return dsinfo;
        }

        #endregion

    }
}
