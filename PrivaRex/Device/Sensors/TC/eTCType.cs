namespace PrivaRex.Device.Sensors.TC
{
    /// <summary>
    /// The TC type.
    /// </summary>
    public enum eTCType
    {
        /// <summary>
        /// TC-K.
        /// </summary>
        K = 97, 

        /// <summary>
        /// TC-J.
        /// </summary>
        J = 98, 

        /// <summary>
        /// TC-E.
        /// </summary>
        E = 99, 

        /// <summary>
        /// TC-T.
        /// </summary>
        T = 100, 

        /// <summary>
        /// TC-S.
        /// </summary>
        S = 101, 

        /// <summary>
        /// TC-R.
        /// </summary>
        R = 102, 

        /// <summary>
        /// TC-N.
        /// </summary>
        N = 103, 

        /// <summary>
        /// TC-L.
        /// </summary>
        L = 104, 

        /// <summary>
        /// TC-U.
        /// </summary>
        U = 105, 

        /// <summary>
        /// TC-B.
        /// </summary>
        B = 106,

        /// <summary>
        /// TC-C.
        /// </summary>
        C = 110,

        /// <summary>
        /// TC-W.
        /// </summary>
        W = 107,
        
        /// <summary>
        /// TC-W3.
        /// </summary>
        W3 = 108,
        
        /// <summary>
        /// TC-W5.
        /// </summary>
        W5 = 109
    }
}
