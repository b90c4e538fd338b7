using System.Data;
using CG.DAL_SQL;
using GARTATRO.Model;

namespace CG.BLL
{
    public class CGBidAgent
    {
        /// <summary>
        /// Reused across calls; a rejected call only overwrites ErrNum on whatever the last call
        /// left.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();

        private readonly CgBidAgentDAO BidAgentDAO = new CgBidAgentDAO();
        private readonly CgBidAgentDepDAO CgBidAgentDepDAO = new CgBidAgentDepDAO();


        /// <summary>
        /// 删除代理
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public TransitInfo Del(string Id)
        {
            return BidAgentDAO.Del(Id);
        }

        /// <summary>
        /// 查询代理访问授权
        /// </summary>
        /// <param name="AgentName"></param>
        /// <returns></returns>
        public DataSetInfo Select(string AgentName)
        {
            return BidAgentDAO.SelectBidAgent(AgentName);
        }

        /// <summary>
        /// 查询代理访问授权
        /// </summary>
        /// <returns></returns>
        public DataSetInfo Select()
        {
            return BidAgentDAO.SelectBidAgent();
        }

        /// <summary>
        /// 查询代理部门
        /// </summary>
        /// <returns></returns>
        public DataSetInfo SelectDep()
        {
            return CgBidAgentDepDAO.Select();
        }

        /// <summary>
        /// 查询代理
        /// </summary>
        /// <param name="State">状态</param>
        /// <returns></returns>
        public DataSetInfo SelectState(string State)
        {
            return BidAgentDAO.SelectBidAgentState(State);
        }

        /// <summary>
        /// 添加代理
        /// </summary>
        /// <param name="Company">公司名称</param>
        /// <param name="CompanyId">信用代码</param>
        /// <param name="Contacts">联系人</param>
        /// <param name="Address">地址</param>
        /// <param name="Tel">电话</param>
        /// <param name="Email">邮箱</param>
        /// <param name="Legalrepresentative">法人代表</param>
        /// <param name="Bank">开户银行</param>
        /// <param name="BankId">银行账户</param>
        /// <param name="State">状态</param>
        /// <returns></returns>
        public TransitInfo Ins(string Company, string CompanyId, string Contacts, string Address,
            string Tel, string Email, string Legalrepresentative, string Bank, string BankId, string State)
        {
            // Company and credit code must not match an existing agent; the count of matches is
            // returned as ErrNum.
            var a = BidAgentDAO.Rows(Company, CompanyId);
            if (a == 0)
                trinfo = BidAgentDAO.Insert(Company, CompanyId, Contacts, Address, Tel, Email, Legalrepresentative,
                    Bank, BankId, State);
            else
                trinfo.ErrNum = a;

            return trinfo;
        }

        /// <summary>
        /// 代理查询
        /// </summary>
        /// <param name="Id">Id</param>
        /// <returns></returns>
        public DataSetInfo SelectId(string Id)
        {
            return BidAgentDAO.SelectId(Id);
        }

        /// <summary>
        /// 修改代理信息
        /// </summary>
        /// <param name="Company">公司名称</param>
        /// <param name="CompanyId">信用代码</param>
        /// <param name="Contacts">联系人</param>
        /// <param name="Address">地址</param>
        /// <param name="Tel">电话</param>
        /// <param name="Email">邮箱</param>
        /// <param name="Id">Id</param>
        /// <param name="Legalrepresentative">法人代表</param>
        /// <param name="Bank">开户银行</param>
        /// <param name="BankId">银行账户</param>
        /// <returns></returns>
        public TransitInfo Up(string Company, string CompanyId, string Contacts, string Address,
            string Tel, string Email, string Id, string Legalrepresentative, string Bank, string BankId)
        {
            // Same uniqueness rule as insert, ignoring the record being edited.
            var a = BidAgentDAO.RowsNotId(Company, CompanyId, Id);
            if (a == 0)
                trinfo = BidAgentDAO.Update(Company, CompanyId, Contacts, Address, Tel, Email, Id, Legalrepresentative,
                    Bank, BankId);
            else
                trinfo.ErrNum = a;

            return trinfo;
        }

        /// <summary>
        /// 添加部门
        /// </summary>
        /// <param name="Company">公司名称</param>
        /// <param name="CompanyId">信用代码</param>
        /// <param name="Contacts">联系人</param>
        /// <param name="Address">地址</param>
        /// <param name="Tel">电话</param>
        /// <param name="Email">邮箱</param>
        /// <param name="Legalrepresentative">法人代表</param>
        /// <param name="Bank">开户银行</param>
        /// <param name="BankId">银行账户</param>
        /// <param name="Department"></param>
        /// <param name="Share"></param>
        /// <returns></returns>
        public TransitInfo InsDep(string Company, string CompanyId, string Contacts, string Address,
            string Tel, string Email, string Legalrepresentative, string Bank, string BankId, string Department,
            string Share)
        {
            // An agent may be registered once per department; the department row is saved first
            // and the shared agent only afterwards.
            var a = CgBidAgentDepDAO.Rows(Company, CompanyId, Department);
            if (a == 0)
            {
                trinfo = CgBidAgentDepDAO.Ins(Company, CompanyId, Contacts, Address, Tel, Email,
                    Legalrepresentative,
                    Bank, BankId, Department);
                if (trinfo.StrException != null) return trinfo;
            }
            else
            {
                trinfo.ErrNum = a;
                return trinfo;
            }

            //字段为Y代表代理共享
            if (string.Equals(Share, "Y", System.StringComparison.Ordinal))
                if (BidAgentDAO.Rows(Company, CompanyId) == 0)
                {
                    //添加代理,默认待审核
                    trinfo = BidAgentDAO.Insert(Company, CompanyId, Contacts, Address, Tel, Email, Legalrepresentative,
                        Bank, BankId, "待审核");
                    return trinfo;
                }


            return trinfo;
        }

        /// <summary>
        /// 查询代理部门
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public DataSetInfo SelectDepId(string Id)
        {
            return CgBidAgentDepDAO.SelectId(Id);
        }

        /// <summary>
        /// 删除代理
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public TransitInfo DelDep(string Id)
        {
            return CgBidAgentDepDAO.Del(Id);
        }

        /// <summary>
        /// 修改代理部门
        /// </summary>
        /// <param name="Company">公司名称</param>
        /// <param name="CompanyId">信用代码</param>
        /// <param name="Contacts">联系人</param>
        /// <param name="Address">地址</param>
        /// <param name="Tel">电话</param>
        /// <param name="Email">邮箱</param>
        /// <param name="Id">Id</param>
        /// <param name="Legalrepresentative">法人代表</param>
        /// <param name="Bank">开户银行</param>
        /// <param name="BankId">银行账户</param>
        /// <param name="Department">部门</param>
        /// <returns></returns>
        public TransitInfo UpdateDep(string Company, string CompanyId, string Contacts, string Address,
            string Tel, string Email, string Id, string Legalrepresentative, string Bank, string BankId,
            string Department)
        {
            // Duplicate check includes department, but the department itself is not updated.
            var a = CgBidAgentDepDAO.RowsNotId(Company, CompanyId, Department, Id);
            if (a == 0)
                trinfo = CgBidAgentDepDAO.Up(Company, CompanyId, Contacts, Address, Tel, Email, Id, Legalrepresentative,
                    Bank, BankId);
            else
                trinfo.ErrNum = a;

            return trinfo;
        }

        /// <summary>
        /// 查询代理部门
        /// </summary>
        /// <param name="Department"></param>
        /// <returns></returns>
        public DataTable SelectDep(string Department)
        {
            return CgBidAgentDepDAO.Select(Department);
        }

        /// <summary>
        /// 查询授权部门
        /// </summary>
        /// <param name="AgentName"></param>
        /// <returns></returns>
        public DataTable SelectAgentDep(string AgentName)
        {
            return CgBidAgentDepDAO.SelectDep(AgentName);
        }
    }
}
