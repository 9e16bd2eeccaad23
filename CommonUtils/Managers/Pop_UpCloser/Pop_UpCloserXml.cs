/*
 * Root of the pop-up config XML: each CloseFrmInfo element under FrmInfoXml becomes one entry of
 * FrmInfo.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
namespace CommonUtils.Managers.Pop_UpCloser
{
    /// <summary>
    /// 配置文件根节点 FrmInfoXml
    /// </summary>
    [XmlRoot("FrmInfoXml")]
    public class Pop_UpCloserXml
    {
        [XmlElement("CloseFrmInfo")]
        public List<CloseFrmInfo> FrmInfo { get; set; } = new List<CloseFrmInfo>();
    }
}
