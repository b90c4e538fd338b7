using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace GARTATRO.BLL
{
    /// <summary>
    /// LSCode 的旧版成员（admin/LoginCode 所用），交给新版成员。
    /// </summary>
    public partial class LSCode
    {
        public transitinfo insCode(string strCodeType, int nWidth, int nFontSize, int nSpace, int nOrder)
        {
            return OlderInfo.Old(InsCode(strCodeType, nWidth, nFontSize, nSpace, nOrder));
        }

        public transitinfo delCode(string strCodeType)
        {
            return OlderInfo.Old(DelCode(strCodeType));
        }
    }
}
