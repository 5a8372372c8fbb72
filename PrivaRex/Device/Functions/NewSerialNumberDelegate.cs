namespace PrivaRex.Device.Functions
{
    /// <summary>
    /// The new serial number delegate.
    /// </summary>
    /// <param name="currentName">
    /// The current Name.
    /// </param>
    /// <param name="newName">
    /// The new name.
    /// </param>
    public delegate void NewSerialNumberDelegate(string currentName, string newName);
}
