/*
 * Records the final check for a contract keyed by Iouid. Both insert methods replace the existing
 * data: if a cg_pmcheck row with this appiouid exists, they delete it and then insert a new one,
 * returning the new id string or "" when the delete reports an exception. Ins also adds a
 * maintenance record when the application for this Iouid is marked "是"; InsBulu does not. The
 * other methods pass through to CGPmCheckDAO.
 */
using System;
using System.Data;
using CG.DAL_SQL;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;

namespace CG.BLL
{
    public class CGPmCheck
    {
        private TransitInfo trinfo = new TransitInfo();
        private readonly CGPmCheckDAO PmCheckDAO = new CGPmCheckDAO();
        private readonly CgApplicationDAO ApplicationDAO = new CgApplicationDAO();
        private readonly CGMaintenanceDAO CgMaintenanceDAO = new CGMaintenanceDAO();
        private readonly LSPublicClassDAO LSPublicClassDAO = new LSPublicClassDAO();


        public string Ins(string Iouid, string ConName, string Attachment, string ProjectChange, decimal FinalPrice, 
            DateTime CheckDate, string State, DateTime ContractEndDate, string ManagerId, string ManagerName)
        {
            // Checks the cg_pmcheck table's appiouid column directly so the delete runs only when
            // an earlier check exists.
            if (LSPublicClassDAO.ExistValue("cg_pmcheck", "appiouid", Iouid))
            {
                trinfo = PmCheckDAO.Del(Iouid);

                // Any non-null StrException, even an empty string, aborts: the caller gets "" and
                // no new row is written.
                if (trinfo.StrException != null)
                {
                    return "";
                }
            }

            // ContractEndDate comes before ManagerId in this method's parameters but is passed
            // last to the DAO.
            string id = PmCheckDAO.Ins(Iouid, ConName, Attachment, ProjectChange, FinalPrice, CheckDate, State, ManagerId, ManagerName, ContractEndDate);
            //区分是否维保
            if (string.Equals(ApplicationDAO.GetMaintenance(Iouid), "是"))
            {
                //增加维保记录
                CgMaintenanceDAO.Ins(Iouid, ConName, "", ContractEndDate, "", "", "维保中", ManagerId, ManagerName);
            }


            return id;
        }
        //财政最后一次财审,财审时无法知道是否维保，所以没有增加维保记录
        public string InsBulu(string Iouid, string ConName, string Attachment, string ProjectChange, decimal FinalPrice, 
            DateTime CheckDate, string State, string ManagerId, string ManagerName)
        {
            if (LSPublicClassDAO.ExistValue("cg_pmcheck", "appiouid", Iouid))
            {
                trinfo = PmCheckDAO.Del(Iouid);

                if (trinfo.StrException != null)
                {
                    return "";
                }
            }

            // Same replace-then-insert step as Ins, but without ContractEndDate and with no
            // maintenance record.
            return PmCheckDAO.InsBulu(Iouid, ConName, Attachment, ProjectChange, FinalPrice, CheckDate, State, ManagerId, ManagerName);
        }
        /// <summary>
        /// 查询财审
        /// </summary>
        /// <param name="Iouid">内部编号</param>
        /// <returns>返回DT</returns>
        public DataTable SelectIouid(string Iouid)
        {
            return PmCheckDAO.SelecPmCheckIouid(Iouid);
        }

        /// <summary>
        /// Returns the final price recorded for this Iouid.
        /// </summary>
        public decimal GetFinalPrice(string Iouid)
        {
            return PmCheckDAO.GetFinalPrice(Iouid);
        }

        public string GetState(string Iouid)
        {
            return PmCheckDAO.GetState(Iouid);
        }
        /// <summary>
        /// 更新检查信息
        /// </summary>
        /// <param name="Attachment">附件</param>
        /// <param name="Id">检查ID</param>
        /// <returns></returns>
        public TransitInfo Up(string Attachment, string Id)
        {
            // Updates the attachment by check Id, while UpState and Del below take an Iouid.
            trinfo = PmCheckDAO.Up(Attachment,Id);
            return trinfo;
        }

        public TransitInfo UpState(string State, string Iouid)
        {
            return PmCheckDAO.UpState(State,Iouid);
        }


        /// <summary>
        /// 根据合同号删除检查信息
        /// </summary>
        /// <param name="Iouid">合同号</param>
        /// <returns></returns>
        public TransitInfo Del(string Iouid)
        {
            trinfo = PmCheckDAO.Del(Iouid);
            return trinfo;
        }
    }
}
