using System;

namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// Created by IInjectHandler.CreateRackLayoutDescriptionProperty.
	/// </summary>
	[System.CLSCompliant( true )]
    public interface IRackLayoutDescriptionProperty
    {
		/// <summary>
		/// This method is a special perpose method for updating the description from a driver
		/// parallel variable. It sortcuts the need for implementing OnSetProperty});
		/// </summary>
        void Update(string rackLayoutDescription);
    }
}
