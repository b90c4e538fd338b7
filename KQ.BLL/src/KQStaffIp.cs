/*
 * Manages the records that tie staff members to IP addresses, mostly by passing calls to
 * KQStaffIpDAO. SelectNoIP walks the full staff list and keeps those with no IP record. For each
 * one it fills in 登录IP from the first row of that person's staff log, returning a three-column
 * table of staffid, staffname and ip.
 */
using KQ.DAL_SQL;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using System;
using System.Data;

namespace KQ.BLL
{
    public class KQStaffIp
    {

        private DataSetInfo dsinfo = new DataSetInfo();
        private TransitInfo trinfo = new TransitInfo();
        private readonly KQStaffIpDAO staffipDAO = new KQStaffIpDAO();
        private readonly LSStaffDAO staffDAO = new LSStaffDAO();
        private readonly LSStaffLogDAO stafflogDAO = new LSStaffLogDAO();
        /// <summary>
        /// 根据编号查询
        /// </summary>
        /// <param name="strStaffid"></param>
        /// <param name="strIP"></param>
        /// <returns></returns>
        public TransitInfo Select(string strStaffid, string strIP)
        {
            trinfo = staffipDAO.SelectStaffIp(strStaffid, strIP);
            return trinfo;
        }

        /// <summary>
        /// 查询人员IP列表
        /// </summary>
        /// <returns></returns>
        public DataSetInfo Select()
        {
            dsinfo = staffipDAO.SelectSatffIpList();
            return dsinfo;
        }

        /// <summary>
        /// 根据日志表来添加
        /// </summary>
        /// <returns></returns>
        public DataSetInfo SelectNoIP()
        {
            DataTable dtAdd = new DataTable();
            dtAdd.Columns.Add("staffid");
            dtAdd.Columns.Add("staffname");
            dtAdd.Columns.Add("ip");
            dsinfo = staffDAO.GetStaff();
            if (dsinfo.StrException != null)
            {
                return dsinfo;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // dt keeps the staff table even after dsinfo is reassigned to log results inside
                // the loop, so the loop still covers the whole staff list.
                DataTable dt = dsinfo.Ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Staff ids are trimmed both for the lookup and when copied into the result,
                    // so padded values match.
                    trinfo = staffipDAO.SelectStaffIp(dt.Rows[i]["人员编号"].ToString().Trim());
                    if (trinfo.StrException != null)
                    {
                        dsinfo.StrException = trinfo.StrException;
                        return dsinfo;
                    }
                    // Only staff with no IP record go into the result.
                    if (trinfo.RowsCount == 0)
                    {
                        DataRow row = dtAdd.NewRow();
                        row["staffid"] = dt.Rows[i]["人员编号"].ToString().Trim();
                        row["staffname"] = dt.Rows[i]["姓名"].ToString().Trim();
                        dsinfo = stafflogDAO.SelectStaffLog(dt.Rows[i]["人员编号"].ToString().Trim());
                        if (dsinfo.StrException != null)
                        {
                            return dsinfo;
                        }
                        // With no log row the ip cell stays DBNull; otherwise the first row's 登录IP
                        // is used, in whatever order the DAO returns rows.
                        if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                        {
                            row["ip"] = dsinfo.Ds.Tables[0].Rows[0]["登录IP"].ToString();
                        }
                        dtAdd.Rows.Add(row);
                    }
                }
            }
            // The tables of the last dataset dsinfo held, either the staff list or the last log
            // query, are cleared and replaced by dtAdd, so the caller sees only the new table.
            dsinfo.Ds.Tables.Clear();
            dsinfo.Ds.Tables.Add(dtAdd);
            return dsinfo;
        }

        /// <summary>
        /// 添加员工IP信息
        /// </summary>
        /// <param name="strstaffid"></param>
        /// <param name="strStaffname"></param>
        /// <param name="strIP"></param>
        /// <returns></returns>
        public TransitInfo Ins(string strstaffid, string strStaffname, string strIP)
        {
            trinfo = staffipDAO.InsIP(strstaffid, strStaffname, strIP);
            return trinfo;
        }

        /// <summary>
        /// 删除员工IP信息
        /// </summary>
        /// <param name="strStaffid"></param>
        /// <returns></returns>
        public TransitInfo Del(string strStaffid)
        {
            trinfo = staffipDAO.DelIP(strStaffid);
            return trinfo;
        }
    }
}
