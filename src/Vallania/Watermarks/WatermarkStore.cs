/*
 * Keeps image, text, templated-text and exclude watermark definitions, and loads or saves them as
 * XML through a stream manager supplied by Initialize. Each property bag (driver, queue, user) has
 * its own stream. Load reads the bags in that order and tags every watermark with the bag it came
 * from, while the public Store writes back only the watermarks tagged as user. The nested classes
 * double as the XmlSerializer graph, with the StoredWatermarks root choosing each item's concrete
 * type by element name. Watermarks are identified by a Guid, which drives equality and survives
 * copying.
 */
using Vallania.PrintConfig.Exceptions;
using Vallania.PrinterExtension.Serialization;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;


namespace Vallania.Watermarks
{
  public class WatermarkStore : IWatermarkStore
  {
    #region Graph Classes

    /// <summary>
    /// XmlInclude registers the image and text subclasses, so the serializer can handle them where
    /// the base type is declared.
    /// </summary>
    [XmlType( "StoredWatermark" )  ]
    [XmlInclude( typeof( StoredImageWatermark ) ),
    XmlInclude( typeof( StoredTextWatermark ) )]    
    public abstract class StoredWatermark : IStoredWatermark
    {
      public abstract IStoredWatermark Copy();

      [XmlElement]
      public virtual Borders Border { get; set; }

      [XmlElement]
      public virtual int BorderOffset { get; set; }

      [XmlElement]
      public virtual int BorderWidth { get; set; }

      [XmlElement]
      public virtual int BorderDashLength { get; set; }

      [XmlElement]
      public virtual Placement Placement { get; set; }

      /// <summary>
      /// Stored as an attribute; equality and hashing depend only on this value.
      /// </summary>
      [XmlAttribute]
      public Guid ID { get; set; }

      [XmlIgnore]
      public virtual bool IsEmpty { get { return false; } }

      [XmlElement]
      public virtual int OffsetHeight { get; set; }

      [XmlElement]
      public virtual int OffsetWidth { get; set; }
      
      [XmlElement]
      public virtual string ResourceID { get; set; }

      /// <summary>
      /// Not serialized; Load sets it to the bag the watermark was read from, and Store uses it to
      /// pick which watermarks go to a bag.
      /// </summary>
      [XmlIgnore]
      public virtual PropertyBagType Source { get; set; }

      [XmlElement]
      public virtual string Title { get; set; }

      [XmlElement]
      public virtual string TitleResourceID { get; set; }

      [XmlElement]
      public virtual int TransparencyPercent { get; set; }

      #region Constructors
      /// <summary>
      /// Every new instance gets its own ID; during deserialization the ID attribute, when present,
      /// replaces it.
      /// </summary>
      public StoredWatermark()
      {
        ID = Guid.NewGuid();
      }

      public virtual void Initialize()
      {
        Initialize( PropertyBagType.Queue, null );
      }

      /// <summary>
      /// Resets all base settings to defaults (centered, no offsets, 50 percent transparency, no
      /// border) and assigns a fresh ID, so a reinitialized watermark no longer equals its earlier
      /// copies.
      /// </summary>
      public virtual void Initialize( PropertyBagType bagType, string title )
      {
        Placement = Placement.Center;
        ID = Guid.NewGuid();
        OffsetHeight = OffsetWidth = 0;
        Source = bagType;
        Title = title;
        TransparencyPercent = 50;
        Border = Borders.None;
        BorderOffset = 0;
        BorderWidth = 0;
        BorderDashLength = 0;
      }
      #endregion

      #region Overrides
      /// <summary>
      /// Two watermarks are equal when their IDs match, whatever their other settings or concrete
      /// type; an object that is not a watermark falls back to reference equality.
      /// </summary>
      public override bool Equals( object obj )
      {
        var other = obj as IStoredWatermark;
        bool equality = false;

        if ( other == null ) {
          equality = base.Equals( obj );
        } else {
          equality =
            ID == other.ID;
        }

        return equality;
      }

      public override int GetHashCode()
      {
        return ID.GetHashCode();
      }
      #endregion
      #region Protected
      /// <summary>
      /// Copies the ID and Source as well, so a copy equals its original and is stored to the same
      /// bag.
      /// </summary>
      protected void CopyBase( IStoredWatermark other )
      {
        Placement = other.Placement;
        OffsetHeight = other.OffsetHeight;
        OffsetWidth = other.OffsetWidth;
        Source = other.Source;
        Title = other.Title;
        TransparencyPercent = other.TransparencyPercent;
        ID = other.ID;
        ResourceID = other.ResourceID;
        TitleResourceID = other.TitleResourceID;
        Border = other.Border;
        BorderOffset = other.BorderOffset;
        BorderWidth = other.BorderWidth;
        BorderDashLength = other.BorderDashLength;
      }
      #endregion
    }

    [XmlType( "StoredImageWatermark" )]
    public class StoredImageWatermark : StoredWatermark, IStoredImageWatermark
    {
      #region Properties
      [XmlElement]
      public string ImageData { get; set; }

      [XmlElement]
      public string ImageFileName { get; set; }

      [XmlElement]
      public int ImageScaleHeight { get; set; }

      [XmlElement]
      public int ImageScaleWidth { get; set; }

      [XmlElement]
      public int ImageAngle { get; set; }

      #endregion

      #region Overrides
      /// <summary>
      /// Builds a new instance, copies the shared fields through CopyBase, then copies the
      /// image-specific ones.
      /// </summary>
      public override IStoredWatermark Copy()
      {
        var mark = new StoredImageWatermark();
        mark.CopyBase( this );

				mark.ImageData = this.ImageData;
        mark.ImageFileName = this.ImageFileName;
        mark.ImageScaleWidth = this.ImageScaleWidth;
        mark.ImageScaleHeight = this.ImageScaleHeight;
        mark.ImageAngle = this.ImageAngle;

        return mark;
      }

      public override void Initialize( PropertyBagType bagType, string title )
      {
        Initialize( bagType, title, null );
      }
      #endregion
      #region locals
      public virtual void Initialize( PropertyBagType bagType, string title, string filename )
      {
        base.Initialize( bagType, title );

				this.ImageData = null;
        ImageFileName = filename;
        // New image watermarks start at 100 for both scale values and with no rotation.
        ImageScaleHeight = ImageScaleWidth = 100;
        ImageAngle = 0;
      }
      #endregion
    }

    [XmlType( "StoredTextWatermark" )]
    public class StoredTextWatermark : StoredWatermark, IStoredTextWatermark
    {
      #region Properties
      [XmlElement]
      public int Angle { get; set; }

      [XmlElement]
      public string Color { get; set; }

      [XmlElement]
      public string FontData { get; set; }

      [XmlElement]
      public string FontName { get; set; }

      [XmlElement]
      public int FontSize { get; set; }

      [XmlElement]
      public bool IsBold { get; set; }

      [XmlElement]
      public bool IsItalic { get; set; }

      [XmlElement]
      public bool IsOutline { get; set; }

      [XmlElement]
      public string TextString { get; set; }
      #endregion

      #region Overrides

      public override IStoredWatermark Copy()
      {
        var mark = new StoredTextWatermark();
        mark.CopyBase( this );

        mark.Angle = this.Angle;
        mark.Color = this.Color;
        mark.FontData = this.FontData;
        mark.FontName = this.FontName;
        mark.FontSize = this.FontSize;
        mark.IsBold = this.IsBold;
        mark.IsItalic = this.IsItalic;
        mark.IsOutline = this.IsOutline;
        mark.TextString = this.TextString;

        return mark;
      }

      public override void Initialize( PropertyBagType bagType, string title )
      {
        Initialize( bagType, title, null );
      }
      #endregion
      #region locals
      /// <summary>
      /// Text defaults are color "#FF000000", size 72, no font chosen and no bold, italic or
      /// outline styling.
      /// </summary>
      public virtual void Initialize( PropertyBagType bagType, string title, string text )
      {
        base.Initialize( bagType, title );

        Angle = 0;
        Color = "#FF000000";
        FontData = FontName = null;
        FontSize = 72;
        IsBold = IsItalic = IsOutline = false;
        TextString = text;
      }
      #endregion
    }

    /// <summary>
    /// Adds no members; its Copy creates this type, so the copy is still written as a
    /// Watermark.TemplatedText element.
    /// </summary>
    [XmlType( "StoredTemplatedTextWatermark" )]
    public class StoredTemplatedTextWatermark : StoredTextWatermark, IStoredTemplatedTextWatermark
    {

      #region Overrides

      public override IStoredWatermark Copy()
      {
        var mark = new StoredTemplatedTextWatermark();
        mark.CopyBase( this );

        mark.Angle = this.Angle;
        mark.Color = this.Color;
        mark.FontData = this.FontData;
        mark.FontName = this.FontName;
        mark.FontSize = this.FontSize;
        mark.IsBold = this.IsBold;
        mark.IsItalic = this.IsItalic;
        mark.IsOutline = this.IsOutline;
        mark.TextString = this.TextString;

        return mark;
      }

      #endregion
    }


    /// <summary>
    /// Carries only the base settings, which Copy duplicates.
    /// </summary>
    [XmlType( "StoredExcludeWatermark" )]
    public class StoredExcludeWatermark : StoredWatermark, IStoredExcludeWatermark
    {

      #region Overrides

      public override IStoredWatermark Copy()
      {
        var mark = new StoredExcludeWatermark();
        mark.CopyBase( this );

        return mark;
      }



      #endregion
    }

    [XmlRoot( "Watermarks" )]
    public class StoredWatermarks
    {
      /// <summary>
      /// With no wrapping element, each item is written directly under the root, and its element
      /// name (Watermark.Image, Watermark.Text and so on) decides which class is created when
      /// reading.
      /// </summary>
      [XmlElement( "Watermark.Image", Type = typeof( StoredImageWatermark ) )]
      [XmlElement( "Watermark.Text", Type = typeof( StoredTextWatermark ) )]
      [XmlElement( "Watermark.TemplatedText", Type = typeof( StoredTemplatedTextWatermark ) )]
      [XmlElement( "Watermark.Exclude", Type = typeof( StoredExcludeWatermark ) )]
      public List<StoredWatermark> List { get; set; }
    }

    #endregion






    /// <summary>
    /// The factories tag new watermarks with the user bag, the only bag the public Store writes.
    /// </summary>
    public IStoredImageWatermark CreateImage( string title, string filename )
    {
      var mark = new StoredImageWatermark();
      mark.Initialize( PropertyBagType.User, title, filename );

      return mark;
    }

    public IStoredTextWatermark CreateText( string title, string text )
    {
      var mark = new StoredTextWatermark();
      mark.Initialize( PropertyBagType.User, title, text );

      return mark;
    }

    public IStoredTextWatermark CreateTemplatedText( string title, string text )
    {
      var mark = new StoredTemplatedTextWatermark();
      mark.Initialize( PropertyBagType.User, title, text );

      return mark;
    }

    private IWatermarkStreamManager m_wmStreamMgr;
    public IWatermarkStreamManager WatermarkStreamManager
    {
      get
      {
        return m_wmStreamMgr;
      }
    }


    /// <summary>
    /// Must run before Load or Store, which call the manager without a null check.
    /// </summary>
    public virtual void Initialize( IWatermarkStreamManager manager )
    {
      m_wmStreamMgr = manager;
    }



    /// <summary>
    /// Concatenates driver, queue and user watermarks in that order; entries with the same ID are
    /// not merged.
    /// </summary>
    public IEnumerable<IStoredWatermark> Load()
    {
      var list = new List<StoredWatermark>();
      list.AddRange( Load( PropertyBagType.Driver ) );
      list.AddRange( Load( PropertyBagType.Queue ) );
      list.AddRange( Load( PropertyBagType.User ) );

      return list;
    }


    public void Store( IEnumerable<IStoredWatermark> marks )
    {
      Store( marks, PropertyBagType.User );
    }

    /// <summary>
    /// A missing or empty stream and a PropertyNotFoundException both produce an empty list; other
    /// exceptions reach the caller.
    /// </summary>
    private List<StoredWatermark> Load( PropertyBagType bagType )
    {
      List<StoredWatermark> output = null;
      StoredWatermarks storedMarks = null;
      Stream stream = null;
      try {

        // The using block disposes the stream fetched for this bag.
        using ( stream = WatermarkStreamManager.FetchStream( StorageOperation.Load, bagType ) ) {
          if ( stream != null && stream.Length > 0 ) {
            storedMarks = XmlSerialization.Deserialize<StoredWatermarks>( stream );
          }
        }
      }
      catch ( PropertyNotFoundException experror )
      {
        // This error occurs when there is nothing in the requested store (if using the StreamManager from PrinterProperties).
        string.Format( "Could not load {0} marks\n\nError: {1}\n Stack: {2}", bagType.ToString(), experror.ToString(), experror.StackTrace );
      }

      if ( storedMarks != null && storedMarks.List != null ) {


        foreach ( var mark in storedMarks.List ) {
          // Source is not part of the XML, so it is restored here from the bag being read.
          mark.Source = bagType;
        }

        output = storedMarks.List;
      } else {
        output = new List<StoredWatermark>();
      }


      return output;
    }

    /// <summary>
    /// A null marks leaves the bag untouched; otherwise the bag is overwritten with only those
    /// StoredWatermark instances whose Source matches it, so other IStoredWatermark implementations
    /// and watermarks from other bags are dropped.
    /// </summary>
    private void Store( IEnumerable<IStoredWatermark> marks, PropertyBagType bagType )
    {
      StoredWatermarks storeMarks = null;
      Stream stream = null;

      if ( marks != null ) {
        storeMarks = new StoredWatermarks();
        storeMarks.List = new List<StoredWatermark>();

        foreach ( var mark in marks ) {
          var local = mark as StoredWatermark;

          if ( local != null && bagType == local.Source ) {
            storeMarks.List.Add( local );
          }
        }


				// serialize even when count is 0, to clear the field in the target store if everything was removed.
				if ( storeMarks.List.Count >= 0 ) {
          using ( stream = WatermarkStreamManager.FetchStream( StorageOperation.Store, bagType ) ) {
            if ( stream == null ) {
              throw new ArgumentNullException( "StreamFetcher returned a null for stream." );
            }

            // Serialized with no default namespace and with the serializer's default prefix
            // declarations.
            XmlSerialization.SerializeToStream<StoredWatermarks>( storeMarks, stream );
          }
				}
      }
    }
  }
}
