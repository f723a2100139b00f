namespace Vallania.PrintConfig.Exceptions
{
    using System;

    /// <summary>
    ///  Thrown by the property bag adapters when the requested property does not exist
    ///  (the COM bag answered HRESULT.ERROR_NOT_FOUND).
    /// </summary>
    public class PropertyNotFoundException : Exception
    {
        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyNotFoundException"/> class.
        /// </summary>
        public PropertyNotFoundException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyNotFoundException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public PropertyNotFoundException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyNotFoundException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="inner">The exception that caused this one.</param>
        public PropertyNotFoundException(string message, Exception inner)
            : base(message, inner)
        {
        }

        #endregion
    }
}
