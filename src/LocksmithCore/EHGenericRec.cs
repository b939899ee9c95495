namespace LocksmithCore
{
    /// <summary>
    /// Generic record of the exception handling. The code only names the type (an alias in
    /// CaMangerResponseManager); it has no members of its own.
    /// </summary>
    public class EHGenericRec
    {
    }
}
