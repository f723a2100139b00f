using System.IO;

namespace Vallania.Watermarks
{
    /// <summary>
    /// Represents the method signature needed to fetch streams in the system.
    /// </summary>
    /// <param name="op">Load or store operation.</param>
    /// <param name="bagType">The type of target property bag, machine or user,
    /// and defines which store is read/written.</param>
    /// <returns>A stream on a successful read or write to the store.</returns>
    public delegate Stream StorageStreamFetcher(
        StorageOperation op, PropertyBagType bagType);

    /// <summary>
    /// Manages running streams of information for the watermark store.
    /// </summary>
    public interface IWatermarkStreamManager
    {
        /// <summary>
        /// Finds and returns the proper stream.
        /// </summary>
        /// <param name="op">Will return either a reading or writing stream,
        /// depending upon how it is called.</param>
        /// <param name="type">Properties or User, defines which store to use for the stream.</param>
        Stream FetchStream(StorageOperation op, PropertyBagType type);

        /// <summary>
        /// Performs any initialization needed for the stream manager.
        /// </summary>
        /// <remarks>This method will force the calling driver to a 32 bit context.</remarks>
        void Initialize();
    }
}
