using System.Data;
using CG.DAL_SQL;
using GARTATRO.Model;

namespace CG.BLL
{
    public class CgEnterprise
    {
        private readonly CgEnterpriseDAO CgEnterpriseDAO = new CgEnterpriseDAO();
        /// <summary>
        /// Reused between calls, so a rejected call returns the previous result with only ErrNum
        /// overwritten.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="Company">公司名称</param>
        /// <param name="CompanyId">信用代码</param>
        /// <param name="Contacts">联系方式</param>
        /// <param name="Address">地址</param>
        /// <param name="Tel">电话</param>
        /// <param name="Email">邮箱</param>
        /// <param name="Signatory">签署人</param>
        /// <param name="Bank">银行开户行</param>
        /// <param name="BankId">银行账号</param>
        /// <param name="Department">部门</param>
        /// <returns>公司名称和部门不能重复</returns>
        public TransitInfo Ins(string Company, string CompanyId, string Contacts, string Address,
            string Tel, string Email, string Signatory, string Bank, string BankId, string Department)
        {
            // Count of existing rows with this company in this department; nonzero is returned as
            // ErrNum and nothing is inserted.
            var a = CgEnterpriseDAO.Rows(Company, Department);
            if (a == 0)
                trinfo = CgEnterpriseDAO.Ins(Company, CompanyId, Contacts, Address, Tel, Email, Signatory,
                    Bank, BankId, Department);
            else
                trinfo.ErrNum = a;

            return trinfo;
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="Company">公司名称</param>
        /// <param name="Department">部门</param>
        /// <returns></returns>
        public int SelectConn(string Company, string Department)
        {
            return CgEnterpriseDAO.Rows(Company, Department);
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public DataSetInfo SelectId(string Id)
        {
            return CgEnterpriseDAO.SelectId(Id);
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public TransitInfo Del(string Id)
        {
            return CgEnterpriseDAO.Del(Id);
        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="Company">公司名称</param>
        /// <param name="CompanyId">信用代码</param>
        /// <param name="Contacts">联系方式</param>
        /// <param name="Address">地址</param>
        /// <param name="Tel">电话</param>
        /// <param name="Email">邮箱</param>
        /// <param name="Id">Id</param>
        /// <param name="Signatory">签署人</param>
        /// <param name="Bank">银行开户行</param>
        /// <param name="BankId">银行账号</param>
        /// <param name="Department">部门</param>
        /// <returns></returns>
        public TransitInfo Update(string Company, string CompanyId, string Contacts, string Address,
            string Tel, string Email, string Id, string Signatory, string Bank, string BankId, string Department)
        {
            // Duplicate check excludes this Id; the department is only checked, not passed to the
            // update, so it cannot be changed here.
            var a = CgEnterpriseDAO.RowsNotId(Company, CompanyId, Department, Id);
            if (a == 0)
                trinfo = CgEnterpriseDAO.Up(Company, CompanyId, Contacts, Address, Tel, Email, Id, Signatory,
                    Bank, BankId);
            else
                trinfo.ErrNum = a;

            return trinfo;
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="Department">部门</param>
        /// <returns></returns>
        public DataSetInfo Select(string Department)
        {
            return CgEnterpriseDAO.Select(Department);
        }

        public DataSetInfo Select()
        {
            return CgEnterpriseDAO.Select();
        }
    }
}
