namespace PrivaRex.Device.OpCodes.Types.Actions
{
    /// <summary>
    /// The stage type.
    /// </summary>
    internal enum eStage
    {
        /// <summary>
        /// None.
        /// </summary>
        None = 0x00, 

        /// <summary>
        /// First.
        /// </summary>
        First = 0xE0, 

        /// <summary>
        /// Second.
        /// </summary>
        Second = 0xE4, 

        /// <summary>
        /// Third.
        /// </summary>
        Third = 0xE8, 

        /// <summary>
        /// Fourth.
        /// </summary>
        Fourth = 0xEC, 

        /// <summary>
        /// End.
        /// </summary>
        Finiseh = 0xED
    }
}
