/*
 * Runs the watermark part of a print settings UI. It holds a list of watermark options: text,
 * templated text, image, plus a "none"/exclude entry that sits first when one is added. It tracks
 * the selected option and runs an edit session with new, edit, save, cancel and delete commands.
 * The selection is mirrored into a print-queue parameter keyed from the parent's BaseName, into
 * the parent feature's option, and into the placement model and border subfeature. Nested
 * subfeature classes read and write fields of the parent's SelectedWatermark and re-raise
 * SelectedOption whenever the parent raises SelectedWatermark. Options are loaded from and saved
 * to an IWatermarkStore, and Store cancels any open edit before writing.
 */
namespace Vallania.PrintSchema.ViewModels
{
   using Vallania.PrintSchema.Models;
   using Vallania.PrintSchema.Models.Custom;
   using System;
   using System.Collections.Generic;
   using System.ComponentModel;
   using System.Linq;
   using Vallania.Watermarks;
   using System.Windows.Input;
   using Vallania.Commands;
   using System.IO;
   using Vallania.DriverProperties;

    /// <summary>
    /// <para> View model representing single feature element. </para>
    /// <para> Features are used in the UI to organize options into a more manageable structure. </para>
    /// View model may call other view models in tree structure maching the UI overlay of elements.
    /// UI uses dependency properties from view models directly to build UI based on tree structure.
    /// To change theming in this chain features are the main point of control.
    /// </summary>
   public class WatermarkFeatureViewModel : FeatureViewModelBase, IWatermarkFeatureViewModel
   {
      /// <summary>
      /// BuildNullWatermark assigns both IDs to the null watermark's title and text. These are
      /// static and not readonly, so assigning them changes the null watermark built later by every
      /// instance.
      /// </summary>
      protected static string NULL_TITLE_RESOURCE_ID = "GUI_WM_NONE";
      protected static string NULL_TEXT_RESOURCE_ID = "GUI_WM_NONE";

      /// <summary>
      /// Cache of font family names. When it is null, the next FontList read fetches the names
      /// again from FontWrangler.
      /// </summary>
      private IEnumerable<string> m_fontList;
      private IFontWrangler m_fontWrangler;

      private FontListSubFeature m_fontListFeat;

      private IImageWrangler m_imageWrangler;
      private FontColorSubFeature m_fontColorFeat;
      private ICommand m_newTextWatermark;
      private ICommand m_newTemplatedTextWatermark;
      private ICommand m_newImageWatermark;
      private ICommand m_pickNewImageName;

      private IFeatureViewModel m_layeringFeat;

      private IFeatureViewModel m_placeFeat;

      private IFeatureViewModel m_borderFeat;

      private IWatermarkStore m_storage;

      /// <summary>
      /// Backing flag for IsEditing. While it is true, this view model is subscribed to the
      /// selected watermark's PropertyChanged.
      /// </summary>
      private bool m_editing;

      /// <summary>
      /// The selection that was active before a new watermark was created. DeleteSelectedWatermark
      /// prefers it as the replacement and then clears it.
      /// </summary>
      private IWatermarkOptionViewModel m_optionToRestore;

      private ICommand m_editSaveCmd;

      private ICommand m_editCancelCmd;

      private ICommand m_editEditCmd;

      private ICommand m_deleteWatermarkCmd;

      private List<TemplatedOption> m_templatedWMList;

      /// <summary>
      /// Buffer that macros are built into. InsertSelectedMacro appends to it, and SetMacroText
      /// copies it into the watermark and then empties it.
      /// </summary>
      private string m_tempText;
      private ICommand m_insertMacro;
      private ICommand m_setMacroText;

      private string m_HeaderInUI;

      #region Constructors And Disposal

      public WatermarkFeatureViewModel()
         : base()
      {
      }

      #endregion

      /// <summary>
      /// Maps the watermark's Borders enum to options named "lorriria:" followed by the enum name;
      /// for example, Borders.None matches the option "lorriria:None". Nothing is stored locally:
      /// the getter recomputes the option from the selected watermark each time.
      /// </summary>
      public class BorderSubFeature : FeatureViewModelBase
      {
         public override IOptionViewModel SelectedOption
         {
            get
            {
               // With no watermark selected, no border option is shown as selected.
               if (ParentWFVM.SelectedWatermark == null)
               {
                  return null;
               }
               return BorderMatch(ParentWFVM.SelectedWatermark.Border);
            }
            set
            {
               if (value != null)
               {
                  // BorderParse strips the prefix and parses the rest as a Borders name. A name
                  // that is not in that form makes Enum.Parse throw.
                  ParentWFVM.SelectedWatermark.Border = BorderParse(value.Name);
                  base.SelectedOption = value;
               }
               else
               {
                  // Null is treated as "no border": both the watermark and the stored base
                  // selection fall back to the None option.
                  ParentWFVM.SelectedWatermark.Border = Borders.None;
                  base.SelectedOption = Options["lorriria:None"];
               }
            }
         }
         #region Implementation FeatureViewModelBase

         protected override void InitializeSettings()
         {
            base.InitializeSettings();
            // Binds to the parent so that a change of selected watermark re-raises SelectedOption,
            // making the UI re-read the border.
            Parent.PropertyChanged += HandleParentPropertyChanged;
         }
         #endregion

         private WatermarkFeatureViewModel ParentWFVM
         {
            get
            {
               return (WatermarkFeatureViewModel)Parent;
            }
         }

         private IOptionViewModel BorderMatch( Borders border )
         {
            string nm = Enum.GetName(typeof(Borders), border);
            // SingleOrDefault yields null when no option has the name and throws when two options
            // share it.
            return (from o in Options where o.Name == "lorriria:"+nm select o).SingleOrDefault();
         }

         private Borders BorderParse(string nm)
         {
            // For example, "lorriria:None" becomes "None", which parses to Borders.None.
            return (Borders)Enum.Parse(typeof(Borders), nm.Substring("lorriria:".Length));
         }

         private void HandleParentPropertyChanged(object sender, PropertyChangedEventArgs e)
         {
            if (e.PropertyName == "SelectedWatermark") { OnPropertyChanged("SelectedOption"); }
         }
      }


      /// <summary>
      /// Offers the fixed colours in COLORS as options, each using the same string as name, display
      /// name and value. The choice is stored on the selected watermark as its TextColor string.
      /// </summary>
      public class FontColorSubFeature : FeatureViewModelBase
      {
         /// <summary>
         /// Colours are #AARRGGBB strings. The first entry is the default picked in
         /// InitializeSettings, so their order matters.
         /// </summary>
         public static string[] COLORS = new string[] { "#FFFF0000", "#FF00FF00", "#FF0000FF",
                                                        "#FF7F7F7F", "#FF00CCCC", "#FFCC00CC",
                                                        "#FFCCCC00", "#FF000000" };

         #region Feature ViewModelBase Overrides

         public override IOptionViewModel SelectedOption
         {
            get
            {
               // For the empty watermark there is no colour selection. The match is an exact
               // string compare, so a TextColor outside COLORS also yields null.
               if (!ParentWFVM.SelectedWatermark.IsEmpty)
               {
                  return (from o in Options where o.Name == ParentWFVM.SelectedWatermark.TextColor select o).SingleOrDefault();
               }
               return null;
            }
            set
            {
               if (value != null)
               {
                  ParentWFVM.SelectedWatermark.TextColor = value.Name;
               }
               else
               {
                  ParentWFVM.SelectedWatermark.TextColor = null;
               }
               // The base selection is never set here, so the change is raised directly for the
               // bindings to re-read the getter.
               OnPropertyChanged("SelectedOption");
            }
         }
         protected override void InitializeSettings()
         {
            base.InitializeSettings();
            Parent.PropertyChanged += HandleParentPropertyChanged;
            // The default is the option built from COLORS[0]. It is null if PopulateOptions has
            // not added that option.
            DefaultOption = (from o in Options where o.Name == COLORS[0] select o).SingleOrDefault();
         }
         protected override void PopulateOptions()
         {
            Options = BuildOptionList();

            foreach (string item in COLORS)
            {
               var o = new OptionViewModelBase();
               o.Initialize(null, this, item, item, null, item);
               Options.Add(o);
            }
         }
         #endregion

         private WatermarkFeatureViewModel ParentWFVM
         {
            get
            {
               return (WatermarkFeatureViewModel)Parent;
            }
         }

         private void HandleParentPropertyChanged(object sender, PropertyChangedEventArgs e)
         {
            if (e.PropertyName == "SelectedWatermark") { OnPropertyChanged("SelectedOption"); };
         }
      }
      /// <summary>
      /// Font list status (used as subfeature in watermarks)
      /// </summary>
      public class FontListSubFeature : FeatureViewModelBase
      {
         #region Feature ViewModelBase Overrides

         /// <summary>
         /// Binds the selected watermark's TextFontName to options built from the parent's
         /// FontList. Names are compared exactly, so a font that is not in the list shows no
         /// selection.
         /// </summary>
         public override IOptionViewModel SelectedOption
         {
            get
            {
               if (ParentWFVM.SelectedWatermark == null)
               {
                  return null;
               }
               return (from o in Options where o.Name == ParentWFVM.SelectedWatermark.TextFontName select o).SingleOrDefault();
            }
            set
            {
               if (value != null)
               {
                  ParentWFVM.SelectedWatermark.TextFontName = value.Name;
               }
               else
               {
                  ParentWFVM.SelectedWatermark.TextFontName = null;
               }
            }
         }
         /// <summary>
         /// Only forwards to the base class; there is no extra cleanup.
         /// </summary>
         protected override void Dispose(bool disposing)
         {
             base.Dispose(disposing);
         }

         protected override void InitializeSettings()
         {
            base.InitializeSettings();
            Parent.PropertyChanged += HandleParentPropertyChanged;
         }

         protected override void PopulateOptions()
         {
            Options = BuildOptionList();

            // Reading FontList fetches the names from FontWrangler on first use. FontWrangler must
            // therefore be set before these options are populated.
            foreach (string item in ParentWFVM.FontList)
            {
               var o = new OptionViewModelBase();
               o.Initialize(null, this, item, item);
               Options.Add(o);
            }

         }
         #endregion

         private WatermarkFeatureViewModel ParentWFVM
         {
            get
            {
               return (WatermarkFeatureViewModel)Parent;
            }
         }

         private void HandleParentPropertyChanged(object sender, PropertyChangedEventArgs e)
         {
            if (e.PropertyName == "SelectedWatermark") { OnPropertyChanged("SelectedOption"); }
         }
      }

      /// <summary>
      /// Subfeature VM class dealing with the layering option in the watermark UI
      /// </summary>
      public class LayeringSubFeature : FeatureViewModelBase
      {
         //in this case, the string is the parent name
         private string m_ParentFeature;

         /// <summary>
         /// The name given is that of the root feature in the print-queue data. Its layering
         /// subfeature supplies the options this feature wraps.
         /// </summary>
         public LayeringSubFeature(string parent)
            : base()
         {
            m_ParentFeature = parent;
         }

         protected override void PopulateOptions()
         {
            Options = BuildOptionList();
            // If the named feature or its layering subfeature is missing, Options stays empty.
            var parent = this.Context.PrintQueueData.Features[m_ParentFeature];
            IFeatureViewModel layerFeat = null;
            if (parent != null)
            {
               layerFeat = parent.SubFeatures[Constants.Features.PSK.Layering];
               if (layerFeat != null)
               {
                  foreach (var item in layerFeat.Options)
                  {
                     // Each option is a proxy around the root layering option, not a copy.
                     Options.Add(new OptionProxyViewModel(this, item));
                  }
               }
            }

         }
      }
      /// <summary>
      /// Subfeature class dealing with the placement option in the watermark UI
      /// </summary>
      public class PlacementSubFeature : FeatureViewModelBase
      {
         #region Feature ViewModelBase Overrides

         /// <summary>
         /// Uses the same name mapping as BorderSubFeature, but with the Placement enum. Null
         /// resets the watermark to Center, and nothing is stored in the base selection.
         /// </summary>
         public override IOptionViewModel SelectedOption
         {
            get
            {
               if (ParentWFVM.SelectedWatermark == null)
               {
                  return null;
               }
               return PlacementMatch(ParentWFVM.SelectedWatermark.Placement);
            }
            set
            {
               if (value != null)
               {
                  ParentWFVM.SelectedWatermark.Placement = PlacementParse(value.Name);
               }
               else
               {
                  ParentWFVM.SelectedWatermark.Placement = Placement.Center;
               }
            }
         }
         protected override void InitializeSettings()
         {
            base.InitializeSettings();
            Parent.PropertyChanged += HandleParentPropertyChanged;
         }
         #endregion

         private WatermarkFeatureViewModel ParentWFVM
         {
            get
            {
               return (WatermarkFeatureViewModel)Parent;
            }
         }

         private IOptionViewModel PlacementMatch(Placement placement)
         {
            string nm = Enum.GetName(typeof(Placement), placement);
            return (from o in Options where o.Name == "lorriria:" + nm select o).SingleOrDefault();
         }

         private Placement PlacementParse(string nm)
         {
            // For example, "lorriria:Center" becomes "Center", which parses to Placement.Center.
            return (Placement)Enum.Parse(typeof(Placement), nm.Substring("lorriria:".Length));
         }

         private void HandleParentPropertyChanged(object sender, PropertyChangedEventArgs e)
         {
            if (e.PropertyName == "SelectedWatermark") { OnPropertyChanged("SelectedOption"); }
         }
      }

      #region IWatermarkFeatureViewModel

      /// <summary>
      /// The copy made by EditCurrent, which EditCancel swaps back in. Null during an edit means
      /// the edited watermark is new, so cancelling deletes it instead.
      /// </summary>
      public IWatermarkOptionViewModel BackupWatermark { get; set; }

      /// <summary>
      /// Created lazily, and only when the model has a "lorriria:Border" subfeature. Otherwise it
      /// stays null, and the selection code skips border sync.
      /// </summary>
      public virtual IFeatureViewModel BorderFeature
      {
         get
         {
            if (m_borderFeat == null && SubFeatures["lorriria:Border"] != null)
            {
               m_borderFeat = new BorderSubFeature();
               var x = SubFeatures["lorriria:Border"];
               m_borderFeat.Initialize(
                                       Model.SubFeatures[Constants.Features.LORRIRIA.Border], 
                                       this,
                                       x.Name,
                                       x.DisplayName,
                                       Context);
            }
            return m_borderFeat;
         }
      }

      public virtual ICommand CancelEditCommand
      {
         get
         {
            // The command is created once and cached. It does nothing unless an edit is open.
            return m_editCancelCmd ?? (m_editCancelCmd = new RelayCommand<object>(o => 
            {
               if (IsEditing)
               {
                  EditCancel(); 
               }
            }));
         }
      }

      /// <summary>
      /// imm
      /// </summary>
      public ICommand DeleteWatermarkCommand
      {
         get
         {
            return m_deleteWatermarkCmd ?? (m_deleteWatermarkCmd = new RelayCommand<object>(o => 
            {
               // The name is captured before cancelling so that, afterwards, only a watermark
               // still holding that name is deleted.
               string name = SelectedWatermark?.Name;
               if (IsEditing)
               {
                  EditCancel();
               }
               //cancelling a new, unsaved watermark has already deleted it and selected another
               if (SelectedWatermark?.Name == name)
               {
                  DeleteSelectedWatermark();
               }
               // The store is written even when nothing was deleted.
               Store();
            }));
         }
      }

      public ICommand EditWatermarkCommand
      {
         get
         {
            return m_editEditCmd ?? (m_editEditCmd = new RelayCommand<object>(o => 
            {
               // Only mutable watermarks can be edited; the built-in none entry, for instance,
               // cannot.
               if (SelectedWatermark != null && SelectedWatermark.IsMutable)
               {
                  EditCurrent(); 
               }
            }));
         }
      }
      public IFeatureViewModel FontColorFeature
      {
         get
         {
            if (m_fontColorFeat == null)
            {
               m_fontColorFeat = new FontColorSubFeature();
               // This subfeature has no model (null), only a fixed name that is also used as its
               // display name.
               m_fontColorFeat.Initialize(null, this, "WatermarkColorList", "WatermarkColorList", Context);
            }
            return m_fontColorFeat;
         }
      }

      public IEnumerable<string> FontList
      {
         get
         {
            // The first read asks FontWrangler for the system families. A null FontWrangler at
            // that point throws.
            return m_fontList ?? (m_fontList = FontWrangler.GetSystemFontFamilyNames());
         }
         set
         {
            if (m_fontList != value)
            {
               m_fontList = value;
               OnPropertyChanged("FontList");
            }
         }
      }

      public IFontWrangler FontWrangler
      {
         get
         {
            return m_fontWrangler;
         }
         set
         {
            if (m_fontWrangler != value)
            {
               m_fontWrangler = value;
               // Clearing the cache makes the next FontList read fetch names from the new
               // wrangler. It raises FontList only when the cache was not already null.
               FontList = null;
               OnPropertyChanged("FontWrangler");
            }
         }
      }

      public IFeatureViewModel FontListFeature
      {
         get
         {
            if (m_fontListFeat == null)
            {
               m_fontListFeat = new FontListSubFeature();
               m_fontListFeat.Initialize(null, this, "WatermarkFontList", "WatermarkFontList", Context);
            }
            return m_fontListFeat;
         }
      }
      public override string HelpText
      {
         get
         {
            // Shows the parent feature's help when there is a parent.
            return Parent != null ? Parent.HelpText : base.HelpText;
         }
      }

      public IImageWrangler ImageWrangler
      {
         get
         {
            return m_imageWrangler;
         }
         set
         {
            if (m_imageWrangler != value)
            {
               m_imageWrangler = value;
               FontList = null;
               OnPropertyChanged("ImageWrangler");
            }
         }
      }

      /// <summary>
      /// Essential piece, for telling if current selected item is actually present in editor fields.
      /// </summary>
      public bool IsEditing
      {
         get
         {
            return m_editing;
         }
         // The handler is attached to and detached from whichever watermark is selected at that
         // moment. This is why EditCancel and EditSave clear the flag before they change the
         // selection, and why the EditNew methods select the new watermark before setting it.
         protected set
         {
            //because SelectedOption cannot scream to outside world on its own,
            //we detect this transition to tell everyone
            if (value != m_editing)
            {
               // SelectedWatermark must be non-null whenever the flag flips.
               if (value)
               {
                  SelectedWatermark.PropertyChanged += EditingWatermarkPropertyChangedHandler;
               }
               else
               {
                  SelectedWatermark.PropertyChanged -= EditingWatermarkPropertyChangedHandler; 
               }
               m_editing = value;
               OnPropertyChanged("IsEditing");
               // These properties are derived from IsEditing, so they are raised with it.
               OnPropertyChanged("NotEditingAndIsMutable");
               OnPropertyChanged("IsEditingAndValid");
               OnPropertyChanged("IsTemplatedWMEnabled");
            }
         }
      }

      /// <summary>
      /// True only during an edit with a non-blank title, plus non-blank text for a text watermark,
      /// or a non-blank image path that Context reports as existing. A templated watermark needs
      /// only its title. For example, a text watermark titled "A" with text "  " is invalid.
      /// </summary>
      public bool IsEditingAndValid
      {
         get
         {
            bool result = IsEditing;
            if (result == true)
            {
               result = result && !String.IsNullOrWhiteSpace(SelectedWatermark.Title);
               if (SelectedWatermark.IsText)
               {
                  result = result && !String.IsNullOrWhiteSpace(SelectedWatermark.TextString);
               }
               else if (SelectedWatermark.IsImage)
               {
                 result = result && !String.IsNullOrWhiteSpace(SelectedWatermark.ImageFileName) && Context.DoesFileExists(SelectedWatermark.ImageFileName);
               }
            }
            
            return result;
         }
      }

      public IFeatureViewModel LayeringFeature
      {
         get
         {
            if (m_layeringFeat == null)
            {
               // The parent's name lets the layering subfeature find the root feature in the
               // print-queue data.
               m_layeringFeat = new LayeringSubFeature(Parent.Name);
               m_layeringFeat.Initialize(Model.SubFeatures[Constants.Features.PSK.Layering], this, "LayeringFeat", "LayeringFeat", Context);
            }
            return m_layeringFeat;
         }
      }
      public bool IsTextControlsVisible
      {
         get
         {
            // Assumes a watermark is selected. Templated watermarks use the same text controls as
            // plain text ones.
            return SelectedWatermark.IsText || SelectedWatermark.IsTemplatedText;
         }
      }
      public string HeaderInUI
      {
         get 
         {
            return m_HeaderInUI;
         }
         set 
         {
            if (m_HeaderInUI != value)
            {
               m_HeaderInUI = value;
               OnPropertyChanged("HeaderInUI");
            }
         }
      }

      /// <summary>
      /// also imm, create new
      /// </summary>
      public ICommand NewImageWatermarkCommand
      {
         get
         {
            // The title is the file name without its extension; for example, "logo.png" gives
            // "logo". Nothing happens if there is no wrangler or the picker returns false.
            return m_newImageWatermark ?? (m_newImageWatermark = new RelayCommand<object>(o => 
            {
               string tmpFilename = null;
               if (ImageWrangler != null && ImageWrangler.GetImageFileName(out tmpFilename))
               {
                  string title = Path.GetFileNameWithoutExtension(tmpFilename);
                  EditNewImage(title, tmpFilename);
               }
            }));
         }
      }

      /// <summary>
      /// immediate execution to add new wm
      /// ok at present as theres no builder
      /// </summary>
      public ICommand NewTextWatermarkCommand
      {
         get
         {
            return m_newTextWatermark ?? (m_newTextWatermark = new RelayCommand<object>(o => 
            {
               // With both values null, the title comes from GenNewTitle and the text equals the
               // title.
               EditNewText(null, null);
            }));
         }
      }

      /// <summary>
      /// creates new watermark using the dependency string
      /// </summary>
      public ICommand NewTemplatedTextWatermarkCommand
      {
         get
         {
            return m_newTemplatedTextWatermark ?? (m_newTemplatedTextWatermark = new RelayCommand<object>(o => 
            {
               // Uses whichever template is selected now. With none selected, the watermark starts
               // with null text.
               EditNewTemplatedText(null, SelectedTemplatedWM);
            }));
         }
      }

      public ICommand InsertMacro
      {
         get
         {
            return m_insertMacro ?? (m_insertMacro = new RelayCommand<object>(o =>
            {
               InsertSelectedMacro();
            }));
         }
      }

      public ICommand SetMacroTextCommand
      {
         get
         {
            return m_setMacroText ?? (m_setMacroText = new RelayCommand<object>(o => 
            {
               SetMacroText();
            }));
         }
      }

      public TemplatedOption SelectedTemplatedWM { get; set; }

      public List<TemplatedOption> TemplatedOptionList
      {
         get
         {
            // The list is refilled whenever it is empty. An empty template source is therefore
            // queried again on every read.
            if (m_templatedWMList == null || m_templatedWMList.Count <= 0)
            {
               PopulateTemplatedWMText();
            }
            return m_templatedWMList;
         }
      }

      public string TempText
      {
         get
         {
            return m_tempText;
         }
         set
         {
            if (value != m_tempText)
            {
               m_tempText = value;
               OnPropertyChanged("TempText");
            }
         }
      }

      public bool IsTemplatedWMEnabled
      {
         get
         {
            // Reading this property can trigger a repopulation through TemplatedOptionList.
            return (TemplatedOptionList != null && TemplatedOptionList.Count > 0) && !IsEditing;
         }
      }

      public virtual bool NotEditingAndIsMutable
      {
         get
         {
            return !IsEditing && SelectedWatermark.IsMutable;
         }
      }

      
      public virtual PageWatermarkFeatureModel PageWatermarkFeatureModel
      {
         get 
         {
            // Throws InvalidCastException if the model is of another type. The placement, option
            // and text-model code depends on this cast.
            return (PageWatermarkFeatureModel)Model;
         }
      }

      public ICommand PickNewImageFileCommand
      {
         get
         {
            return m_pickNewImageName ?? (m_pickNewImageName = new RelayCommand<object>(o => 
            {
               PickNewImageFileName();
            }));
         }
      }

      public IFeatureViewModel PlacementFeature
      {
         get
         {
            if (m_placeFeat == null)
            {
               m_placeFeat = new PlacementSubFeature();
               m_placeFeat.Initialize(Model.SubFeatures[Constants.Features.LORRIRIA.Placement],
                                      this,
                                      "PlacementFeat",
                                      "PlacementFeat",
                                      Context);
            }
            return m_placeFeat;
         }
      }

      public virtual ICommand SaveEditCommand
      {
         get
         {
            return m_editSaveCmd ?? (m_editSaveCmd = new RelayCommand<object>(o =>
            {
               // Only a non-empty watermark being edited is saved. The whole list is then written
               // to storage.
               if (IsEditing && !SelectedWatermark.IsEmpty)
               {
                  EditSave();
                  Store();
               }
            }));
         }
      }

      /// <summary>
      /// Current selected option
      /// </summary>
      public override IOptionViewModel SelectedOption
      {
         get
         {
            // Resolved lazily on first read, from the parameter "lorriria:" + Parent.BaseName +
            // "Name"; a BaseName of X gives "lorriria:XName". Options are matched by name,
            // ignoring case. One match selects that option, no match selects the option with an
            // empty name, and several matches leave the selection unset. DefaultOption covers
            // every case still unset.
            if (m_selectedOption == null)
            {
               if (Model != null && Model.SelectedOption != null)
               {
                  string selName = (string)(Context.PrintQueueData.Parameters[String.Concat("lorriria:",Parent.BaseName,"Name")].Value);
                  var e = from vmo in Options where vmo.Name.Equals(selName, StringComparison.OrdinalIgnoreCase) select vmo;
                  if (e.Count() == 1)
                  {
                     // The base setter is used rather than this class's, so the parameter is not
                     // written back and no placement sync runs during the read.
                     base.SelectedOption = e.SingleOrDefault();
                  }//this was failing, we want to default in this case but not alter our own val for name or it will be reported incorrectly
                  else if (e.Count() == 0)
                  {
                     e = from vmo in Options where vmo.Name.Equals("", StringComparison.OrdinalIgnoreCase) select vmo;
                     base.SelectedOption = e.SingleOrDefault();
                  }
               }
               if (m_selectedOption == null)
               {
                  //failed to get option set from wherever, put in default so as to not crash
                  base.SelectedOption = DefaultOption;
               }
               //select correct option in parent
               UpdateParentSelectedOption();

               // Select Border option for Selected Watermark
               if (m_selectedOption != null && BorderFeature != null)
               {
                  // Matches the border option by BaseName. FirstOrDefault gives null when nothing
                  // matches, and the border setter turns null into Borders.None.
                  string borderOptionName = System.Enum.GetName(typeof(Borders), SelectedWatermark.Border);
                     BorderFeature.SelectedOption = BorderFeature.Options.Where(x => x.BaseName.Equals(borderOptionName)).FirstOrDefault();
               }
            }
            return m_selectedOption;
         }

         set
         {
            // This comparison reads the getter, which may first resolve the selection lazily.
            if (SelectedOption != value)
            {
               var wovm = value as WatermarkOptionViewModel;
               // A value that is not a WatermarkOptionViewModel is stored as null.
               base.SelectedOption = wovm;//our place to store it
               if (wovm != null && wovm.IsTemplatedText)
               {
                  OnPropertyChanged("SelectedTemplatedWM");
               }
               // The parameter's change handler, set up in InitializeSettings, looks up this same
               // name and finds the option just stored. The inequality check above then ends the
               // cycle.
               Context.PrintQueueData.Parameters[String.Concat("lorriria:",Parent.BaseName,"Name")].Value = SelectedWatermark.Name;
               // don't tweak the border, placement, etc if it's an include or exclude.
               if (!SelectedWatermark.IsExclude)
               {
                  // select appropriate 'Placement' option, but don't mess with valid saved offsets (if they exist).
                  var p = PageWatermarkFeatureModel.SubFeaturePlacement;
                  // Picks the placement option named after the watermark's Placement. If that
                  // option is missing, it falls back to the "lorriria:Center" option.
                  string nm = Enum.GetName(typeof(Placement), SelectedWatermark.Placement);
                  var newSelectedPlacementOption = (PageWatermarkFeatureModel.PlacementSubfeatureModel.PlacementOptionModel)p.Options[String.Concat("lorriria:",nm)];
                  if (newSelectedPlacementOption == null)
                  {
                     newSelectedPlacementOption = (PageWatermarkFeatureModel.PlacementSubfeatureModel.PlacementOptionModel)p.Options.Where(
                        o => o.Name == "lorriria:Center"
                     ).SingleOrDefault();
                  }
                  // The saved offsets are copied into the placement option before it is selected,
                  // and only for offsets that option has.
                  if (newSelectedPlacementOption.OffsetHeight != null)
                  {
                     newSelectedPlacementOption.OffsetHeight.Value = SelectedWatermark.OffsetHeight;
                  }
                  if (newSelectedPlacementOption.OffsetWidth != null)
                  {
                     newSelectedPlacementOption.OffsetWidth.Value = SelectedWatermark.OffsetWidth;
                  }
                  p.SelectedOption = newSelectedPlacementOption;

                  // Update the Model value (which updates XDT) for Border
                  if (BorderFeature != null)
                  {
                     string borderOptionName = System.Enum.GetName(typeof(Borders), SelectedWatermark.Border);
                     BorderFeature.SelectedOption = BorderFeature.Options.Where(x => x.BaseName.Equals(borderOptionName)).FirstOrDefault();
                  }
               }
               // The parent and the bound UI are updated only after the placement and border
               // models have been synced.
               UpdateParentSelectedOption();//change in parent selection to reflect
               OnPropertyChanged("SelectedOption");
               OnPropertyChanged("SelectedWatermark");
               OnPropertyChanged("NotEditingAndIsMutable");
               OnPropertyChanged("IsTextControlsVisible");
               
            }
         }
      }

      /// <summary>
      /// Conveniently cast SelectedOption as is expected internally
      /// </summary>
      public virtual IWatermarkOptionViewModel SelectedWatermark
      {
         get
         {
            // Throws if SelectedOption holds a type that is not an IWatermarkOptionViewModel.
            return (IWatermarkOptionViewModel)SelectedOption;
         }
         set
         {
            SelectedOption = value;
         }
      }

      public IWatermarkStore Storage
      {
         get
         {
            return m_storage;
         }
         set
         {
            // Assigning the same store does nothing. A new store causes the old one to be written
            // and the options to be reloaded from the new one. Assigning null writes to the old
            // store and leaves the options in place.
            if (value != m_storage)
            {
               if (m_storage != null)
               {
                  Store();
               }

               m_storage = value;

               if (m_storage != null)
               {
                  Load();
               }
            }
         }
      }

      /// <summary>
      /// operates on SelectedOption viewmodel
      /// </summary>
      public virtual void DeleteSelectedWatermark()
      {
         // Only a non-empty, mutable selection is deleted. The replacement is OptionToRestore when
         // set, otherwise the next option, or the previous one when the deleted option is last.
         // For example, with [None, A, B], deleting B selects A and deleting A selects B.
         var sel = SelectedWatermark;
         var tmp = (sel != null && !sel.IsEmpty && sel.IsMutable) ? sel : null;
         IWatermarkOptionViewModel replacement = null;
         if (tmp != null)
         {
            //NOTE list will normally contain three, 'title-x, title-y, "None"'
            if (Options.Count > 1)
            {
               int pos = Options.IndexOf(sel);
               //need something to replace with
               replacement = OptionToRestore ?? (IWatermarkOptionViewModel)(pos == Options.Count - 1 ? Options[pos - 1] : Options[pos + 1]);
            }
            else{ replacement = null; }
            //we want to select something else if a new thing exists
            if (replacement != null && replacement != tmp)
            {
               SelectedWatermark = replacement;
            }
            //select none present to highlight no-show is an option
            else if (Options.Count > 0 && tmp != Options[0])
            {
               SelectedWatermark = (IWatermarkOptionViewModel)Options[0];
            }
            else
            {
               SelectedWatermark = null;
            }
            // The option is removed only after the selection has moved off it, so the
            // SelectedOption setter never runs against a removed option.
            Options.Remove(tmp);
            OnPropertyChanged("Options");
         }
         OptionToRestore = null;
      }

      public virtual void EditCancel()
      {
         // Ending the edit first detaches the change handler from the edited watermark before that
         // watermark is replaced.
         IsEditing = false;

         if (BackupWatermark != null)
         {
            // The edited view model is disposed and the backup is appended at the end. A cancelled
            // edit therefore moves the watermark to the end of the list.
            int i = Options.IndexOf(SelectedWatermark);
            Options[i].Dispose();
            Options.RemoveAt(i);
            Options.Add(BackupWatermark);
            OnPropertyChanged("Options");
            SelectedWatermark = BackupWatermark;
            BackupWatermark = null;
         }
         else
         {
            // With no backup, the watermark was new. Deleting it re-selects OptionToRestore.
            DeleteSelectedWatermark();
         }
      }

      public void EditClose()
      {
         if (IsEditing)
         {
            EditCancel();
         }
      }

      public virtual void EditCurrent()
      {
         // The backup is built from a copy of the selected watermark's content. Edits made to the
         // selected watermark do not reach the backup, which EditCancel can later restore.
         BackupWatermark = (IWatermarkOptionViewModel)Activator.CreateInstance(OptionViewModelType);
         BackupWatermark.Content = SelectedWatermark.Content.Copy();
         BackupWatermark.Initialize(SelectedWatermark.Model, this, null, null, Context);
         IsEditing = true;
      }

      public virtual void EditNewImage(string title, string filename)
      {
         if (String.IsNullOrWhiteSpace(title))
         {
            title = GenNewTitle();
         }
         if (String.IsNullOrWhiteSpace(filename))
         {
            // An image watermark cannot be created without a file path.
            throw new InvalidOperationException("Filename required");
         }

         var wm = new WatermarkOptionViewModel();
         wm.Initialize(PageWatermarkFeatureModel.OptionImage, this, null, null, Context);
         // Storage must be set here, because it creates the content.
         wm.Content = Storage.CreateImage(title, filename);
         wm.Default();
         Options.Add(wm);
         OnPropertyChanged("Options");
         // The current selection is remembered so that cancelling or deleting the new watermark
         // returns to it. The new watermark is selected before editing starts, so the change
         // handler attaches to it.
         OptionToRestore = SelectedWatermark;
         SelectedWatermark = wm;
         BackupWatermark = null;
         IsEditing = true;
      }

      public virtual void EditNewText(string title, string text)
      {
         // Blocks on the asynchronous resource lookup to get the header text.
         HeaderInUI = Context.StringResources.GetStringResourceAsync("RB_WM_TYPE_TEXT").Result;
         if (String.IsNullOrWhiteSpace(title))
         {
            title = GenNewTitle();
         }
         if (String.IsNullOrWhiteSpace(text))
         {
            text = title;
         }

         var wm = new WatermarkOptionViewModel();
         wm.Initialize(PageWatermarkFeatureModel.OptionText, this, null, null, Context);
         wm.Content = Storage.CreateText(title, text);
         wm.Default();
         Options.Add(wm);
         OnPropertyChanged("Options");
         OptionToRestore = SelectedWatermark;
         SelectedWatermark = wm;
         BackupWatermark = null;
         IsEditing = true;
      }

      public virtual void EditNewTemplatedText(string title, TemplatedOption item)
      {
         HeaderInUI = Context.StringResources.GetStringResourceAsync("RB_WM_TYPE_TEMPLATE").Result;
         string text = null;
         if (item != null)
         {
            text = item.DisplayString;
         }
         if (String.IsNullOrWhiteSpace(title))
         {
            title = GenNewTitle();
         }

         var wm = new WatermarkOptionViewModel();
         wm.Initialize(PageWatermarkFeatureModel.OptionTemplatedText, this, null, null, Context);
         wm.Content = Storage.CreateTemplatedText(title, text);
         wm.Default();
         Options.Add(wm);

         OnPropertyChanged("Options");
         OptionToRestore = SelectedWatermark;
         SelectedWatermark = wm;
         BackupWatermark = null;
         IsEditing = true;

         // A new templated watermark starts from the first template: its command is appended to
         // TempText, which SetMacroText then copies into the watermark text.
         if (SelectedWatermark.IsTemplatedText && TemplatedOptionList != null && TemplatedOptionList.Count > 0)
         {
            SelectedTemplatedWM = TemplatedOptionList[0];
            InsertSelectedMacro();
            SetMacroText();
         }

         OnPropertyChanged("TemplatedOptionList");
         OnPropertyChanged("SelectedTemplatedWM");
      }

      public virtual void EditSave()
      {
         // Clearing the backup and the edit flag first detaches the handler and commits the edit
         // before the selection changes.
         BackupWatermark = null;
         IsEditing = false;
         
         var tmp = SelectedWatermark;
         
         // The placement name is kept because reselecting runs the placement sync, which can
         // change that choice. It is restored below.
         var nm = PlacementFeature.SelectedOption.Name;
         
         //set as something else dumbly to force reload and update ui
         
         SelectedWatermark = Options[0] as WatermarkOptionViewModel;
         // The SelectedOption setter acts only on a change. Returning to the saved watermark
         // therefore reruns the parameter, placement, border and parent sync with the edited
         // values.
         SelectedWatermark = tmp;
         
         // First throws if the captured name is no longer among the placement options.
         PlacementFeature.SelectedOption = (from x in PlacementFeature.Options where x.Name.Equals(nm) select x).First();
      }

      public void Load()
      {
         if (Storage != null)
         {
            // Replaces the whole option list with the stored watermarks.
            PopulateOptionsAgain(Storage.Load());
         }
      }

      public void Store()
      {
         if (Storage != null)
         {
            // An open edit is cancelled first, so unsaved changes are not stored.
            if (IsEditing)
            {
               EditCancel();
            }
            var list = new List<IStoredWatermark>();
            // Each option is cast to WatermarkOptionViewModel. Empty entries such as the none
            // option are left out.
            foreach (WatermarkOptionViewModel i in Options)
            {
               if (!i.IsEmpty)
               {
                  list.Add(i.Content);
               }
            }
            Storage.Store(list);
         }
      }
      public void SetMacroText()
      {
         // Writes the buffered text to both the watermark and its text model parameter. The model
         // must be a TextOptionModel, or the cast throws.
         SelectedWatermark.TextString = TempText;
         var model = (PageWatermarkFeatureModel.TextOptionModel)SelectedWatermark.Model;
         model.Text.Value = TempText;
         TempText = "";
      }

      public void InsertSelectedMacro()
      {
         // The first template whose DisplayString matches decides the result. Its command is
         // appended unless that would exceed the text parameter's MaxLength. For example, with a
         // buffer of 10 characters, a 6-character command and a limit of 15, the total of 16
         // leaves the buffer unchanged.
         foreach (var wmText in m_templatedWMList)
         {
            if (SelectedTemplatedWM.DisplayString.Equals(wmText.DisplayString))
            {
               var candidate = TempText + wmText.Command;
               if (candidate.Length > SelectedWatermark.TextStringParam.MaxLength)
               {
                  break;
               }
               TempText = candidate;
               return;
            }
         }
      }
      #endregion IWatermarkFeatureViewModel

      #region
      protected virtual System.Type OptionViewModelType
      {
         get
         {
            // This type is used for the null entry, backups and loaded watermarks. New watermarks
            // created by the EditNew methods are always WatermarkOptionViewModel.
            return typeof(WatermarkOptionViewModel);
         }
      }
      #endregion

      #region Non Public Extension Points

      /// <summary>
      /// Allow subclasses to give us a particular viewmodel type, then make nulloption prepare for wm-specific stuff
      /// </summary>
      protected virtual void AddNullWatermarkViewModel()
      {
         var wmvm = (IWatermarkOptionViewModel)Activator.CreateInstance(OptionViewModelType);
         BuildNullWatermark(ref wmvm);
         // Inserting at index 0 puts the none entry first, where InitializeSettings takes it as
         // the default.
         Options.Insert(0, wmvm);
      }
      protected virtual void BuildNullWatermark(ref IWatermarkOptionViewModel wmVM)
      {
         // The null-conditional gives the entry a null model when the feature model is not a
         // PageWatermarkFeatureModel.
         wmVM.Initialize(PageWatermarkFeatureModel ?.OptionExclude, this, null, null, Context);
         wmVM.Content = WatermarkOptionViewModel.NullWatermark.ExcludeInstance;
         wmVM.Content.TitleResourceID = NULL_TITLE_RESOURCE_ID;
         wmVM.Content.ResourceID = NULL_TEXT_RESOURCE_ID;
      }

      /// <summary>
      /// Attached only while editing. Any change to the edited watermark re-raises these
      /// properties, so bindings such as IsEditingAndValid re-evaluate.
      /// </summary>
      protected virtual void EditingWatermarkPropertyChangedHandler(object sender, object s)
      {
         OnPropertyChanged("SelectedWatermark");
         OnPropertyChanged("SelectedOption");
         OnPropertyChanged("IsEditing");
         OnPropertyChanged("IsEditingAndValid");
      }

      protected virtual string GenNewTitle()
      {
         // Titles made of the resource text plus an integer are scanned for the highest number,
         // and one more is appended. For example, if the text is T and the titles T2, T7 and Tx
         // exist, Tx is skipped and the result is T8.
         var title = Context.StringResources.GetStringResourceAsync("IDS_NEW_WATERMARK").Result;
         int max = 0;
         foreach (IOptionViewModel option in Options)
         {
            var item = option as WatermarkOptionViewModel;
            if (item != null && item.Title.StartsWith(title) && item.Title.Length > title.Length)
            {
               try
               {
                  int tmp = Convert.ToInt32(item.Title.Substring(title.Length));
                  if (tmp > max) max = tmp;
               }
               catch (FormatException) { }
               catch (OverflowException) { }
            }
         }
         return title + (max + 1).ToString();
      }

      protected override void InitializeSettings()
      {
         base.InitializeSettings();

         // Options[0] is the none entry added by PopulateOptions.
         DefaultOption = Options[0];

          IsEditing = false;
         // Reading these properties forces the lazy subfeatures to be created during
         // initialization.
         m_layeringFeat = LayeringFeature;
         m_placeFeat = PlacementFeature;
         PopulateTemplatedWMText();


         // Keeps the selection following outside writes to the name parameter. When the name has
         // no unique match, the default option is selected.
         Context.PrintQueueData.Parameters[String.Concat("lorriria:", Parent.BaseName, "Name")].PropertyChanged += (o, e) =>
            {
               if (e.PropertyName.Equals("Value"))
               {
                   string selName = (string)Context.PrintQueueData.Parameters[String.Concat("lorriria:", Parent.BaseName, "Name")].Value;
                  var e2 = from vmo in Options where vmo.Name.Equals(selName, StringComparison.OrdinalIgnoreCase) select vmo;
                  if (e2.Count() == 1)
                  {
                     //if number of options available is 1, and only 1, its a match and we can proceed to set the name value in the params
                     SelectedOption = e2.First();
                  }
                  else
                  {//fail, set default
                     SelectedOption = DefaultOption;
                  }
               }
            };
            
         // Mirrors each root subfeature's selection into the same-named subfeature here, matching
         // options by name.
         foreach (var subF in SubFeatures)
         {
            // Sync SubFeature with Root SubFeature
            var rootSubF = Parent.SubFeatures[subF.Name];

            if (rootSubF != null)
            {   
               rootSubF.PropertyChanged += (o, e) =>
               {
                  if (e.PropertyName.Equals("SelectedOption"))
                     subF.SelectedOption = subF.Options[rootSubF.SelectedOption.Name];
               };
            }
         }
      }
      protected virtual void PickNewImageFileName()
      {
         string tmpFilename = null;
         // A new image path is taken only during an edit, and only if the picker returns one.
         if (IsEditing && ImageWrangler.GetImageFileName(out tmpFilename))
         {
            SelectedWatermark.ImageFileName = tmpFilename;
         }
      }
      protected override void PopulateOptions()
      {
         // Only the none entry is added here; stored watermarks come later through Load.
         Options = BuildOptionList();

         AddNullWatermarkViewModel();
      }

      /// <summary>
      /// Reinitialize watermarkoptions with new list of watermarks
      /// </summary>
      /// <param name="list">watermarks already made, in the printqueue or in storage</param>
      protected virtual void PopulateOptionsAgain(IEnumerable<IStoredWatermark> list)
      {
         // Later items can reassign this flag, because it is set whenever an item reaches the
         // exclude test with non-null exclude content. Its final value decides whether a null
         // entry is appended. Non-empty exclude entries go to the front and become the default.
         // For example, a stored list of text A followed by an exclude entry gives [Exclude, A].
         bool exclude = false;
         //clear existing collection
         if (Options.Count > 0)
         {
            Options.Clear();
            // Clearing the field makes the SelectedOption getter resolve the selection again from
            // the parameter.
            m_selectedOption = null;
         }
         if (list != null)
         {
            foreach (var item in list)
            {
               //create new viewmodel with watermark data type structure
               IWatermarkOptionViewModel newVM = (IWatermarkOptionViewModel)Activator.CreateInstance(OptionViewModelType);
               newVM.Content = item;
               //depending on content (contentExclude/contentImage/contentText/contentTemplatedtext)
               //decide what to add the viewmodel as
               if (newVM.ContentTemplatedText != null && !newVM.ContentTemplatedText.IsEmpty)
               {
                  newVM.Initialize(PageWatermarkFeatureModel.OptionTemplatedText, this, null, null, Context);
               }
               else if (newVM.ContentExclude != null && (exclude = !newVM.ContentExclude.IsEmpty))
               {
                  newVM.Initialize(PageWatermarkFeatureModel.OptionExclude, this, null, null, Context);
               }
               else if (newVM.ContentText != null && !newVM.ContentText.IsEmpty)
               {
                  newVM.Initialize(PageWatermarkFeatureModel.OptionText, this, null, null, Context);
               }
               else if (newVM.ContentImage != null && !newVM.ContentImage.IsEmpty)
               {
                  newVM.Initialize(PageWatermarkFeatureModel.OptionImage, this, null, null, Context);
               }
               else
               {
                  // Content of no recognized kind becomes a null watermark with no model.
                  newVM.Initialize(null, this, null, null, Context);
                  newVM.Content = WatermarkOptionViewModel.NullWatermark.Instance;
               }
               if (newVM.ContentExclude != null && !newVM.ContentExclude.IsEmpty)
               {
                  //add to front so it is seen as default
                  Options.Insert(0, newVM);
                  DefaultOption = newVM;
               }
               else
               {

                  //add to internal list
                  Options.Add(newVM);
               }
            }
         }
         if (!exclude)
         {
            AddNullWatermarkViewModel();
         }
         OnPropertyChanged("Options");
      }

      protected virtual void PopulateTemplatedWMText()
      {
         // Each call appends the fetched templates and initializes every one. Repeated calls on a
         // non-empty list would therefore add duplicates.
         if (m_templatedWMList == null)
         {
            m_templatedWMList = new List<TemplatedOption>();
         }

         var templWM = Context.Fetch<TemplatedWatermark>("TemplatedWatermark");
         if (templWM != null)
         {
            foreach (TemplatedOption item in templWM.TemplatedOptions)
            {
               item.Initialize(item.Name, Context);
               m_templatedWMList.Add(item);
            }
         }
      }

      protected void UpdateParentSelectedOption()
      {
         // Reads the base value so the lazy getter, which itself calls this method, is not
         // re-entered. Templated text is tested before plain text, so a watermark reporting both
         // maps to "lorriria:TemplateText".
         var wo = base.SelectedOption as WatermarkOptionViewModel;
         if (wo == null || wo.IsEmpty || wo.IsExclude)
         {
            Parent.SelectedOption = Parent.Options["lorriria:Exclude"];
         }
         else if (wo.IsTemplatedText)
         {
            Parent.SelectedOption = Parent.Options["lorriria:TemplateText"];
         }
         else if (wo.IsText)
         {
            // The text option takes the parent name's own prefix; for example, a parent named
            // "p:Watermark" selects "p:Text".
            Parent.SelectedOption = Parent.Options[Parent.Name.Split(':')[0] + ":Text"];
         }
         else
         {
            Parent.SelectedOption = Parent.Options["lorriria:Image"];
         }
      }

      private IWatermarkOptionViewModel OptionToRestore
      {
         get
         {
            return m_optionToRestore;
         }
         set
         {
            m_optionToRestore = value;
         }
      }
      #endregion
   }
}
