using System.Xml;
using System.Xml.Serialization;

namespace Midebex.Enterprise.PortalFramework
{
  /// <summary>
  /// Name and Description are excluded from XML serialization, so only CdId and Default are written
  /// as elements.
  /// </summary>
  public interface INode
	{
		[XmlIgnore]
    string Name { get; set; }

    [XmlIgnore]
    string Description { get; set; }

    [XmlElement("CdId")]
    string CdId { get; set; }

    /// <summary>
    /// Identifies whether this node is the default node in a tab/portal
    /// </summary>
    [XmlElement("Default")]
    bool Default { get; set; }
	}
}
