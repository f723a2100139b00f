using System.Collections.Generic;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Vallania.Serialization
{
  /// <summary>
  /// This class is used as a container for the purpose of copying PrintQueue values which have no Windows
  /// GUI backing them. Schema version 1.2.0 lorriria:optionalAssets is one example.
  /// </summary>
  [XmlRoot( "GenericConfig" )]
  public class GenericConfig
  {
    private List<XElement> m_elementList;

    [XmlAnyElement]
    public List<XElement> Elements
    {
      get
      {
        // XmlSerializer adds unknown child elements through this getter, so it must never return
        // null. The list is created on first access.
        return m_elementList ?? ( m_elementList = new List<XElement>() );
      }
      set
      {
        m_elementList = value;
      }
    }

    [XmlText]
    public string InnerText
    {
      get;
      set;
    }
  }
}
