/*
 * Takes the device list from the storage DAO's testing query and removes each device tested more
 * recently than its testingdays interval. It also exposes a per-device testing lookup.
 */
using System;
using System.Data;
using GARTATRO.Model;
using SB.DAL_SQL;

namespace SB.BLL
{
    public class SB_Testing
    {
        private transitinfo trinfo = new transitinfo();
        private datasetinfo dsinfo = new datasetinfo();
        private sb_testingDAO testingDAO = new sb_testingDAO();
        private sb_storageDAO storageDAO = new sb_storageDAO();

        public datasetinfo select_Testing()
        {
            dsinfo = storageDAO.select_Devicenumber_testing();
            if (dsinfo.nException > 0)
            {
                return dsinfo;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                DataSet olddsinfo = dsinfo.ds;
                for (int i = 0; i < olddsinfo.Tables[0].Rows.Count; i++)
                {
                    // On a lookup error, that error result is returned instead of the partly
                    // filtered list.
                    dsinfo = testingDAO.select_testing_devicenumber(olddsinfo.Tables[0].Rows[i]["devicenumber"].ToString());
                    if (dsinfo.nException > 0)
                    {
                        return dsinfo;
                    }
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        TimeSpan ts = DateTime.Now - Convert.ToDateTime(dsinfo.ds.Tables[0].Rows[0]["testingtime"].ToString());
                        // Whole days since the testingtime of the first returned record are
                        // compared with testingdays. With testingdays of 30, a gap of 10.7 days
                        // truncates to 10, which is below 30, so the device is removed. A gap of
                        // 31.2 days truncates to 31 and the device stays, as it does at exactly
                        // 30. Devices with no testing record always stay.
                        if (Math.Truncate(ts.TotalDays) < Convert.ToInt32(olddsinfo.Tables[0].Rows[i]["testingdays"].ToString()))
                        {
                            olddsinfo.Tables[0].Rows[i].Delete();
                            olddsinfo.Tables[0].Rows[i].AcceptChanges();
                            // Delete plus AcceptChanges removes the row from the collection, so
                            // the index steps back to avoid skipping the row that moved into this
                            // slot.
                            i--;
                        }
                    }
                }
                // The filtered set is attached to the result object of the last per-device lookup.
                dsinfo.ds = olddsinfo;
            }
            return dsinfo;
        }
    
        public datasetinfo select_testing_devicenumber(string strDevicenumber)
        {
            dsinfo = testingDAO.select_testing_devicenumber(strDevicenumber);
            return dsinfo;
        }
    }
}
