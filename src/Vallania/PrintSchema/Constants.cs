/*
 * Central table of XML namespaces, their short prefixes and the prefixed names of print-schema
 * features, scored properties and parameters. Each namespace URI is kept both as a string constant
 * and as an XNamespace, and CommonNamespacePrefix maps five of those XNamespace objects to the
 * prefixes psk, psf, lorriria, oem and pskv11. The PSK, PSKV11 and LORRIRIA classes nested under
 * Features, ScoredProperties and Parameters build each name by looking up their namespace in that
 * map and appending a colon and a local name. EnumToPrefixNamespace goes from
 * CommonNamespacePrefixEnum to a namespace, and ParameterTypes turns an xsd type string into a
 * ParameterType.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Vallania.PrintSchema
{
    public static class Constants
    {
        /// <summary>
        /// Each URI is held twice. The const string works where C# requires a compile-time
        /// constant, such as an attribute argument. The XNamespace beside it is made from that
        /// string through the implicit string conversion, for LINQ to XML use.
        /// </summary>
        public const string KeywordsNamespaceUri = "http://schemas.microsoft.com/windows/2003/08/printing/printschemakeywords";
        /// <summary>
        /// XNamespace objects are atomized, so this field and any XNamespace made later from the
        /// same URI string are the same object and find the same entry in CommonNamespacePrefix.
        /// </summary>
        public static XNamespace PSK = KeywordsNamespaceUri;
        public const string FrameworkNamespaceUri = "http://schemas.microsoft.com/windows/2003/08/printing/printschemaframework";
        /// <summary>
        /// PSF has a prefix in both lookup maps, but no name constant in this class is built from
        /// it.
        /// </summary>
        public static XNamespace PSF = FrameworkNamespaceUri;
        public const string VallaniaNamespaceUri = "http://schemas.vallaniaimaging.com/ptpc/2006/1";
        /// <summary>
        /// Its prefix, lorriria, is also written out as a literal string in MediaSizeDMMapping, so
        /// a change to the prefix in the map would not reach that code.
        /// </summary>
        public static XNamespace LORRIRIA = VallaniaNamespaceUri;
        public const string KeywordsV11NamespaceUri = "http://schemas.microsoft.com/windows/2013/05/printing/printschemakeywordsv11";
        /// <summary>
        /// PSKV11 has its own prefix, pskv11, so names built from it differ from the psk names even
        /// where the local part is similar.
        /// </summary>
        public static XNamespace PSKV11 = KeywordsV11NamespaceUri;
        public const string OEMNamespaceUri = "http://schemas.vallania.com/ptpc/oem/1";
        /// <summary>
        /// Like PSF, OEM is registered in both maps but no names here are built from it.
        /// </summary>
        public static XNamespace OEM = OEMNamespaceUri;

        /// <summary>
        /// XSI and XS are not keys of CommonNamespacePrefix, so indexing that map with them throws
        /// KeyNotFoundException. The xsd prefix used in the ParameterTypes keys is a literal and is
        /// not derived from XS.
        /// </summary>
        public const string XmlSchemaInstanceUri = "http://www.w3.org/2001/XMLSchema-instance";
        public static XNamespace XSI = XmlSchemaInstanceUri;
        public const string XmlSchemaUri = "http://www.w3.org/2001/XMLSchema";
        public static XNamespace XS = XmlSchemaUri;

        /// <summary>
        /// Unqualified local names of features. Several prefixed names below reuse them as their
        /// local part; for example, LORRIRIA.Border becomes lorriria:Border.
        /// </summary>
        public static class Features
        {
            public static string Border = "Border";
            public static string DocumentNUp = "DocumentNUp";
            public static string InputBin = "InputBin";
            public static string MediaSize = "MediaSize";
            public static string MediaType = "MediaType";
            public static string NUpBorders = "NUpBorders";
            public static string Placement = "Placement";
            public static string PresentationDirection = "PresentationDirection";
            public static string TargetMediaSize = "TargetMediaSize";
            public static string Overlay = "Overlay";
            public static string BookletTargetMediaSize = "BookletTargetMediaSize";

            /// <summary>
            /// Each nested class is initialized on its own. Its first field initializer reads
            /// Constants.CommonNamespacePrefix, which makes Constants initialize first, so the map
            /// is already filled when these strings are concatenated.
            /// </summary>
            public static class PSK
            {
                /// <summary>
                /// Inside this class the simple name PSK means the nested class itself, which is
                /// why the namespace is written Constants.PSK. The lookup gives psk, so the value
                /// is psk:DocumentCollate.
                /// </summary>
                public static string DocumentCollate = CommonNamespacePrefix[Constants.PSK] + ":DocumentCollate";
                public static string DocumentBinding = CommonNamespacePrefix[Constants.PSK] + ":DocumentBinding";
                public static string DocumentNUp = CommonNamespacePrefix[Constants.PSK] + ":DocumentNUp";
                public static string JobCollateAllDocuments = CommonNamespacePrefix[Constants.PSK] + ":JobCollateAllDocuments";
                public static string JobDuplexAllDocumentsContiguously = CommonNamespacePrefix[Constants.PSK] + ":JobDuplexAllDocumentsContiguously";
                public static string JobInputBin = CommonNamespacePrefix[Constants.PSK] + ":JobInputBin";
                public static string JobNUpAllDocumentsContiguously = CommonNamespacePrefix[Constants.PSK] + ":JobNUpAllDocumentsContiguously";
                public static string JobPageOrder = CommonNamespacePrefix[Constants.PSK] + ":JobPageOrder";
                public static string Layering = CommonNamespacePrefix[Constants.PSK] + ":Layering";
                public static string PageMediaType = CommonNamespacePrefix[Constants.PSK] + ":PageMediaType";
                public static string PageMediaSize = CommonNamespacePrefix[Constants.PSK] + ":PageMediaSize";
                public static string PageOutputColor = CommonNamespacePrefix[Constants.PSK] + ":PageOutputColor";
                public static string PageOrientation = CommonNamespacePrefix[Constants.PSK] + ":PageOrientation";
                public static string PagePoster = CommonNamespacePrefix[Constants.PSK] + ":PagePoster";
                public static string PageResolution = CommonNamespacePrefix[Constants.PSK] + ":PageResolution";
                public static string PageScaling = CommonNamespacePrefix[Constants.PSK] + ":PageScaling";
                public static string PageWatermark = CommonNamespacePrefix[Constants.PSK] + ":PageWatermark";
                /// <summary>
                /// Reuses Features.PresentationDirection, so the local part stays equal to the
                /// unqualified feature name: psk:PresentationDirection.
                /// </summary>
                public static string PresentationDirection = CommonNamespacePrefix[Constants.PSK] + ":" + Features.PresentationDirection;
                public static string ScaleOffsetAlignment = CommonNamespacePrefix[Constants.PSK] + ":ScaleOffsetAlignment";
            }

            public static class PSKV11
            {
                /// <summary>
                /// The prefix lookup yields pskv11, so this is pskv11:JobPasscode.
                /// </summary>
                public static string JobPasscode = CommonNamespacePrefix[Constants.PSKV11] + ":JobPasscode";
            }

            public static class LORRIRIA
            {
                /// <summary>
                /// Evaluates to lorriria:Border. Only some names in this class take their local
                /// part from a Features field; the rest spell it out.
                /// </summary>
                public static string Border = CommonNamespacePrefix[Constants.LORRIRIA] + ":" + Features.Border;
                public static string BookletTargetMediaSize = CommonNamespacePrefix[Constants.LORRIRIA] + ":BookletTargetMediaSize";
                public static string DocumentBlankSheetException1 = CommonNamespacePrefix[Constants.LORRIRIA] + ":DocumentBlankSheetException1";
                public static string DocumentColorCorrection = CommonNamespacePrefix[Constants.LORRIRIA] + ":DocumentColorCorrection";
                public static string DocumentCoverBack = CommonNamespacePrefix[Constants.LORRIRIA] + ":DocumentCoverBack";
                public static string DocumentCoverFront = CommonNamespacePrefix[Constants.LORRIRIA] + ":DocumentCoverFront";
                public static string DocumentInsertPages = CommonNamespacePrefix[Constants.LORRIRIA] + ":DocumentInsertPages";
                public static string DocumentInterleaves = CommonNamespacePrefix[Constants.LORRIRIA] + ":DocumentInterleaves";
                public static string DocumentMediaException1 = CommonNamespacePrefix[Constants.LORRIRIA] + ":DocumentMediaException1";
                public static string DocumentOverlay = CommonNamespacePrefix[Constants.LORRIRIA] + ":DocumentOverlay";
                /// <summary>
                /// Joins two feature names with a dot: lorriria:DocumentNUp.PresentationDirection.
                /// NamedItemDetails reads the text after the last dot as the base name
                /// PresentationDirection and DocumentNUp as the parent. NamedItemList accepts
                /// dotted names that start with the lorriria prefix as matches for that base name.
                /// </summary>
                public static string DocumentNUpPresentationDirection = CommonNamespacePrefix[Constants.LORRIRIA] + ":" + Features.DocumentNUp + "." + Features.PresentationDirection;
                public static string InputBin = CommonNamespacePrefix[Constants.LORRIRIA] + ":" + Features.InputBin;
                public static string JobDestination = CommonNamespacePrefix[Constants.LORRIRIA] + ":JobDestination";
                public static string JobLocale = CommonNamespacePrefix[Constants.LORRIRIA] + ":JobLocale";
                public static string JobManualDuplex = CommonNamespacePrefix[Constants.LORRIRIA] + ":JobManualDuplex";
                public static string JobNUpBorders = CommonNamespacePrefix[Constants.LORRIRIA] + ":JobNUpBorders";
                public static string JobPresentationDirection = CommonNamespacePrefix[Constants.LORRIRIA] + ":JobPresentationDirection";
                public static string JobScaleOffsetAlignment = CommonNamespacePrefix[Constants.LORRIRIA] + ":JobScaleOffsetAlignment";
                public static string JobUserResolution = CommonNamespacePrefix[Constants.LORRIRIA] + ":JobUserResolution";
                public static string MediaSize = CommonNamespacePrefix[Constants.LORRIRIA] + ":" + Features.MediaSize;
                public static string MediaType = CommonNamespacePrefix[Constants.LORRIRIA] + ":" + Features.MediaType;
                public static string NUpBorders = CommonNamespacePrefix[Constants.LORRIRIA] + ":" + Features.NUpBorders;
                public static string PageDeviceFontSubstitution = CommonNamespacePrefix[Constants.LORRIRIA] + ":PageDeviceFontSubstitution";
                public static string PageBlackText = CommonNamespacePrefix[Constants.LORRIRIA] + ":PageBlackText";
                public static string PageGeneralEdgeControl = CommonNamespacePrefix[Constants.LORRIRIA] + ":PageGeneralEdgeControl";
                public static string PageGraphicsColor = CommonNamespacePrefix[Constants.LORRIRIA] + ":PageGraphicsColor";
                public static string PageGraphicsGrays = CommonNamespacePrefix[Constants.LORRIRIA] + ":PageGraphicsGrays";
                public static string PageGraphicsHalftone = CommonNamespacePrefix[Constants.LORRIRIA] + ":PageGraphicsHalftone";
                public static string PageImageColor = CommonNamespacePrefix[Constants.LORRIRIA] + ":PageImageColor";
                public static string PageImageGrays = CommonNamespacePrefix[Constants.LORRIRIA] + ":PageImageGrays";
                public static string PageImageHalftone = CommonNamespacePrefix[Constants.LORRIRIA] + ":PageImageHalftone";
                public static string PageRotate180 = CommonNamespacePrefix[Constants.LORRIRIA] + ":PageRotate180";
                public static string PageScaling5 = CommonNamespacePrefix[Constants.LORRIRIA] + ":PageScaling5";
                public static string PageTextColor = CommonNamespacePrefix[Constants.LORRIRIA] + ":PageTextColor";
                public static string PageTextGrays = CommonNamespacePrefix[Constants.LORRIRIA] + ":PageTextGrays";
                public static string PageTextHalftone = CommonNamespacePrefix[Constants.LORRIRIA] + ":PageTextHalftone";
                public static string PageWatermark1 = CommonNamespacePrefix[Constants.LORRIRIA] + ":PageWatermark1";
                public static string PageWatermark2 = CommonNamespacePrefix[Constants.LORRIRIA] + ":PageWatermark2";
                public static string PageWatermarkLayering = CommonNamespacePrefix[Constants.LORRIRIA] + ":PageWatermarkLayering";
                public static string PageWatermarkPlacement = CommonNamespacePrefix[Constants.LORRIRIA] + ":PageWatermarkPlacement";
                public static string PageWatermarkUsage = CommonNamespacePrefix[Constants.LORRIRIA] + ":PageWatermarkUsage";
                public static string Placement = CommonNamespacePrefix[Constants.LORRIRIA] + ":" + Features.Placement;
                public static string RepeatMode = CommonNamespacePrefix[Constants.LORRIRIA] + ":RepeatMode";
                public static string TargetMediaSize = CommonNamespacePrefix[Constants.LORRIRIA] + ":" + Features.TargetMediaSize;
                public static string Usage = CommonNamespacePrefix[Constants.LORRIRIA] + ":Usage";
            }
        }

        /// <summary>
        /// Scored property names use the same prefix:LocalName form; the only one defined is
        /// psk:DuplexMode.
        /// </summary>
        public static class ScoredProperties
        {
            public static class PSK
            {
                public static string DuplexMode = CommonNamespacePrefix[Constants.PSK] + ":DuplexMode";
            }
        }

        /// <summary>
        /// Parameter names are grouped by namespace in the same way as Features. For example,
        /// Parameters.PSK.PageScalingScale yields psk:PageScalingScale.
        /// </summary>
        public static class Parameters
        {
            public static class PSK
            {
                public static string DocumentBindingGutter = CommonNamespacePrefix[Constants.PSK] + ":DocumentBindingGutter";
                public static string JobCopiesAllDocuments = CommonNamespacePrefix[Constants.PSK] + ":JobCopiesAllDocuments";
                public static string PageScalingScale = CommonNamespacePrefix[Constants.PSK] + ":PageScalingScale";
                public static string PageWatermarkTextAngle = CommonNamespacePrefix[Constants.PSK] + ":PageWatermarkTextAngle";
                public static string PageWatermarkTextColor = CommonNamespacePrefix[Constants.PSK] + ":PageWatermarkTextColor";
                public static string PageWatermarkTextFontSize = CommonNamespacePrefix[Constants.PSK] + ":PageWatermarkTextFontSize";
                public static string PageWatermarkTextText = CommonNamespacePrefix[Constants.PSK] + ":PageWatermarkTextText";
                public static string PageWatermarkTransparency = CommonNamespacePrefix[Constants.PSK] + ":PageWatermarkTransparency";
            }

            /// <summary>
            /// Built from the pskv11 prefix: pskv11:JobPasscodeString.
            /// </summary>
            public static class PSKV11
            {
                public static string JobPasscodeString = CommonNamespacePrefix[Constants.PSKV11] + ":JobPasscodeString";
            }

            public static class LORRIRIA
            {
                /// <summary>
                /// Every parameter here starts with lorriria: and has no dot. For example,
                /// lorriria:DocumentNUpPageBorderWidth has no parent when parsed by
                /// NamedItemDetails.
                /// </summary>
                public static string DocumentBookletSignaturePages = CommonNamespacePrefix[Constants.LORRIRIA] + ":DocumentBookletSignaturePages";
                public static string DocumentExceptionPages1 = CommonNamespacePrefix[Constants.LORRIRIA] + ":DocumentExceptionPages1";
                public static string DocumentExceptionPages2 = CommonNamespacePrefix[Constants.LORRIRIA] + ":DocumentExceptionPages2";
                public static string DocumentNUpPageBorderDashLength = CommonNamespacePrefix[Constants.LORRIRIA] + ":DocumentNUpPageBorderDashLength";
                public static string DocumentNUpPageBorderLength = CommonNamespacePrefix[Constants.LORRIRIA] + ":DocumentNUpPageBorderLength";
                public static string DocumentNUpPageBorderWidth = CommonNamespacePrefix[Constants.LORRIRIA] + ":DocumentNUpPageBorderWidth";
                public static string PageDevmodeSnapshot = CommonNamespacePrefix[Constants.LORRIRIA] + ":PageDevmodeSnapshot";
                public static string PageWatermarkBorderDashLength = CommonNamespacePrefix[Constants.LORRIRIA] + ":PageWatermarkBorderDashLength";
                public static string PageWatermarkBorderOffset = CommonNamespacePrefix[Constants.LORRIRIA] + ":PageWatermarkBorderOffset";
                public static string PageWatermarkBorderWidth = CommonNamespacePrefix[Constants.LORRIRIA] + ":PageWatermarkBorderWidth";
                public static string PageWatermarkImageAngle = CommonNamespacePrefix[Constants.LORRIRIA] + ":PageWatermarkImageAngle";
                public static string PageWatermarkImageFile = CommonNamespacePrefix[Constants.LORRIRIA] + ":PageWatermarkImageFile";
                public static string PageWatermarkImageFileH = CommonNamespacePrefix[Constants.LORRIRIA] + ":PageWatermarkImageFileH";
                public static string PageWatermarkImageScaleHeight = CommonNamespacePrefix[Constants.LORRIRIA] + ":PageWatermarkImageScaleHeight";
                public static string PageWatermarkImageScaleWidth = CommonNamespacePrefix[Constants.LORRIRIA] + ":PageWatermarkImageScaleWidth";
                public static string PageWatermarkName = CommonNamespacePrefix[Constants.LORRIRIA] + ":PageWatermarkName";
                public static string PageWatermarkPlacementOffsetHeight = CommonNamespacePrefix[Constants.LORRIRIA] + ":PageWatermarkPlacementOffsetHeight";
                public static string PageWatermarkPlacementOffsetWidth = CommonNamespacePrefix[Constants.LORRIRIA] + ":PageWatermarkPlacementOffsetWidth";
                public static string PageWatermarkTextBold = CommonNamespacePrefix[Constants.LORRIRIA] + ":PageWatermarkTextBold";
                public static string PageWatermarkTextFont = CommonNamespacePrefix[Constants.LORRIRIA] + ":PageWatermarkTextFont";
                public static string PageWatermarkTextFontH = CommonNamespacePrefix[Constants.LORRIRIA] + ":PageWatermarkTextFontH";
                public static string PageWatermarkTextItalic = CommonNamespacePrefix[Constants.LORRIRIA] + ":PageWatermarkTextItalic";
                public static string PageWatermarkTextOutline = CommonNamespacePrefix[Constants.LORRIRIA] + ":PageWatermarkTextOutline";
                public static string PageWatermarkTextRightToLeft = CommonNamespacePrefix[Constants.LORRIRIA] + ":PageWatermarkTextRightToLeft";
                public static string PageWatermarkTextTextH = CommonNamespacePrefix[Constants.LORRIRIA] + ":PageWatermarkTextTextH";
            }
        }

        /// <summary>
        /// Static field initializers run in textual order, so this map must stay below the
        /// XNamespace fields it uses as keys. Placed above them, the keys would still be null, and
        /// the initializer's Add would throw during type initialization. Strings already built by
        /// the nested classes are computed once, so later edits to this map do not change them.
        /// </summary>
        public static IDictionary<XNamespace, string> CommonNamespacePrefix = new Dictionary<XNamespace, string>
        {
            { PSK, "psk" },
            { PSF, "psf" },
            { LORRIRIA, "lorriria" },
            { OEM, "oem" },
            { PSKV11, "pskv11" }
        };

        /// <summary>
        /// Maps an enum member to its XNamespace. Chaining it with CommonNamespacePrefix turns
        /// CommonNamespacePrefixEnum.PSK into psk. The two maps are separate, so a namespace added
        /// to one has no entry in the other until it is added there too.
        /// </summary>
        public static IDictionary<CommonNamespacePrefixEnum, XNamespace> EnumToPrefixNamespace = new Dictionary<CommonNamespacePrefixEnum, XNamespace>
        {
            { CommonNamespacePrefixEnum.LORRIRIA, LORRIRIA },
            { CommonNamespacePrefixEnum.OEM, OEM },
            { CommonNamespacePrefixEnum.PSF, PSF },
            { CommonNamespacePrefixEnum.PSK, PSK },
            { CommonNamespacePrefixEnum.PSKV11, PSKV11 },
        };

        /// <summary>
        /// Keys are compared with the default ordinal, case-sensitive comparer. So xsd:decimal is
        /// found, but xsd:Decimal or xs:decimal is not, and the indexer throws KeyNotFoundException
        /// for a missing key.
        /// </summary>
        public static IDictionary<string, ParameterType> ParameterTypes = new Dictionary<string, ParameterType>
        {
            { "xsd:decimal", ParameterType.Decimal },
            { "xsd:integer", ParameterType.Integer },
            { "xsd:qname", ParameterType.QName },
            { "xsd:string", ParameterType.String }
        };
    }
}
