using Vallania.PrintSchema;
using System;
using System.Xml;
using System.Xml.Linq;

namespace Vallania.Xml
{
  /// <summary>
  /// Builds XPath strings for XObjects (the base class of both XAttributes and XElements). The XPath support
  /// built into the .NET framework does not return the proper xpath for print settings objects, due to the
  /// heavy use of namespacing and nested defaults in the FeatureChoiceTypes definition of the PrintTicket.xsd.
  /// Wrapping this feature in a set of extension methods for XObjects keeps the calling code clean and readable.
  /// </summary>
  public static class XPathExtensions
  {
    #region PublicMethods

    public static string GetPrintSchemaXPath( this XObject node )
    {
      return WalkUpNode( node, ( init, element ) => {
        // Only Feature, Option and ParameterDef elements add a step, and attributes add none.
        if ( element.IsFeature() || element.IsOption() || element.IsParameterDef() ) {
          var qname = element.GetPrefixOfNamespace( element.Name.Namespace ) + ":" + element.Name.LocalName;
          var propDescription = element.GetTranslatedQName();
          return "/" + qname
              + ( String.IsNullOrEmpty( propDescription ) ? "" : "[@name='" + EscapeAttributeValue( propDescription ) + "']" )
              + init;
        }
        return init;
      }, null );
    }

    public static string GetXPath( this XObject node, bool includeAttrValues = false )
    {
      // XName.ToString gives {namespace}local for namespaced names. An id attribute on item gives
      // "/item[@id]", because the attribute is visited before its parent.
      return WalkUpNode( node, ( init, element ) => {
        return "/" + element.Name + init;
      }
      , ( init, attribute ) => {
        string fragment = "[@" + attribute.Name;
        if ( includeAttrValues ) {
          fragment += "='" + EscapeAttributeValue( attribute.Value ) + "']" + init;
        } else {
          fragment += "]" + init;
        }
        return fragment;
      } );
    }

    public static bool IsMatch( this string XPathQuery, string XPath )
    {
      return ExamineXPathAndQuery( XPathQuery, XPath );
    }
    #endregion

    #region Helpers
    private static string EscapeAttributeValue( string value )
    {
      // Both quote kinds become entity references, so a value cannot end the '...' literal early.
      return value.Replace( "\"", "&quot;" ).Replace( "'", "&apos;" );
    }

    private static bool ExamineXPathAndQuery( string xpathQuery, string xpath )
    {
      bool isMatch = false;
      if ( String.IsNullOrEmpty( xpathQuery ) == false && xpathQuery.Equals( xpath ) ) {
        isMatch = true;
      }

      // A query starting with // matches any path ending in the rest, so "//b[@x]" matches
      // "/a/b[@x]". Other queries need an exact match, and an empty query never matches.
      if ( String.IsNullOrEmpty( xpathQuery ) == false && String.IsNullOrEmpty( xpath ) == false ) {
        if ( xpathQuery.Length > 1 && xpathQuery[0] == '/' && xpathQuery[1] == '/' ) {
          isMatch = xpath.EndsWith( xpathQuery.Substring( 2 ) );
        }
      }

      return isMatch;
    }

    /// <summary>
    /// Walks from the node up to the root and prepends one step per node. Each callback gets the
    /// path already built below it and returns the longer path. A null callback skips that node
    /// kind, and other node types add nothing.
    /// </summary>
    private static string WalkUpNode( XObject node, Func<string, XElement, string> elementF, Func<string, XAttribute, string> attrF )
    {
      string init = "";

      for ( var n = node; n != null; n = n.Parent ) {

        switch ( n.NodeType ) {
          case XmlNodeType.Attribute: {
            var attribute = n as XAttribute;
            if ( attrF != null ) {
              init = attrF( init, attribute );
            }
            break;
          }
          case XmlNodeType.Element: {
            var element = n as XElement;
            if ( elementF != null ) {
              init = elementF( init, element );
            }
            break;
          }
        }
      }

      return init;
    }
    #endregion
  }
}
