using System.Data;
using GARTATRO.Model;

namespace GARTATRO.DAL_SQL
{
    /// <summary>
    /// 旧版名称所用：把新版结果 TransitInfo / DataSetInfo 转成旧版 transitinfo / datasetinfo（出错时 nException 为 1）。
    /// </summary>
    public static class OlderInfo
    {
        public static transitinfo Old(TransitInfo info)
        {
            transitinfo old = new transitinfo();
            old.rowscount = info.RowsCount;
            old.columnscount = info.ColumnsCount;
            old.columnsnum = info.ColumnsNum;
            old.rowsnum = info.SuccessRows;
            old.errnum = info.ErrNum;
            old.strFail = info.StrFail;
            old.strTable = info.RowId;
            old.strException = info.StrException;
            if (info.StrException != null) old.nException = 1;
            return old;
        }

        public static datasetinfo Old(DataSetInfo info)
        {
            datasetinfo old = new datasetinfo();
            old.ds = info.Ds;
            old.dsrowscount = info.DsRowsCount;
            old.strstaffnum = info.StrStaffNum;
            old.strException = info.StrException;
            if (info.StrException != null) old.nException = 1;
            return old;
        }

        /// <summary>
        /// 新版只返回 DataSet / DataTable（出错时为 null）的查询：dsrowscount 为第一个表的行数。
        /// </summary>
        public static datasetinfo Old(DataSet ds)
        {
            datasetinfo old = new datasetinfo();
            if (ds == null || ds.Tables.Count == 0)
            {
                old.strException = "查询数据异常。";
                old.nException = 1;
                return old;
            }
            old.ds = ds;
            old.dsrowscount = ds.Tables[0].Rows.Count;
            return old;
        }

        public static datasetinfo Old(DataTable dt)
        {
            if (dt == null) return Old((DataSet)null);
            DataSet ds = dt.DataSet;
            if (ds == null)
            {
                ds = new DataSet();
                ds.Tables.Add(dt);
            }
            else if (ds.Tables.IndexOf(dt) != 0)
            {
                ds = new DataSet();
                ds.Tables.Add(dt.Copy());
            }
            return Old(ds);
        }
    }
}
