using System.Data;

namespace GARTATRO.Model
{
  /// <summary>
  /// Pairs a loaded data set with its row count, staff number and error text; the count is stored
  /// separately from the set's tables.
  /// </summary>
  public  class DataSetInfo
    {
        /// <summary>
        /// 数据集
        /// </summary>
        public DataSet Ds { get; set; }
        /// <summary>
        /// 表的行数
        /// </summary>

        public int DsRowsCount { get; set; }
        /// <summary>
        /// 工号
        /// </summary>
        public string StrStaffNum { get; set; }
        /// <summary>
        /// 数据集中的错误消息
        /// </summary>
        public string StrException { get; set; }

    }
}
