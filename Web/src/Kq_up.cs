/*
 * Registers a FluentScheduler job that runs every day at 01:10 and may trigger an attendance data
 * update. The job goes ahead only when componentsBL() contains "kq". It then reads the attendance
 * settings through selectkqinfo() and returns quietly if that lookup reported an exception.
 */
using System;
using System.Linq;

namespace Web
{
    class Kq_up : FluentScheduler.Registry
    {
        private GARTATRO.BLL.LS_OA01 lsoa01BLL = new GARTATRO.BLL.LS_OA01();
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private KQ.BLL.KQ_System kqsystemBLL = new KQ.BLL.KQ_System();
        private KQ.BLL.KQ_Attendancedetails attendancedetailsBLL = new KQ.BLL.KQ_Attendancedetails();
        public Kq_up()
        {
            Schedule(() =>
            {
                if (lsoa01BLL.componentsBL().Contains("kq"))
                {
                    dsinfo = kqsystemBLL.selectkqinfo();
                    if (dsinfo.strException != null)
                    {
                        return;
                    }
                    else 
                    {
                        // Only the first settings row is read. upData runs only when its netatt
                        // column is exactly "T", and an empty table skips the update.
                        if (dsinfo.ds.Tables[0].Rows.Count > 0 && dsinfo.ds.Tables[0].Rows[0]["netatt"].ToString() == "T")
                        {
                            attendancedetailsBLL.upData();
                        }
                    }
                }
            }).ToRunEvery(1).Days().At(1,10);//每天1：10执行
        }
    }
}
