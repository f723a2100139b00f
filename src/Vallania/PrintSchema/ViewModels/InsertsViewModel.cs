/*
 * Drives an inserts feature that mirrors its parent feature's options through proxies and steers
 * two companion exception features and their page-list parameters. BlankBefore or BlankAfter make
 * the blank sheet exception and DocumentExceptionPages1 the active pair; any other selection makes
 * the media exception and DocumentExceptionPages2 active. Changing the selection resets or sets
 * the companions and re-announces the derived properties, while Pages validates user input before
 * writing it to the active parameter. Conflicts tie NoInsertPages, the odd and even page usages
 * and the media size to those companions.
 */
using System;
using System.Text.RegularExpressions;
using System.ComponentModel;
using Vallania.Conflicts;

namespace Vallania.PrintSchema.ViewModels
{
    public class InsertsViewModel : FeatureViewModelBase
    {
        public IParameterViewModel BlankPagesException
        {
            get
            {
                // This and the three getters below look up their companion once and cache it. A
                // null lookup is not cached, so it repeats until something is found.
                return m_blankPagesExceptions ?? (m_blankPagesExceptions = this.Context.PrintQueueData.Parameters["lorriria:DocumentExceptionPages1"]);
            }
        }

        public IFeatureViewModel BlankException
        {
            get
            {
                return m_blankExceptions ?? (m_blankExceptions = this.Context.PrintQueueData.Features["lorriria:DocumentBlankSheetException1"]);
            }
        }

        public IParameterViewModel MediaPagesException
        {
            get
            {
                return m_mediaPagesExceptions ?? (m_mediaPagesExceptions = this.Context.PrintQueueData.Parameters["lorriria:DocumentExceptionPages2"]);
            }
        }

        public IFeatureViewModel MediaException
        {
            get
            {
                return m_mediaExceptions ?? (m_mediaExceptions = this.Context.PrintQueueData.Features["lorriria:DocumentMediaException1"]);
            }
        }

        public bool IsBlankFeature
        {
            // Decides the active pair for ExceptionFeature, ExceptionParameter and Pages. Both
            // options are read without a null check, so both must be in the mirrored option list.
            get { return this.Options["lorriria:BlankBefore"].IsSelected || this.Options["lorriria:BlankAfter"].IsSelected; }
        }

        public IFeatureViewModel ExceptionFeature
        {
            get
            {
                return (this.IsBlankFeature) ? this.BlankException : this.MediaException;
            }
        }

        public IParameterViewModel ExceptionParameter
        {
            get 
            {
                return (this.IsBlankFeature) ? this.BlankPagesException : this.MediaPagesException;
            }
        }

        public string Pages
        {
            get
            {
                return (string)this.ExceptionParameter.Value;
            }
            set
            {
                // Reads through ExceptionParameter, so the value checked and written belongs to
                // whichever pair is active at this moment.
                var oldValue = (string)this.ExceptionParameter.Value;
                if (value != oldValue)
                {
                    var approved = false;
                    // An empty string is accepted without the length and format checks, which
                    // clears the page list.
                    if (string.Empty.Equals(value))
                    {
                        // Empty strings are valid
                        approved = true;
                    }
                    else if (value.Length <= ((IStringParameterViewModel)this.ExceptionParameter).MaxLength)
                    {
                        // Only input within the parameter's MaxLength goes on to the format check;
                        // longer input is rejected outright.
                        approved = true;
                        var valueStr = value;
                        // Only one trailing comma is removed, so input still being typed, such as
                        // '1,3,', passes. '1,,' becomes '1,' and then fails on its empty last
                        // entry.
                        if (valueStr.EndsWith(","))
                        {
                            // strip out trailing comma before splitting
                            valueStr = valueStr.Remove(valueStr.Length - 1);
                        }
                        var pages = valueStr.Split(',');
                        if (m_PagesRegex == null)
                        {
                            // Built once on first use and reused. Each entry must be one or more
                            // digits, so '1,3,5' passes while '1-3', ' 2' or an empty entry
                            // between commas fails.
                            m_PagesRegex = new Regex(@"^\d+$");
                        }
                        try
                        {
                            foreach (var numString in pages)
                            {
                                // Stops at the first entry that fails, leaving approved false.
                                approved = m_PagesRegex.IsMatch(numString);
                                if (!approved)
                                {
                                    break;
                                }
                            }
                        }
                        catch (Exception)
                        {
                            approved = false;
                        }
                    }
                    if (approved)
                    {
                        ((IStringParameterViewModel)this.ExceptionParameter).Value = value;
                    }
                    else
                    {
                        // Rejected input is not stored. Raising Pages makes bound views read back
                        // the stored value, discarding the typed text.
                        this.OnPropertyChanged("Pages");
                    }
                }
            }
        }

        public override IOptionViewModel SelectedOption
        {
            get
            {
                return base.SelectedOption;
            }
            set
            {
                base.SelectedOption = value;
                // The base selection is applied first so that the IsSelected checks below see the
                // new option.
                if (this.Options["lorriria:NoInsertPages"].IsSelected)
                {
                    // NoInsertPages clears both page lists and returns both companions to their
                    // defaults. This branch does not raise ExceptionFeature or ExceptionParameter.
                    this.BlankPagesException.Value = "";
                    this.BlankException.SelectedOption = this.BlankException.DefaultOption;
                    this.MediaPagesException.Value = "";
                    this.MediaException.SelectedOption = this.MediaException.DefaultOption;
                }
                else
                {
                    if (this.Options["lorriria:BlankAfter"].IsSelected)
                    {
                        this.BlankException.SelectedOption = this.BlankException.Options["lorriria:AfterExceptionPages"];
                        // Blank insertion selects the matching before or after page exception and
                        // returns the media exception to its default, so only the blank pair stays
                        // in effect.
                        this.MediaException.SelectedOption = this.MediaException.DefaultOption;

                    }
                    else if (this.Options["lorriria:BlankBefore"].IsSelected)
                    {
                        this.BlankException.SelectedOption = this.BlankException.Options["lorriria:BeforeExceptionPages"];
                        this.MediaException.SelectedOption = this.MediaException.DefaultOption;

                    }
                    else if (this.Options["lorriria:MediaChange"].IsSelected)
                    {
                        // A media change resets the blank exception but leaves the media
                        // exception's selection as it is.
                        this.BlankException.SelectedOption = this.BlankException.DefaultOption;
                    }
                    this.OnPropertyChanged("ExceptionFeature");
                    this.OnPropertyChanged("ExceptionParameter");
                }

                // Raised for every selection because the active parameter behind Pages may have
                // changed.
                this.OnPropertyChanged("Pages");

            }
        }


        protected override void InitializeConflicts()
        {
            // Each companion feature that exists gets a two-way conflict with the NoInsertPages
            // option. When its page parameter also exists, the odd-page and even-page usages and
            // NoInsertPages each conflict one way with that parameter.
            var blankSheetException = this.Context.PrintQueueData.Features[
                                        Constants.Features.LORRIRIA.DocumentBlankSheetException1];

            var blankExceptionPages = this.Context.PrintQueueData.Parameters[
                                            Constants.Parameters.LORRIRIA.DocumentExceptionPages1];
            if(blankSheetException != null)
            {
                blankSheetException.AddTwoWayConflict(new Conflict( this.Options["lorriria:NoInsertPages"],
                                                                    PrintSchemaConstrainedSetting.PrintTicket));

                if (blankExceptionPages != null)
                {
                    blankSheetException.SubFeatures["lorriria:ExceptionUsage"].Options["lorriria:OddPages"].AddOneWayConflict(new Conflict( blankExceptionPages,
                                                                                                                PrintSchemaConstrainedSetting.PrintTicket));
                    blankSheetException.SubFeatures["lorriria:ExceptionUsage"].Options["lorriria:EvenPages"].AddOneWayConflict(new Conflict( blankExceptionPages,
                                                                                                                PrintSchemaConstrainedSetting.PrintTicket));
                    if (this.Options["lorriria:NoInsertPages"] != null)
                    {
                        this.Options["lorriria:NoInsertPages"].AddOneWayConflict(new Conflict( blankExceptionPages,
                                                                                                                    PrintSchemaConstrainedSetting.PrintTicket));
                    }

                    // The current selections are registered again so that the conflicts just added
                    // take effect on the existing state.
                    if (blankSheetException.SubFeatures["lorriria:ExceptionUsage"].SelectedOption != null)
                    {
                        blankSheetException.SubFeatures["lorriria:ExceptionUsage"].SelectedOption.RegisterConflicts();
                    }
                }
                if (blankSheetException.SelectedOption != null)
                {
                    blankSheetException.SelectedOption.RegisterConflicts();
                }
            }
            var mediaException = this.Context.PrintQueueData.Features[
                                    Constants.Features.LORRIRIA.DocumentMediaException1];
            var mediaExceptionPages = this.Context.PrintQueueData.Parameters[
                                            Constants.Parameters.LORRIRIA.DocumentExceptionPages2];
            if (mediaException != null)
            {
                mediaException.AddTwoWayConflict(new Conflict(  this.Options["lorriria:NoInsertPages"],
                                                                PrintSchemaConstrainedSetting.PrintTicket));

                if (mediaExceptionPages != null)
                {
                    mediaException.SubFeatures["lorriria:ExceptionUsage"].Options["lorriria:OddPages"].AddOneWayConflict(new Conflict(   mediaExceptionPages,
                                                                                                                PrintSchemaConstrainedSetting.PrintTicket));
                    mediaException.SubFeatures["lorriria:ExceptionUsage"].Options["lorriria:EvenPages"].AddOneWayConflict(new Conflict(    mediaExceptionPages,
                                                                                                                PrintSchemaConstrainedSetting.PrintTicket));
                    if (this.Options["lorriria:NoInsertPages"] != null)
                    {
                        this.Options["lorriria:NoInsertPages"].AddOneWayConflict(new Conflict(   mediaExceptionPages,
                                                                                                            PrintSchemaConstrainedSetting.PrintTicket));
                    }

                    if (mediaException.SubFeatures["lorriria:ExceptionUsage"].SelectedOption != null)
                    {
                        mediaException.SubFeatures["lorriria:ExceptionUsage"].SelectedOption.RegisterConflicts();
                    }
                }
                // MediaChange additionally conflicts one way with the media exception's MediaSize
                // sub-feature when both exist.
                if ((mediaException.SubFeatures["lorriria:MediaSize"] != null) && (this.Options["lorriria:MediaChange"] != null))
                {
                    this.Options["lorriria:MediaChange"].AddOneWayConflict( new Conflict(  mediaException.SubFeatures["lorriria:MediaSize"],
                                                                                                     PrintSchemaConstrainedSetting.PrintTicket));
                }

                if (mediaException.SelectedOption != null)
                {
                    mediaException.SelectedOption.RegisterConflicts();
                }
            }


            // The feature's own selection is registered last, after every companion conflict has
            // been attached.
            if (this.SelectedOption != null)
            {
                this.SelectedOption.RegisterConflicts();
            }
        }

        protected override void InitializeSettings()
        {
            base.InitializeSettings();

            // Mirrors each parent selection change by looking up the proxy with the same Name.
            // That assignment runs this class's SelectedOption setter, including its resets.
            this.Parent.PropertyChanged += (object o, PropertyChangedEventArgs e) =>
                {
                    if (e.PropertyName.Equals("SelectedOption"))
                    {
                        this.SelectedOption = this.Options[this.Parent.SelectedOption.Name];
                    }
                };
        }

        protected override void PopulateOptions()
        {
            this.Options = this.BuildOptionList();
            foreach (IOptionViewModel option in this.Parent.Options)
            {
                // Wraps each parent option in a proxy, which lets the parent's selection be
                // mirrored here by name.
                this.Options.Add(new OptionProxyViewModel(this, option));
            }
        }

        private Regex m_PagesRegex;
        private IFeatureViewModel m_blankExceptions;
        private IParameterViewModel m_blankPagesExceptions;
        private IFeatureViewModel m_mediaExceptions;
        private IParameterViewModel m_mediaPagesExceptions;
    }
}
