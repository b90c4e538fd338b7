/*
 * Thin business wrapper over WXRepairDetailsDAO for the detail records of a repair ticket. It adds
 * a record, lists records by ticket id with or without a remarks filter, and deletes by ticket.
 * Each method hands its arguments to the DAO and returns the DAO's result unchanged through the
 * shared trinfo or dsinfo field.
 */
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using WX.DAL_SQL;

namespace WX.BLL
{
    public class WXRepairDetails
    {
        TransitInfo trinfo = new TransitInfo();
        DataSetInfo dsinfo = new DataSetInfo();
        readonly WXRepairDetailsDAO wx_repairdetailsDAO = new WXRepairDetailsDAO();

        /// <summary>
        /// 添加维修详情
        /// </summary>
        /// <param name="nTrouble"></param>
        /// <param name="strStaffid"></param>
        /// <param name="strStaffname"></param>
        /// <param name="strDetails"></param>
        /// <param name="strFolder"></param>
        /// <param name="strAttachment"></param>
        /// <param name="strRemarks"></param>
        /// <returns></returns>
        public TransitInfo Ins(int nTrouble, string strStaffid, string strStaffname, string strDetails, string strFolder, string strAttachment, string strRemarks)
        {
            // All seven values go to the DAO as given. nTrouble ties the new record to its ticket.
            trinfo = wx_repairdetailsDAO.Ins(nTrouble, strStaffid, strStaffname, strDetails, strFolder, strAttachment, strRemarks);
            return trinfo;
        }

        /// <summary>
        /// 根据编号，查询wx_repairdetails表得到信息
        /// </summary>
        /// <returns></returns>
        public DataSetInfo Select(string TroubleId)
        {
            // The string-id overload and the int-with-remarks overload map to two different DAO
            // Select methods.
            dsinfo = wx_repairdetailsDAO.Select(TroubleId);
            return dsinfo;
        }

        /// <summary>
        /// 查询具体编号的维修历史记录，有备注可查询
        /// </summary>
        /// <param name="nTroubleid"></param>
        /// <returns></returns>
        public DataSetInfo SelectRepairDetails(int nTroubleid, string strRemarks)
        {
            dsinfo = wx_repairdetailsDAO.Select(nTroubleid, strRemarks);
            return dsinfo;
        }

        /// <summary>
        /// 删除报修单
        /// </summary>
        /// <param name="strTrouble"></param>
        public TransitInfo DelTrouble(string strTrouble)
        {
            // The ticket value goes to the DAO's Del as text. No existence check is made here.
            trinfo = wx_repairdetailsDAO.Del(strTrouble);
            return trinfo;
        }
    }
}
