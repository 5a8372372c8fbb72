namespace PrivaRex.Device.Functions
{
    using PrivaRex.Device.DataStructures;

    /// <summary>
    /// The new sample delegate.
    /// </summary>
    /// <param name="current">
    /// The current readings.
    /// </param>
    public delegate void NewSampleDelegate(Readings current);
}
