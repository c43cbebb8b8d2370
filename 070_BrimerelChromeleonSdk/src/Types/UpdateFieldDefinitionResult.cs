using System;
using Brimerel.Torrerix.Sdk.Interfaces.Types;

namespace Brimerel.Torrerix.Sdk.Types
{
	/// <summary>
	/// An implementation of the result of an update field definition call
	/// </summary>
	internal class UpdateFieldDefinitionResult : IUpdateFieldDefinitionResult
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="UpdateFieldDefinitionResult"/> class.
		/// </summary>
		public UpdateFieldDefinitionResult()
		{
			// A new result counts as successful until SetError is called with a non-empty message.
			Successful = true;
			ErrorMessage = null;
		}

		/// <summary>
		/// Sets the error message and prevents the field from being changed.
		/// </summary>
		/// <param name="errorMessage">
		/// The error message. Set errorMessage
		/// to <c>null</c> or <c>String.Empty</c> to clear the error message and to allow changes again.
		/// </param>
		public void SetError(string errorMessage)
		{
			// Successful and ErrorMessage always change together: ErrorMessage is null exactly
			// when Successful is true, and the last call wins.
			if (string.IsNullOrEmpty(errorMessage))
			{
				// clear error message
				Successful = true;
				ErrorMessage = null;
			}
			else
			{
				// set error message
				Successful = false;
				ErrorMessage = errorMessage;
			}
		}

		#region Properties
		/// <summary>
		/// A value indicating whether the new field definition was applied successfully.
		/// </summary>
		public bool Successful
		{
			get;
			private set;
		}

		/// <summary>
		/// An optional error message to be displayed to the user.
		/// </summary>
		public string ErrorMessage
		{
			get;
			private set;
		}
		#endregion Properties
	}
}
