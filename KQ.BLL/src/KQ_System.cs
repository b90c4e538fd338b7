/*
 * Settings layer for attendance: it forwards reads and updates of the info settings, the IP range
 * list and the attendance rules to their DAOs. upNetatt saves the setting and, only for "T", adds
 * eleven fixed attendance indicators to both the project B list and the attendance list.
 * selectkqiplist rewrites each stored range bound from a padded digit string into dotted form
 * before returning it. Results are kept in the shared trinfo and dsinfo fields.
 */
using System;
using GARTATRO.Model;
using KQ.DAL_SQL;

namespace KQ.BLL
{
    public class KQ_System
    {
        /// <summary>
        /// Used only by upNetatt, to add the fixed indicators to both lists.
        /// </summary>
        KQ_Attendancelist attendancelistBLL = new KQ_Attendancelist();
        KQ_ProjectB ProjectBBLL = new KQ_ProjectB();
        #region 系统设置管理
        kq_infoDAO kqinfoDAO = new kq_infoDAO();
        public datasetinfo selectkqinfo()
        {

            dsinfo = kqinfoDAO.selectkqinfo();
            return dsinfo;
        }



        //跟新信息
        public transitinfo upNetatt(string strNetatt)
        {

            string[] strField ={"应到天数", "实到天数", "未到天数","迟到次数",
                                    "早退次数", "事假天数","病假天数",
                                    "公出天数","带薪假天数", "其他假天数","旷工天数"};

            // The setting is saved first; if that fails, no indicator is added.
            trinfo = kqinfoDAO.upNetatt(strNetatt);
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            // Only the exact value "T" adds indicators. Any other value changes the setting alone
            // and removes none.
            if (strNetatt == "T")
            {
                for (int i = 0; i < strField.Length; i++)
                {
                    // insField skips names already in kq_project_b without error, so a repeated
                    // "T" adds no duplicates there. A failure on any name stops the loop, and
                    // names added before it stay.
                    trinfo = ProjectBBLL.insField(strField[i]);
                    if (trinfo.strException != null)
                    {
                        return trinfo;
                    }
                    trinfo = attendancelistBLL.insproject(strField[i]);
                    if (trinfo.strException != null)
                    {
                        return trinfo;
                    }
                }
            }
            return trinfo;
        }



        //跟新信息
        public transitinfo upIP(string strIP)
        {

            trinfo = kqinfoDAO.upIP(strIP);



            return trinfo;
        }


        //跟新信息
        public transitinfo upRest(string strRest)
        {

            trinfo = kqinfoDAO.upRest(strRest);



            return trinfo;
        }








        #region 获得制定选取列指标

        kq_iplistDAO iplistDAO = new kq_iplistDAO();
        /// <summary>
        /// Start and end are passed through as given; no padding or reformatting happens here.
        /// </summary>
        public transitinfo insIP(string strIPStar, string strIPEnd)
        {
            trinfo = iplistDAO.insIP(strIPStar, strIPEnd);
            return trinfo;
        }

        public datasetinfo selectkqiplist()
        {

            dsinfo = iplistDAO.selectkqiplist();
            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
            {
                int nStar = dsinfo.ds.Tables[0].Rows[i][1].ToString().Length;
                int nEnd = dsinfo.ds.Tables[0].Rows[i][2].ToString().Length;

                dsinfo.ds.Tables[0].Rows[i][1] = Convert.ToInt32(dsinfo.ds.Tables[0].Rows[i][1].ToString().Substring(0, nStar - 9)) + "." +
                   Convert.ToInt32(dsinfo.ds.Tables[0].Rows[i][1].ToString().Substring(nStar - 9, 3)) + "." +
                   Convert.ToInt32(dsinfo.ds.Tables[0].Rows[i][1].ToString().Substring(nStar - 6, 3)) + "." +
                   Convert.ToInt32(dsinfo.ds.Tables[0].Rows[i][1].ToString().Substring(nStar - 3, 3));


                // The end bound in column 2 is rewritten the same way, using its own length.
                dsinfo.ds.Tables[0].Rows[i][2] = Convert.ToInt32(dsinfo.ds.Tables[0].Rows[i][2].ToString().Substring(0, nEnd - 9)) + "." +
                   Convert.ToInt32(dsinfo.ds.Tables[0].Rows[i][2].ToString().Substring(nEnd - 9, 3)) + "." +
                   Convert.ToInt32(dsinfo.ds.Tables[0].Rows[i][2].ToString().Substring(nEnd - 6, 3)) + "." +
                   Convert.ToInt32(dsinfo.ds.Tables[0].Rows[i][2].ToString().Substring(nEnd - 3, 3));

            }


            return dsinfo;
        }

        public transitinfo delIPid(string strId)
        {
            trinfo = iplistDAO.delIPid(strId);
            return trinfo;
        }





        #endregion



        #region 考勤规则设置
        kq_attregulationDAO regulationDAO = new kq_attregulationDAO();
        public datasetinfo selectattregulation()
        {

            dsinfo = regulationDAO.selectattregulation();
            return dsinfo;
        }

        /// <summary>
        /// All eight values are forwarded unchanged, including the decimal absenteeism day value.
        /// </summary>
        public transitinfo insattregulation(string strtimename, string strtimestar, string strtimeend, string stratttimestar,
                                    string stratttimeend, int nlate, int nleaveearly, decimal fabsenteeism_day)
        {

            trinfo = regulationDAO.insattregulation(strtimename, strtimestar, strtimeend, stratttimestar, stratttimeend, nlate, nleaveearly, fabsenteeism_day);

            return trinfo;
        }

        public transitinfo delattregulationid(string strId)
        {
            trinfo = regulationDAO.delattregulationid(strId);
            return trinfo;
        }

        /// <summary>
        /// Shared result fields, overwritten by every method that returns them.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new transitinfo();
        #endregion

        #endregion

    }
}
