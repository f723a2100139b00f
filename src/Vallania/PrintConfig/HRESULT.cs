/*
 * Result codes as signed 32-bit values: failure codes are negative, success codes are zero or
 * positive.
 */
namespace Vallania.PrintConfig
{
    public enum HRESULT
    {
        S_OK = 0,
        S_FALSE = 1,
        S_PT_NO_CONFLICT = 262145,
        E_INVALIDARG = -2147024809,
        E_OUTOFMEMORY = -2147024882,
        ERROR_NOT_FOUND = -2147023728
    }
}
