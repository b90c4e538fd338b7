/*
 * Exposes lab booking change records under the old method names by forwarding each call to the
 * inherited SYLabPlanChangeDAO method and turning its result into the old transitinfo or
 * datasetinfo type. The class keeps no state of its own, so calls can come in any order; most
 * conversions go through Old.
 */
using System;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using static GARTATRO.DAL_SQL.OlderInfo;

namespace SY.DAL_SQL
{
    /// <summary>
    /// 旧版名称（旧版 SY_Plan、SY_Planbbs、SY_Semester、SY_Labplanchange 所用）：实验室预约变更记录 sy_labplanchange，交给 SYLabPlanChangeDAO，结果为旧版 transitinfo / datasetinfo。
    /// </summary>
    public class sy_labplanchangeDAO : SYLabPlanChangeDAO
    {
        /// <summary>
        /// 删除某时段（含两端）的记录
        /// </summary>
        public transitinfo delDataDate(DateTime dt1, DateTime dt2)
        {
            TransitInfo info = Del(dt1, dt2);
            // Only the row count and the exception text are copied from the TransitInfo result;
            // delDataDate builds the old type by hand rather than through Old.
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

        public transitinfo insLabplanchange(string strLabname, string strLabdate, int nClassid, string strCategories, string strCoursecode, string strGrade, string strClassname, string strTeacher, string strPlanid, string strTitle, string strChecked, string strChecknote, string strManagerid, string strManagername)
        {
            // All fourteen arguments pass to Ins unchanged and in the same order.
            return OlderInfo.Old(Ins(strLabname, strLabdate, nClassid, strCategories, strCoursecode, strGrade, strClassname, strTeacher, strPlanid, strTitle, strChecked, strChecknote, strManagerid, strManagername));
        }

        public datasetinfo selectlab_Labplanchange(string strlab, string strSemester)
        {
            return Old(Select(strlab, strSemester));
        }

        /// <summary>
        /// Adds grade and class filters to the two-argument overload; the C and G variants below
        /// take the class or the grade alone.
        /// </summary>
        public datasetinfo selectlab_Labplanchange(string strlab, string strSemester, string strGrade, string strClass)
        {
            return Old(Select(strlab, strSemester, strGrade, strClass));
        }

        public datasetinfo selectlab_LabplanchangeC(string strlab, string strSemester, string strClass)
        {
            return Old(SelectC(strlab, strSemester, strClass));
        }

        public datasetinfo selectlab_LabplanchangeG(string strlab, string strSemester, string strGrade)
        {
            return Old(SelectG(strlab, strSemester, strGrade));
        }
    }
}
