using Mivotor.Torrerix.Common.DataTypes;
using Brimerel.Torrerix.Sdk.Interfaces.Types;
using Brimerel.Torrerix.Sdk.Utilities;
using Brimerel.Torrerix.Sdk.Properties;

namespace Brimerel.Torrerix.Sdk.Types
{
	/// <summary>
	/// An implementation of <see cref="IValidationResult" />
	/// </summary>
	internal class ValidationResult : IValidationResult
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ValidationResult" /> class.
		/// </summary>
		/// <param name="adaptee">The adaptee.</param>
		public ValidationResult(ParseResult adaptee)
		{
			Error = adaptee.Error.GetSdkWrapper();
			// For UnknownError, the CM message is replaced by the resource text, so callers get
			// the same message as from FromUnknownError.
			ErrorMessage = Error != ValidationError.UnknownError ? adaptee.ErrorMessage : ImplResources.ValidationUnknownError;
			// Success holds only for NoError; every other mapped error counts as failure.
			Success = Error == ValidationError.NoError;
		}

		private ValidationResult()
		{
			//private constructor to prevent misuse in unknown error
		}

		#endregion Constructors

		#region Methods

		/// <summary>
		/// Creates a validation result from an unknown error.
		/// </summary>
		/// <returns></returns>
		public static ValidationResult FromUnknownError()
		{
			// Built through the private constructor because there is no CM ParseResult to map
			// from.
			return new ValidationResult
			{
				Error = ValidationError.UnknownError,
				ErrorMessage = ImplResources.ValidationUnknownError,
				Success = false,
			};
		}

		#endregion Methods

		#region IValidationResult Members

		/// <summary>
		/// Gets the error.
		/// </summary>
		public ValidationError Error { get; private set; }

		/// <summary>
		/// Gets a user readable error message.
		/// </summary>
		public string ErrorMessage { get; private set; }

		/// <summary>
		/// Gets a value indicating whether this instance has succeeded.
		/// </summary>
		public bool Success { get; private set; }

		#endregion IValidationResult Members
	}
}
