/*
 * Builds the image paths and text labels for a print preview from print-schema feature and
 * parameter view models, and exposes them as dependency properties for the control's template to
 * bind to. Assigning FeaturesVal subscribes PropertyChanged handlers on chosen features and
 * sub-features and then runs UpdatePreview once. After that, each option change recomputes only
 * its part of the preview. UpdateImagePath replaces PreviewImageParam with a new PreviewParams
 * built from orientation, scaling, N-up and duplex settings, then derives the base, border, duplex
 * and bind images from it. The secure-print and printer-view updates write into that same
 * PreviewImageParam object, so UpdateImagePath must have run before them. Page and target media
 * dimensions are cached in four uint fields that UpdateScalePercentage reads to produce the scale
 * label.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Vallania.PrintSchema.ViewModels;
using Vallania.PrinterExtension.UI.Converters;
using Vallania.PrintSchema;
using Vallania.Resources;
using Vallania.ALTAVIA.PrintSchema.ViewModels;
using System.ComponentModel;
using System.Xml.Linq;

namespace Vallania.Controls
{
    /// <summary>
    /// OnApplyTemplate adds nothing beyond the base call, so all visuals come from the default
    /// style keyed to this type; that style binds to the properties below.
    /// </summary>
    public class PreviewControl : Control
    {
        #region Dependency Properties
        /// <summary>
        /// Each field is assigned once in the static constructor. Only FeaturesVal and
        /// ParametersVal carry change callbacks; setting any other property only notifies its
        /// bindings.
        /// </summary>
        public static DependencyProperty CopiesTextProperty;
        public static DependencyProperty FeaturesValProperty;
        public static DependencyProperty ImagePathProperty;
        public static DependencyProperty ImagePathBookletProperty;
        public static DependencyProperty ImagePathSecurePrintProperty;
        public static DependencyProperty ImagePathFrontCoverProperty;
        public static DependencyProperty ImagePathBackCoverProperty;
        public static DependencyProperty ImagePathPrinterViewProperty;
        public static DependencyProperty ImagePathWaterMarkProperty;
        public static DependencyProperty ImagesLocationProperty;
        public static DependencyProperty PageMediaSizeProperty;
        public static DependencyProperty ParametersValProperty;
        public static DependencyProperty PrinterViewButtonTextProperty;
        public static DependencyProperty ScalePercentageProperty;
        public static DependencyProperty ShowExtendedPreviewProperty;
        public static DependencyProperty ShowPrinterViewProperty;
        public static DependencyProperty TargetMediaSizeProperty;
        public static DependencyProperty UseDirtyOptionForNupProperty;
        public static DependencyProperty ImageBaseProperty;
        public static DependencyProperty ImageBorderProperty;
        public static DependencyProperty ImageDuplexProperty;
        public static DependencyProperty ImageBindProperty;
        public static DependencyProperty PreviewImageParamProperty;
        public static DependencyProperty ImagePathPrinterProperty;
        public static DependencyProperty ImagePathBypassProperty;
        public static DependencyProperty ImagePathDuplexProperty;
        public static DependencyProperty ImagePathTray1Property;
        public static DependencyProperty ImagePathTray2Property;
        public static DependencyProperty ImagePathTray3Property;
        public static DependencyProperty ImagePathTray4Property;
        public static DependencyProperty ImagePathTray5Property;
        public static DependencyProperty ImagePathTraySetProperty;
        public static DependencyProperty ShowTriangleViewProperty;
        #endregion

        #region Constructors
        /// <summary>
        /// Registers every dependency property with its default. ImagesLocation defaults to
        /// "Images/" and PrinterViewButtonText to "Printer View". ShowExtendedPreview starts
        /// Visible, ShowPrinterView and ShowTriangleView start Hidden, UseDirtyOptionForNup starts
        /// false, and every other property starts null.
        /// </summary>
        static PreviewControl()
        {
            CopiesTextProperty = DependencyProperty.Register(
                    "CopiesText",
                    typeof(string),
                    typeof(PreviewControl),
                    new PropertyMetadata(null, null));

            // WPF calls FeaturePropertyChangedCallback only when a different value is assigned, so
            // reassigning the same list instance does not register handlers again.
            FeaturesValProperty = DependencyProperty.Register(
                    "FeaturesVal",
                    typeof(IStringIndexedList<IFeatureViewModel>),
                    typeof(PreviewControl), new PropertyMetadata(null, FeaturePropertyChangedCallback));

            ImagePathProperty = DependencyProperty.Register(
                    "ImagePath",
                    typeof(string),
                    typeof(PreviewControl),
                    new PropertyMetadata(null, null));

            ImagePathBookletProperty = DependencyProperty.Register(
                    "ImagePathBooklet",
                    typeof(string),
                    typeof(PreviewControl),
                    new PropertyMetadata(null, null));

            ImagePathSecurePrintProperty = DependencyProperty.Register(
                    "ImagePathSecurePrint",
                    typeof(string),
                    typeof(PreviewControl),
                    new PropertyMetadata(null, null));

            ImagePathFrontCoverProperty = DependencyProperty.Register(
                    "ImagePathFrontCover",
                    typeof(string),
                    typeof(PreviewControl),
                    new PropertyMetadata(null, null));

            ImagePathBackCoverProperty = DependencyProperty.Register(
                    "ImagePathBackCover",
                    typeof(string),
                    typeof(PreviewControl),
                    new PropertyMetadata(null, null));

            ImagePathPrinterViewProperty = DependencyProperty.Register(
                    "ImagePathPrinterView",
                    typeof(string),
                    typeof(PreviewControl),
                    new PropertyMetadata(null, null));

            ImagePathWaterMarkProperty = DependencyProperty.Register(
                    "ImagePathWaterMark",
                    typeof(string),
                    typeof(PreviewControl),
                    new PropertyMetadata(null, null));

            // Prefix for the image paths built in PreviewImageUpdate, UpdateImageDuplexAndBind,
            // UpdateImageBase, UpdatePrinterView, PrinterViewShow and UpdateSecureImage. The
            // cover, watermark, booklet and first secure-print paths use a literal "Images/"
            // instead, so changing this value does not move those.
            ImagesLocationProperty = DependencyProperty.Register(
                    "ImagesLocation",
                    typeof(string),
                    typeof(PreviewControl),
                    new PropertyMetadata("Images/", null));

            PageMediaSizeProperty = DependencyProperty.Register(
                    "PageMediaSize",
                    typeof(string),
                    typeof(PreviewControl),
                    new PropertyMetadata(null, null));

            // The callback fires on every change, including a change to null;
            // RegisterParameterHandlers does its own null check.
            ParametersValProperty = DependencyProperty.Register(
                    "ParametersVal",
                    typeof(IStringIndexedList<IParameterViewModel>),
                    typeof(PreviewControl),
                    new PropertyMetadata(null, ParameterPropertyChangedCallback));

            // Replaced with the printer-figure resource string once a psk:JobInputBin feature is
            // found, and swapped between two resource strings by CommandPrinterView.
            PrinterViewButtonTextProperty = DependencyProperty.Register(
                    "PrinterViewButtonText",
                    typeof(string),
                    typeof(PreviewControl),
                    new PropertyMetadata("Printer View", null));

            // Two code paths fill this property in different formats. The scale-parameter handler
            // writes "150%", while UpdateScalePercentage writes a value with a space such as "50
            // %".
            ScalePercentageProperty = DependencyProperty.Register(
                    "ScalePercentage",
                    typeof(string),
                    typeof(PreviewControl), new PropertyMetadata(null, null));

                       ShowExtendedPreviewProperty = DependencyProperty.Register(
                    "ShowExtendedPreview",
                    typeof(Visibility),
                    typeof(PreviewControl),
                    new PropertyMetadata(Visibility.Visible, null));

            // Toggled by CommandPrinterView. The JobInputBin handler refreshes the tray images
            // only while this is Visible.
            ShowPrinterViewProperty = DependencyProperty.Register(
                    "ShowPrinterView",
                    typeof(Visibility),
                    typeof(PreviewControl),
                    new PropertyMetadata(Visibility.Hidden, null));

            TargetMediaSizeProperty = DependencyProperty.Register(
                    "TargetMediaSize",
                    typeof(string),
                    typeof(PreviewControl), new PropertyMetadata(null, null));

            // Chooses which N-up values UpdateImagePath reads: false reads the committed
            // SelectedOption values, true reads the DirtySelectedOption and DirtyIsChecked values.
            UseDirtyOptionForNupProperty = DependencyProperty.Register(
                    "UseDirtyOptionForNup",
                    typeof(bool),
                    typeof(PreviewControl),
                    new PropertyMetadata(false, null));

            // Create Image Params
            ImageBaseProperty = DependencyProperty.Register(
                    "ImageBase",
                    typeof(string),
                    typeof(PreviewControl),
                    new PropertyMetadata(null, null));

            ImageBorderProperty = DependencyProperty.Register(
                    "ImageBorder",
                    typeof(string),
                    typeof(PreviewControl),
                    new PropertyMetadata(null, null));

            ImageDuplexProperty = DependencyProperty.Register(
                    "ImageDuplex",
                    typeof(string),
                    typeof(PreviewControl),
                    new PropertyMetadata(null, null));

            ImageBindProperty = DependencyProperty.Register(
                    "ImageBind",
                    typeof(string),
                    typeof(PreviewControl),
                    new PropertyMetadata(null, null));

            // Starts null and is replaced by UpdateImagePath. Methods that write into it before
            // UpdateImagePath has run would dereference null.
            PreviewImageParamProperty = DependencyProperty.Register(
                    "PreviewImageParam",
                    typeof(PreviewParams),
                    typeof(PreviewControl),
                    new PropertyMetadata(null, null));

            ImagePathPrinterProperty = DependencyProperty.Register(
                    "ImagePathPrinter",
                    typeof(string),
                    typeof(PreviewControl),
                    new PropertyMetadata(null, null));

            ImagePathBypassProperty = DependencyProperty.Register(
                    "ImagePathBypass",
                    typeof(string),
                    typeof(PreviewControl),
                    new PropertyMetadata(null, null));

            ImagePathDuplexProperty = DependencyProperty.Register(
                    "ImagePathDuplex",
                    typeof(string),
                    typeof(PreviewControl),
                    new PropertyMetadata(null, null));

            ImagePathTray1Property = DependencyProperty.Register(
                    "ImagePathTray1",
                    typeof(string),
                    typeof(PreviewControl),
                    new PropertyMetadata(null, null));

            ImagePathTray2Property = DependencyProperty.Register(
                    "ImagePathTray2",
                    typeof(string),
                    typeof(PreviewControl),
                    new PropertyMetadata(null, null));

            ImagePathTray3Property = DependencyProperty.Register(
                    "ImagePathTray3",
                    typeof(string),
                    typeof(PreviewControl),
                    new PropertyMetadata(null, null));

            ImagePathTray4Property = DependencyProperty.Register(
                    "ImagePathTray4",
                    typeof(string),
                    typeof(PreviewControl),
                    new PropertyMetadata(null, null));

            ImagePathTray5Property = DependencyProperty.Register(
                    "ImagePathTray5",
                    typeof(string),
                    typeof(PreviewControl),
                    new PropertyMetadata(null, null));

            ImagePathTraySetProperty = DependencyProperty.Register(
                    "ImagePathTraySet",
                    typeof(string),
                    typeof(PreviewControl),
                    new PropertyMetadata(null, null));

            // Shown when a target media size other than the page media size is in effect, or when
            // the custom scale parameter is set to something other than 100.
            ShowTriangleViewProperty = DependencyProperty.Register(
                "ShowTriangleView",
                typeof(Visibility),
                typeof(PreviewControl),
                new PropertyMetadata(Visibility.Hidden, null));
           
            // Makes WPF look up the default style keyed to PreviewControl instead of the base
            // Control style.
            DefaultStyleKeyProperty.OverrideMetadata(
                    typeof(PreviewControl), new FrameworkPropertyMetadata(typeof(PreviewControl)));
        }

        public PreviewControl()
        {
        }
        #endregion

        /// <summary>
        /// Backing field for the lazily created command.
        /// </summary>
        ICommand m_CommandPrinterView;
        public ICommand CommandPrinterView
        {
            get
            {
                // The RelayCommand is created on the first get, and the same instance is returned
                // on every later get.
                return m_CommandPrinterView ??
                    (m_CommandPrinterView = new Vallania.Commands.RelayCommand<object>(o =>
                    {
                        // Each execution flips the printer view between shown and hidden and
                        // switches the button caption to match.
                        if (ShowPrinterView == Visibility.Visible)
                        {
                            ShowPrinterView = Visibility.Hidden;
                            PrinterViewButtonText = Strings.IDS_PRINTERFIGURE;
                        }
                        else
                        {
                            // When the view is being shown, the tray, bypass and duplex images are
                            // recomputed first. This needs FeaturesVal to contain psk:JobInputBin
                            // and PreviewImageParam to be non-null. Hiding leaves the previous
                            // image paths in place.
                            ShowPrinterView = Visibility.Visible;
                            PrinterViewButtonText = Strings.IDS_PAPERFIGURE;
                            UpdateImagePathPrinterView();
                        }
                    }));
            }
        }

        #region Properties
        /// <summary>
        /// Holds "x" followed by the copies parameter value, for example "x3"; it is written only
        /// by RegisterParameterHandlers.
        /// </summary>
        public string CopiesText
        {
            get { return (string)GetValue(CopiesTextProperty); }
            set { SetValue(CopiesTextProperty, value); }
        }

        /// <summary>
        /// Indexed by schema names such as "psk:PageMediaSize". Throughout this class a null result
        /// from the indexer is treated as an absent feature.
        /// </summary>
        public IStringIndexedList<IFeatureViewModel> FeaturesVal
        {
            get { return (IStringIndexedList<IFeatureViewModel>)GetValue(FeaturesValProperty); }
            set { SetValue(FeaturesValProperty, value); }
        }

        public string ImagePath
        {
            get { return (string)GetValue(ImagePathProperty); }
            set { SetValue(ImagePathProperty, value); }
        }

        public string ImagePathBooklet
        {
            get { return (string)GetValue(ImagePathBookletProperty); }
            set { SetValue(ImagePathBookletProperty, value); }
        }

        public string ImagePathSecurePrint
        {
            get { return (string)GetValue(ImagePathSecurePrintProperty); }
            set { SetValue(ImagePathSecurePrintProperty, value); }
        }

        public string ImagePathFrontCover
        {
            get { return (string)GetValue(ImagePathFrontCoverProperty); }
            set { SetValue(ImagePathFrontCoverProperty, value); }
        }

        public string ImagePathBackCover
        {
            get { return (string)GetValue(ImagePathBackCoverProperty); }
            set { SetValue(ImagePathBackCoverProperty, value); }
        }

        public string ImagePathPrinterView
        {
            get { return (string)GetValue(ImagePathPrinterViewProperty); }
            set { SetValue(ImagePathPrinterViewProperty, value); }
        }

        public string ImagePathWaterMark
        {
            get { return (string)GetValue(ImagePathWaterMarkProperty); }
            set { SetValue(ImagePathWaterMarkProperty, value); }
        }

        public string ImagesLocation
        {
            get { return (string)GetValue(ImagesLocationProperty); }
            set { SetValue(ImagesLocationProperty, value); }
        }

        public string PageMediaSize
        {
            get { return (string)GetValue(PageMediaSizeProperty); }
            set { SetValue(PageMediaSizeProperty, value); }
        }

        /// <summary>
        /// Indexed by parameter names. RegisterParameterHandlers dereferences
        /// "psk:JobCopiesAllDocuments" and "psk:PageScalingScale" without a null check, so both
        /// must be present whenever this list is non-null.
        /// </summary>
        public IStringIndexedList<IParameterViewModel> ParametersVal
        {
            get { return (IStringIndexedList<IParameterViewModel>)GetValue(ParametersValProperty); }
            set { SetValue(ParametersValProperty, value); }
        }

        public string PrinterViewButtonText
        {
            get { return (string)GetValue(PrinterViewButtonTextProperty); }
            set { SetValue(PrinterViewButtonTextProperty, value); }
        }

        public string ScalePercentage
        {
            get { return (string)GetValue(ScalePercentageProperty); }
            set { SetValue(ScalePercentageProperty, value); }
        }

        public Visibility ShowExtendedPreview
        {
            get { return (Visibility)GetValue(ShowExtendedPreviewProperty); }
            set { SetValue(ShowExtendedPreviewProperty, value); }
        }

        public Visibility ShowPrinterView
        {
            get { return (Visibility)GetValue(ShowPrinterViewProperty); }
            set { SetValue(ShowPrinterViewProperty, value); }
        }

        public Visibility ShowTriangleView
        {
            get { return (Visibility)GetValue(ShowTriangleViewProperty); }
            set { SetValue(ShowTriangleViewProperty, value); }
        }

        public string TargetMediaSize
        {
            get { return (string)GetValue(TargetMediaSizeProperty); }
            set { SetValue(TargetMediaSizeProperty, value); }
        }

        public bool UseDirtyOptionForNup
        {
            get { return (bool)GetValue(UseDirtyOptionForNupProperty); }
            set { SetValue(UseDirtyOptionForNupProperty, value); }
        }

        /// <summary>
        /// Base preview picture path computed by UpdateImageBase from orientation, N-up and zoom.
        /// </summary>
        public string ImageBase
        {
            get { return (string)GetValue(ImageBaseProperty); }
            set { SetValue(ImageBaseProperty, value); }
        }

        /// <summary>
        /// Border overlay path; empty unless the N-up border value is "On".
        /// </summary>
        public string ImageBorder
        {
            get { return (string)GetValue(ImageBorderProperty); }
            set { SetValue(ImageBorderProperty, value); }
        }

        /// <summary>
        /// Duplex overlay path; empty for one-sided printing, and unchanged when orientation or
        /// N-up fall outside the handled cases.
        /// </summary>
        public string ImageDuplex
        {
            get { return (string)GetValue(ImageDuplexProperty); }
            set { SetValue(ImageDuplexProperty, value); }
        }

        public string ImageBind
        {
            get { return (string)GetValue(ImageBindProperty); }
            set { SetValue(ImageBindProperty, value); }
        }

        public string ImagePathPrinter
        {
            get { return (string)GetValue(ImagePathPrinterProperty); }
            set { SetValue(ImagePathPrinterProperty, value); }
        }

        public string ImagePathBypass
        {
            get { return (string)GetValue(ImagePathBypassProperty); }
            set { SetValue(ImagePathBypassProperty, value); }
        }

        public string ImagePathDuplex
        {
            get { return (string)GetValue(ImagePathDuplexProperty); }
            set { SetValue(ImagePathDuplexProperty, value); }
        }

        public string ImagePathTray1
        {
            get { return (string)GetValue(ImagePathTray1Property); }
            set { SetValue(ImagePathTray1Property, value); }
        }

        public string ImagePathTray2
        {
            get { return (string)GetValue(ImagePathTray2Property); }
            set { SetValue(ImagePathTray2Property, value); }
        }

        public string ImagePathTray3
        {
            get { return (string)GetValue(ImagePathTray3Property); }
            set { SetValue(ImagePathTray3Property, value); }
        }

        public string ImagePathTray4
        {
            get { return (string)GetValue(ImagePathTray4Property); }
            set { SetValue(ImagePathTray4Property, value); }
        }

        public string ImagePathTray5
        {
            get { return (string)GetValue(ImagePathTray5Property); }
            set { SetValue(ImagePathTray5Property, value); }
        }

        public string ImagePathTraySet
        {
            get { return (string)GetValue(ImagePathTraySetProperty); }
            set { SetValue(ImagePathTraySetProperty, value); }
        }

        /// <summary>
        /// Shared state that UpdateImagePath fills and that the printer-view and secure-print
        /// updates extend with extra fields.
        /// </summary>
        public PreviewParams PreviewImageParam
        {
            get { return (PreviewParams)GetValue(PreviewImageParamProperty); }
            set { SetValue(PreviewImageParamProperty, value); }
        }
        #endregion

        /// <summary>
        /// Page and target dimensions read from the first two child elements of the selected
        /// option's Caps. Zero means unknown; a zero target width or height makes
        /// UpdateScalePercentage blank the scale label.
        /// </summary>
        uint m_pageHeight = 0;
        uint m_pageWidth = 0;
        uint m_targetHeight = 0;
        uint m_targetWidth = 0;

        /// <summary>
        /// No template parts are looked up; bindings in the style do all the wiring.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }

        #region Private Methods
        /// <summary>
        /// Runs each time a non-null FeaturesVal is assigned. It attaches anonymous handlers for
        /// size, passcode, cover, watermark and input-bin changes, then the shared image handler
        /// for the N-up, orientation, binding, duplex and scaling features. It finishes with a full
        /// UpdatePreview so the preview matches the current settings before any change happens.
        /// </summary>
        private void RegisterFeatureHandlers()
        {
            // A single converter instance is captured by all the closures below and passed to the
            // size methods.
            LengthUnitsValueConverter lengthConverter = new LengthUnitsValueConverter();

            #region Page Media Size

            // Every feature lookup is guarded, so features missing from this list simply get no
            // handler.
            if (FeaturesVal["psk:PageMediaSize"] != null)
            {
                FeaturesVal["psk:PageMediaSize"].PropertyChanged += delegate(object o, PropertyChangedEventArgs e)
                {
                    if (e.PropertyName.Equals("SelectedOption"))
                    {
                        // Page size is read before target size so the scale ratio computed inside
                        // UpdateTargetSize uses the new page dimensions.
                        UpdatePageSize(lengthConverter);
                        UpdateTargetSize(lengthConverter);
                    }
                };
            }
            #endregion

            #region Secure Print

            // Update the secure print image if there's no UpdateImagePath() called for JobPasscode
            if (FeaturesVal["vm:JobPasscode"] != null)
            {
                // Only a SelectedOption change recomputes the secure-print icon; other property
                // notifications from the feature are ignored.
                FeaturesVal["vm:JobPasscode"].PropertyChanged += delegate(object o, PropertyChangedEventArgs e)
                {
                    if (e.PropertyName.Equals("SelectedOption"))
                    {
                        UpdateSecurePrintImagePath();
                    }
                };
            }
            #endregion

            #region Cover Print

            if (FeaturesVal["lorriria:DocumentCoverFront"] != null)
            {
                // The front and back covers each get their own handler, so a change to one cover
                // does not rebuild the other cover's path.
                FeaturesVal["lorriria:DocumentCoverFront"].PropertyChanged += delegate(object o, PropertyChangedEventArgs e)
                    {
                        if (e.PropertyName.Equals("SelectedOption"))
                        {
                            UpdateFrontCoverImagePath();
                        }
                    };
            }

            if (FeaturesVal["lorriria:DocumentCoverBack"] != null)
            {
                FeaturesVal["lorriria:DocumentCoverBack"].PropertyChanged += delegate(object o, PropertyChangedEventArgs e)
                    {
                        if (e.PropertyName.Equals("SelectedOption"))
                        {
                            UpdateBackCoverImagePath();
                        }
                    };
            }

            #endregion

            #region Watermark

            if (FeaturesVal["vm:Watermark"] != null)
            {
                // A SelectedOption change on the watermark feature swaps between the none and text
                // icons.
                FeaturesVal["vm:Watermark"].PropertyChanged += delegate(object o, PropertyChangedEventArgs e)
                {
                    if (e.PropertyName.Equals("SelectedOption"))
                    {
                       UpdateWatermarkImagePath();
                    }
                };
            }

            #endregion

            #region Subscribe those FV handlers

            // Every name in m_supportedFeatures that exists at top level gets the shared handler.
            // Adding a name to that list is enough to make its option changes rebuild the preview
            // images.
            foreach (string itemName in m_supportedFeatures)
            {
                if (FeaturesVal[itemName] != null)
                {
                    FeaturesVal[itemName].PropertyChanged +=
                        new PropertyChangedEventHandler(UpdateImageForPropertyChanged);
                }
            }

            // There are two special cases, which need to be handled differently.
            // psk:PresentationDirection and lorriria:NUpBorders are nested under psk:DocumentNUp,
            // vm:DoubleSides is nested under vm:BookletDuplex
            if (FeaturesVal["psk:DocumentNUp"] != null)
            {
                // Both sub-features are reached through SubFeatures without a null check, so a
                // psk:DocumentNUp feature is expected to contain both of them.
                List<string> itemNameDocNupSubs = new List<string>();
                itemNameDocNupSubs.Add("psk:PresentationDirection");
                itemNameDocNupSubs.Add("lorriria:NUpBorders");

                foreach (string itemNameNupSub in itemNameDocNupSubs)
                {
                    // Subscribing on the nested view models is what lets border and direction
                    // changes reach UpdateImagePath, because the top-level lookups of these names
                    // in the loop above can return null.
                    FeaturesVal["psk:DocumentNUp"].
                        SubFeatures[itemNameNupSub].PropertyChanged +=
                        new PropertyChangedEventHandler(UpdateImageForPropertyChanged);
                }
            }

            if (FeaturesVal["vm:BookletDuplex"] != null)
            {
                // Expects vm:DoubleSides to exist whenever vm:BookletDuplex does.
                FeaturesVal["vm:BookletDuplex"]
                .SubFeatures["vm:DoubleSides"].PropertyChanged +=
                    new PropertyChangedEventHandler(UpdateImageForPropertyChanged);
            }

            // This is a feature "lorriria:TargetMediaSize" which is nested under psk:PageScaling. 
            // Since, we have tranverse the hierarchy manually since the framework response with null while accesssing the option values for Linq2XML
            if (FeaturesVal["psk:PageScaling"] != null) // nested feature
            {
                // Expects lorriria:TargetMediaSize to exist under psk:PageScaling; a change
                // recomputes the target size and the scale label.
                FeaturesVal["psk:PageScaling"]
                    .SubFeatures["lorriria:TargetMediaSize"].
                    PropertyChanged += delegate(object o, PropertyChangedEventArgs e)
                    {
                       if (e.PropertyName.Equals("SelectedOption"))
                        {
                            UpdateTargetSize(lengthConverter);
                        }
                    };
            }


            #endregion

            
            // This is a unique case for Printer View as this control will depend upon the properties of a feature
            if (FeaturesVal["psk:JobInputBin"] != null)
            {
                // The presence of an input-bin feature is what replaces the default caption with
                // the printer-figure resource string.
                PrinterViewButtonText = Vallania.Resources.Strings.IDS_PRINTERFIGURE;
                // Bin changes redraw the printer view only while it is visible; otherwise the
                // redraw waits until the command shows the view.
                FeaturesVal["psk:JobInputBin"].PropertyChanged += delegate(object o, PropertyChangedEventArgs e)
                {
                    if (e.PropertyName.Equals("SelectedOption"))
                    {
                        if (ShowPrinterView == Visibility.Visible)
                        {
                            UpdateImagePathPrinterView();
                        }
                    }
                };
            }

            // Initial full refresh; UpdatePreview swallows exceptions, so a failure here leaves
            // the remaining properties unset without any error.
            UpdatePreview(lengthConverter);

        }

        /// <summary>
        /// Runs on every ParametersVal change. A null list skips all work, while a non-null list
        /// gets the copies label immediately and handlers for copies and scale changes.
        /// </summary>
        private void RegisterParameterHandlers()
        {
            // This is to update the X value in the Preview
            if (ParametersVal != null)
            {
                // For a copies value of 3 this produces "x3"; the value's string form is used as
                // is.
                CopiesText = "x" + ParametersVal["psk:JobCopiesAllDocuments"].Value;
                ParametersVal["psk:JobCopiesAllDocuments"].PropertyChanged += delegate(object o, PropertyChangedEventArgs e)
                {
                    if (e.PropertyName.Equals("Value"))
                    {
                        CopiesText = "x" + ParametersVal["psk:JobCopiesAllDocuments"].Value;
                    }
                };
                // This is to update the scale percent in the Preview
                ParametersVal["psk:PageScalingScale"].PropertyChanged += delegate(object o, PropertyChangedEventArgs e)
                {
                    // The scale handler reads FeaturesVal["psk:PageScaling"] directly, so
                    // FeaturesVal must already be set when a scale value changes.
                    if (e.PropertyName.Equals("Value"))
                    {
                        // Refreshes the zoom-dependent base image before the labels below are
                        // adjusted.
                        UpdateImagePath();
                        // 100 stands for no scaling. It is kept when PageScaling is psk:None, and
                        // otherwise replaced by the psk:CustomSquare option's scale parameter
                        // whichever non-None option is selected.
                        int scalePercentage = 100;
                        if (!FeaturesVal["psk:PageScaling"].SelectedOption.Model.Name.Equals("psk:None"))
                        {
                            // A value that Convert.ToInt32 cannot parse throws out of this
                            // handler, because there is no catch here.
                            scalePercentage = Convert.ToInt32(FeaturesVal["psk:PageScaling"].Options["psk:CustomSquare"]
                                                              .Model.Parameters["psk:PageScalingScale"].Value);
                        }

                        if (scalePercentage != 100)
                        {

                            // UpdateScalePercentage(true) blanks ScalePercentage, so it has to run
                            // before the explicit text is assigned; for a value of 150 the label
                            // becomes "150%" and the triangle view appears.
                            UpdateScalePercentage(true);
                            TargetMediaSize = PageMediaSize;
                            ScalePercentage = scalePercentage + "%";
                            ShowTriangleView = Visibility.Visible;
                        }
                        else
                        {
                            // With a scale of 100 the label may still be recomputed from the
                            // cached page and target sizes, while the target media text is cleared
                            // and the triangle is hidden.
                            UpdateScalePercentage(false);
                            TargetMediaSize = "";
                            ShowTriangleView = Visibility.Hidden;
                        }
                    }
                };

            }
        }

        /// <summary>
        /// Shared handler for the N-up, orientation, binding, duplex and scaling features. The
        /// Dirty* notifications matter when UseDirtyOptionForNup is true, because UpdateImagePath
        /// then reads those values.
        /// </summary>
        private void UpdateImageForPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("SelectedOption") || e.PropertyName.Equals("DirtySelectedOption") ||
                e.PropertyName.Equals("DirtyIsChecked"))
            {
                UpdateImagePath();
            }

        }

        // This method is to flush all the image params and fill them with the updated values.
        private void UpdateImagePath()
        {
            // A fresh PreviewParams drops values set by earlier runs, such as tray count, bypass,
            // duplex, selected bin and passcode, until the printer-view and secure-print updates
            // fill them again.
            PreviewImageParam = new PreviewParams();
            // For Orientation
            // by default it's Portrait
            string orientation = "Portrait";
            // The orientation is the part of the option name after its first colon; for example
            // "psk:Landscape" gives "Landscape". A name without a colon would make the [1] index
            // throw.
            if (FeaturesVal["psk:PageOrientation"] != null
                && FeaturesVal["psk:PageOrientation"].SelectedOption != null
                && !String.IsNullOrEmpty(FeaturesVal["psk:PageOrientation"].SelectedOption.Name))
            {
                orientation = FeaturesVal["psk:PageOrientation"]
                    .SelectedOption.Name.Split(':')[1];
            }
            PreviewImageParam.Orientation = orientation;

            // For Zoom
            // by default it's NoScale
            string zoom = "NoScale";
            // Only psk:CustomSquare changes zoom, using the option's first parameter: 150 gives
            // "ScaleUp", 80 gives "ScaleDown", and exactly 100 or any other scaling option keeps
            // "NoScale".
            if (FeaturesVal["psk:PageScaling"] != null
                && FeaturesVal["psk:PageScaling"].SelectedOption != null
                && !String.IsNullOrEmpty(FeaturesVal["psk:PageScaling"].SelectedOption.Name)
                && FeaturesVal["psk:PageScaling"].SelectedOption.Name.Equals(
                "psk:CustomSquare"))
            {
                int scalePercentage = Convert.ToInt32(FeaturesVal["psk:PageScaling"]
                                        .SelectedOption.Model.Parameters[0].Value);
                if (scalePercentage > 100)
                {
                    zoom = "ScaleUp";
                }
                else if (scalePercentage < 100)
                {
                    zoom = "ScaleDown";
                }
            }
            PreviewImageParam.Zoom = zoom;

            // For Nup Parameters
            string nupNum = "1";
            // Defaults used when there is no N-up feature or no value can be read: 1-up,
            // "RightBottom" direction, border "Off".
            string nupDirection = "RightBottom";
            string nupBorder = "Off";

            if (!UseDirtyOptionForNup)
            {
                // If the feature is not a CombinationViewModelALTAVIA the cast yields null and the
                // defaults stay.
                CombinationViewModelALTAVIA combination =
                    FeaturesVal["psk:DocumentNUp"] as CombinationViewModelALTAVIA;
                if (combination != null)
                {
                    if (combination.SelectedOption != null && combination.SelectedOption.Value != null)
                    {
                        // The count's string form must match the cases "1", "2", "4", "6", "9" and
                        // "16" in UpdateImageDuplexAndBind and the file name pattern in
                        // UpdateImageBase; for example 4 becomes "4".
                        nupNum = combination.SelectedOption.Value.ToString();
                    }

                    IFeatureViewModel nupPresentDirFV = combination.PresentationDirection;
                    if (nupPresentDirFV != null && nupPresentDirFV.SelectedOption != null &&
                        !String.IsNullOrEmpty(nupPresentDirFV.SelectedOption.Name))
                    {
                        nupDirection = nupPresentDirFV.SelectedOption.Name.Split(':')[1];
                    }

                    // The border value is the option suffix, and PreviewImageUpdate draws the
                    // border overlay only when that suffix is exactly "On".
                    IFeatureViewModel nupBordersFV = combination.SubFeatures["lorriria:NUpBorders"];
                    if (nupBordersFV != null && nupBordersFV.SelectedOption != null &&
                        !String.IsNullOrEmpty(nupBordersFV.SelectedOption.Name))
                    {
                        nupBorder = nupBordersFV.SelectedOption.Name.Split(':')[1];
                    }
                }
            }
            else
            {
                // Same lookups as above, but from the uncommitted Dirty* values.
                CombinationViewModelALTAVIA combination =
                    FeaturesVal["psk:DocumentNUp"] as CombinationViewModelALTAVIA;
                if (combination != null)
                {
                    if (combination.DirtySelectedOption != null && combination.DirtySelectedOption.Value != null)
                    {
                        nupNum = combination.DirtySelectedOption.Value.ToString();
                    }

                    // If the dirty direction is not a NupPresentationDirectionViewModelALTAVIA the
                    // cast fails and "RightBottom" is kept.
                    NupPresentationDirectionViewModelALTAVIA nupPresentDirFV =
                        combination.DirtyPresentationDirection as NupPresentationDirectionViewModelALTAVIA;
                    if (nupPresentDirFV != null && nupPresentDirFV.DirtySelectedOption != null &&
                        !String.IsNullOrEmpty(nupPresentDirFV.DirtySelectedOption.Name))
                    {
                        nupDirection = nupPresentDirFV.DirtySelectedOption.Name.Split(':')[1];
                    }

                    // In this branch the border comes from a checkbox state rather than an option
                    // name: checked gives "On", anything else leaves "Off".
                    NupBorderViewModelALTAVIA nupBordersFV = FeaturesVal["psk:DocumentNUp"]
                        .SubFeatures["lorriria:NUpBorders"] as NupBorderViewModelALTAVIA;
                    if (nupBordersFV != null && nupBordersFV.DirtyIsChecked)
                    {
                        nupBorder = "On";
                    }
                }
            }
            // The three N-up values are written together so PreviewImageUpdate sees a consistent
            // set.
            PreviewImageParam.Nup = nupNum;
            PreviewImageParam.NupBorder = nupBorder;
            PreviewImageParam.NupDirection = nupDirection;

            // For duplex and Booklet
            string duplex = "OneSided";  //by default it's OneSided
            // Binding == Booklet then duplex will also be Booklet
            if (FeaturesVal["vm:Binding"] != null &&
                FeaturesVal["vm:Binding"].Options[
                "psk:Booklet"] != null &&
                FeaturesVal["vm:Binding"].Options[
                "psk:Booklet"].IsSelected)
            {
                // A selected Booklet binding overrides whatever the duplex feature says.
                duplex = "Booklet";
            }
            else if (FeaturesVal["psk:JobDuplexAllDocumentsContiguously"] != null
                && FeaturesVal["psk:JobDuplexAllDocumentsContiguously"].SelectedOption != null
                && !String.IsNullOrEmpty(FeaturesVal["psk:JobDuplexAllDocumentsContiguously"]
                .SelectedOption.Name))
            {
                // For example "psk:TwoSidedLongEdge" becomes "TwoSidedLongEdge"; any other
                // two-sided value takes the short-edge images in UpdateImageDuplexAndBind.
                duplex = FeaturesVal["psk:JobDuplexAllDocumentsContiguously"]
                    .SelectedOption.Name.Split(':')[1];
            }
            // Once Duplex is set the parameter object is complete, and PreviewImageUpdate turns it
            // into image paths.
            PreviewImageParam.Duplex = duplex;

            // Invoke the PreviewPageControl
            PreviewImageUpdate();

            // The booklet overlay is derived from FeaturesVal directly and does not depend on
            // PreviewImageParam.
            UpdateImagePathBooklet();

        }

        // This is to update the Booklet images
        private void UpdateImagePathBooklet()
        {
            // An empty path means no booklet overlay is shown when Booklet binding is not
            // selected.
            string strFileName = string.Empty;
            if (FeaturesVal["vm:Binding"] != null && 
                FeaturesVal["vm:Binding"].Options["psk:Booklet"] != null && 
                FeaturesVal["vm:Binding"].Options["psk:Booklet"].IsSelected)
            {
                // Only a selected psk:Portrait option gives the portrait bitmap; any other
                // orientation, or no orientation feature, gives the landscape one.
                if (FeaturesVal["psk:PageOrientation"] != null &&
                    FeaturesVal["psk:PageOrientation"].Options["psk:Portrait"] != null &&
                    FeaturesVal["psk:PageOrientation"].Options["psk:Portrait"].IsSelected)
                    strFileName = @"Images/Booklet_Portrait.bmp";
                else
                    strFileName = @"Images/Booklet_Landscape.bmp";                
            }
            // Assigned on every run, so switching Booklet off clears the overlay.
            ImagePathBooklet = strFileName;
        }


        /// <summary>
        /// Counts usable trays, checks bypass and duplex availability, records the selected bin in
        /// PreviewImageParam, and then draws the printer figure. It expects psk:JobInputBin to
        /// exist and PreviewImageParam to be non-null.
        /// </summary>
        private void UpdateImagePathPrinterView()
        {
            // bEnable is reset for each candidate tray, so one conflicting tray does not hide the
            // next.
            bool bEnable = true;
            IFeatureViewModel tray = FeaturesVal["psk:JobInputBin"];
            int Tray_Num = 0;
            // Tray-Image
            foreach (IOptionViewModel option in tray.Options)
            {
                // Any option whose name contains "Tray" counts as a tray candidate.
                if (option.Name.Contains("Tray"))
                {
                    bEnable = true;
                    // Check inputbin conflicts.
                    foreach (var Conflict in option.Conflicts)
                    {
                        // Only a DeviceSettings constraint rules a tray out. For example, three
                        // tray options with one DeviceSettings conflict give Tray_Num 2.
                        if (Conflict.ConstraintType == PrintSchemaConstrainedSetting.DeviceSettings)
                        {
                            bEnable = false;
                            break;
                        }
                    }
                    if (bEnable)
                    {
                        Tray_Num += 1;
                    }
                }
            }
            // The count selects how many tray images PrinterViewShow turns on.
            PreviewImageParam.NumInstalledTray = Tray_Num;

            // Bypass-Image
            if (tray.Options["lorriria:Bypass"] != null)
            {
                // The bypass counts as installed only when its option has no conflicts of any
                // type, which is a stricter test than the one used for trays.
                if (tray.Options["lorriria:Bypass"].Conflicts.Count == 0)
                {
                    PreviewImageParam.IsBypassInstalled = true;
                }
            }

            // Duplex-Image
            if (FeaturesVal["psk:JobDuplexAllDocumentsContiguously"] != null)
            {
                bEnable = true;
                // Expects a psk:TwoSidedLongEdge option under the duplex feature; only its
                // DeviceSettings conflicts decide whether duplex is installed.
                foreach (var Conflict in FeaturesVal["psk:JobDuplexAllDocumentsContiguously"]
                    .Options["psk:TwoSidedLongEdge"].Conflicts)
                {
                    if (Conflict.ConstraintType == PrintSchemaConstrainedSetting.DeviceSettings)
                    {
                        bEnable = false;
                        break;
                    }
                }

                if (bEnable)
                {
                    // Only ever set to true here; a false value comes from the fresh PreviewParams
                    // created by UpdateImagePath.
                    PreviewImageParam.IsDuplexInstalled = true;
                }
            }
            // Selected-Tray
            PreviewImageParam.SelectedBin = tray.SelectedOption.Name.Split(':')[1];

            

            // Draws the figure from the values gathered above.
            UpdatePrinterView(PreviewImageParam);
        }



        /// <summary>
        /// Rebuilds every part of the preview in a fixed order. UpdateImagePath comes first because
        /// it creates the PreviewImageParam that the secure-print update writes into, and page size
        /// comes before target size so the scale ratio uses current page dimensions.
        /// </summary>
        private void UpdatePreview(LengthUnitsValueConverter lengthConverter)
        {
            // Any exception from any step is caught and ignored, so the steps after a failing one
            // are skipped and the earlier results stay in place.
            try
            {
                UpdateImagePath();
                UpdateSecurePrintImagePath();
                UpdateFrontCoverImagePath();
                UpdateBackCoverImagePath();
                UpdateWatermarkImagePath();
                UpdatePageSize(lengthConverter);
                UpdateTargetSize(lengthConverter);
            }
            catch (Exception)
            {

            }

        }


        // Update the updated Image path
        private void UpdateSecurePrintImagePath()
        {
            // STEP 1 : Find the file name based on the settings
            string strFileName = "JobPasscode_Off";

            // The file name joins the suffixes of the feature name and the selected option name.
            // For example, feature "lorriria:JobPasscode" with a selected option "psk:On" gives
            // "JobPasscode_On".
            if (FeaturesVal["lorriria:JobPasscode"] != null &&
                FeaturesVal["lorriria:JobPasscode"].SelectedOption != null &&
                !String.IsNullOrEmpty(FeaturesVal["lorriria:JobPasscode"].Name) &&
                !String.IsNullOrEmpty(FeaturesVal["lorriria:JobPasscode"].SelectedOption.Name))
            {
                strFileName = FeaturesVal["lorriria:JobPasscode"].Name.Split(':')[1];
                strFileName += "_" + FeaturesVal["lorriria:JobPasscode"].SelectedOption.
                    Name.Split(':')[1];
            }


            // STEP 2 : Contruct the image path with folder and file
            ImagePathSecurePrint = "Images/" + strFileName + ".ico";

            // PreviewImageParam must already exist; UpdateImagePath creates it.
            PreviewImageParam.JobPasscode = strFileName;

            // UpdateSecureImage then overwrites ImagePathSecurePrint with one of two
            // ImagesLocation-based icons, so the path assigned just above is replaced.
            UpdateSecureImage(PreviewImageParam);
        }


        // Update the Front Cover Image Path
        private void UpdateFrontCoverImagePath()
        {

            // STEP 1 : Find the file name based on the settings
            // by default it will be NoCover
            string strFileName = "DocumentCoverFront_NoCover";

            // When the feature is missing or its names are empty, the default
            // "DocumentCoverFront_NoCover" is kept.
            if (FeaturesVal["lorriria:DocumentCoverFront"] != null &&
                FeaturesVal["lorriria:DocumentCoverFront"].SelectedOption != null &&
                !String.IsNullOrEmpty(FeaturesVal["lorriria:DocumentCoverFront"].Name) &&
                !String.IsNullOrEmpty(FeaturesVal["lorriria:DocumentCoverFront"].SelectedOption.Name))
            {
                // For a selected option "x:Blank" this would give "DocumentCoverFront_Blank", and
                // the final path would be "Images/DocumentCoverFront_Blank.ico".
                strFileName = FeaturesVal["lorriria:DocumentCoverFront"].Name.Split(':')[1];
                strFileName += "_" + FeaturesVal["lorriria:DocumentCoverFront"]
                    .SelectedOption.Name.Split(':')[1];
            }


            // STEP 2 : Contruct the image path with folder and file
            ImagePathFrontCover =  "Images/" + strFileName + ".ico";

        }
		

        // Update the Back Cover Image Path
        private void UpdateBackCoverImagePath()
        {

            // STEP 1 : Find the file name based on the settings
            // by default it will be NoCover
            string strFileName = "DocumentCoverBack_NoCover";

            // Mirrors the front-cover logic with its own default "DocumentCoverBack_NoCover".
            if (FeaturesVal["lorriria:DocumentCoverBack"] != null &&
                FeaturesVal["lorriria:DocumentCoverBack"].SelectedOption != null &&
                !String.IsNullOrEmpty(FeaturesVal["lorriria:DocumentCoverBack"].Name) &&
                !String.IsNullOrEmpty(FeaturesVal["lorriria:DocumentCoverBack"].SelectedOption.Name))
            {
                // The feature name suffix and the option suffix are joined with an underscore,
                // just as for the front cover.
                strFileName = FeaturesVal["lorriria:DocumentCoverBack"].Name.Split(':')[1];
                strFileName += "_" + FeaturesVal["lorriria:DocumentCoverBack"]
                    .SelectedOption.Name.Split(':')[1];
            }


            // STEP 2 : Contruct the image path with folder and file
            ImagePathBackCover = "Images/" + strFileName + ".ico";

        }
		

        private void UpdateWatermarkImagePath()
        {
            // The icon starts as the none variant and changes only when a real watermark is
            // selected.
            string strWatermarkIconPath = null;
                strWatermarkIconPath = "Images/Watermark_None.ico";

            // A watermark counts as present when the feature is a WatermarkFeatureViewModel whose
            // selected content is not the same object as NullWatermark.Instance; any other content
            // selects the text icon.
            if (FeaturesVal["vm:Watermark"] != null
                && FeaturesVal["vm:Watermark"] is WatermarkFeatureViewModel
                && ((FeaturesVal["vm:Watermark"] as WatermarkFeatureViewModel)
                .SelectedWatermark.Content != WatermarkOptionViewModel.NullWatermark.Instance)
               )
            {
                strWatermarkIconPath = "Images/Watermark_Text.ico";
            }

            // Assigned on every call, so clearing the watermark restores the none icon.
            ImagePathWaterMark = strWatermarkIconPath;

        }

        /// <summary>
        /// Reads the selected page size from its Caps, caches it, builds the display label, and
        /// then decides whether the scale label is shown.
        /// </summary>
        private void UpdatePageSize(LengthUnitsValueConverter lengthConverter)
        {
            // Update the page Media size
            if (FeaturesVal["psk:PageMediaSize"] != null)
            {
                IOptionViewModel selectedOption = FeaturesVal["psk:PageMediaSize"].SelectedOption;
                if (selectedOption != null)
                {
                    // The listed ISO, JIS and other metric names are passed to TIS_ValueConvert as
                    // metric; every other size is shown in inches.
                    bool isMetric = false;
                    if (selectedOption.Name.Equals("psk:ISOA3") ||
                        selectedOption.Name.Equals("psk:ISOA4") ||
                        selectedOption.Name.Equals("psk:ISOA5") ||
                        selectedOption.Name.Equals("psk:ISOA6") ||
                        selectedOption.Name.Equals("psk:JISB4") ||
                        selectedOption.Name.Equals("psk:JISB5") ||
                        selectedOption.Name.Equals("psk:JISB6") ||
                        selectedOption.Name.Equals("psk:ISOC6Envelope") ||
                        selectedOption.Name.Equals("psk:ISODLEnvelope") ||
                        selectedOption.Name.Equals("lorriria:ROC8K") ||
                        selectedOption.Name.Equals("lorriria:ROC16K") ||
                        selectedOption.Name.Equals("lorriria:TISFLS1") ||
                        selectedOption.Name.Equals("lorriria:TISFLS2") ||
                        selectedOption.Name.Equals("lorriria:TISFLS3") ||
                        selectedOption.Name.Equals("lorriria:TISFLS4") ||
                        selectedOption.Name.Equals("lorriria:TISFLS5"))
                    {
                        isMetric = true;
                    }

                    // If Caps is null the cached page dimensions and PageMediaSize keep their
                    // previous values.
                    XElement caps = selectedOption.Model.Caps;
                    if (caps != null)
                    {
                        // The first child element is taken as the width and the next node as the
                        // height, both parsed as unsigned integers.
                        m_pageWidth = Convert.ToUInt32(((XElement)caps.FirstNode).Value);
                        m_pageHeight = Convert.ToUInt32(((XElement)caps.FirstNode.NextNode).Value);
                        PageMediaSize = TIS_ValueConvert(selectedOption.DisplayName, m_pageWidth, m_pageHeight, isMetric);
                    }
                    // The null-conditional chain makes a missing scaling feature, sub-feature or
                    // option count as false rather than throwing.
                    bool useMediaSize = FeaturesVal["psk:PageScaling"]
                                ?.SubFeatures["lorriria:TargetMediaSize"]
                                ?.Options["lorriria:UsePageMediaSize"]?.IsSelected == true;
                    // When the target follows the page media size, the scale label is hidden.
                    UpdateScalePercentage(useMediaSize);
                }
            }
        }

        /// <summary>
        /// hide defaults to false. Callers pass true to force an empty label.
        /// </summary>
        private void UpdateScalePercentage(bool hide = false)
        {
            // Case 1 : PageScaling = None, Page Media Size will be shown instead and target size will be Hidden
            // Case 2 : PageScaling = AnyOption, Target Media Size will be AnySelectedOption 
            if ((m_targetHeight == 0 || m_targetWidth == 0) || hide)
            {
                ScalePercentage = "";
                return;
            }

            // The division is done in double, so a zero page dimension gives Infinity rather than
            // an exception.
            double hScale = (double)(m_targetHeight)/(double)(m_pageHeight);
            double wScale = (double)(m_targetWidth)/(double)(m_pageWidth);
            // Both ratios are rounded to two decimals and the smaller one is shown. For a page of
            // 2100 by 2970 and a target of 1050 by 2970, hScale is 1 and wScale is 0.5, so the
            // label becomes "50 %".
            hScale = Math.Round(hScale, 2);
            wScale = Math.Round(wScale, 2);
            if(hScale < wScale)
            {
                ScalePercentage = (hScale*100).ToString() + " %";
            }
            else
            {
                ScalePercentage = (wScale*100).ToString() + " %";
            }
        }

        /// <summary>
        /// Updates the cached target dimensions and the target label from the
        /// lorriria:TargetMediaSize sub-feature, then recomputes the scale label.
        /// </summary>
        private void UpdateTargetSize(LengthUnitsValueConverter lengthConverter)
        {
            // When "use page media size" is selected, the target is cleared completely and the
            // triangle is hidden. Zeroing the cached target also keeps later UpdateScalePercentage
            // calls blank.
            if (FeaturesVal["psk:PageScaling"] != null &&
                FeaturesVal["psk:PageScaling"]
                        .SubFeatures["lorriria:TargetMediaSize"] != null &&
                FeaturesVal["psk:PageScaling"]
                            .SubFeatures["lorriria:TargetMediaSize"]
                            .Options["lorriria:UsePageMediaSize"] != null &&
                FeaturesVal["psk:PageScaling"]
                                .SubFeatures["lorriria:TargetMediaSize"]
                                .Options["lorriria:UsePageMediaSize"].IsSelected)
            {
                m_targetWidth = 0;
                m_targetHeight = 0;
                TargetMediaSize = string.Empty;
                ScalePercentage = string.Empty;
                UpdateScalePercentage(true);
                ShowTriangleView = Visibility.Hidden;
                return;
            }

            // Reached only when the target option is not UsePageMediaSize or that option is
            // missing.
            if (FeaturesVal["psk:PageScaling"] != null &&
                FeaturesVal["psk:PageScaling"]
                        .SubFeatures["lorriria:TargetMediaSize"] != null)
            {
                IOptionViewModel selectedOption = 
                    FeaturesVal["psk:PageScaling"].SubFeatures["lorriria:TargetMediaSize"].SelectedOption;
                // An empty or UsePageMediaSize selection leaves the cached target as it was, but
                // the scale label is still recomputed below.
                if (selectedOption != null && !String.IsNullOrEmpty(selectedOption.Name) &&
                    !selectedOption.Name.Equals("lorriria:UsePageMediaSize"))
                {
                    // Uses the same metric-name list as UpdatePageSize.
                    bool isMetric = false;
                    if (selectedOption.Name.Equals("psk:ISOA3") ||
                        selectedOption.Name.Equals("psk:ISOA4") ||
                        selectedOption.Name.Equals("psk:ISOA5") ||
                        selectedOption.Name.Equals("psk:ISOA6") ||
                        selectedOption.Name.Equals("psk:JISB4") ||
                        selectedOption.Name.Equals("psk:JISB5") ||
                        selectedOption.Name.Equals("psk:JISB6") ||
                        selectedOption.Name.Equals("psk:ISOC6Envelope") ||
                        selectedOption.Name.Equals("psk:ISODLEnvelope") ||
                        selectedOption.Name.Equals("lorriria:ROC8K") ||
                        selectedOption.Name.Equals("lorriria:ROC16K") ||
                        selectedOption.Name.Equals("lorriria:TISFLS1") ||
                        selectedOption.Name.Equals("lorriria:TISFLS2") ||
                        selectedOption.Name.Equals("lorriria:TISFLS3") ||
                        selectedOption.Name.Equals("lorriria:TISFLS4") ||
                        selectedOption.Name.Equals("lorriria:TISFLS5"))
                    {
                        isMetric = true;
                    }

                    // Unlike UpdatePageSize there is no null check on Caps here, so the selected
                    // target option is expected to carry Caps.
                    XElement caps = selectedOption.Model.Caps;
                    m_targetWidth = Convert.ToUInt32(((XElement)caps.FirstNode).Value);
                    m_targetHeight = Convert.ToUInt32(((XElement)caps.FirstNode.NextNode).Value);
                    TargetMediaSize = TIS_ValueConvert(selectedOption.DisplayName, m_targetWidth, m_targetHeight, isMetric);
                    // A real target size makes the triangle view visible.
                    ShowTriangleView = Visibility.Visible;
                }
                // Recomputes the label from the new target and the cached page size.
                UpdateScalePercentage(false);
            }
        }
        #endregion

        #region Event Handler for FeautureViewModel Changes
        private void FeatureOptionChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        #endregion

        #region Dependency Property Callback Methods
        /// <summary>
        /// Static callback shared by all instances. It resolves the instance and registers handlers
        /// only when the new list is non-null.
        /// </summary>
        private static void FeaturePropertyChangedCallback(DependencyObject dependencyObject,
                                DependencyPropertyChangedEventArgs args)
        {
            PreviewControl control = dependencyObject as PreviewControl;
            if (control != null && control.FeaturesVal != null)
            {
                control.RegisterFeatureHandlers();
            }
        }


        /// <summary>
        /// Always delegates; RegisterParameterHandlers itself returns without work when
        /// ParametersVal is null.
        /// </summary>
        private static void ParameterPropertyChangedCallback(DependencyObject dependencyObject,
                                DependencyPropertyChangedEventArgs args)
        {
            PreviewControl control = dependencyObject as PreviewControl;
            if (control != null)
            {
                control.RegisterParameterHandlers();
            }
        }

        #endregion

        /// <summary>
        /// Turns the finished PreviewImageParam into the base, border, duplex and bind image paths.
        /// </summary>
        private void PreviewImageUpdate()
        {
            UpdateImageBase(PreviewImageParam);
            // For Portrait, N-up "4" and border "On" this gives ImagesLocation +
            // "Portrait_4_Border.png"; with the border off the path is empty.
            ImageBorder = (PreviewImageParam.NupBorder == "On") ?
               ImagesLocation + PreviewImageParam.Orientation + "_" + PreviewImageParam.Nup + "_" + "Border.png"
               : "";

            UpdateImageDuplexAndBind(PreviewImageParam);
        }

        /// <summary>
        /// Picks the duplex and bind overlays from duplex mode, orientation and N-up count.
        /// </summary>
        public void UpdateImageDuplexAndBind(PreviewParams pp)
        {
            // Active Image
            if (pp.Duplex == "OneSided")
            {
                ImageDuplex = "";
                ImageBind = "";
                return;
            }
            else if(pp.Duplex == "Booklet")
            {
                // Booklet uses a single duplex image chosen by orientation and no bind image.
                ImageDuplex = (pp.Orientation == "Portrait") ?
                       ImagesLocation + "B_P_L_D.png"
                       : ImagesLocation + "B_L_T_D.png";
                ImageBind = "";
                return;
            }

            // For the remaining two-sided modes, "TwoSidedLongEdge" and any other value map to
            // different image pairs. Unhandled orientations or N-up counts leave both paths
            // unchanged from the previous call.
            if (pp.Orientation == "Portrait")
            {
                // In portrait, counts 1, 4, 9 and 16 use the portrait images (Left for long edge,
                // Top otherwise), while 2 and 6 use the landscape images with the edges swapped.
                switch (pp.Nup)
                {
                    case "1":
                        if (pp.Duplex == "TwoSidedLongEdge")
                        {
                            ImageDuplex = ImagesLocation + "Portrait_Left_Duplex.png";
                            ImageBind = ImagesLocation + "Portrait_Left_Bind.png";
                        }
                        else
                        {
                            ImageDuplex = ImagesLocation + "Portrait_Top_Duplex.png";
                            ImageBind = ImagesLocation + "Portrait_Top_Bind.png";
                        }
                        break;
                    // For example, Portrait with N-up "2" and TwoSidedLongEdge gives
                    // Landscape_Top_Duplex.png and Landscape_Top_Bind.png.
                    case "2":
                        if (pp.Duplex == "TwoSidedLongEdge")
                        {
                            ImageDuplex = ImagesLocation + "Landscape_Top_Duplex.png";
                            ImageBind = ImagesLocation + "Landscape_Top_Bind.png";
                        }
                        else
                        {
                            ImageDuplex = ImagesLocation + "Landscape_Left_Duplex.png";
                            ImageBind = ImagesLocation + "Landscape_Left_Bind.png";
                        }
                        break;
                    case "4":
                        if (pp.Duplex == "TwoSidedLongEdge")
                        {
                            ImageDuplex = ImagesLocation + "Portrait_Left_Duplex.png";
                            ImageBind = ImagesLocation + "Portrait_Left_Bind.png";
                        }
                        else
                        {
                            ImageDuplex = ImagesLocation + "Portrait_Top_Duplex.png";
                            ImageBind = ImagesLocation + "Portrait_Top_Bind.png";
                        }
                        break;
                    case "6":
                        if (pp.Duplex == "TwoSidedLongEdge")
                        {
                            ImageDuplex = ImagesLocation + "Landscape_Top_Duplex.png";
                            ImageBind = ImagesLocation + "Landscape_Top_Bind.png";
                        }
                        else
                        {
                            ImageDuplex = ImagesLocation + "Landscape_Left_Duplex.png";
                            ImageBind = ImagesLocation + "Landscape_Left_Bind.png";
                        }
                        break;
                    case "9":
                        if (pp.Duplex == "TwoSidedLongEdge")
                        {
                            ImageDuplex = ImagesLocation + "Portrait_Left_Duplex.png";
                            ImageBind = ImagesLocation + "Portrait_Left_Bind.png";
                        }
                        else
                        {
                            ImageDuplex = ImagesLocation + "Portrait_Top_Duplex.png";
                            ImageBind = ImagesLocation + "Portrait_Top_Bind.png";
                        }
                        break;
                    case "16":
                        if (pp.Duplex == "TwoSidedLongEdge")
                        {
                            ImageDuplex = ImagesLocation + "Portrait_Left_Duplex.png";
                            ImageBind = ImagesLocation + "Portrait_Left_Bind.png";
                        }
                        else
                        {
                            ImageDuplex = ImagesLocation + "Portrait_Top_Duplex.png";
                            ImageBind = ImagesLocation + "Portrait_Top_Bind.png";
                        }
                        break;
                    // Any other count keeps the current ImageDuplex and ImageBind.
                    default:
                        break;
                }
            }
            else if (pp.Orientation == "Landscape")
            {
                // Landscape mirrors the portrait table: counts 1, 4, 9 and 16 use the landscape
                // images, while 2 and 6 switch to the portrait ones.
                switch (pp.Nup)
                {
                    case "1":
                        if (pp.Duplex == "TwoSidedLongEdge")
                        {
                            ImageDuplex = ImagesLocation + "Landscape_Top_Duplex.png";
                            ImageBind = ImagesLocation + "Landscape_Top_Bind.png";
                        }
                        else
                        {
                            ImageDuplex = ImagesLocation + "Landscape_Left_Duplex.png";
                            ImageBind = ImagesLocation + "Landscape_Left_Bind.png";
                        }
                        break;
                    // For example, Landscape with N-up "2" and a short-edge value gives
                    // Portrait_Top_Duplex.png and Portrait_Top_Bind.png.
                    case "2":
                        if (pp.Duplex == "TwoSidedLongEdge")
                        {
                            ImageDuplex = ImagesLocation + "Portrait_Left_Duplex.png";
                            ImageBind = ImagesLocation + "Portrait_Left_Bind.png";
                        }
                        else
                        {
                            ImageDuplex = ImagesLocation + "Portrait_Top_Duplex.png";
                            ImageBind = ImagesLocation + "Portrait_Top_Bind.png";
                        }
                        break;
                    case "4":
                        if (pp.Duplex == "TwoSidedLongEdge")
                        {
                            ImageDuplex = ImagesLocation + "Landscape_Top_Duplex.png";
                            ImageBind = ImagesLocation + "Landscape_Top_Bind.png";
                        }
                        else
                        {
                            ImageDuplex = ImagesLocation + "Landscape_Left_Duplex.png";
                            ImageBind = ImagesLocation + "Landscape_Left_Bind.png";
                        }
                        break;
                    case "6":
                        if (pp.Duplex == "TwoSidedLongEdge")
                        {
                            ImageDuplex = ImagesLocation + "Portrait_Left_Duplex.png";
                            ImageBind = ImagesLocation + "Portrait_Left_Bind.png";
                        }
                        else
                        {
                            ImageDuplex = ImagesLocation + "Portrait_Top_Duplex.png";
                            ImageBind = ImagesLocation + "Portrait_Top_Bind.png";
                        }
                        break;
                    case "9":
                        if (pp.Duplex == "TwoSidedLongEdge")
                        {
                            ImageDuplex = ImagesLocation + "Landscape_Top_Duplex.png";
                            ImageBind = ImagesLocation + "Landscape_Top_Bind.png";
                        }
                        else
                        {
                            ImageDuplex = ImagesLocation + "Landscape_Left_Duplex.png";
                            ImageBind = ImagesLocation + "Landscape_Left_Bind.png";
                        }
                        break;
                    case "16":
                        if (pp.Duplex == "TwoSidedLongEdge")
                        {
                            ImageDuplex = ImagesLocation + "Landscape_Top_Duplex.png";
                            ImageBind = ImagesLocation + "Landscape_Top_Bind.png";
                        }
                        else
                        {
                            ImageDuplex = ImagesLocation + "Landscape_Left_Duplex.png";
                            ImageBind = ImagesLocation + "Landscape_Left_Bind.png";
                        }
                        break;
                    // Any other count keeps the current ImageDuplex and ImageBind.
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Builds the base preview file name. Only 1-up pages include the zoom state; N-up pages
        /// include the count and direction instead.
        /// </summary>
        public void UpdateImageBase(PreviewParams pp)
        {

            if (pp.Nup == "1")
            {
                // For example, Booklet in Portrait with NoScale gives ImagesLocation +
                // "Booklet_Portrait_NoScale.png".
                if (pp.Duplex == "Booklet")
                {
                    ImageBase = ImagesLocation + pp.Duplex
                        + "_" + pp.Orientation + "_" + pp.Zoom + ".png";
                }
                else
                {
                    // For example, Landscape with ScaleUp gives ImagesLocation +
                    // "Landscape_ScaleUp.png".
                    ImageBase = ImagesLocation + pp.Orientation + "_" + pp.Zoom + ".png";
                }
            }
            else
            {
                // For example, Portrait, "4" and "RightBottom" give ImagesLocation +
                // "Portrait_4_RightBottom.png". Booklet and zoom do not affect the N-up name.
                ImageBase = ImagesLocation + pp.Orientation + "_" +
                    pp.Nup + "_" +pp.NupDirection + ".png";
            }
        }
        /// <summary>
        /// Draws the printer figure from the installed options gathered in
        /// UpdateImagePathPrinterView.
        /// </summary>
        public void UpdatePrinterView(PreviewParams pp)
        {
            // The bypass and duplex paths are only ever assigned here, never cleared, so a path
            // set on an earlier call stays in place when a later call finds the option not
            // installed.
            if (pp.IsBypassInstalled)
            {
                ImagePathBypass = ImagesLocation + "Bypass.png";
            }
            if (pp.IsDuplexInstalled)
            {
                ImagePathDuplex = ImagesLocation + "Duplex.png";
            }
            // With zero trays none of the tray paths are touched.
            if (pp.NumInstalledTray > 0)
            {
                // The tray count decides which tray images are turned on. Counts above 5 hide
                // every tray.
                switch (pp.NumInstalledTray)
                {
                    case 1:
                        PrinterViewShow(true, false, false, false, false);
                        break;
                    case 2:
                        PrinterViewShow(true, true, false, false, false);
                        break;
                    case 3:
                        PrinterViewShow(true, true, true, false, false);
                        break;
                    case 4:
                        // A count of 4 passes true for the fifth tray as well; PrinterViewShow
                        // then replaces that slot with the TraySet image.
                        PrinterViewShow(true, true, true, true, true);
                        break;
                    case 5:
                        PrinterViewShow(true, true, true, true, true);
                        break;
                    default:
                        PrinterViewShow(false, false, false, false, false);
                        break;
                }
            }

        }
        /// <summary>
        /// First sets a plain image for each tray flagged true and an empty path for the rest, then
        /// highlights the selected bin with its OP_ image.
        /// </summary>
        public void PrinterViewShow(bool tray1, bool tray2, bool tray3, bool tray4, bool tray5)
        {
            ImagePathTray1 = (tray1) ? ImagesLocation + "Tray1.png" : "";
            ImagePathTray2 = (tray2) ? ImagesLocation + "Tray2.png" : "";
            ImagePathTray3 = (tray3) ? ImagesLocation + "Tray3.png" : "";
            ImagePathTray4 = (tray4) ? ImagesLocation + "Tray4.png" : "";
            ImagePathTray5 = (tray5) ? ImagesLocation + "Tray5.png" : "";
            // The highlight is applied whether or not that tray was flagged. For example, a
            // selected "Tray3" with two installed trays still gets OP_Tray3.png, and "Bypass" gets
            // OP_Bypass.png even when the bypass is not installed.
            switch (PreviewImageParam.SelectedBin)
            {
                case "Tray1":
                    ImagePathTray1 = ImagesLocation + "OP_Tray1.png";
                    break;
                case "Tray2":
                    ImagePathTray2 = ImagesLocation + "OP_Tray2.png";
                    break;
                case "Tray3":
                    ImagePathTray3 = ImagesLocation + "OP_Tray3.png";
                    break;
                case "Tray4":
                    ImagePathTray4 = ImagesLocation + "OP_Tray4.png";
                    break;
                case "Tray5":
                    ImagePathTray5 = ImagesLocation + "OP_Tray5.png";
                    break;
                case "Bypass":
                    ImagePathBypass = ImagesLocation + "OP_Bypass.png";
                    break;
                // AutoSelect highlights every tray that is shown and leaves the others empty.
                case "AutoSelect":
                    ImagePathTray1 = (tray1) ? ImagesLocation + "OP_Tray1.png":"";
                    ImagePathTray2 = (tray2) ? ImagesLocation + "OP_Tray2.png" : "";
                    ImagePathTray3 = (tray3) ? ImagesLocation + "OP_Tray3.png" : "";
                    ImagePathTray4 = (tray4) ? ImagesLocation + "OP_Tray4.png" : "";
                    ImagePathTray5 = (tray5) ? ImagesLocation + "OP_Tray5.png" : "";
                    break;
                default:
                    break;
            }
            // With exactly four installed trays, the fifth slot always shows the TraySet image,
            // replacing any highlight placed there above.
            if (PreviewImageParam.NumInstalledTray == 4)
            {
                ImagePathTray5 = ImagesLocation + "TraySet.png";
            }
        }
        // Update the secure print image
        public void UpdateSecureImage(PreviewParams pp)
        {
                // Reads PreviewImageParam rather than pp. Only the exact value "JobPasscode_Off"
                // gives the off icon; any other value gives the on icon.
                ImagePathSecurePrint = (PreviewImageParam.JobPasscode == "JobPasscode_Off") ? ImagesLocation 
                    + "JobPasscode_Off.ico":ImagesLocation + "JobPasscode_On.ico";
        }

        // Convert tis value to printdriver value
        // using metric to shorten the conversion
        private string TIS_ValueConvert(string PaperSizeName, uint width, uint length, bool metric)
        {
            // Formats a size label as the name followed by "(W X L inch)" or "(W X L mm)". The
            // inputs are integers, and all arithmetic is integer arithmetic with half-up rounding.
            string sWidth = null;
            string sLength = null;
            string sConstant = null;
            uint constWidth = 0;
            uint constLength = 0;
            
            // The non-metric path divides by 25.4 using integer arithmetic. width*10 is computed
            // in uint, so inputs above 429496729 exceed its range.
            if (!metric)
            {
                constWidth = width*10 / 254;
                constLength = length*10 / 254;
            }
            else
            {
                constWidth = width;
                constLength = length;
            }

            // Rounding
            if (constWidth % 10 >= 5)
            {
                constWidth = constWidth / 10 + 1;
            }
            else
            {

                constWidth = constWidth / 10;
            }
            // Rounding
            if (constLength % 10 >= 5)
            {
                constLength = constLength / 10 + 1;
            }
            else
            {

                constLength = constLength / 10;
            }

            // Inches are printed as whole part, a dot, and the remaining digits. For example,
            // width 215900 becomes 8500 and then 850, giving "8.50"; length 279400 becomes 1100,
            // and because it is 1000 or more it prints one decimal, giving "11.0".
            if (!metric)
            {
                if (constWidth < 1000)
                {
                    sWidth = System.Convert.ToString(constWidth % 100);
                }
                else
                {
                    sWidth = System.Convert.ToString((constWidth % 100) / 10);
                }

                if (constLength < 1000)
                {
                    sLength = System.Convert.ToString(constLength % 100);
                }
                else
                {
                    sLength = System.Convert.ToString((constLength % 100) / 10);
                }
                sConstant = PaperSizeName + " ("
                    + System.Convert.ToString((constWidth / 100))
                    + "." + sWidth
                    + " X "
                    + System.Convert.ToString((constLength / 100))
                    + "." + sLength + " inch)";
            }
            else
            {
                // The metric path rounds twice more to whole units. For example, 210000 becomes
                // 21000, and (21000+50)/100 gives 210; 297000 gives 297, so the label reads "name
                // (210 X 297 mm)".
                sConstant = PaperSizeName + " ("
                    + System.Convert.ToString((constWidth+50)/ 100)
                    + " X "
                    + System.Convert.ToString((constLength+50) / 100)
                    + " mm)";
            }

            return sConstant;
        }
        /// <summary>
        /// Features whose changes rebuild the preview images through UpdateImageForPropertyChanged.
        /// Field initializers run before the constructor, so the list already exists when
        /// FeaturesVal is first assigned.
        /// </summary>
        private List<string> m_supportedFeatures = new List<string>
                {
                    "psk:DocumentNUp",
                    "psk:PageOrientation",
                    "psk:PresentationDirection",
                    "lorriria:NUpBorders",
                    "vm:Binding",
                    "psk:JobDuplexAllDocumentsContiguously",
                    "psk:PageScaling",
                };
    }
}
