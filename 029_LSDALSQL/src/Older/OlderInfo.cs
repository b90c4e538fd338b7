using GARTATRO.Model;

namespace GARTATRO.DAL_SQL
{
    /// <summary>
    /// 旧版名称所用：把新版结果 TransitInfo / DataSetInfo 转成旧版 transitinfo / datasetinfo（出错时 nException 为 1）。
    /// </summary>
    internal static class OlderInfo
    {
        internal static transitinfo Old(TransitInfo info)
        {
            transitinfo old = new transitinfo();
            old.rowscount = info.RowsCount;
            old.columnscount = info.ColumnsCount;
            old.columnsnum = info.ColumnsNum;
            old.rowsnum = info.SuccessRows;
            old.errnum = info.ErrNum;
            old.strFail = info.StrFail;
            old.strException = info.StrException;
            if (info.StrException != null) old.nException = 1;
            return old;
        }

        internal static datasetinfo Old(DataSetInfo info)
        {
            datasetinfo old = new datasetinfo();
            old.ds = info.Ds;
            old.dsrowscount = info.DsRowsCount;
            old.strstaffnum = info.StrStaffNum;
            old.strException = info.StrException;
            if (info.StrException != null) old.nException = 1;
            return old;
        }
    }
}
