/*
 * Holds two DataSet objects, a row count, a staff-number string and error details as a result
 * object; properties store whatever they receive and never check that the count matches either
 * DataSet.
 */
using System;
using System.Data;

namespace GARTATRO.Model
{
	/// <summary>
	/// datasetinfo
	/// </summary>
	public class datasetinfo
	{

		#region Model
		private DataSet _ds;
		private DataSet _dsview;
		private int _dsrowscount;
		private String _strstaffnum;

		/// <summary>
		/// 返回dataset
		/// </summary>
		public DataSet ds
		{
			set { _ds = value; }
			get { return _ds; }
		}
		public DataSet dsview
		{
			set { _dsview = value; }
			get { return _dsview; }
        }
		/// <summary>
		/// Kept apart from ds, so it is not recalculated when ds changes; a caller must set it.
		/// </summary>
		public int dsrowscount
		{
			set { _dsrowscount = value; }
			get { return _dsrowscount; }
		}
		/// <summary>
		/// 只返回dataset第2列
		/// </summary>
		public string strstaffnum
		{
			set { _strstaffnum = value; }
			get { return _strstaffnum; }
		}

		#endregion Model

        /// <summary>
        /// Defaults to 0; the summary marks 1 as an internal error, paired with strException, which
        /// stays null unless set.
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
