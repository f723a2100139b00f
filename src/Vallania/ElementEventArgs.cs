namespace Vallania
{
    using System;
    using Vallania.PrintSchema.ViewModels;

    /// <summary>
    /// Event args for the addition of a PrinterExtension UI element
    /// </summary>
    public class ElementEventArgs<T> : EventArgs where T : IViewModel
    {
        #region Properties

        /// <summary>
        /// A generic reference to the element being added or changed.
        /// </summary>
        public T Element { get; protected set; }

        #endregion


        #region Constructor

        /// <summary>
        /// Constructs a element event args object.
        /// </summary>
        /// <param name="element">The element being added or changed.</param>
        public ElementEventArgs(T element)
        {
            // The setter is protected, so only derived args types can replace the element after
            // construction.
            this.Element = element;
        }

        #endregion
    }

    /// <summary>
    /// Event args for the addition of a PrinterExtension UI element
    /// </summary>
    public class AddingElementEventArgs<T> : ElementEventArgs<T> where T : IViewModel
    {
        #region Properties

        /// <summary>
        /// This boolean flag determines whether to add the element being handled.
        /// </summary>
        public bool DoNotAdd { get; set; }

        #endregion


        #region Constructor

        /// <summary>
        /// Constructs the event arguments each time an element is added.
        /// </summary>
        /// <param name="element">A new element being added.</param>
        public AddingElementEventArgs(T element)
            : base(element)
        {
            // The element is added by default; a handler must set DoNotAdd to true to cancel the
            // addition.
            this.DoNotAdd = false;
        }

        #endregion
    }
}
