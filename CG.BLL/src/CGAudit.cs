using System;
using System.Data;
using CG.DAL_SQL;
using GARTATRO.Model;

namespace CG.BLL
{
    public class CGAudit
    {
        private readonly CGAuditDAO CGAuditDAO = new CGAuditDAO();


        /// <summary>
        /// 审计
        /// </summary>
        /// <param name="AppiouId">申请单号</param>
        /// <param name="Conname">合同名称</param>
        /// <param name="Attachment">附件</param>
        /// <param name="AuditPrice">合同金额</param>
        /// <param name="AuditDate">审计日期</param>
        /// <param name="Managerid">项目负责人Id</param>
        /// <param name="Managername">项目负责人</param>
        /// <returns></returns>
        public TransitInfo Ins(string AppiouId, string Conname, string Attachment, decimal AuditPrice,
            DateTime AuditDate, string Managerid, string Managername)
        {
            // Passes straight through; no duplicate or range check is made on the audit.
            return CGAuditDAO.Ins(AppiouId, Conname, Attachment, AuditPrice, AuditDate, Managerid, Managername);
        }

        /// <summary>
        /// 获取金额
        /// </summary>
        /// <param name="Iouid">单号</param>
        /// <returns></returns>
        public decimal GetAuditPrice(string Iouid)
        {
            return CGAuditDAO.GetAuditPrice(Iouid);
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="IouId"></param>
        /// <returns></returns>
        public DataTable Select(string IouId)
        {
            return CGAuditDAO.Select(IouId);
        }
    }
}
