/*
 * Business layer for equipment loss reports. Each public method hands its arguments to sb_lossDAO,
 * or to the shared row-count helper, and returns the DAO's transitinfo or datasetinfo. The paged
 * queries share one path: build a SQL WHERE fragment, count the matching sb_loss rows, let
 * LS_Allowpaging turn that count, a page size of 20 and the page number into a start position,
 * then fetch that page. The total and, when there is more than one page, a query-string of the
 * filters are attached to the result. A report moves through managerdecided, then checkdecided,
 * then finalcheckdecided. The trinfo and dsinfo fields are shared by all methods and replaced or
 * changed on each call.
 */
using System;
using System.Linq;
using System.Text;

using GARTATRO.Model;
using SB.DAL_SQL;

namespace SB.BLL
{
    /// <summary>
    ///  设备报损操作函数
    /// </summary>
    public class SB_Loss
    {
        /// <summary>
        /// Holds the last DAO result. Every method that returns a transitinfo hands back the object
        /// stored here at the time.
        /// </summary>
        private transitinfo trinfo = new transitinfo();
        /// <summary>
        /// Error paths set nException on whatever object this field holds at that moment, which is
        /// the initial one or the one the last successful query stored, and then return it.
        /// </summary>
        private datasetinfo dsinfo = new datasetinfo();

        /// <summary>
        /// Data access for sb_loss: inserts, the four update stages, deletes, lookups and paged
        /// selects.
        /// </summary>
        private sb_lossDAO lossDAO = new sb_lossDAO();
        private GARTATRO.DAL_SQL.ls_publicclass publicclassDAO = new GARTATRO.DAL_SQL.ls_publicclass();

        /// <summary>
        /// Turns a row count, page size and requested page into an allowpaging whose nPageStart
        /// feeds select_Loss_Conditions.
        /// </summary>
        private GARTATRO.BLL.LS_Allowpaging Allowpages = new GARTATRO.BLL.LS_Allowpaging();


        /// <summary>
        ///  保存管理员对申请人申请的回复 INSERT INTO 表
        /// </summary>
        /// <param name="nLossnumber">报损编号</param>
        /// <param name="strApplicantkinds">操作申请类型(Lend Transfer)</param>
        /// <param name="strManager">管理员负责人</param>
        /// <param name="strManagerdecided">管理员决定</param>
        /// <param name="strManagernote">管理员理由备注</param>
        /// <param name="nOriginaldataid">借用或者调拨表中的ID</param>
        /// <returns></returns>
        public transitinfo ins_Loss(string strDevicenumber, string strDevicename, string strCategories, string strType, string strConfiguration, string strUnit, int nLossnumber, string strLosscause,
            string strLossnote, string strApplicantkinds, string strLossapplicantid, string strLossapplicant, string strManager, string strManagerdecided, string strManagernote, string strOriginaldatatable, int nOriginaldataid, bool blFinal)
        {
            // Both DAO calls take the same 17 arguments in the same order. The flag only chooses
            // between the final-check insert and the manager insert.
            if(blFinal)
            {
                trinfo = lossDAO.ins_Loss_Managerfinalcheck(strDevicenumber, strDevicename, strCategories, strType, strConfiguration, strUnit, nLossnumber, strLosscause,
                 strLossnote, strApplicantkinds, strLossapplicantid, strLossapplicant, strManager, strManagerdecided, strManagernote, strOriginaldatatable, nOriginaldataid);
            }
            else 
            {
                trinfo = lossDAO.ins_Loss_Manager(strDevicenumber, strDevicename, strCategories, strType, strConfiguration, strUnit, nLossnumber, strLosscause,
                strLossnote, strApplicantkinds, strLossapplicantid, strLossapplicant, strManager, strManagerdecided, strManagernote, strOriginaldatatable, nOriginaldataid);
            }
            return trinfo;
        }

        /// <summary>
        /// 查找分页:finalcheckdecided
        /// </summary>
        /// <param name="strFinalcheckdecided">终审决定</param>
        /// <param name="nPage">页数</param>
        /// <returns></returns>
        public datasetinfo select_Loss(string strFinalcheckdecided, int nPage)
        {
            // Single quotes are doubled so the value stays inside the SQL literal, and null
            // becomes an empty string. For example, a'b gives finalcheckdecided='a''b', and null
            // gives finalcheckdecided=''.
            string strCon="finalcheckdecided='" + (strFinalcheckdecided ?? "").Replace("'", "''") + "'";
            // Counts the matching rows first, because the count drives both the paging and the
            // pager string. An nException above zero means the count failed, and no page is
            // fetched.
            trinfo = publicclassDAO.rowscount(strCon, "sb_loss");
            if (trinfo.nException > 0)
            {
                dsinfo.nException = 1;
                return dsinfo;
            }
            // The page size of 20 must match the 20 passed to select_Loss_Conditions and the > 20
            // test below, or the offsets and pager will disagree with the rows returned.
            allowpaging allpage = Allowpages.Allowpage(trinfo.rowscount, 20, nPage);
            if (allpage.nException > 0)
            {
                dsinfo.nException = 1;
                return dsinfo;
            }
            dsinfo = lossDAO.select_Loss_Conditions(allpage.nPageStart, 20, strCon);
            // The pager string is set only when the rows fill more than one page. With exactly 20
            // rows it is left as the DAO returned it.
            if (trinfo.rowscount > 20)
            {
                // Builds the pager string from the raw argument, not from the escaped value used
                // in strCon.
                dsinfo.strstaffnum = "applicantkinds=" + strFinalcheckdecided + "&";
            }
            // Total row count, not the page's row count. For example, 45 matching rows give 45 on
            // every page.
            dsinfo.dsrowscount = trinfo.rowscount;
            return dsinfo;
        }

        /// <summary>
        /// 查找分页:按反馈是否为空(记录)
        /// </summary>
        /// <param name="nPage">页数</param>
        /// <returns></returns>
        public datasetinfo select_Loss_checkdecided(int nPage)
        {
            // Queue for the first check: the manager approved (同意报损) and neither the check nor the
            // final check has answered yet.
            string strCon = "managerdecided ='同意报损' AND checkdecided='' AND finalcheckdecided=''";
            trinfo = publicclassDAO.rowscount(strCon, "sb_loss");
            if (trinfo.nException > 0)
            {
                dsinfo.nException = 1;
                return dsinfo;
            }
            allowpaging allpage = Allowpages.Allowpage(trinfo.rowscount, 20, nPage);
            if (allpage.nException > 0)
            {
                dsinfo.nException = 1;
                return dsinfo;
            }
            dsinfo = lossDAO.select_Loss_Conditions(allpage.nPageStart, 20, strCon);
            if (trinfo.rowscount > 20)
            {
                // An empty pager string, because this fixed queue has no user filters to carry
                // between pages.
                dsinfo.strstaffnum = "";
            }
            dsinfo.dsrowscount = trinfo.rowscount;
            return dsinfo;
        }

        /// <summary>
        /// 查找分页:按反馈是否为空(记录)--终审
        /// </summary>
        /// <param name="nPage">页数</param>
        /// <returns></returns>
        public datasetinfo select_Loss_finalcheckdecided(int nPage)
        {
            // Queue for the final check: the manager and the checker both approved, and no final
            // decision exists yet.
            string strCon = "managerdecided ='同意报损' AND checkdecided='同意报损' AND finalcheckdecided=''";
            trinfo = publicclassDAO.rowscount(strCon, "sb_loss");
            if (trinfo.nException > 0)
            {
                dsinfo.nException = 1;
                return dsinfo;
            }
            allowpaging allpage = Allowpages.Allowpage(trinfo.rowscount, 20, nPage);
            if (allpage.nException > 0)
            {
                dsinfo.nException = 1;
                return dsinfo;
            }
            dsinfo = lossDAO.select_Loss_Conditions(allpage.nPageStart, 20, strCon);
            if (trinfo.rowscount > 20)
            {
                dsinfo.strstaffnum = "";
            }
            dsinfo.dsrowscount = trinfo.rowscount;
            return dsinfo;
        }
        /// <summary>
        /// 查询报损(条件查询)
        /// </summary>
        /// <param name="nPage">页码</param>
        /// <returns></returns>
        public datasetinfo select_Loss(string strLossstate, string strApplicantkinds, string strLosscause, string strManager, string strDevicenumber, string strDevicename, string strStaffnumber, string strStaffname, string strChecker, 
            string strFinalchecker, string strApplicanttime_Star, string strApplicanttime_End, string strFinalchecktime_Star, string strFinalchecktime_End, int nPage)
        {
            // The DAO builds the WHERE fragment from the same 14 filters, so the count and the
            // page select use exactly the same condition.
            string strCon = lossDAO.strConditions(strLossstate, strApplicantkinds, strLosscause, strManager, strDevicenumber, strDevicename, strStaffnumber, strStaffname, strChecker,
                    strFinalchecker, strApplicanttime_Star, strApplicanttime_End, strFinalchecktime_Star, strFinalchecktime_End);
            trinfo = publicclassDAO.rowscount(strCon, "sb_loss");
            if (trinfo.nException > 0)
            {
                dsinfo.nException = 1;
                return dsinfo;
            }
            allowpaging allpage = Allowpages.Allowpage(trinfo.rowscount, 20, nPage);
            if (allpage.nException > 0)
            {
                dsinfo.nException = 1;
                return dsinfo;
            }
            dsinfo = lossDAO.select_Loss_Conditions(allpage.nPageStart, 20, strCon);

            if (trinfo.rowscount > 20)
            {
                // The raw filters, not strCon, go into the query-string so that the next page can
                // rebuild the same search.
                dsinfo.strstaffnum = strPage_Conditions(strLossstate, strApplicantkinds, strLosscause, strManager, strDevicenumber, strDevicename, strStaffnumber, strStaffname, strChecker,
                    strFinalchecker, strApplicanttime_Star, strApplicanttime_End, strFinalchecktime_Star, strFinalchecktime_End);
            }
            dsinfo.dsrowscount = trinfo.rowscount;
            return dsinfo;
        }

        /// <summary>
        /// 查询所有数据(不分页)
        /// </summary>
        /// <returns></returns>
        public datasetinfo select_Loss_all(string strLossstate, string strApplicantkinds, string strLosscause, string strManager, string strDevicenumber, string strDevicename, string strStaffnumber, string strStaffname, string strChecker,
            string strFinalchecker, string strApplicanttime_Star, string strApplicanttime_End, string strFinalchecktime_Star, string strFinalchecktime_End, int nPage)
        {
            // The condition is built as in the paged search, but no count or Allowpaging step
            // follows. nPage plays no part here.
            string strCon = lossDAO.strConditions(strLossstate, strApplicantkinds, strLosscause, strManager, strDevicenumber, strDevicename, strStaffnumber, strStaffname, strChecker,
                   strFinalchecker, strApplicanttime_Star, strApplicanttime_End, strFinalchecktime_Star, strFinalchecktime_End);
            // The one-argument overload is called, with no start or size.
            dsinfo = lossDAO.select_Loss_Conditions( strCon);
            return dsinfo;
        }

        /// <summary>
        /// 字符串拼接(strPage)
        /// </summary>
        private string strPage_Conditions(string strLossstate, string strApplicantkinds, string strLosscause, string strManager, string strDevicenumber, string strDevicename, string strStaffnumber, string strStaffname, string strChecker,
            string strFinalchecker, string strApplicanttime_Star, string strApplicanttime_End, string strFinalchecktime_Star, string strFinalchecktime_End)
        {
            // Builds key=value pairs for the paging links. Each pair ends in "&" or "^&".
            StringBuilder strPage = new StringBuilder();
            // The length's parity picks the separator: an even length ends with "&", an odd one
            // with "^&". For example, "ab" gives "lossstate=ab&" and "abc" gives
            // "lossstate=abc^&". A null here throws a NullReferenceException on Length.
            if (strLossstate.Length % 2 == 0)
            {
                strPage.Append("lossstate=" + strLossstate + "&");
            }
            else
            {
                strPage.Append("lossstate=" + strLossstate + "^&");
            }

            // Like lossstate, this pair is written even when empty, as "applicantkinds=&", since
            // length 0 is even.
            if (strApplicantkinds.Length % 2 == 0)
            {
                strPage.Append("applicantkinds=" + strApplicantkinds + "&");
            }
            else
            {
                strPage.Append("applicantkinds=" + strApplicantkinds + "^&");
            }

            if (strLosscause.Length % 2 == 0)
            {
                strPage.Append("losscause=" + strLosscause + "&");
            }
            else
            {
                strPage.Append("losscause=" + strLosscause + "^&");
            }

            if (strManager.Length % 2 == 0)
            {
                strPage.Append("manager=" + strManager + "&");
            }
            else
            {
                strPage.Append("manager=" + strManager + "^&");
            }

            // Device number and staff number are added only when not empty, and they always end
            // with a plain "&", whatever their length.
            if (strDevicenumber != "")
            {
                strPage.Append("devicenumber=" + strDevicenumber + "&");
            }
            // Name fields are skipped when empty. When present, they follow the same parity rule
            // as the other text filters.
            if (strDevicename != "")
            {
                if (strDevicename.Length % 2 == 0)
                {
                    strPage.Append("devicename=" + strDevicename + "&");
                }
                else
                {
                    strPage.Append("devicename=" + strDevicename + "^&");
                }
            }
            if (strStaffnumber != "")
            {
                strPage.Append("staffnumber=" + strStaffnumber + "&");
            }
            if (strStaffname != "")
            {
                if (strStaffname.Length % 2 == 0)
                {
                    strPage.Append("staffname=" + strStaffname + "&");
                }
                else
                {
                    strPage.Append("staffname=" + strStaffname + "^&");
                }
            }
            // Checker and finalchecker have no empty check, so they are always written.
            if (strChecker.Length % 2 == 0)
            {
                strPage.Append("checker=" + strChecker + "&");
            }
            else
            {
                strPage.Append("checker=" + strChecker + "^&");
            }

            if (strFinalchecker.Length % 2 == 0)
            {
                strPage.Append("finalchecker=" + strFinalchecker + "&");
            }
            else
            {
                strPage.Append("finalchecker=" + strFinalchecker + "^&");
            }

            // The four time bounds are added only when not empty, with a plain "&" and no parity
            // rule.
            if (strApplicanttime_Star != "")
            {
                strPage.Append("applicanttime_Star=" + strApplicanttime_Star + "&");
            }

            if (strApplicanttime_End != "")
            {
                strPage.Append("applicanttime_End=" + strApplicanttime_End + "&");
            }

            if (strFinalchecktime_Star != "")
            {
                strPage.Append("finalchecktime_Star=" + strFinalchecktime_Star + "&");
            }
            if (strFinalchecktime_End != "")
            {
                strPage.Append("finalchecktime_End=" + strFinalchecktime_End + "&");
            }
            // The result is never empty, because six pairs are always written, and it always ends
            // with "&".
            return strPage.ToString();
        }

        /// <summary>
        /// 查询报损(按ID查询)
        /// </summary>
        /// <param name="nId">ID</param>
        /// <returns></returns>
        public datasetinfo select_Loss_id(int nId)
        {
            // Single-record lookup, passed straight through. What a missing id returns depends on
            // the DAO.
            dsinfo = lossDAO.select_Loss_id(nId);
            return dsinfo;
        }

        /// <summary>
        /// 按申请人编号查询报损单据
        /// </summary>
        /// <param name="strLossapplicantid">申请人编号</param>
        /// <returns></returns>
        public datasetinfo select_Loss_Lossapplicantid(string strLossapplicantid)
        {
            // Returns every report for one applicant, with no paging.
            dsinfo = lossDAO.select_Loss_Lossapplicantid(strLossapplicantid);
            return dsinfo;
        }

        /// <summary>
        /// 查询报损(条件查询)报损编号
        /// </summary>
        /// <param name="strOriginaldatatable">原始数据表</param>
        /// <param name="nOriginaldataid">原始数据ID</param>
        /// <returns></returns>
        public transitinfo select_Loss_Lossnumber(string strOriginaldatatable,int nOriginaldataid)
        {
            // Looks up a loss number by the source table name and that table's row id, as with
            // strOriginaldatatable and nOriginaldataid in ins_Loss.
            trinfo = lossDAO.select_Loss_Lossnumber(strOriginaldatatable, nOriginaldataid);
            return trinfo;
        }
        /// <summary>
        /// 最终报损处理函数
        /// </summary>
        /// <param name="strDevicenumber"></param>
        /// <param name="nLossnumber"></param>
        /// <param name="strApplicantkinds"></param>
        /// <param name="strManager"></param>
        /// <param name="strManagerdecided"></param>
        /// <param name="strManagernote"></param>
        /// <param name="nLendid"></param>
        /// <param name="nLossId"></param>
        /// <returns></returns>
        public transitinfo update_Loss_Manager(string strDevicenumber, int nLossnumber, string strApplicantkinds, string strManager, string strManagerdecided,
            string strManagernote, int nLendid, int nLossId, bool blFinal)
        {
            // When blFinal is true, the full update runs, with the device, loss number, kind and
            // lend id. When it is false, only the manager fields and nLossId reach the DAO, and
            // the other arguments are not used.
            if (blFinal)
            {
                trinfo = lossDAO.update_Loss_Manager(strDevicenumber, nLossnumber, strApplicantkinds, strManager, strManagerdecided,
                strManagernote, nLendid, nLossId);
            }
            else 
            {
                trinfo = lossDAO.update_Loss_Manager(strManager,strManagerdecided,strManagernote,nLossId);
            }
            return trinfo;
        }

        /// <summary>
        /// 报损审核回复
        /// </summary>
        /// <param name="strChecker"></param>
        /// <param name="strCheckdecided"></param>
        /// <param name="strChecknote"></param>
        /// <param name="nLossId"></param>
        /// <returns></returns>
        public transitinfo update_Loss_Checker(string strChecker, string strCheckdecided, string strChecknote, int nLossId)
        {
            // Records the first-check reply, whose checkdecided value decides whether the report
            // enters the final-check queue.
            trinfo = lossDAO.update_Loss_Checker(strChecker, strCheckdecided, strChecknote, nLossId);
            return trinfo;
        }

        /// <summary>
        /// 报损终审回复
        /// </summary>
        public transitinfo update_Loss_Finalchecker(string strDevicenumber, int nLossnumber, string strApplicantkinds,
            string strFinalchecker, string strFinalcheckdecided, string strFinalchecknote, int nOriginaldataid, int nLossId)
        {
            // Records the final decision. The device number, loss number, kind and source id are
            // passed along for the DAO's work on the source record.
            trinfo = lossDAO.update_Loss_Finalchecker(strDevicenumber, nLossnumber, strApplicantkinds, strFinalchecker, strFinalcheckdecided,
                strFinalchecknote, nOriginaldataid, nLossId);
            return trinfo;
        }

        /// <summary>
        /// 删除报损
        /// </summary>
        public transitinfo del_Loss(int nId)
        {
            // Removes one report by id. Success or failure is reported in the returned
            // transitinfo.
            trinfo = lossDAO.del_Loss(nId);
            return trinfo;
        }
    }
}
