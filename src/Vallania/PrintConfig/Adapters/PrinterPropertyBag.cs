namespace Vallania.PrintConfig.Adapters
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using Vallania.PrintConfig.Exceptions;
    using Vallania.PrintConfig.Types;

    /// <summary>
    ///  The PrinterPropertyBag wrapper (driver, user or queue property bag)
    /// </summary>
    public class PrinterPropertyBag : BaseComWrapper, IPrinterPropertyBag
    {
        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="PrinterPropertyBag"/> class.
        /// </summary>
        /// <param name="comRef">The COM api reference to the property bag.</param>
        public PrinterPropertyBag(PrintConfigLib.IPrinterPropertyBag comRef)
            : base(comRef)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Cast reference to COM Interface
        /// </summary>
        protected PrintConfigLib.IPrinterPropertyBag CastRef
        {
            get
            {
                return this.GetRefAs<PrintConfigLib.IPrinterPropertyBag>();
            }
        }

        #endregion

        #region IPrinterPropertyBag Methods

        /// <summary>
        /// Gets a Boolean value.
        /// </summary>
        /// <exception cref="PropertyNotFoundException">The property does not exist.</exception>
        public bool GetBool(string propertyName)
        {
            return this.Call(propertyName, bag => bag.GetBool(propertyName));
        }

        /// <summary>
        /// Sets a Boolean value.
        /// </summary>
        public void SetBool(string propertyName, bool value)
        {
            this.Call(propertyName, bag => { bag.SetBool(propertyName, value); return true; });
        }

        /// <summary>
        /// Gets a 32-bit integer value.
        /// </summary>
        /// <exception cref="PropertyNotFoundException">The property does not exist.</exception>
        public int GetInt32(string propertyName)
        {
            return this.Call(propertyName, bag => bag.GetInt32(propertyName));
        }

        /// <summary>
        /// Sets a 32-bit integer value.
        /// </summary>
        public void SetInt32(string propertyName, int value)
        {
            this.Call(propertyName, bag => { bag.SetInt32(propertyName, value); return true; });
        }

        /// <summary>
        /// Gets a string value.
        /// </summary>
        /// <exception cref="PropertyNotFoundException">The property does not exist.</exception>
        public string GetString(string propertyName)
        {
            return this.Call(propertyName, bag => bag.GetString(propertyName));
        }

        /// <summary>
        /// Sets a string value.
        /// </summary>
        public void SetString(string propertyName, string value)
        {
            this.Call(propertyName, bag => { bag.SetString(propertyName, value); return true; });
        }

        /// <summary>
        /// Gets a BLOB value.
        /// </summary>
        /// <exception cref="PropertyNotFoundException">The property does not exist.</exception>
        public byte[] GetBytes(string propertyName)
        {
            return this.Call(propertyName, bag =>
            {
                uint cbValue;
                byte[] value;
                bag.GetBytes(propertyName, out cbValue, out value);
                return value ?? new byte[0];
            });
        }

        /// <summary>
        /// Sets a BLOB value made of the first <paramref name="cbValue"/> bytes of <paramref name="data"/>.
        /// </summary>
        public void SetBytes(string propertyName, int cbValue, byte[] data)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            if (cbValue < 0 || cbValue > data.Length)
            {
                throw new ArgumentOutOfRangeException(nameof(cbValue));
            }

            this.Call(propertyName, bag => { bag.SetBytes(propertyName, (uint)cbValue, data); return true; });
        }

        /// <summary>
        /// Gets a stream to read the property from.
        /// </summary>
        /// <exception cref="PropertyNotFoundException">The property does not exist.</exception>
        public Stream GetReadStream(string propertyName)
        {
            IStream stream = this.Call(propertyName, bag => (IStream)bag.GetReadStream(propertyName));
            return new COMIStreamAdapter(stream, true, true, false);
        }

        /// <summary>
        /// Gets a stream to write the property to.
        /// </summary>
        public Stream GetWriteStream(string propertyName)
        {
            IStream stream = this.Call(propertyName, bag => (IStream)bag.GetWriteStream(propertyName));
            return new COMIStreamAdapter(stream, true, false, true);
        }

        /// <summary>
        /// Reads a bool, int, string or byte[] property.
        /// </summary>
        /// <typeparam name="T">bool, int, string or byte[].</typeparam>
        /// <param name="propertyName">The name of the property.</param>
        /// <param name="defaultValue">The value to return when the property does not exist.</param>
        /// <returns>The property's value, or <paramref name="defaultValue"/>.</returns>
        /// <exception cref="NotSupportedException"><typeparamref name="T"/> is not one of the supported types.</exception>
        public T TryGet<T>(string propertyName, T defaultValue)
        {
            try
            {
                object value;

                if (typeof(T) == typeof(bool))
                {
                    value = this.GetBool(propertyName);
                }
                else if (typeof(T) == typeof(int))
                {
                    value = this.GetInt32(propertyName);
                }
                else if (typeof(T) == typeof(string))
                {
                    value = this.GetString(propertyName);
                }
                else if (typeof(T) == typeof(byte[]))
                {
                    value = this.GetBytes(propertyName);
                }
                else
                {
                    throw new NotSupportedException(string.Format("Property bag values of type {0} are not supported.", typeof(T)));
                }

                return (T)value;
            }
            catch (PropertyNotFoundException)
            {
                return defaultValue;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Wraps a COM property bag; null stays null.
        /// </summary>
        /// <param name="comRef">The COM property bag.</param>
        /// <returns>The wrapper, or null.</returns>
        internal static PrinterPropertyBag Wrap(PrintConfigLib.IPrinterPropertyBag comRef)
        {
            return (comRef == null) ? null : new PrinterPropertyBag(comRef);
        }

        /// <summary>
        /// Calls the COM bag, turning its ERROR_NOT_FOUND answer into <see cref="PropertyNotFoundException"/>.
        /// </summary>
        private TResult Call<TResult>(string propertyName, Func<PrintConfigLib.IPrinterPropertyBag, TResult> call)
        {
            PrintConfigLib.IPrinterPropertyBag bag = this.CastRef;

            try
            {
                return call(bag);
            }
            catch (COMException ex) when (ex.HResult == (int)HRESULT.ERROR_NOT_FOUND)
            {
                throw new PropertyNotFoundException(string.Format("The property '{0}' was not found.", propertyName), ex);
            }
        }

        #endregion
    }
}
