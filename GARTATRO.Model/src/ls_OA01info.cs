/*
 * Describes one OA01 record: company, staff number, two pattern-matched staff-number strings, a
 * version and an end date, plus an error code. All string members start null and are stored
 * without validation.
 */
using System;

namespace GARTATRO.Model
{
	/// <summary>
	/// OA01表 实体类
	/// </summary>
	public class ls_OA01info
	{
		#region Model
		private String _company;
		private String _staffnum;
        /// <summary>
        /// Callers fill these with match results; no matching happens in this class, so they hold
        /// whatever text they are given.
        /// </summary>
        private string _strstaffnum;
        private string _strstaffnum2;
        private String _Ver;
        
		/// <summary>
		/// 公司名
		/// </summary>
		public String company
		{
			set { _company = value; }
			get { return _company; }
		}
		/// <summary>
		/// 工号
		/// </summary>
        public String staffnum
		{
			set { _staffnum = value; }
			get { return _staffnum; }
		}
        /// <summary>
        /// 正则匹配的工号
        /// </summary>
        public string strstaffnum
        {
            set { _strstaffnum = value; }
            get { return _strstaffnum; }
        }
        /// <summary>
        /// 正则匹配的工号2
        /// </summary>
        public string strstaffnum2
        {
            set { _strstaffnum2 = value; }
            get { return _strstaffnum2; }
        }
        /// <summary>
        /// 版本
        /// </summary>
        public String Ver
        {
            set { _Ver = value; }
            get { return _Ver; }
        }
        /// <summary>
        /// 使用期限（空为长期）
        /// </summary>
        public string enddate { get; set; }
	
        #endregion Model

        /// <summary>
        /// Starts at 0, meaning no error until a caller assigns another value; unlike datasetinfo
        /// and transitinfo there is no strException text here.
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
