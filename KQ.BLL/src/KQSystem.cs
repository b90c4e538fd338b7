/*
 * Attendance settings are read and updated through the data-access objects, and their DataSetInfo
 * or TransitInfo results are handed straight back. Two methods add logic of their own. Enabling
 * network attendance also registers eleven statistic item names through the project and
 * attendance-list layers. Reading the IP list rewrites stored numeric addresses into dotted form.
 * Every method stores its result in the shared dsinfo or trinfo field before returning it, so each
 * call replaces what the previous call left there.
 */
using System;
using KQ.DAL_SQL;
using GARTATRO.Model;
namespace KQ.BLL
{
    public class KQSystem
    {
        private readonly Mg mg = new Mg();
        /// <summary>
        /// Reassigned by each query method, so it only holds the latest result.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        private TransitInfo trinfo = new TransitInfo();

        private readonly KqInfoDAO kqinfoDAO = new KqInfoDAO();//考勤的基本信息
        private readonly KqIpListDAO iplistDAO = new KqIpListDAO();//IPLIST表数据
        private readonly KqAttregulationDAO regulationDAO = new KqAttregulationDAO();//考勤规则表数据
        /// <summary>
        /// Only UpNetAtt uses this here, to add one field per statistic name.
        /// </summary>
        private readonly KQProjectB ProjectBBLL = new KQProjectB();
        /// <summary>
        /// Only UpNetAtt calls this here, through InsProject.
        /// </summary>
        private readonly KQAttendanceList attendancelistBLL = new KQAttendanceList();//获取考勤打卡表中的数据计算考勤情况
        /// <summary>
        /// 查询考勤信息 
        /// </summary>
        public DataSetInfo SelectKqInfo()
        {
            dsinfo = kqinfoDAO.SelectKqInfo();
            return dsinfo;
        }
        /// <summary>
        /// 更改是否启用网络考勤；
        /// </summary>
        /// <param name="strNetatt">网络考勤开关（T为开启，F为关闭）</param>
        /// <returns></returns>
        public TransitInfo UpNetAtt(string strNetatt)
        {
            // These are the statistic names added when network attendance is turned on. Each name
            // goes through InsField and then InsProject, in array order.
            string[] strProName = { "应到天数", "实到天数", "未到天数", "迟到次数", "早退次数", "事假天数", "病假天数", "公出天数", "带薪假天数", "其他假天数", "旷工天数" };

            trinfo = kqinfoDAO.UpNetatt(strNetatt);
            // A failed flag update stops here, before any fields are added.
            if (trinfo.StrException!=null)
            {
                return trinfo;
            }
            // Only the exact, case-sensitive string "T" adds fields. "F" or any other value just
            // updates the flag and returns that result.
            if (strNetatt=="T")
            {
                for (int i = 0; i < strProName.Length; i++)
                {
                   //插入字段
                    trinfo = ProjectBBLL.InsField(strProName[i]);
                    // The loop stops at the first failure. The flag change and the fields and
                    // items added for earlier names are left in place.
                    if (trinfo.StrException!=null)
                    {
                        return trinfo;
                    }
                    //统计项目表
                    trinfo = attendancelistBLL.InsProject(strProName[i]);
                    if (trinfo.StrException!=null)
                    {
                        return trinfo;
                    }
                }
            }          
            
            // With no failure, this is the last InsProject result when enabling, or the flag
            // update result otherwise.
            return trinfo;
        }
        /// <summary>
        /// 更改启用IP地址表的状态
        /// </summary>
        /// <param name="strIP">启用IP地址，T启用，F关闭，M修改</param>
        /// <returns></returns>
        public TransitInfo UpIP(string strIP)
        {
            trinfo = kqinfoDAO.UpIP(strIP);
            return trinfo;
        }
        /// <summary>
        /// 是否启用打卡范围
        /// </summary>
        /// <param name="strRest"></param>
        /// <returns></returns>
        public TransitInfo UpRest(string strRest)
        {
            trinfo = kqinfoDAO.UpRest(strRest);
            return trinfo;
        }
        /// <summary>
        /// 打卡范围IP表（IPLIST）增加
        /// </summary>
        /// <param name="strIPStar"></param>
        /// <param name="strIPEnd"></param>
        /// <returns></returns>
        public TransitInfo InsIP(string strIPStar, string strIPEnd)
        {
            trinfo = iplistDAO.InsIP(strIPStar, strIPEnd);
            return trinfo;
        }
        /// <summary>
        /// 查询IP地址范围
        /// </summary>
        /// <returns></returns>
        public DataSetInfo SelectKqIpList()
        {
            dsinfo = iplistDAO.SelectKqIpList();
            // Columns 1 and 2 hold the range start and end as digit strings. The last nine digits
            // are the last three octets, three digits each, and any leading digits form the first
            // octet.
            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                int length1 = dsinfo.Ds.Tables[0].Rows[i][1].ToString().Length;
                int length2 = dsinfo.Ds.Tables[0].Rows[i][2].ToString().Length;
                dsinfo.Ds.Tables[0].Rows[i][1] = Convert.ToInt32((dsinfo.Ds.Tables[0].Rows[i][1].ToString().Substring(0, length1 - 9)), mg.Cu()).ToString(mg.Cu())+ "." + Convert.ToInt32((dsinfo.Ds.Tables[0].Rows[i][1].ToString().Substring(length1 - 9, 3)), mg.Cu()).ToString(mg.Cu()) + "." + Convert.ToInt32((dsinfo.Ds.Tables[0].Rows[i][1].ToString().Substring(length1 - 6, 3)), mg.Cu()).ToString(mg.Cu()) + "." + Convert.ToInt32((dsinfo.Ds.Tables[0].Rows[i][1].ToString().Substring(length1 - 3, 3)), mg.Cu()).ToString(mg.Cu()) + "";
                // The range end goes through the same split and parse as the start.
                dsinfo.Ds.Tables[0].Rows[i][2] = Convert.ToInt32((dsinfo.Ds.Tables[0].Rows[i][2].ToString().Substring(0, length2 - 9)), mg.Cu()).ToString(mg.Cu()) + "." + Convert.ToInt32((dsinfo.Ds.Tables[0].Rows[i][2].ToString().Substring(length2 - 9, 3)), mg.Cu()).ToString(mg.Cu()) + "." + Convert.ToInt32((dsinfo.Ds.Tables[0].Rows[i][2].ToString().Substring(length2 - 6, 3)), mg.Cu()).ToString(mg.Cu()) + "." + Convert.ToInt32((dsinfo.Ds.Tables[0].Rows[i][2].ToString().Substring(length2 - 3, 3)), mg.Cu()).ToString(mg.Cu()) + "";
            }
            return dsinfo;
        }
        /// <summary>
        /// 删除IP表中相关记录
        /// </summary>
        /// <param name="strId"></param>
        /// <returns></returns>
        public TransitInfo DelIPId(string strId)
        {
            trinfo = iplistDAO.DelIPId(strId);
            return trinfo;

        }
        /// <summary>
        /// 查询时间规则表
        /// </summary>
        /// <returns></returns>
        public DataSetInfo SelectAttRegulation()

        {
            dsinfo = regulationDAO.SelectAttregulation();

            return dsinfo;

        }
        /// <summary>
        /// 增加考勤规则
        /// </summary>
        /// <param name="strtimename">规则名称</param>
        /// <param name="strtimestar">上班时间</param>
        /// <param name="strtimeend">下班时间</param>
        /// <param name="stratttimestar">上班考勤时间</param>
        /// <param name="stratttimeend">下班考勤时间</param>
        /// <param name="nlate">迟到规定</param>
        /// <param name="nleaveearly">早退规定</param>
        /// <param name="fabsenteeism_day">旷工时间</param>
        /// <returns></returns>

        public TransitInfo InsAttRegulation(string strtimename, string strtimestar, string strtimeend, string stratttimestar, string stratttimeend, int nlate, int nleaveearly, decimal fabsenteeism_day)
        {

            trinfo = regulationDAO.InsAttregulation(strtimename, strtimestar, strtimeend, stratttimestar, stratttimeend, nlate, nleaveearly, fabsenteeism_day);
            return trinfo;
        }
        /// <summary>
        /// 删除考勤规则
        /// </summary>
        /// <param name="strId"></param>
        /// <returns></returns>
        public TransitInfo DelAttregulationId(string strId)
        {
            trinfo = regulationDAO.DelAttregulationId(strId);
            return trinfo;
        }



    }
}
