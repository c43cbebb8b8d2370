using System;

namespace Brimerel.Torrerix.Sdk.Interfaces
{
    /// <summary>SDK interface IPageSetup.</summary>
    public interface IPageSetup
    {
        /// <summary>Gets or sets the footer for the center of the page.</summary>
        string CenterFooter { get; set; }
        /// <summary>Gets or sets the header for the center of the page.</summary>
        string CenterHeader { get; set; }
        /// <summary>Gets or sets the footer for the left of the page.</summary>
        string LeftFooter { get; set; }
        /// <summary>Gets or sets the header for the left of the page.</summary>
        string LeftHeader { get; set; }
        /// <summary>Gets or sets the footer for the right of the page.</summary>
        string RightFooter { get; set; }
        /// <summary>Gets or sets the header for the right of the page.</summary>
        string RightHeader { get; set; }
    }

    /// <summary>SDK interface ISingleInjection.</summary>
    public interface ISingleInjection
    {
        bool AppendToExistingSequence { get; }
        bool IncludeBracketBlock { get; }
        bool IncludeFooterBlock { get; }
        bool IncludeHeaderBlock { get; }
        bool PreserveLayout { get; }
    }
}
