namespace PrivaRex.Device.DataStructures
{
    /// <summary>
    /// The ambient unit type.
    /// </summary>
    public enum eAmbientUnit
    {
        /// <summary>
        /// Celsius.
        /// </summary>
        C = 0, 

        /// <summary>
        /// Fahrenheit.
        /// </summary>
        F = 1
    }

    /// <summary>
    /// The burn out side.
    /// </summary>
    public enum eBurnOut
    {
        /// <summary>
        /// Down.
        /// </summary>
        DownScale = 0, 

        /// <summary>
        /// Up.
        /// </summary>
        UpScale = 1
    }

    /// <summary>
    /// The frequency type.
    /// </summary>
    public enum eFreq
    {
        /// <summary>
        /// The 50 hz.
        /// </summary>
        Fify = 0, 

        /// <summary>
        /// The 60 hz.
        /// </summary>
        Sixty = 1
    }

    /// <summary>
    /// The input display unit.
    /// </summary>
    public enum eInputUnit
    {
        /// <summary>
        /// As the sesnor unit.
        /// </summary>
        AsSensor = 0, 

        /// <summary>
        /// Percentage.
        /// </summary>
        Percentage = 1
    }

    /// <summary>
    /// Mono and Dual channel configuration.
    /// </summary>
    public enum eMode
    {
        /// <summary>
        /// Differential.
        /// </summary>
        Differential = 1, 

        /// <summary>
        /// Single.
        /// </summary>
        Single = 0
    }

    /// <summary>
    /// The pwm output direction type.
    /// </summary>
    public enum eOutputDirection
    {
        /// <summary>
        /// Regular ascending direction.
        /// </summary>
        Regular = 1, 

        /// <summary>
        /// Opposite descending direction.
        /// </summary>
        Oppsite = 0 
    }
}
