namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// This enumeration states the different gradient modes.
    /// </summary>
    public enum GradientCurve
    {
        /// <summary>
        /// Constant.
        /// </summary>        
        Constant = 0,
        
        /// <summary>
        /// Convex 1.
        /// </summary>        
        Convex1 = 1,
        
        /// <summary>
        /// Convex 2.
        /// </summary>        
        Convex2 = 2,
        
        /// <summary>
        /// Convex 3.
        /// </summary>        
        Convex3 = 3,
        
        /// <summary>
        /// Convex 4.
        /// </summary>        
        Convex4 = 4,
        
        /// <summary>
        /// Linear.
        /// </summary>        
        Linear = 5,
        
        /// <summary>
        /// Concave 6.
        /// </summary>        
        Concave6 = 6,
        
        /// <summary>
        /// Concave 7.
        /// </summary>        
        Concave7 = 7,
        
        /// <summary>
        /// Concave 8.
        /// </summary>        
        Concave8 = 8,
        
        /// <summary>
        /// Concave 9.
        /// </summary>        
        Concave9 = 9
    }
}
