/*
 * Wraps XmlSerializer so callers can turn XML held in streams or strings into typed objects, and
 * turn objects back into XML streams or strings. The stream-based Deserialize overloads funnel
 * into the XmlReader overload. The string overloads encode the text as UTF-8 into a MemoryStream
 * and reuse the stream path. The type-name overloads resolve the type at run time and call the
 * matching generic method through reflection. On the write side, the string and fragment methods
 * pick XmlWriterSettings and share one routine that writes into memory and reads the result back
 * as text.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Vallania.PrinterExtension.Serialization
{
  public static class XmlSerialization
  {

    #region Deserialize Methods

    /// <summary>
    /// Uses fresh default reader settings; a null defaultNs means the serializer applies no default
    /// namespace.
    /// </summary>
    public static T Deserialize<T>( Stream stream, string defaultNs = null )
    {
      return Deserialize<T>( stream, defaultNs, new XmlReaderSettings() );
    }

    public static T Deserialize<T>( Stream stream, string defaultNs, XmlReaderSettings settings )
    {
      XmlReader reader = XmlReader.Create( stream, settings );
      return Deserialize<T>( reader, defaultNs );
    }

    public static T Deserialize<T>( XmlReader xmlReader, string defaultNs )
    {
      // A new serializer is built on every call, so nothing is cached between calls.
      XmlSerializer ser = new XmlSerializer( typeof( T ), defaultNs );

      return (T)ser.Deserialize( xmlReader );
    }

    public static T Deserialize<T>( Stream stream, string defaultNs, string rootElementName )
    {
      // Overrides the root element name, so a document whose root is named rootElementName can be
      // read even though T would otherwise map to a different root name.
      var ser = new XmlSerializer( type: typeof( T ),
        overrides: null,
        extraTypes: null,
        root: new XmlRootAttribute( rootElementName ),
        defaultNamespace: defaultNs
      );
      return (T)ser.Deserialize( XmlReader.Create( stream, new XmlReaderSettings() ) );
    }

    public static object Deserialize( string typeName, Stream stream, string defaultNs = null )
    {
      // Type.GetType returns null for a name it cannot resolve, and MakeGenericMethod then throws.
      Type type = Type.GetType( typeName );
      // The (Stream, string) signature selects Deserialize<T>(Stream, string); the non-generic
      // Deserialize here takes three parameters, so it cannot match.
      return typeof( XmlSerialization ).GetRuntimeMethod( "Deserialize", new Type[]{
                typeof( Stream ),
                typeof( string ) } )
            .MakeGenericMethod( type )
            .Invoke( null, new object[]{
                stream,
                defaultNs } );
    }

    public static T DeserializeString<T>( string data, string defaultNS = null )
    {
      T rval = default(T);
      // The string is encoded as UTF-8 bytes before parsing, and the stream is disposed once
      // deserialization returns.
      using ( MemoryStream stream = new MemoryStream( System.Text.Encoding.UTF8.GetBytes( data ) ) ) {
        rval = XmlSerialization.Deserialize<T>( stream, defaultNS );
      }
      return rval;
    }

    public static T DeserializeString<T>( string data, string defaultNS, string rootElementName )
    {
      T rval = default( T );
      using ( MemoryStream stream = new MemoryStream( System.Text.Encoding.UTF8.GetBytes( data ) ) ) {
        rval = XmlSerialization.Deserialize<T>( stream, defaultNS, rootElementName );
      }
      return rval;
    }

    public static object DeserializeString( string typeName, string data, string defaultNs = null )
    {
      Type type = Type.GetType( typeName );
      return typeof( XmlSerialization ).GetRuntimeMethod( "DeserializeString", new Type[]{
                typeof( string ),
                typeof( string ) } )
            .MakeGenericMethod( type )
            .Invoke( null, new object[]{
                data,
                defaultNs } );
    }

    public static object DeserializeString( string typeName, string data, string defaultNs, string rootElementName )
    {
      Type type = Type.GetType( typeName );
      // The generic parameter count of 1 is required because the non-generic DeserializeString
      // above also takes three string parameters; the count restricts the lookup to
      // DeserializeString<T>.
      return typeof( XmlSerialization ).GetMethod( "DeserializeString", 1, new Type[]{
                typeof( string ),
                typeof( string ),
                typeof( string ) } )
            .MakeGenericMethod( type )
            .Invoke( null, new object[]{
                data,
                defaultNs,
                rootElementName } );
    }
    #endregion


    #region Serialize Methods
    /// <summary>
    /// The caller's stream is written from its current position and is not disposed here.
    /// </summary>
    public static void SerializeToStream<T>( T obj, Stream stream, string defaultNS = null, XmlSerializerNamespaces namespaces = null )
    {
      XmlSerializer ser = new XmlSerializer( typeof( T ), defaultNS );
      ser.Serialize( stream, obj, namespaces );
    }

    public static string SerializeToString<T>( T obj, string defaultNS = null, XmlSerializerNamespaces namespaces = null )
    {
      // Use Defaults
      XmlWriterSettings settings = new XmlWriterSettings()
      {
        Indent = true,
        OmitXmlDeclaration = false,
        Encoding = System.Text.Encoding.UTF8
      };

      return SerializeToString<T>( obj, settings, defaultNS, namespaces );
    }

    public static string SerializeToString<T>( T obj, XmlWriterSettings settings, string defaultNS = null, XmlSerializerNamespaces namespaces = null )
    {
      var sb = new StringBuilder();
      XmlSerializer ser = new XmlSerializer( typeof( T ), defaultNS );

      using ( MemoryStream ms = new MemoryStream() ) {
        XmlWriter writer = XmlWriter.Create( ms, settings );
        ser.Serialize( writer, obj, namespaces );
        // The stream is rewound after serializing so the StreamReader reads the whole document
        // from its first byte.
        ms.Position = 0;
        sb.Append( new StreamReader( ms ).ReadToEnd() );
      }

      return sb.ToString();
    }

    public static string SerializeToStringFragment<T>( T obj )
    {
      // Mapping the empty prefix to the empty namespace stops XmlSerializer from adding its
      // default xsi and xsd namespace declarations to the root element.
      var namespaces = new XmlSerializerNamespaces( new XmlQualifiedName[] { 
                new XmlQualifiedName("", "")  } );

      return SerializeToStringFragment<T>( obj, namespaces );
    }

    public static string SerializeToStringFragment<T>( T obj, XmlSerializerNamespaces namespaces )
    {
      // Uses two-space indentation and no XML declaration, so the text starts directly at the
      // object's element and can be embedded in another document.
      var settings = new XmlWriterSettings()
      {
        IndentChars = "  ",
        Indent = true,
        OmitXmlDeclaration = true
      };

      return SerializeToString<T>( obj, settings, null, namespaces );
    }

    #endregion
  }
}
