namespace Vallania.Watermarks
{
    /// <summary>
    /// The representation of the direction the data flow for a given stream.
    /// Load means from local store to PropertyBag object.
    /// Store means from PropertyBag object to local store.
    /// </summary>
    public enum StorageOperation { Load, Store };
}
