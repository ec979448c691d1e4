namespace GarbebexDll.Streamable
{
    /// <summary>
    /// Marks a model that can be written out and read back with the types that hold it.
    /// </summary>
    public interface IStreamable
    {
    }
}
