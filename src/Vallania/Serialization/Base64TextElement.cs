/*
 * Holds an element's text content, optionally Base64-encoded, and converts between that stored
 * text and the plain string through replaceable conversion delegates that default to UTF-8.
 */
using System;
using System.Xml.Serialization;

namespace Vallania.Serialization
{
  [XmlRoot( "Base64TextElement" )]
  public class Base64TextElement
  {
    #region Delegates
    public delegate byte[] GetBytes( string s );

    public delegate string GetString( byte[] byteArray, int index, int count );
    #endregion

    private GetBytes m_getBytesFnc;
    private GetString m_getStringFnc;
    /// <summary>
    /// Encoding is on by default, so RawText encodes and decodes unless the IsEncoded attribute
    /// says otherwise.
    /// </summary>
    private bool m_isEncoded = true;

    [XmlAttribute]
    public bool IsEncoded
    {
      get
      {
        return m_isEncoded;
      }
      set
      {
        m_isEncoded = value;
      }
    }

    [XmlIgnore]
    public string RawText
    {
      get
      {
        if ( IsEncoded ) {
          // A null Text decodes as an empty string; text that is not valid Base64 makes
          // Convert.FromBase64String throw.
          var bytes = Convert.FromBase64String( Text ?? String.Empty );
          return GetStringFunction( bytes, 0, bytes.Length );
        }
        return Text;
      }
      set
      {
        if ( IsEncoded ) {
          Text = Convert.ToBase64String( GetBytesFunction( value ) );
          return;
        }
        Text = value;
      }
    }

    [XmlText]
    public string Text
    {
      get;
      set;
    }


    /// <summary>
    /// Passing null for either delegate makes the matching property fall back to its UTF-8 default
    /// on its next use.
    /// </summary>
    public void Initialize( GetBytes gbFunc = null, GetString gsFunc = null )
    {
      m_getBytesFnc = gbFunc;
      m_getStringFnc = gsFunc;
    }

    protected GetBytes GetBytesFunction
    {
      get
      {
        // The default is stored in the field on first access, so later calls reuse the same
        // delegate.
        return m_getBytesFnc ?? ( m_getBytesFnc = DefaultGetBytes );
      }
    }

    protected GetString GetStringFunction
    {
      get
      {
        return m_getStringFnc ?? ( m_getStringFnc = DefaultGetString );
      }
    }

    protected virtual byte[] DefaultGetBytes( string s )
    {
      return System.Text.Encoding.UTF8.GetBytes( s );
    }

    protected virtual string DefaultGetString( byte[] bytes, int index, int count )
    {
      return System.Text.Encoding.UTF8.GetString( bytes, index, count );
    }
  }
}
