/*
 * Carries the outcome of a position query: a success flag, an error message that is required on
 * failure, and the positions found.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimerel.Torrerix.Sdk.Instruments
{
    internal class PositionResult : Interfaces.Instruments.IPositionResult
    {
        public PositionResult()
        {
        }

        public PositionResult(bool successful, string errorMessage, IEnumerable<Brimerel.Torrerix.Sdk.Interfaces.Instruments.IRackPosition> positions)
        {
            this.Successful = successful;

            // A failed result without a message throws ArgumentException; on success any given
            // message is ignored and ErrorMessage stays null.
            if (!this.Successful)
            {
                if (string.IsNullOrEmpty(errorMessage))
                {
                    throw new ArgumentException("errorMessage");
                }

                this.ErrorMessage = errorMessage;
            }

            // Null positions become an empty sequence.
            this.Positions = positions ?? Enumerable.Empty<Interfaces.Instruments.IRackPosition>();
        }

        public bool Successful { get; internal set; }

        public string ErrorMessage { get; internal set; }

        public IEnumerable<Interfaces.Instruments.IRackPosition> Positions { get; internal set; }
    }
}
