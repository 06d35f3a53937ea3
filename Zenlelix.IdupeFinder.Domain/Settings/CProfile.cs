/*
 * Named settings profile; XML output holds only Name and the Settings element.
 */
using System;
using System.Xml.Serialization;

namespace Zenlelix.IdupeFinder.Domain.Settings
{
  [Serializable]
  public class CProfile : IProfile
  {
    #region Public Properties

    [XmlElement("Settings")]
    public CSettings XmlSettings
    {
      // Settings that is not a CSettings reads as null, so nothing is written.
      get => Settings as CSettings;
      set => Settings = value;
    }

    [XmlIgnore]
    public int SequenceNumber { get; set; }
    public string Name { get; set; }
    [XmlIgnore]
    public ISettings Settings { get; set; }

    #endregion Public Properties
  }
}
