using System;
using System.IO;

namespace Vallania.PrintConfig.Types
{
    public interface IPrinterPropertyBag : IDisposable
    {
        //
        // Summary:
        //     Gets a Boolean value from the property bag. 
        //
        // Parameters:
        //   propertyName:
        //     The name of the property bag's member to retrieve. 
        //
        // Returns:
        //     Boolean value. 
        bool GetBool(String propertyName);
        //
        // Summary:
        //     Gets a BLOB data buffer from the property bag.
        //
        // Parameters:
        //   propertyName:
        //     The name of the property bag's member to retrieve. 
        //
        // Returns:
        //     byte[] buffer containing the information from the printer extension.
        byte[] GetBytes(string propertyName);
        //
        // Summary:
        //     Gets an integer value from the property bag. 
        //
        // Parameters:
        //   propertyName:
        //     The name of the property bag's member to retrieve. 
        //
        // Returns:
        //     32-bit integer value.
        Int32 GetInt32(string propertyName);
        //
        // Summary:
        //     Gets a stream from the property bag.
        //
        // Parameters:
        //   propertyName:
        //     The name of the property bag's member to retrieve. 
        //
        // Returns:
        //     Stream to use as an input stream.
        Stream GetReadStream(string propertyName);
        //
        // Summary:
        //     Gets a string value from the property bag.
        //
        // Parameters:
        //   propertyName:
        //     The name of the property bag's member to retrieve. 
        //
        // Returns:
        //     String value. 
        string GetString(string propertyName);
        Stream GetWriteStream(string propertyName);
        //
        // Summary:
        //     Sets a Boolean value on the property bag. 
        //
        // Parameters:
        //   propertyName:
        //     The name of the property bag's member to set. 
        //
        //   value:
        //     The Boolean value to set. This can be true or false.
        void SetBool(String propertyName, Boolean value);
        //
        // Summary:
        //     Sets a BLOB data buffer on the property bag. 
        //
        // Parameters:
        //   propertyName:
        //     The name of the property bag's member to set. 
        //
        //   cbValue:
        //     The size in bytes of the buffer.
        //
        //   data:
        //     The byte[] buffer to be set.
        void SetBytes(string propertyName, int cbValue, byte[] data);
        //
        // Summary:
        //     Sets an integer value on the property bag.
        //
        // Parameters:
        //   propertyName:
        //     The name of the property bag's member to set. 
        //
        //   value:
        //     The Int32 value to set. 
        void SetInt32(string propertyName, Int32 value);
        //
        // Summary:
        //     Sets a string value on the property bag. 
        //
        // Parameters:
        //   propertyName:
        //     The name of the property bag's member to set. 
        //
        //   value:
        //     The string value to set. 
        void SetString(string propertyName, string value);


        // Reads the specified property and returns T.
        //
        // propertyName:
        //     The name of the property bag's member to be read
        //
        // defaultValue:
        //     The default value to return if this property was not found.
        //
        // Return value:
        //     The T value.
        T TryGet<T>(string propertyName, T defaultValue);
    }
}
