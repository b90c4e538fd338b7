/*
 * Carries the outcome of converting a submitted table: row and column counts and positions,
 * counters for valid and invalid staff-number cells, a failure message, the converted table text,
 * and error details. Counts are plain ints with no bounds, and strings start null until assigned.
 */
namespace GARTATRO.Model
{
	/// <summary>
	/// 实体类
	/// </summary>
	public class transitinfo
	{
		#region Model
		private int _rowscount;
		private int _columnscount;
		private int _rowsnum;
		private int _columnsnum;
		private int _staffnum;
		private int _errnum;
		private string _strFail;
		private string _strTable;

		/// <summary>
		/// 行数表格提交的危险行数
		/// </summary>
		public int rowscount
		{
			set { _rowscount = value; }
			get { return _rowscount; }
		}
		/// <summary>
		/// 列数表格提交的危险列数
		/// </summary>
		public int columnscount
		{
			set { _columnscount = value; }
			get { return _columnscount; }
		}
		/// <summary>
		/// No summary; these two sit beside rowscount and columnscount, but nothing here ties their
		/// values together.
		/// </summary>
		public int rowsnum
		{
			set { _rowsnum = value; }
			get { return _rowsnum; }
		}
		public int columnsnum
		{
			set { _columnsnum = value; }
			get { return _columnsnum; }
		}
		/// <summary>
		/// 正确的工号栏
		/// </summary>
		public int staffnum
		{
			set { _staffnum = value; }
			get { return _staffnum; }
		}
		/// <summary>
		/// 不正确且最初有字符的工号栏
		/// </summary>
        public int errnum
		{
			set { _errnum = value; }
            get { return _errnum; }
		}
		/// <summary>
		/// 存储从表格中获取至为字符的错误信息
		/// </summary>
		public string strFail
		{
			set { _strFail = value; }
			get { return _strFail; }
		}
		/// <summary>
		/// 要保存的转换后表格
		/// </summary>
		public string strTable
		{
			set { _strTable = value; }
			get { return _strTable; }
        }


        #endregion Model

        /// <summary>
        /// 0 by default; the summary marks 1 as an internal error, with strException left null when
        /// there is none.
        /// </summary>
        private int _nException = 0;

        /// <summary>
        /// 系统内部错误 =1
        /// </summary>
        public int nException
        {
            set { _nException = value; }
            get { return _nException; }
        }

    
        /// <summary>
        /// 异常信息，无异常时为 null
        /// </summary>
        public string strException { get; set; }
	}
}
