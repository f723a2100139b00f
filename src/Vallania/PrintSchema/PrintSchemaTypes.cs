/*
 * Shared schema types: namespace prefixes, items with a base name and a full name, the level where
 * a setting is constrained, and pick-one or pick-many selection.
 */
namespace Vallania.PrintSchema
{
    public enum CommonNamespacePrefixEnum
    {
        PSK,
        PSF,
        LORRIRIA,
        OEM,
        PSKV11
    }

    public interface INamedItem
    {
        string BaseName { get; }
        string Name { get; }
    }

    public enum PrintSchemaConstrainedSetting
    {
        /// <summary>
        /// Unknown is -1, so the default value of the enum is None.
        /// </summary>
        Unknown = -1,
        None,
        PrintTicket,
        Admin,
        DeviceSettings,
        User
    }

    public enum PrintSchemaSelectionType
    {
        PickOne,
        PickMany
    }
}
