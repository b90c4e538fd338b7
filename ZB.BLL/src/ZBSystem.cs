using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using ZB.DAL_SQL;
using RENRERA.DAL_SQL;

namespace ZB.BLL
{
    /// <summary>
    /// 代码表：支付方式、经济分类、功能分类、资金性质（编码 code、名称 name）。
    /// 添加时编码或名称已有则不添加，修改时名称与其他编码重复则不修改，StrException 说明原因。
    /// </summary>
    public class ZBSystem
    {
        private readonly LSPublicClassDAO publicclassDAO = new LSPublicClassDAO();
        private readonly ZBDisbursetypeDAO ZBDisbursetypeDAO = new ZBDisbursetypeDAO();
        private readonly ZBEconomicCategoryDAO ZBEconomicCategoryDAO = new ZBEconomicCategoryDAO();
        private readonly ZBFunctionalCategoryDAO ZBFunctionalCategoryDAO = new ZBFunctionalCategoryDAO();
        private readonly ZBFundCategoryDAO ZBFundCategoryDAO = new ZBFundCategoryDAO();

        #region 支付方式

        public DataSetInfo SelectDisbursetype()
        {
            return ZBDisbursetypeDAO.Select();
        }

        public TransitInfo InsDsbursetype(string Code, string Name)
        {
            if (publicclassDAO.ExistValue("zb_disbursetype", "code", Code) || publicclassDAO.ExistValue("zb_disbursetype", "name", Name))
            {
                return new TransitInfo { StrException = "支付方式编码或名称重复" };
            }
            return ZBDisbursetypeDAO.Ins(Code, Name);
        }

        public TransitInfo UpdateDsbursetype(string Code, string Name)
        {
            if (ZBDisbursetypeDAO.RowsNOCode(Code, Name) > 0)
            {
                return new TransitInfo { StrException = "支付方式名称重复" };
            }
            return ZBDisbursetypeDAO.Update(Code, Name);
        }

        public TransitInfo DelDsbursetype(string Code)
        {
            return ZBDisbursetypeDAO.Del(Code);
        }

        #endregion

        #region 经济分类

        public DataSetInfo SelectEconomicCategory()
        {
            return ZBEconomicCategoryDAO.Select();
        }

        public TransitInfo InsEconomicCategory(string Code, string Name)
        {
            if (publicclassDAO.ExistValue("zb_economiccategory", "code", Code) || publicclassDAO.ExistValue("zb_economiccategory", "name", Name))
            {
                return new TransitInfo { StrException = "经济分类编码或名称重复" };
            }
            return ZBEconomicCategoryDAO.Ins(Code, Name);
        }

        public TransitInfo UpdateEconomicCategory(string Code, string Name)
        {
            if (ZBEconomicCategoryDAO.RowsNOCode(Code, Name) > 0)
            {
                return new TransitInfo { StrException = "经济分类名称重复" };
            }
            return ZBEconomicCategoryDAO.Update(Code, Name);
        }

        public TransitInfo DelEconomicCategory(string Code)
        {
            return ZBEconomicCategoryDAO.Del(Code);
        }

        #endregion

        #region 功能分类

        public DataSetInfo SelectFunctionalCategory()
        {
            return ZBFunctionalCategoryDAO.Select();
        }

        public TransitInfo InsFunctionalCategory(string Code, string Name)
        {
            if (publicclassDAO.ExistValue("zb_functionalcategory", "code", Code) || publicclassDAO.ExistValue("zb_functionalcategory", "name", Name))
            {
                return new TransitInfo { StrException = "功能分类编码或名称重复" };
            }
            return ZBFunctionalCategoryDAO.Ins(Code, Name);
        }

        public TransitInfo UpdateFunctionalCategory(string Code, string Name)
        {
            if (ZBFunctionalCategoryDAO.RowsNOCode(Code, Name) > 0)
            {
                return new TransitInfo { StrException = "功能分类名称重复" };
            }
            return ZBFunctionalCategoryDAO.Update(Code, Name);
        }

        public TransitInfo DelFunctionalCategory(string Code)
        {
            return ZBFunctionalCategoryDAO.Del(Code);
        }

        #endregion

        #region 资金性质

        public DataSetInfo SelectFundCategory()
        {
            return ZBFundCategoryDAO.Select();
        }

        public TransitInfo InsFundCategory(string Code, string Name)
        {
            if (publicclassDAO.ExistValue("zb_fundcategory", "code", Code) || publicclassDAO.ExistValue("zb_fundcategory", "name", Name))
            {
                return new TransitInfo { StrException = "资金性质编码或名称重复" };
            }
            return ZBFundCategoryDAO.Ins(Code, Name);
        }

        public TransitInfo UpdateFundCategory(string Code, string Name)
        {
            if (ZBFundCategoryDAO.RowsNOCode(Code, Name) > 0)
            {
                return new TransitInfo { StrException = "资金性质名称重复" };
            }
            return ZBFundCategoryDAO.Update(Code, Name);
        }

        public TransitInfo DelFundCategory(string Code)
        {
            return ZBFundCategoryDAO.Del(Code);
        }

        #endregion
    }
}
