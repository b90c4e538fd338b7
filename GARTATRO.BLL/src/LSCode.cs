using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace GARTATRO.BLL
{
    /// <summary>
    /// 条码设置（条形码/二维码/信息标签的宽度、字号、边距、排序）。
    /// </summary>
    public partial class LSCode
    {
        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly LSCodeDAO codeDAO = new LSCodeDAO();

        /// <summary>
        /// 所有条码设置（codeorder, codetype, codewidth, fontsize, space）
        /// </summary>
        public DataSetInfo SelectCode()
        {
            dsinfo = codeDAO.SelectCode();
            return dsinfo;
        }

        /// <summary>
        /// 一种条码的设置
        /// </summary>
        /// <param name="strCodeType">条码种类</param>
        public DataSetInfo SelectCode(string strCodeType)
        {
            dsinfo = codeDAO.SelectCode(strCodeType);
            return dsinfo;
        }

        /// <summary>
        /// 保存一种条码的设置（已有则修改）
        /// </summary>
        public TransitInfo InsCode(string strCodeType, int nWidth, int nFontSize, int nSpace, int nOrder)
        {
            trinfo = codeDAO.InsCode(strCodeType, nWidth, nFontSize, nSpace, nOrder);
            return trinfo;
        }

        /// <summary>
        /// 删除一种条码的设置
        /// </summary>
        /// <param name="strCodeType">条码种类</param>
        public TransitInfo DelCode(string strCodeType)
        {
            trinfo = codeDAO.DelCode(strCodeType);
            return trinfo;
        }
    }
}
