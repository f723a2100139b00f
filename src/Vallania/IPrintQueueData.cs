/*
 * State of one print queue as the view models see it. It holds the capabilities and user ticket
 * XML, the feature and parameter view models in string-indexed lists, the driver, queue and user
 * property bags, overrides, shortcuts and the model and view-model factories. It raises events
 * around adding features and parameters and when the table build completes, and it reports
 * property changes and disposal.
 */
using Vallania.PrintConfig.Types;
using Vallania.PrintSchema;

using Vallania.DriverProperties;
using Vallania.Overrides;
using Vallania.PrintSchema.Models;
using Vallania.PrintSchema.ViewModels;


using System;
using System.ComponentModel;
using System.Xml.Linq;

namespace Vallania
{
    public interface IPrintQueueData : IDisposableObject, INotifyPropertyChanged
    {
        event EventHandler<ElementEventArgs<IFeatureViewModel>> AddedFeature;
        event EventHandler<ElementEventArgs<IParameterViewModel>> AddedParameter;
        /// <summary>
        /// The Adding events carry AddingElementEventArgs, unlike the ElementEventArgs of the Added
        /// events.
        /// </summary>
        event EventHandler<AddingElementEventArgs<IFeatureViewModel>> AddingFeature;
        event EventHandler<AddingElementEventArgs<IParameterViewModel>> AddingParameter;
        event EventHandler TableBuildCompleted;

        XElement Capabilities { get; }
        /// <summary>
        /// Nullable, so "not set" is a third state besides true and false.
        /// </summary>
        bool? ConverterChecked { get; set; }
        IPrinterPropertyBag DriverPropertyBag { get; }
        IStringIndexedListQuery<IFeatureViewModel> FeatureQuery { get; }
        IStringIndexedList<IFeatureViewModel> Features { get; }
        string InchMMUnit { get; set; }
        bool IsColorModel { get; }
        bool IsApplicationContext { get; set; }
        IModelFactory ModelFactory { get; }
        IOverrides Overrides { get; }
        IStringIndexedList<IParameterViewModel> Parameters { get; }
        IPrinterFeaturesViewModel PrinterFeaturesViewModel { get; set; }
        string PrinterName { get; }
        IPrinterPropertyBag QueuePropertyBag { get; }
        Shortcuts Shortcuts { get; }
        IPrinterPropertyBag UserPropertyBag { get; }
        XElement UserTicket { get; }
        IViewModelFactory ViewModelFactory { get; }
        /// <summary>
        /// Variables go in the LORRIRIA namespace unless another prefix is given; RemoveJobVariable
        /// uses the same default, so the prefixes must match to remove a variable.
        /// </summary>
        void AddJobVariable<T>(
            string variableName,
            T value, 
            CommonNamespacePrefixEnum prefix = CommonNamespacePrefixEnum.LORRIRIA);

        bool Commit(bool committing);
        /// <summary>
        /// The three PropertyBagType values match the DriverPropertyBag, QueuePropertyBag and
        /// UserPropertyBag properties.
        /// </summary>
        IPrinterPropertyBag GetPropertyBag(PropertyBagType type);
        /// <summary>
        /// Both factories default to null when they are left out.
        /// </summary>
        void Initialize(IContext context, 
            IModelFactory mFactory = default(IModelFactory), 
            IViewModelFactory vmFactory = default(IViewModelFactory));
        void UpdateUserTicket(XElement ticket);
        /// <summary>
        /// The hint defaults to unspecified; the overload below takes a raw value instead of a
        /// model.
        /// </summary>
        string GetImageResourceIDForModel(
            IContext context, 
            ICapsModel model,
            ElementHint hint = ElementHint.unspecified);
        string GetImageResourceIDForValue(
            IContext context, 
            string value, 
            ElementHint hint = ElementHint.unspecified);
        void RemoveJobVariable(
            string variableName,
            CommonNamespacePrefixEnum prefix = CommonNamespacePrefixEnum.LORRIRIA);
        void SetSavedConverterUnit();
    }
}
