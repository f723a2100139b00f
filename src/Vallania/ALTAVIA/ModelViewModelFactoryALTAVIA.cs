/*
 * Maps print-schema feature models and capability elements to device-specific view models, and
 * hands every name it does not recognize to the base factory. BuildFeature switches on the model
 * name. For each of its five names it creates a specific view model, fetches display-name and
 * help-text overrides from the print queue's view model factory, and initializes the view model
 * with them. BuildExtendedViewModel does the same for capability element names but initializes
 * with a fixed "vm:" name and the parent feature's model. BuildCustomFeaturesViewModel extends the
 * base list with a booklet duplex entry when both duplex and binding features are present.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Vallania.DriverProperties;
using Vallania.PrintSchema;
using Vallania.PrintSchema.Models;
using Vallania.PrintSchema.ViewModels;
using Vallania.Overrides;
using Vallania.ALTAVIA.PrintSchema.ViewModels;

namespace Vallania.ALTAVIA
{
	public class ModelViewModelFactoryALTAVIA : ModelViewModelFactory
	{	
		#region Overriden functions
		/// <summary>
		/// Returns the view model for a single feature model; the result may be whatever the base
		/// factory returns for unhandled names.
		/// </summary>
		public override IFeatureViewModel BuildFeature(IFeatureViewModel parent,
		                                               IFeatureModel model,
		                                               IContext context)
		{
			IFeatureViewModel featureVMObject = null;

			// A null model switches on null, which matches no case, so the default branch passes
			// the null model on to the base factory.
			switch(model == null? null : model.Name)
			{
				// Both N-up feature names share the same combination view model class.
				case "psk:DocumentNUp":
				case "psk:JobNUpAllDocumentsContiguously":
					featureVMObject = new CombinationViewModelALTAVIA();
					// The overrides supply the display name and help text; the name and icon
					// arguments are passed as null.
					IViewModelOverrideObjects overrideObjects =
						context.PrintQueueData.ViewModelFactory.GetOverrideObjects(context, model);
					if (featureVMObject != null)
					{
						featureVMObject.Initialize(model, parent, null,
						                           overrideObjects.DisplayNameObj, context,
						                           overrideObjects.HelpTextObj, null);
					}
					break;
				case "psk:PageScaling":
					featureVMObject = new PageScaleViewModelALTAVIA();
					IViewModelOverrideObjects overrideObjs =
						context.PrintQueueData.ViewModelFactory.GetOverrideObjects(context, model);
					if (featureVMObject != null)
					{
						featureVMObject.Initialize(model, parent, null,
						                           overrideObjs.DisplayNameObj, context,
						                           overrideObjs.HelpTextObj, null);
					}
					break;
				case "lorriria:JobAccountTrack":
					featureVMObject = new AccountTrackViewModel();
					IViewModelOverrideObjects accountTrackOverrideObjs =
						context.PrintQueueData.ViewModelFactory.GetOverrideObjects(context, model);
					if (featureVMObject != null)
					{
						featureVMObject.Initialize(model, parent, null,
						                           accountTrackOverrideObjs.DisplayNameObj, context,
						                           accountTrackOverrideObjs.HelpTextObj, null);
					}
					break;
				case "lorriria:DocumentOCMBrightness":
					featureVMObject = new BrightnessFeatureViewModel();
					IViewModelOverrideObjects brightnessOverrideObjs =
						context.PrintQueueData.ViewModelFactory.GetOverrideObjects(context, model);
					if (featureVMObject != null)
					{
						featureVMObject.Initialize(model, parent, null,
						                           brightnessOverrideObjs.DisplayNameObj,  context,
						                           brightnessOverrideObjs.HelpTextObj, null);
					}
					break;
				case "lorriria:DocumentOCMContrast":
					featureVMObject = new ContrastFeatureViewModel();
					IViewModelOverrideObjects contrastOverrideObjs =
						context.PrintQueueData.ViewModelFactory.GetOverrideObjects(context, model);
					if (featureVMObject != null)
					{
						featureVMObject.Initialize(model, parent, null,
						                           contrastOverrideObjs.DisplayNameObj,  context,
						                           contrastOverrideObjs.HelpTextObj, null);
					}
					break;
				default:
					// Every other feature name, and a null model, gets the base factory's result
					// unchanged.
					featureVMObject = base.BuildFeature(parent, model, context);
					break;
			}

			return featureVMObject;
		}

		public override IFeatureViewModel 
			BuildExtendedViewModel(XElement capElement, 
			                       XElement ptElement, 
			                       IFeatureViewModel parentFeature,
			                       IContext context)
		{
			IFeatureViewModel featureVMObject = null;
			// The switch uses the translated qualified name of the capability element, not the raw
			// XML name.
			string qName = capElement.GetTranslatedQName();
			switch(qName)
			{
				// The view model reuses the parent feature's model under the fixed name
				// "vm:JobPasscode" and has no display-name or help-text overrides.
				case "lorriria:JobPasscode":
					featureVMObject = new JobPasscodeViewModelALTAVIA();
					featureVMObject.Initialize(parentFeature.Model, parentFeature,
					                           "vm:JobPasscode", null, context,
					                           null, null);
					break;
				// This case leaves the result null, so the base factory never builds a view model
				// for this name.
				case "pskv11:JobPasscode":
					// ALTAVIA's vm:JobPasscode is the one built from lorriria:JobPasscode
					break;
				case "psk:PageWatermark":
					featureVMObject = new WatermarkFeatureViewModelALTAVIA();
					featureVMObject.Initialize(parentFeature.Model, parentFeature,
					                           "vm:Watermark", null, context,
					                           null, null);
					break;
				default:
					featureVMObject = base.BuildExtendedViewModel(capElement, ptElement, 
					                                              parentFeature, context);
					break;
			}
			return featureVMObject;
		}

		public override IEnumerable<IFeatureViewModel> BuildCustomFeaturesViewModel(IContext context)
		{
			// The base custom features are copied into a new list first, so the booklet entry is
			// appended after them.
			List<IFeatureViewModel> ret = new List<IFeatureViewModel>(base.BuildCustomFeaturesViewModel(context));

			IFeatureViewModel duplexFeat = context.PrintQueueData.Features["psk:JobDuplexAllDocumentsContiguously"];
			// Both features must be present; if either lookup returns null, the list is returned
			// exactly as the base built it.
			if (duplexFeat != null && context.PrintQueueData.Features["vm:Binding"] != null)
			{
				IFeatureModel model = duplexFeat.Model;
				IViewModelOverrideObjects overrideObjs = GetOverrideObjects(context, model);
				string imageResourceID = context.PrintQueueData.GetImageResourceIDForModel(context, model, ElementHint.feature);

				BookletDuplexViewModel bookletDuplexViewModel = new BookletDuplexViewModel(context);
				// The booklet view model has no model and no parent, and falls back to the duplex
				// model's own display name when no override exists.
				bookletDuplexViewModel.Initialize(null, null, "vm:BookletDuplex", overrideObjs.DisplayNameObj ?? model.DisplayName,
				                                  context, overrideObjs.HelpTextObj, imageResourceID);
				ret.Add(bookletDuplexViewModel);
			}

			return ret;
		}
		#endregion
	}
}
