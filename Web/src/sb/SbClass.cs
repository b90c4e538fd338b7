namespace Web
{
    /// <summary>
    /// 设备管理 公用方法（较新页面使用的 SbClass，即 class.cs 中 sbClass 的新名称）
    /// </summary>
    class SbClass
    {
        /// <summary>
        /// 截取二维码中资产编号
        /// </summary>
        /// <param name="DeviceNumberHttp"></param>
        /// <returns></returns>
        public string GetDeviceNumber(string DeviceNumberHttp)
        {
            DeviceNumberHttp = DeviceNumberHttp.Trim();
            if (DeviceNumberHttp.Length > 4)
            {
                if (string.Equals(DeviceNumberHttp.Substring(0, 4).ToLower(), "http"))
                {
                    DeviceNumberHttp = DeviceNumberHttp.Substring(DeviceNumberHttp.IndexOf('=') + 1, DeviceNumberHttp.Length - (DeviceNumberHttp.IndexOf('=') + 1));
                }
            }
            return DeviceNumberHttp;
        }
    }
}
