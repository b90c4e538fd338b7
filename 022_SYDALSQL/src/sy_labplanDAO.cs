using System;
using GARTATRO.Model;

namespace SY.DAL_SQL
{
    /// <summary>
    /// 旧版名称（旧版 SY_Plan、SY_Planbbs、SY_Semester 所用）：实验室预约 sy_labplan，交给 SYLabPlanDAO，结果为旧版 transitinfo / datasetinfo。
    /// </summary>
    public class sy_labplanDAO : SYLabPlanDAO
    {
        /// <summary>
        /// 某授课记录的实验室预约
        /// </summary>
        public datasetinfo selectlabplan(string strPlanid)
        {
            return Old(Select(strPlanid));
        }

        /// <summary>
        /// 删除某时段（含两端）的记录
        /// </summary>
        public transitinfo delDataDate(DateTime dt1, DateTime dt2)
        {
            TransitInfo info = Del(dt1, dt2);
            transitinfo trinfo = new transitinfo();
            trinfo.rowsnum = info.SuccessRows;
            trinfo.strException = info.StrException;
            return trinfo;
        }

        /// <summary>
        /// 某时段（含两端）的记录
        /// </summary>
        public datasetinfo selectdata(DateTime dt1, DateTime dt2)
        {
            return Old(SelectData(dt1, dt2));
        }

        private static datasetinfo Old(DataSetInfo info)
        {
            datasetinfo dsinfo = new datasetinfo();
            dsinfo.ds = info.Ds;
            dsinfo.dsrowscount = info.DsRowsCount;
            dsinfo.strException = info.StrException;
            return dsinfo;
        }
    }
}
