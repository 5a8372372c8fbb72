namespace PrivaRex.Settings
{
    /// <summary>
    /// The company the program is running on.
    /// </summary>
    public enum eCompany
    {
        /// <summary>
        /// The manufacturer company.
        /// </summary>
        Prisavel, 

        /// <summary>
        /// The partner company.
        /// </summary>
        Omega
    }

    /// <summary>
    /// The program mode.
    /// </summary>
    public enum eProgramMode
    {
        /// <summary>
        /// User mode.
        /// </summary>
        User, 

        /// <summary>
        /// Factory mode.
        /// </summary>
        Production
    }

    /// <summary>
    /// The program types.
    /// </summary>
    public enum eProgramType
    {
        /// <summary>
        /// The factory.
        /// </summary>
        Factory, 

        /// <summary>
        /// The velvevik.
        /// </summary>
        Velvevik, 

        /// <summary>
        /// The partner program.
        /// </summary>
        Omega
    }
}
