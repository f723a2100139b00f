/*
 * Models a page watermark feature whose options are image, text or templated text, each exposing
 * typed parameters, with a placement sub feature that exposes offsets. PopulateOptions and
 * PopulateSubFeatures choose the nested model classes by qualified name, and the typed accessors
 * cast out of the generic Options, SubFeatures and Parameters collections, so both sides must stay
 * in step. AddToTicket builds the ticket from the caps when none exists, seeding each sub feature
 * with its first option, then rebuilds the sub feature models. Parameter keys join the parent
 * feature's Name or BaseName with a fixed suffix.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Vallania.Extensions;

namespace Vallania.PrintSchema.Models.Custom
{
    public class PageWatermarkFeatureModel : FeatureModel
    {

        /// <summary>
        /// Return the placement options
        /// </summary>
        public virtual PlacementSubfeatureModel SubFeaturePlacement
        {
            get
            {
                // The cast holds because PopulateSubFeatures builds a PlacementSubfeatureModel for
                // the placement base name; any other model under that key raises
                // InvalidCastException.
                return (PlacementSubfeatureModel)this.SubFeatures[ Constants.Features.LORRIRIA.Placement ];
            }
        }
        
        public virtual ImageOptionModel OptionImage
        {
            get
            {
                // PopulateOptions creates an ImageOptionModel only for an option whose translated
                // QName is lorriria:Image.
                return (ImageOptionModel)this.Options["lorriria:Image"];
            }
        }

        public virtual TextOptionModel OptionText
        {
            get
            {
                // The key keeps this feature's namespace prefix, so a Name of abc:Mark gives
                // abc:Text. The cast succeeds when that option was built as a TextOptionModel,
                // which PopulateOptions does for psk:Text and lorriria:TemplateText.
                return (TextOptionModel)this.Options[this.Name.Split(':')[0] + ":Text"];
            }
        }

        public virtual TextOptionModel OptionTemplatedText
        {
            get
            {
                return (TextOptionModel)this.Options["lorriria:TemplateText"];
            }
        }

        public virtual OptionModel OptionExclude
        {
            get
            {
                // Any option created here fits this cast, since every model PopulateOptions builds
                // derives from OptionModel.
                return (OptionModel)this.Options["lorriria:Exclude"];
            }
        }

        public override void AddToTicket()
        {
            // Returns at once when a ticket exists, so repeated calls add nothing.
            if (this.UserTicket != null) return;

            // Only a root-level feature creates its ticket; a feature with a parent throws
            // InvalidOperationException before anything changes.
            if (this.Parent != null)
            {
                throw new InvalidOperationException("This feature should not exist at root level!");
            }

            // The new ticket copies the caps element's name and attributes but none of its
            // children.
            this.UserTicket = new XElement(this.Caps.Name);

            this.UserTicket.Add(this.Caps.Attributes().ToArray());

            /* Create new empty UserTicket section for each sub feature */
            foreach (var subFeature in GetCapsSubFeatures())
            {
                XElement featureTicket = new XElement(subFeature.Name);
                featureTicket.Add(subFeature.Attributes().ToArray());
                // Each sub feature starts with a filtered clone of its first caps option, so it
                // carries a selection from the start; First() throws InvalidOperationException
                // when a sub feature has no options.
                XElement cloneOption = (subFeature.GetOptions().First()).FilteredClone();
                featureTicket.Add(cloneOption);

                /* 
                 * Determine whether the psuedo feature component consists of a main feature
                 * with a corresponding sub feature alteration nested within it.
                 * If so, include the caps-level sub feature entry within the existing user ticket
                 * upon the caps-level main item that encompasses it.
                 */
                if (String.IsNullOrEmpty(featureTicket.GetName().NamedDetails().ParentName))
                {
                    // A sub feature whose name has no parent part nests inside this feature's
                    // ticket.
                    this.UserTicket.Add(featureTicket);
                }
                else
                {
                    // Otherwise the section goes to the root user ticket, replacing any feature
                    // already there with the same qualified name so it is not duplicated.
                    XElement existingFeatureTicket = this.Context.PrintQueueData.UserTicket.GetFeature(subFeature.GetQName());
                    if (existingFeatureTicket != null)
                    {
                        existingFeatureTicket.ReplaceWith(featureTicket);
                    }
                    else
                    {
                        this.Context.PrintQueueData.UserTicket.Add(featureTicket);
                    }
                }
            }
            // This feature's ticket is attached to the root only after its nested sub feature
            // sections are in place.
            this.Context.PrintQueueData.UserTicket.Add(this.UserTicket);

            // SubFeatures is rebuilt so each sub feature model is initialised again with whatever
            // GetSubFeatureTicket returns now that the sections exist.
            this.PopulateSubFeatures();
        }


        #region ICapsModel implementation.

        protected override void PopulateOptions()
        {
            // Picks a model per caps option by translated QName: TextOptionModel for psk:Text and
            // lorriria:TemplateText, ImageOptionModel for lorriria:Image, OptionModel otherwise.
            // These choices back the casts in OptionText, OptionTemplatedText and OptionImage.
            this.Options = new NamedItemList<IOptionModel>(
                this.Caps.GetOptions().Select(o =>
                    {
                        IOptionModel option;

                        if (o.GetTranslatedQName() == "psk:Text" || o.GetTranslatedQName() == "lorriria:TemplateText")
                        {
                            option = new TextOptionModel();
                        }
                        else if (o.GetTranslatedQName() == "lorriria:Image")
                        {
                            option = new ImageOptionModel();
                        }
                        else
                        {
                            option = new OptionModel();
                        }

                        option.Initialize(o, this, Context);
                        return option;
                    })
            );
        }

        protected override void PopulateSubFeatures()
        {
            this.SubFeatures =
                new NamedItemList<IFeatureModel>(
                    GetCapsSubFeatures().Select(sf =>
                        {
                            IFeatureModel subFeature;
                            XElement ticket = this.GetSubFeatureTicket(sf);

                            // Only the placement sub feature gets PlacementSubfeatureModel, the
                            // type SubFeaturePlacement casts to.
                            if (sf.GetBaseName() == Constants.Features.Placement)
                            {
                                subFeature = new PlacementSubfeatureModel();
                            }
                            else
                            {
                                subFeature = new FeatureModel();
                            }

                            subFeature.Initialize(sf, ticket, this, Context);
                            return subFeature;
                        })
                );
        }

        #endregion

        #region Page Watermark Base Option Model
        /// <summary>
        /// Shared base for the image and text options, giving both border and transparency
        /// parameters. Border settings come from the queue-wide Context.PrintQueueData.Parameters,
        /// where ?.Model turns a missing entry into null, while Transparency reads this option's
        /// own Parameters.
        /// </summary>
        public class BaseOptionModel : OptionModel
        {
            public IIntegerParameterModel BorderOffset
            {
                get
                {
                    // With a parent BaseName of Mark, the key is lorriria:MarkBorderOffset.
                    return (IIntegerParameterModel)this.Context.PrintQueueData.Parameters["lorriria:" + this.Parent.BaseName + "BorderOffset"]?.Model;
                }
            }
            public IIntegerParameterModel BorderWidth
            {
                get
                {
                    return (IIntegerParameterModel)this.Context.PrintQueueData.Parameters["lorriria:" + this.Parent.BaseName + "BorderWidth"]?.Model;
                }
            }
            public IIntegerParameterModel BorderDashLength
            {
                get
                {
                    return (IIntegerParameterModel)this.Context.PrintQueueData.Parameters["lorriria:" + this.Parent.BaseName + "BorderDashLength"]?.Model;
                }
            }
            public IIntegerParameterModel Transparency
            {
                get
                {
                    // Unlike the border keys, this one uses the parent's full Name: a Name of
                    // abc:Mark gives abc:MarkTransparency.
                    return (IIntegerParameterModel)this.Parameters[this.Parent.Name + "Transparency"];
                }
            }
        }
        #endregion
        #region Page Watermark Image Option Model

        /// <summary>
        /// Image option whose parameter keys are lorriria: plus the parent feature's BaseName plus
        /// a suffix such as ImageFile or ImageAngle, all read from this option's Parameters.
        /// </summary>
        public class ImageOptionModel : BaseOptionModel
        {
            public IStringParameterModel File
            {
                get
                {
                    return (IStringParameterModel)this.Parameters["lorriria:" + this.Parent.BaseName + "ImageFile"];
                }
            }
            public IStringParameterModel ImageData
            {
                get
                {
                    return (IStringParameterModel)this.Parameters["lorriria:" + this.Parent.BaseName + "ImageData"];
                }
            }
            public IIntegerParameterModel ScaleHeight
            {
                get
                {
                    return (IIntegerParameterModel)this.Parameters["lorriria:" + this.Parent.BaseName + "ImageScaleHeight"];
                }
            }
            public IIntegerParameterModel ScaleWidth
            {
                get
                {
                    return (IIntegerParameterModel)this.Parameters["lorriria:" + this.Parent.BaseName + "ImageScaleWidth"];
                }
            }
            public IIntegerParameterModel Angle
            {
                get
                {
                    return (IIntegerParameterModel)this.Parameters["lorriria:" + this.Parent.BaseName + "ImageAngle"];
                }
            }
        }
        #endregion
        #region Page Watermark Text Option Model
        /// <summary>
        /// Text option with two key forms: Angle, Color, FontSize and Text join the parent's full
        /// Name with a suffix, while the rest use lorriria: plus the parent's BaseName, so both the
        /// feature's Name and BaseName shape these lookups.
        /// </summary>
        public class TextOptionModel : BaseOptionModel
        {
            public IIntegerParameterModel Angle
            {
                get
                {
                    return (IIntegerParameterModel)this.Parameters[this.Parent.Name + "TextAngle"];
                }
            }
            public IIntegerParameterModel Bold
            {
                get
                {
                    return (IIntegerParameterModel)this.Parameters["lorriria:" + this.Parent.BaseName + "TextBold"];
                }
            }
            public IStringParameterModel Color
            {
                get
                {
                    return (IStringParameterModel)this.Parameters[this.Parent.Name + "TextColor"];
                }
            }
            public IStringParameterModel Font
            {
                get
                {
                    return (IStringParameterModel)this.Parameters["lorriria:" + this.Parent.BaseName + "TextFont"];
                }
            }
            public IStringParameterModel FontData
            {
                get
                {
                    return (IStringParameterModel)this.Parameters["lorriria:" + this.Parent.BaseName + "TextFontData"];
                }
            }
            public IIntegerParameterModel FontSize
            {
                get
                {
                    return (IIntegerParameterModel)this.Parameters[this.Parent.Name + "TextFontSize"];
                }
            }
            public IIntegerParameterModel Italic
            {
                get
                {
                    return (IIntegerParameterModel)this.Parameters["lorriria:" + this.Parent.BaseName + "TextItalic"];
                }
            }
            public IIntegerParameterModel Outline
            {
                get
                {
                    return (IIntegerParameterModel)this.Parameters["lorriria:" + this.Parent.BaseName + "TextOutline"];
                }
            }
            public IIntegerParameterModel RightToLeft
            {
                get
                {
                    return (IIntegerParameterModel)this.Parameters["lorriria:" + this.Parent.BaseName + "TextRightToLeft"];
                }
            }
            public IStringParameterModel Text
            {
                get
                {
                    return (IStringParameterModel)this.Parameters[this.Parent.Name + "TextText"];
                }
            }
        }
        #endregion
        #region Placement SubFeature Model
        public class PlacementSubfeatureModel : FeatureModel
        {
            /// <summary>
            /// Every placement option is wrapped as PlacementOptionModel, so the offset accessors
            /// exist on each one.
            /// </summary>
            protected override void PopulateOptions()
            {
                this.Options = new NamedItemList<IOptionModel>(
                    Caps.GetOptions().Select(o =>
                        {
                            PlacementOptionModel option = new PlacementOptionModel();
                            option.Initialize(o, this, Context);
                            return option;
                        })
                );
            }

            /// <summary>
            /// Offset keys go two parents up: the option's parent is the placement sub feature,
            /// whose parent is the watermark feature, so a watermark BaseName of Mark gives
            /// lorriria:MarkPlacementOffsetHeight.
            /// </summary>
            public class PlacementOptionModel : OptionModel
            {
                public IIntegerParameterModel OffsetHeight
                {
                    get
                    {
                        return (IIntegerParameterModel)this.Parameters["lorriria:" + this.Parent.Parent.BaseName + "PlacementOffsetHeight"];
                    }
                }
                public IIntegerParameterModel OffsetWidth
                {
                    get
                    {
                        return (IIntegerParameterModel)this.Parameters["lorriria:" + this.Parent.Parent.BaseName + "PlacementOffsetWidth"];
                    }
                }
            }
        }
        #endregion
    }
}
