using GARTATRO.Model;
using DC.DAL_SQL;

namespace DC.BLL
{
    /// <summary>
    /// 调查运行时间:DCBLL.DCRunTime
    /// </summary>
    public class DCRunTime
    {
        #region///变量定义
        /// <summary>
        /// 执行成功返回的信息
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();

        /// <summary>
        /// DCDAL.DcRruntimeDAO 实例
        /// </summary>
        private readonly DcRruntimeDAO runtimeDAO = new DcRruntimeDAO();
        #endregion

        //通过dcDid查询开始时间
        #region///方法定义
        /// <summary>
        /// 方法：通过dcDid查询开始时间
        /// </summary>
        /// <param name="strDcid"></param>
        /// <returns></returns>
        public DataSetInfo SelectDcId(string strDcid)
        {
            this.dsinfo = this.runtimeDAO.SelectDcId(strDcid);
            return this.dsinfo;
        }
        /// <summary>
        /// 方法：插入时间
        /// </summary>
        /// <param name="strDcid"></param>
        /// <param name="strStar"></param>
        /// <param name="strEnd"></param>
        /// <returns></returns>
        public TransitInfo InsRunTime(string strDcid, string strStar, string strEnd)
        {
            // Start and end are passed as strings; the DAO is responsible for their format.
            this.trinfo = this.runtimeDAO.InsRuntime(strDcid, strStar, strEnd);
            return trinfo;
        }
        /// <summary>
        /// 方法：删除由ID控制的记录
        /// </summary>
        /// <param name="strId"></param>
        /// <returns></returns>
        public TransitInfo DelId(string strId)
        {
            // Removes one run period by its id.
            trinfo = runtimeDAO.DelId(strId);
            return trinfo;
        }
        #endregion

        
    }
}
