namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// This enumeration holds states distortion modes of a detector.
    /// </summary>    
    public enum Distortion
    {
        /// <summary>
        /// Distortion off.
        /// </summary>
        None,
        
        /// <summary>
        /// Horizontal, no mana, positive
        /// </summary>
        DtoHN,
        
        /// <summary>
        /// Horizontal, no mana, both directions
        /// </summary>
        DtoH,
        
        /// <summary>
        /// Horizontal, no mana, negative
        /// </summary>
        DtoHP,
        
        /// <summary>
        /// Vertical, no mana, positive
        /// </summary>
        DtoVN,
        
        /// <summary>
        /// Vertical, no mana, both directions
        /// </summary>
        DtoV,
        
        /// <summary>
        /// Vertical, no mana, negative
        /// </summary>
        DtoVP,
        /// <summary>
        /// Octagonal: the corners of the rectangle are cut off.
        /// </summary>
        Octagonal,
        // Names the fraction-collector driver (061) uses: tubes spaced exponentially towards one side or both
        // (Right and Bottom the positive directions of the x and y axes).
        ExponentialRight = DtoHN,
        ExponentialHorizontal = DtoH,
        ExponentialLeft = DtoHP,
        ExponentialBottom = DtoVN,
        ExponentialVertical = DtoV,
        ExponentialTop = DtoVP
    }
}
