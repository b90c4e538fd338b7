/*
 * Reads a device's testing records and its testing time by device number, passing each call to
 * SBTestingDAO.
 */
using GARTATRO.Model;
using SB.DAL_SQL;

namespace SB.BLL
{
    public class SBTesting
    {
        private DataSetInfo dsinfo = new DataSetInfo();
        readonly SBTestingDAO testingDAO = new SBTestingDAO();
        //8.1.1查询检测表/设备编号
        public DataSetInfo SelectTestingDevicenumber(string strDevicenumber)
        {
            // The result also stays in dsinfo until the next call.
            dsinfo = testingDAO.SelectTestingDevicenumber(strDevicenumber);
            return dsinfo;
        }
        //8.1.2获得检测时间
        public string GetTestingTime(string strDevicenumber)
        {
            return testingDAO.GetTestingTime(strDevicenumber);
        }
    }
}
