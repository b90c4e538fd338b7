/*
 * Carries an HTML string, a page start number and an error code; each property is a plain get/set
 * pair, so any value, including null or a negative page, is stored as given.
 */
namespace GARTATRO.Model
{
	/// <summary>
	/// 实体类
	/// </summary>
	public class allowpaging
	{
		#region Model
		private string _strHtml;
		private int _nPageStart;

		/// <summary>
		/// 页面内容
		/// </summary>
		public string strHtml
		{
			set { _strHtml = value; }
			get { return _strHtml; }
		}
		/// <summary>
		/// 页数
		/// </summary>
		public int nPageStart
		{
			set { _nPageStart = value; }
			get { return _nPageStart; }
		}
		#endregion Model

        /// <summary>
        /// Starts at 0, so a new instance reports no error until a caller sets another code.
        /// </summary>
        private int _nException = 0;

        /// <summary>
        /// 系统内部错误 
        /// </summary>
        public int nException
        {
            set { _nException = value; }
            get { return _nException; }
        }
    
	}
}
