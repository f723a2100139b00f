/*
 * Models over print schema XML. Each model wraps a capabilities element, and ticket models also
 * track the user ticket, forming a tree through Parent. Features hold options and subfeatures, and
 * options hold parameters. IModelFactory builds each kind from a capabilities element, a ticket
 * element, a parent and a context. The typed parameter interfaces narrow Value and DefaultValue to
 * int, double or string by hiding the untyped members.
 */
using System;
using System.Xml.Linq;

namespace Vallania.PrintSchema.Models
{
    public interface ICapsModel : IDisposable, INamedItem
    {
        XElement Caps { get; }
        PrintSchemaConstrainedSetting ConstraintType { get; }
        IContext Context { get; }
        string DisplayName { get; }
        bool IsInitialized { get; }
        bool IsValid { get; set; }
        ICapsModel Parent { get; }
        string QualifiedName { get; }

        /// <summary>
        /// The overloads add, step by step, a parent and a context on top of the capabilities
        /// element.
        /// </summary>
        void Initialize(XElement capsElement);
        void Initialize(XElement capsElement, ICapsModel parent);
        void Initialize(XElement capsElement, ICapsModel parent, IContext context);
    }

    public interface ICapsTicketModel : ICapsModel
    {
        bool IsAtRoot { get; }
        /// <summary>
        /// Hides the base Parent to give the ticket-model type; IFeatureModel and IOptionModel
        /// narrow it again to IFeatureModel.
        /// </summary>
        new ICapsTicketModel Parent { get; }
        XElement UserTicket { get; }

        /// <summary>
        /// AddToTicket and RemoveFromTicket put this element into the user ticket or take it out.
        /// </summary>
        void AddToTicket();
        /// <summary>
        /// These overloads also take the ticket element that matches the capabilities element.
        /// </summary>
        void Initialize(XElement capsElement, XElement ptElement, ICapsTicketModel parent);
        void Initialize(XElement capsElement, XElement ptElement, ICapsTicketModel parent, IContext context);
        void RemoveFromTicket();
    }

    public interface IFeatureModel : ICapsTicketModel, IEquatable<IFeatureModel>
    {
        event EventHandler TicketChanged;

        IStringIndexedList<IOptionModel> Options { get; }
        new IFeatureModel Parent { get; }
        IOptionModel SelectedOption { get; set; }
        IStringIndexedList<IFeatureModel> SubFeatures { get; }

        /// <summary>
        /// The flag says whether the option is being added.
        /// </summary>
        XElement GetUserTicketOption(bool adding);
    }

    public interface IModelFactory
    {
        IFeatureModel BuildFeatureModel(XElement capElement, XElement ptElement, IFeatureModel parent, IContext context);
        IOptionModel BuildOptionModel(XElement capElement, XElement ptElement, IFeatureModel parentModel, IContext context);
        IParameterModel BuildParameterModel(XElement capElement, XElement ptElement, IFeatureModel parent, IContext context);
    }

    public interface IOptionModel : ICapsTicketModel, IEquatable<IOptionModel>
    {
        IStringIndexedList<IParameterModel> Parameters { get; }
        new IFeatureModel Parent { get; }
    }

    public interface IParameterModel : ICapsTicketModel
    {
        event EventHandler TicketChanged;

        string DataType { get; }
        object DefaultValue { get; }
        string Mandatory { get; }
        string UnitType { get; }
        object Value { get; set; }

        /// <summary>
        /// The constraint limits T to class types that implement IParameterModel.
        /// </summary>
        T As<T>() where T : class, IParameterModel;
        /// <summary>
        /// Takes and returns an untyped value, so every parameter type shares one signature.
        /// </summary>
        object SanitizeValue(object value);
    }

    public interface IParameterModel<T> : IParameterModel
    {
        new T DefaultValue { get; }
        new T Value { get; set; }
    }

    public interface INumericParameterModel<T> : IParameterModel<T>
    {
        /// <summary>
        /// The numeric limits and step use the same type as the value.
        /// </summary>
        T MaxValue { get; }
        T MinValue { get; }
        T Multiple { get; }
    }

    public interface ITextParameterModel : IParameterModel<string>
    {
        /// <summary>
        /// Length limits for text values are always int, whatever the parameter type.
        /// </summary>
        int MaxLength { get; }
        int MinLength { get; }
    }

    public interface IIntegerParameterModel : INumericParameterModel<int>
    {
    }

    public interface IDecimalParameterModel : INumericParameterModel<double>
    {
    }

    public interface IStringParameterModel : ITextParameterModel
    {
    }

    public interface IQNameParameterModel : ITextParameterModel
    {
    }
}
