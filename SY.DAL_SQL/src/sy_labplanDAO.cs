/*
 * Wraps the inherited SYLabPlanDAO lab-booking queries and updates under the older lowercase
 * method names, returning the older datasetinfo or transitinfo shapes. Every method but
 * delDataDate forwards its arguments unchanged to an inherited method and passes the result to
 * Old. delDataDate builds its transitinfo by hand. The class adds no fields of its own.
 */
using System;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using static GARTATRO.DAL_SQL.OlderInfo;

namespace SY.DAL_SQL
{
    /// <summary>
    /// 旧版名称（旧版 SY_Plan、SY_Planbbs、SY_Semester、SY_Labplan 所用）：实验室预约 sy_labplan，交给 SYLabPlanDAO，结果为旧版 transitinfo / datasetinfo。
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
            // The date-range Del returns a TransitInfo. Only its row count and exception text are
            // copied across; any other transitinfo field keeps whatever its constructor sets.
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

        /// <summary>
        /// 实验室在同一日期的同一节次已有预约时 strException 为提示
        /// </summary>
        public transitinfo selectconn(string strLabname, DateTime dtLabdate, string strClassid)
        {
            // The lab name, date and session id go to Rows exactly as received.
            return OlderInfo.Old(Rows(strLabname, dtLabdate, strClassid));
        }

        public transitinfo inslabplan(string strLabname, DateTime dtLabdate, string strClassid, string strPlanid)
        {
            return OlderInfo.Old(Ins(strLabname, dtLabdate, strClassid, strPlanid));
        }

        public datasetinfo selectlab_lab(string strlab, DateTime dt)
        {
            return Old(SelectLab(strlab, dt));
        }

        public datasetinfo selectlab_lab_details(string strlab, DateTime dt)
        {
            return Old(SelectLabDetails(strlab, dt));
        }

        /// <summary>
        /// The selectlab_lab_details overloads differ only in which filters they pass on. Each
        /// calls the SelectLabDetails overload with the same parameter list.
        /// </summary>
        public datasetinfo selectlab_lab_details(string strlab, DateTime dt, string strState)
        {
            return Old(SelectLabDetails(strlab, dt, strState));
        }

        public datasetinfo selectlab_lab_details(string strlab, string strSemester)
        {
            return Old(SelectLabDetails(strlab, strSemester));
        }

        public datasetinfo selectlab_lab_details(string strlab, string strSemester, string strGrade, string strClass)
        {
            return Old(SelectLabDetails(strlab, strSemester, strGrade, strClass));
        }

        /// <summary>
        /// Like the four-argument overload, but it passes the class without a grade. The G variant
        /// below passes the grade without a class.
        /// </summary>
        public datasetinfo selectlab_lab_detailsC(string strlab, string strSemester, string strClass)
        {
            return Old(SelectLabDetailsC(strlab, strSemester, strClass));
        }

        public datasetinfo selectlab_lab_detailsG(string strlab, string strSemester, string strGrade)
        {
            return Old(SelectLabDetailsG(strlab, strSemester, strGrade));
        }

        /// <summary>
        /// 某授课记录的预约及实验室类别
        /// </summary>
        public datasetinfo selectlabplan_c(string strPlanid)
        {
            return Old(SelectC(strPlanid));
        }

        /// <summary>
        /// The four strings reach UpdatePingjia in the same order, unchecked here.
        /// </summary>
        public transitinfo updatepingjia(string strid, string strZhun, string strBei, string strHao)
        {
            return OlderInfo.Old(UpdatePingjia(strid, strZhun, strBei, strHao));
        }

        /// <summary>
        /// 删除某授课记录的预约
        /// </summary>
        public transitinfo dellanplan(string strPlanid)
        {
            // Calls the one-argument Del, not the date-range Del that delDataDate uses.
            return OlderInfo.Old(Del(strPlanid));
        }
    }
}
