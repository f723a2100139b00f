/*
 * Chooses concrete print-schema model and view-model classes for capability features, options and
 * parameters, and initializes them. The model builders read a translated qualified name from a
 * capability XML element, compare it against feature-name constants to pick a specialised class,
 * and initialize the class from the capability and print ticket elements. The view-model builders
 * take an already built model and add display-name and help-text overrides from GetOverrideObjects
 * and an image resource id from the print queue data. BuildExtendedViewModel and
 * BuildCustomFeaturesViewModel add further view models on top of existing features, tagged with
 * fixed "vm:" identifiers. One shared factory is exposed through Instance.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Vallania.DriverProperties;
using Vallania.Overrides;
using Vallania.Xml;
using Vallania.PrintSchema;
using Vallania.PrintSchema.Models;
using Vallania.PrintSchema.Models.Custom;
using Vallania.PrintSchema.ViewModels;
using Vallania.PrintSchema.ViewModels.NUp;

namespace Vallania
{
    public class ModelViewModelFactory : IModelViewModelFactory
    {
        /// <summary>
        /// Holds the shared factory; it stays null until Instance is first read, and that first
        /// read creates it.
        /// </summary>
        private static IModelViewModelFactory INSTANCE;


        public static IModelViewModelFactory Instance
        {
            get { return INSTANCE ?? (INSTANCE = new ModelViewModelFactory()); }
        }


        /// <summary>
        /// Picks the view-model class by the model's name, then initializes it with override
        /// objects and an image id. A null model yields a null name, which falls through to
        /// FeatureViewModelBase. Some classes serve two names: front and back covers both get
        /// CoverViewModel, and document and job N-up both get NUpFeatureViewModel.
        /// </summary>
        public virtual IFeatureViewModel BuildFeature(IFeatureViewModel parent, IFeatureModel model, IContext context)
        {
            IFeatureViewModel featureViewModel = null;

            string name = model == null ? null : model.Name;

            if (name == Constants.Features.LORRIRIA.DocumentInterleaves)
            {
                featureViewModel = new InterleavesViewModel();
            }
            else if (name == Constants.Features.LORRIRIA.DocumentCoverFront || name == Constants.Features.LORRIRIA.DocumentCoverBack)
            {
                featureViewModel = new CoverViewModel();
            }
            else if (name == Constants.Features.LORRIRIA.DocumentBlankSheetException1 || name == Constants.Features.LORRIRIA.DocumentMediaException1)
            {
                featureViewModel = new PaperViewModel();
            }
            else if (name == Constants.Features.PSK.DocumentNUp || name == Constants.Features.PSK.JobNUpAllDocumentsContiguously)
            {
                featureViewModel = new NUpFeatureViewModel();
            }
            else if (name == Constants.Features.LORRIRIA.JobUserResolution)
            {
                featureViewModel = new ResolutionViewModel();
            }
            else if (name == Constants.Features.PSK.PageMediaSize)
            {
                featureViewModel = new PageMediaSizeViewModel();
            }
            else if (name == Constants.Features.PSK.JobDuplexAllDocumentsContiguously)
            {
                featureViewModel = new DuplexViewModel();
            }
            else if (name == Constants.Features.LORRIRIA.DocumentOverlay)
            {
                featureViewModel = new OverlayFeatureViewModel();
            }
            else if (name == Constants.Features.PSK.PagePoster)
            {
                featureViewModel = new PosterViewModel();
            }
            else if (name == Constants.Features.PSK.PageScaling)
            {
                featureViewModel = new PageScalingPublicViewModelVer2();
            }
            else if (name == Constants.Features.LORRIRIA.PageScaling5)
            {
                featureViewModel = new PageScaleViewModelVer2();
            }
            else if (name == Constants.Features.LORRIRIA.JobDestination)
            {
                featureViewModel = new DestinationViewModel();
            }
            else
            {
                featureViewModel = new FeatureViewModelBase();
            }
            
            // GetOverrideObjects accepts a null model and then returns empty overrides, so the
            // view model always receives a non-null override holder.
            IViewModelOverrideObjects overrideObjs = GetOverrideObjects(context, model);

            // Load the image resource id
            string imageResourceID = context.PrintQueueData.GetImageResourceIDForModel(context, model, ElementHint.feature);

            if (featureViewModel != null)
            {
                // The third argument is null here, while the extended and custom view models pass
                // a "vm:" identifier in this position.
                featureViewModel.Initialize(model, parent, null, overrideObjs.DisplayNameObj, context, overrideObjs.HelpTextObj, imageResourceID);
            }

            return featureViewModel;
        }


        /// <summary>
        /// Picks the model class from the translated qualified name of the capability element.
        /// PaperModel covers several unrelated features, including covers, interleaves, insert
        /// pages, page scaling, poster and binding. Any name not listed gets a plain FeatureModel.
        /// </summary>
        public virtual IFeatureModel BuildFeatureModel(XElement capElement, XElement ptElement, IFeatureModel parent, IContext context)
        {
            IFeatureModel featureModel = null;

            string name = capElement.GetTranslatedQName();

            if (name == Constants.Features.PSK.DocumentNUp || name == Constants.Features.PSK.JobNUpAllDocumentsContiguously)
            {
                featureModel = new NUpModel();
            }
            else if (name == Constants.Features.LORRIRIA.DocumentCoverFront || name == Constants.Features.LORRIRIA.DocumentCoverBack || name == Constants.Features.LORRIRIA.DocumentInterleaves || name == Constants.Features.LORRIRIA.DocumentInsertPages)
            {
                featureModel = new PaperModel();
            }
            else if (name == Constants.Features.PSK.PageMediaSize)
            {
                featureModel = new MediaSizeFeatureModel();
            }
            else if (name == Constants.Features.PSK.PageScaling)
            {
                featureModel = new PaperModel();
            }
            else if (name == Constants.Features.PSK.PagePoster || name == Constants.Features.PSK.DocumentBinding)
            {
                featureModel = new PaperModel();
            }
            else if (name == Constants.Features.PSK.PageWatermark || name == Constants.Features.LORRIRIA.PageWatermark1 || name == Constants.Features.LORRIRIA.PageWatermark2)
            {
                featureModel = new PageWatermarkFeatureModel();
            }
            else if (name == Constants.Features.PSK.PageOutputColor)
            {
                featureModel = new ColorModel();
            }
            else if (name == Constants.Features.LORRIRIA.DocumentOverlay)
            {
                featureModel = new OverlayModel();
            }
            else
            {
                featureModel = new FeatureModel();
            }

            // Every branch assigns a model, so Initialize always runs. It receives the capability
            // element, the print ticket element and the parent.
            featureModel.Initialize(capElement, ptElement, parent, context);
            
            return featureModel;
        }


        /// <summary>
        /// Options are not specialised by name. Every option becomes an OptionModel that is
        /// initialized from its own capability and ticket elements.
        /// </summary>
        public IOptionModel BuildOptionModel(XElement capElement, XElement ptElement, IFeatureModel parentModel, IContext context)
        {
            OptionModel optionModel = new OptionModel();

            optionModel.Initialize(capElement, ptElement, parentModel, context);

            return optionModel;
        }


        /// <summary>
        /// Builds the view model for a single option. When the option has no image of its own, it
        /// uses the icon of its parent feature.
        /// </summary>
        public virtual IOptionViewModel BuildOptionViewModel(IFeatureViewModel parentViewModel, IOptionModel model, IContext context)
        {
            OptionViewModelBase optionViewModel = new OptionViewModelBase();

            IViewModelOverrideObjects overrideObjs = GetOverrideObjects(context, model);

            // Load the image resource id
            string imageResourceID = context.PrintQueueData.GetImageResourceIDForModel(context, model, ElementHint.option);

            // If the option doesn't have an image, default to the feature image
            if (string.IsNullOrEmpty(imageResourceID) && parentViewModel != null)
            {
                imageResourceID = parentViewModel.IconResourceID;
            }
            
            optionViewModel.Initialize(model, parentViewModel, null, overrideObjs.DisplayNameObj, context, overrideObjs.HelpTextObj, imageResourceID);

            return optionViewModel;
        }


        /// <summary>
        /// ParameterViewModel.Construct chooses the concrete parameter view model. Unlike features
        /// and options, no image resource id is looked up or passed in.
        /// </summary>
        public virtual IParameterViewModel BuildParameter(IFeatureViewModel parent, IParameterModel model, IContext context)
        {
            IViewModelOverrideObjects overrideObjs = GetOverrideObjects(context, model);

            return ParameterViewModel.Construct(model, parent, context, null, overrideObjs.DisplayNameObj, overrideObjs.HelpTextObj);
        }


        /// <summary>
        /// Construct receives only the elements and context, so the parent is attached by the
        /// Initialize call that follows.
        /// </summary>
        public IParameterModel BuildParameterModel(XElement capElement, XElement ptElement, IFeatureModel parent, IContext context)
        {
            IParameterModel parameterModel = ParameterModel.Construct(capElement, ptElement, context);

            parameterModel.Initialize(capElement, ptElement, parent, context);
            
            return parameterModel;
        }


        /// <summary>
        /// Builds an extra view model that sits over an existing feature view model and shares its
        /// model. The result is null for any name not listed. For the names that are listed,
        /// parentFeature must be non-null, because its Model is read.
        /// </summary>
        public virtual IFeatureViewModel BuildExtendedViewModel(XElement capElement, XElement ptElement, IFeatureViewModel parentFeature, IContext context)
        {
            IFeatureViewModel featureViewModel = null;
            
            var name = capElement.GetTranslatedQName();
            
            if (name == Constants.Features.PSK.PageWatermark)
            {
                // The standard watermark uses the Ver2 class. The header and footer watermarks
                // below use WatermarkFeatureViewModel and differ only in their "vm:" identifier.
                featureViewModel = new WatermarkFeatureViewModelVer2();
                featureViewModel.Initialize(parentFeature.Model, parentFeature, "vm:Watermark", null, context, null);
            }
            else if (name == Constants.Features.LORRIRIA.PageWatermark1)
            {
                featureViewModel = new WatermarkFeatureViewModel();
                featureViewModel.Initialize(parentFeature.Model, parentFeature, "vm:HeaderWatermark", null, context, null);
            }
            else if (name == Constants.Features.LORRIRIA.PageWatermark2)
            {
                featureViewModel = new WatermarkFeatureViewModel();
                featureViewModel.Initialize(parentFeature.Model, parentFeature, "vm:FooterWatermark", null, context, null);
            }
            else if (name == Constants.Features.PSK.DocumentBinding)
            {
                featureViewModel = new BindingViewModel();
                featureViewModel.Initialize(parentFeature.Model, parentFeature, "vm:Binding", null, context, null);
            }
            else if (name == Constants.Features.PSKV11.JobPasscode)
            {
                featureViewModel = new JobPasscodeViewModel();
                featureViewModel.Initialize(parentFeature.Model, parentFeature, "vm:JobPasscode", null, context, null);
            }
            
            return featureViewModel;
        }


        /// <summary>
        /// Builds at most two view models that have no capability element of their own. Each one
        /// depends on an existing feature being found in PrintQueueData.Features. The list is empty
        /// when neither feature is present, and insert pages come before N-up binding when both
        /// are.
        /// </summary>
        public virtual IEnumerable<IFeatureViewModel> BuildCustomFeaturesViewModel(IContext context)
        {
            List<IFeatureViewModel> ret = new List<IFeatureViewModel>();

            // A null result means the queue does not expose insert pages, so the inserts view
            // model is skipped.
            IFeatureViewModel featureViewModel = context.PrintQueueData.Features[Constants.Features.LORRIRIA.DocumentInsertPages];
            if (featureViewModel != null)
            {
                IFeatureModel model = featureViewModel.Model;
                IViewModelOverrideObjects overrideObjs = GetOverrideObjects(context, model);

                // Load the image resource id
                string imageResourceID = context.PrintQueueData.GetImageResourceIDForModel(context, model, ElementHint.feature);
                
                InsertsViewModel insertsVM = new InsertsViewModel();
                // The inserts view model wraps the existing insert-pages feature view model as its
                // parent and reuses its model, overrides and image.
                insertsVM.Initialize(model, featureViewModel, "vm:DocumentInsertPages", overrideObjs.DisplayNameObj, context, overrideObjs.HelpTextObj, imageResourceID);
                ret.Add(insertsVM);
            }

            // featureViewModel is reused here for the N-up lookup. A missing DocumentNUp feature
            // skips the binding view model.
            featureViewModel = context.PrintQueueData.Features[Constants.Features.PSK.DocumentNUp];
            if (featureViewModel != null)
            {
                IFeatureModel model = featureViewModel.Model;
                IViewModelOverrideObjects overrideObjs = GetOverrideObjects(context, model);

                // Load the image resource id
                string imageResourceID = context.PrintQueueData.GetImageResourceIDForModel(context, model, ElementHint.feature);
                
                NupBindingViewModel nupBindingViewModel = new NupBindingViewModel();
                // The N-up binding view model gets no model and no parent. It only borrows the
                // DocumentNUp feature's display-name override, help override and image.
                nupBindingViewModel.Initialize(null, null, "vm:NupBinding", overrideObjs.DisplayNameObj, context, overrideObjs.HelpTextObj, imageResourceID);
                ret.Add(nupBindingViewModel);
            }

            return ret;
        }


        /// <summary>
        /// Looks up overrides by the Print Schema XPath of the model's capability element. When the
        /// model, its Caps or the XPath is null or empty, both returned objects are null.
        /// </summary>
        public IViewModelOverrideObjects GetOverrideObjects(IContext context, ICapsModel model)
        {
            string xPathExpression = model == null || model.Caps == null ? null : model.Caps.GetPrintSchemaXPath();
            if (!string.IsNullOrEmpty(xPathExpression))
            {
                // A missing key is treated as no override, which yields null objects below.
                IOverride myOverride = context.PrintQueueData.Overrides[xPathExpression];
                // Return the override objects.
                if (myOverride != null)
                {
                    // Some overrides may need initialization such as overrides with installable helppages
                    myOverride.Initialize(context);
                }
                // Each field takes the Object of the matching override, or null if the override or
                // that part of it is missing. For example, an override that has a
                // DisplayNameOverride but no HelpOverride gives a display-name object and a null
                // HelpTextObj.
                return new ViewModelOverrideObjects { DisplayNameObj = myOverride == null ? null : myOverride.DisplayNameOverride == null ? null : myOverride.DisplayNameOverride.Object, HelpTextObj = myOverride == null ? null : myOverride.HelpOverride == null ? null : myOverride.HelpOverride.Object };
            }

            // A fresh holder is returned on every call, so callers can read its properties without
            // checking it for null.
            return new ViewModelOverrideObjects { DisplayNameObj = null, HelpTextObj = null };
        }
    }
}
